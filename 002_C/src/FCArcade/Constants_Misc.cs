/*
 * A maximum string length, a file identifier and a file format version.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        public const int MAX_STR_LENGTH = 256;
        public const uint FILE_IDENT = 0xABCFFCBA;
        public const int FILE_VERSION = 2;
    }
}
