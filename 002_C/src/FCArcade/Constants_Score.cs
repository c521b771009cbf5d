/*
 * The number of confetti pieces, 100.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        public const int NUM_CONFETTI = 100;
    }
}
