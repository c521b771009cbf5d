/*
 * Small value-type 2D and 3D vectors used for positions, sizes and directions, with arithmetic
 * operators, lengths, normalising, dot and cross products, projection and rotation. Angles are in
 * degrees, converted with MathHelpers.radians and MathHelpers.degrees. Implicit conversions turn a
 * float into a vector with all components equal, and turn these vectors into the XNA Vector2 and
 * Vector3, so they can be passed straight to XNA calls. Because these are structs, mutating
 * methods such as normalise and rotate change only the copy they are called on.
 */
using System;
using Microsoft.Xna.Framework;

namespace PelvoTro
{
    // vector class
    public struct Vec2D
    {
        // values
        public float x, y;

        // constants
        public static readonly Vec2D vZERO = new Vec2D(0, 0);
        /// <summary>
        /// vUNIT is (1,1), not a unit-length vector; its length is about 1.414.
        /// </summary>
        public static readonly Vec2D vUNIT = new Vec2D(1, 1);
        public static readonly Vec2D vUNIT_X = new Vec2D(1, 0);
        public static readonly Vec2D vUNIT_Y = new Vec2D(0, 1);

        // constructors
        public Vec2D(float v) { x = y = v; }
        public Vec2D(Vec2D v) { x = v.x; y = v.y; }
        public Vec2D(float _x, float _y) { x = _x; y = _y; }

        public float[] getVec() 
        {
            float[] af = new float[] { x, y };
            return af;
        }

        // type casting (i.e. Vec2D v = 4; )
        public static implicit operator Vec2D(float f) { Vec2D v = new Vec2D(f); return v; }

        public static implicit operator Vector2(Vec2D v) { return new Vector2(v.x, v.y); }

        // assignment
        public void set(float _x, float _y) { x = _x; y = _y; }

        // access
        public float this[int i]
        {
            // Any index other than 0 reads or writes y, so v[5] acts as v[1].
            get { return i == 0 ? x : y; }
            set { if (i == 0) { x = value; } else { y = value; } }
        }

        // unary negation
        public static Vec2D operator -(Vec2D v) { return new Vec2D(-v.x, -v.y); }

        public void clear() { x = y = 0; }

        // equality checking
        public static bool operator ==(Vec2D self, Vec2D other) { return self.x == other.x && self.y == other.y; }
        /// <summary>
        /// Like ==, this compares floats exactly, so vectors that differ only by rounding count as
        /// different.
        /// </summary>
        public static bool operator !=(Vec2D self, Vec2D other) { return self.x != other.x || !(self.y == other.y); }
        /// <summary>
        /// XOR of the component hashes, so (1,2) and (2,1) hash alike.
        /// </summary>
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
        public override bool Equals(System.Object v) { return (v is Vec2D) && (((Vec2D)v).x == x && ((Vec2D)v).y == y); }

        public static Vec2D operator +(Vec2D self, Vec2D rhs) { return new Vec2D(0) { x = self.x + rhs.x, y = self.y + rhs.y }; }
        public static Vec2D operator +(Vec2D self, float rhs) { return new Vec2D(0) { x = self.x + rhs, y = self.y + rhs }; }
        public static Vec2D operator -(Vec2D self, Vec2D rhs) { return new Vec2D(0) { x = self.x - rhs.x, y = self.y - rhs.y }; }
        public static Vec2D operator -(Vec2D self, float rhs) { return new Vec2D(0) { x = self.x - rhs, y = self.y - rhs }; }
        /// <summary>
        /// Component-wise: x times x and y times y, not a dot product.
        /// </summary>
        public static Vec2D operator *(Vec2D self, Vec2D rhs) { return new Vec2D(0) { x = self.x * rhs.x, y = self.y * rhs.y }; }
        public static Vec2D operator *(Vec2D self, float rhs) { return new Vec2D(0) { x = self.x * rhs, y = self.y * rhs }; }
        public static Vec2D operator /(Vec2D self, float rhs) { return new Vec2D(0) { x = self.x / rhs, y = self.y / rhs }; }

        public float mag() { return (float)Math.Sqrt(magSqr()); }

        public float magFast() { return (float)MathHelpers.sqrtFast(magSqr()); }

        public float magSqr() { return x * x + y * y; }

