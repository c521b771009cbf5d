/*
 * A gradient stop limit and the standard OpenGL pixel format values for RGB and RGBA.
 */
namespace FCArcade
{
    internal static partial class DefineConstants
    {
        public const int MAX_GRADIENT_STOPS = 10;

        public const int GL_RGB = 0x1907;
        public const int GL_RGBA = 0x1908;
    }
}
