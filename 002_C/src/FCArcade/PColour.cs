using System;

namespace FCArcade
{
    // colour class, components 0..1
    public struct PColour
    {
        // values
        public float r, g, b, a;

        // constructors (ints are 0..255, floats 0..1)
        public PColour(int _r, int _g, int _b, int _a) { r = _r / 255.0f; g = _g / 255.0f; b = _b / 255.0f; a = _a / 255.0f; }
        /// <summary>
        /// Integer components are 0..255 and are divided by 255. Here alpha defaults to fully
        /// opaque.
        /// </summary>
        public PColour(int _r, int _g, int _b) : this(_r, _g, _b, 255) { }
        public PColour(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
        public PColour(PColour c) { r = c.r; g = c.g; b = c.b; a = c.a; }

        // assignment
        public void set(int _r, int _g, int _b, int _a) { r = _r / 255.0f; g = _g / 255.0f; b = _b / 255.0f; a = _a / 255.0f; }
        public void set(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }

        // access
        public float this[int i]
        {
            // Any index other than 0, 1 or 2 reads and writes alpha.
            get { return i == 0 ? r : i == 1 ? g : i == 2 ? b : a; }
            set { if (i == 0) { r = value; } else if (i == 1) { g = value; } else if (i == 2) { b = value; } else { a = value; } }
        }

        // set as the current colour
        public void apply() { WPGL.glColor4f(r, g, b, a); }
        /// <summary>
        /// Scales only the alpha by fAlpha. r, g and b are unchanged.
        /// </summary>
        public void apply(float fAlpha) { WPGL.glColor4f(r, g, b, a * fAlpha); }

        // move towards c by fPerc (0..1)
        public void interpPerc(PColour c, float fPerc)
        {
            // This mutates the struct. Calling it on a copy, such as one returned by a property,
            // leaves the original unchanged.
            r += (c.r - r) * fPerc;
            g += (c.g - g) * fPerc;
            b += (c.b - b) * fPerc;
            a += (c.a - a) * fPerc;
        }

        // move towards c by fFactor thousandths (e.g. the frame time in ms)
        public void interpFactor(PColour c, float fFactor) { interpPerc(c, Math.Min(fFactor * 0.001f, 1.0f)); }
    }
}