        /// <summary>
        /// Scales to length s and returns the old length: (3,4) with s = 2 becomes (1.2,1.6) and
        /// returns 5; a length of 0.0001 or less zeroes the vector instead of dividing by it.
        /// </summary>
        public float normalise(float s = 1) { float mag = this.mag(); if(mag > 0.0001f) { x *= 1.0f/mag * s; y *= 1.0f/mag * s; } else { x = y = 0.0f; } return mag; }

        public float dot(Vec2D v) { return x * v.x + y * v.y; }

        // rotate this vector around the z axis by 90 degress
        // (ie x'=-y, y'=x )
        public void cross()
        {
            // (1,0) becomes (0,1), a quarter turn counter-clockwise with y up.
            float t = x;
            x = -y;
            y = t;
        }

        // rotate this vector about the z axis
        public void rotate(float angle)
        {
            // Both new components need the old x and y, which is why they go through t first;
            // rotating (1,0) by 90 gives (0,1) up to rounding.
            float rads = MathHelpers.radians(angle);
            Vec2D t = new Vec2D(0);
            t.x = (float)(Math.Cos(rads)*x + y*-Math.Sin(rads));
            t.y = (float)(Math.Sin(rads)*x + y*Math.Cos(rads));
            x = t.x;
            y = t.y;
        }

        // return the angle about the x axis ( y=0 ) ( range -180 -> 180 ) ( y up )
        public float get2DAngle()
        {
            // Atan2(y, x) measures from +x: (0,1) gives 90 and (-1,0) gives 180.
            return MathHelpers.degrees((float)Math.Atan2(y, x));
        }

        // return the angle between two vectors
        public float getAngleBetween(Vec2D v)
        {
            // The clamp stops rounding from pushing the cosine just outside [-1,1], where Acos
            // returns NaN; the result is unsigned, 0 to 180.
            float prod = dot(v) / (mag() * v.mag());
            MathHelpers.clampVal(ref prod, -1, 1);
            float rads = (float)Math.Acos(prod);
            return MathHelpers.degrees(rads);
        }
    };

    // vector class
    public struct Vec3D
    {
        // values
        public float x, y, z;

        // constants
        public static readonly Vec3D vZERO = new Vec3D(0, 0, 0);

        // constructors
        public Vec3D(float v) { x = y = z = v; }
        public Vec3D(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
        /// <summary>
        /// The array must hold at least three values, or indexing throws IndexOutOfRangeException;
        /// extra values are ignored.
        /// </summary>
        public Vec3D(float[] v) { x = v[0]; y = v[1]; z = v[2]; }
        public Vec3D(Vec3D v) { x = v.x; y = v.y; z = v.z; }
        public Vec3D(Vec2D v) { x = v.x; y = v.y; z = 0; }

        public float[] getVec()
        {
            float[] af = new float[] { x, y, z };
            return af;
        }

        public static implicit operator Vec3D(float f) { Vec3D v = new Vec3D(f); return v; }

        public static implicit operator Vec3D(float[] f) { Vec3D v = new Vec3D(f); return v; }

        public static implicit operator Vector3(Vec3D v) { return new Vector3(v.x, v.y, v.z); }
	
        // assignment
        public void set(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

        // access
        public float this[int i]
        {
            // Indexes other than 0 to 2 read as 0, and writes to them are ignored.
            get
            {
                switch (i)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                }
                return 0;
            }
            set { switch (i) 
            { 
                case 0: x = value; break; 
                case 1: y = value; break; 
                case 2: z = value; break; 
            
            }
            }
        }
    
    
	    public void clear() { x = y = z = 0; }

	    // unary negation
	    public static Vec3D operator -(Vec3D v) { return new Vec3D(-v.x, -v.y, -v.z); }

        public static Vec3D operator +(Vec3D self, Vec3D rhs) { return new Vec3D(0) { x = self.x + rhs.x, y = self.y + rhs.y, z = self.z + rhs.z }; }
        public static Vec3D operator -(Vec3D self, Vec3D rhs) { return new Vec3D(0) { x = self.x - rhs.x, y = self.y - rhs.y, z = self.z - rhs.z }; }

        public static Vec3D operator *(Vec3D self, float rhs) { return new Vec3D(0) { x = self.x * rhs, y = self.y * rhs, z = self.z * rhs }; }
        /// <summary>
        /// Component-wise product, not a dot or cross product.
        /// </summary>
        public static Vec3D operator *(Vec3D self, Vec3D a_V) { return new Vec3D(self.x * a_V.x, self.y * a_V.y, self.z * a_V.z); }

        public float mag() { return (float)Math.Sqrt(magSqr()); }
        public float magSqr() { return x * x + y * y + z * z; }
        /// <summary>
        /// Length in the xy plane, ignoring z; magHatten likewise sums only |x| and |y|.
        /// </summary>
        public float mag2D() { return (float)Math.Sqrt(x * x + y * y ); }
        
        public float magHatten() { return (float)(Math.Abs(x) + Math.Abs(y)); }

        public float dist(Vec3D p2) { return (float)Math.Sqrt(distSqr(p2)); }
        public float distSqr(Vec3D p2) { return (p2.x - x) * (p2.x - x ) + (p2.y - y) * (p2.y - y) + (p2.z - z) * (p2.z - z); }

        public float normalise(float s = 1) 
        { 
            float mag = this.mag(); 
            // Lengths of 0.0001 or less zero the vector; otherwise (0,3,4) with s = 1 becomes
            // (0,0.6,0.8) and 5 is returned.
            if (mag > 0.0001f) 
            {
                float fScaler = 1.0f / mag * s;
                x *= fScaler;
                y *= fScaler;
                z *= fScaler;
            } 
            else 
            {
                x = y = z = 0.0f; 
            } 
            return mag; 
        }

        public float dot(Vec3D v) { return x * v.x + y * v.y + z * v.z; }

        public Vec3D cross(Vec3D b)
        {
            // Right-handed: (1,0,0) crossed with (0,1,0) gives (0,0,1).
            return new Vec3D(0) { x = y * b.z - z * b.y, y = z * b.x - x * b.z, z = x * b.y - y * b.x };
	    }

        // return a vector rotated around the y axis by 90 degress
        // (ie x'=z, y'=0, z'=-x )
        public Vec3D cross2D() { return new Vec3D(z, 0, -x); }

        // project this point onto another vector 
        public float scaleProjOnto(Vec3D a)
        {
            // Signed length of this vector along a: (3,4,0) onto (2,0,0) gives 6 / 2 = 3; a
            // near-zero a gives 0.
            float fScaler = a.mag();
            if (fScaler > 0.0001)
            {
                return a.dot(this) / fScaler;
            }
            return (0);
        }
        public Vec3D projectOnto(Vec3D a)
        {
            // Divides by the squared length so a need not be unit length: (3,4,0) onto (2,0,0)
            // gives (2,0,0) times 6/4 = (3,0,0).
            float fScaler = a.magSqr();
            if (fScaler > 0.0001)
            {
                return a * (a.dot(this) / fScaler);
            }
            return (new Vec3D(0, 0, 0));
        }

        // rotate this vector about the z axis
        public void rotateZ(float angle)
        {
            // z is left unchanged.
            float rads = MathHelpers.radians(angle);
            Vec3D t = new Vec3D(0);
            t.x = (float)(Math.Cos(rads) * x + y * -Math.Sin(rads));
            t.y = (float)(Math.Sin(rads) * x + y * Math.Cos(rads));
            x = t.x;
            y = t.y;
        }

        // return the angle in the xy plane ( range 0 -> 360 )
        public float get2DAngle()
        {
            // Atan2(x, y) measures from +y towards +x, and subtracting from 180 maps it into 0 to
            // 360: (0,1,0) gives 180 and (1,0,0) gives 90.
            return 180.0f - MathHelpers.degrees((float)Math.Atan2(x, y));
        }

        // return the angle between two vectors
        public float getAngleBetween(Vec3D v)
        {
            float prod = dot(v) / (mag() * v.mag());
            MathHelpers.clampVal(ref prod, -1, 1);
            float ang = (float)Math.Acos(prod);
            // Angles under 0.0001 radians are snapped to exactly 0.
            if (ang < 0.0001f)
            {
                return 0;
            }
            return MathHelpers.degrees(ang);
        }
    };
}
