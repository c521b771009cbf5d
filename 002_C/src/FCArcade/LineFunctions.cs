using System.Collections.Generic;
using FCArcade;


namespace FCArcade
{
    public static class LineFunctions
    {
        /// <summary>
        /// These are scratch values for CircleSegmentIntersect. They are static, so every call
        /// overwrites AC, AB and H.
        /// </summary>
        private static Vec2D AC; // Line AB is represented as a ray AC
        private static Vec2D AB; // Line AB is represented as a ray AC
        private static Vec2D H; // d to the point of intersection (H) on the line

                    
        // Helper function that determines the closest point on a line segment to a point
        // the endpoints of the line are given by e0 and e1, the point is given by vPoint, and the
        // closest point is returned in vClosest
        public static int snapShortest ( Vec2D e0, Vec2D e1, Vec2D vPoint, ref Vec2D vClosest)
        {
            // Determine vector from endpoint 0 of line segment to point
            Vec2D vDist = vPoint - e0;
            // Determine vector from endpoint 0 to endpoint 1
            Vec2D vDir01 = e1-e0;
            // Compute magnitude of vDir01 (could ignore for normalized vectors.  Could even precompute these offline for efficiency
            float fMag = vDir01.dot(vDir01 );
            // Determine magnitude of component of vDist in direction of vDir01 (i.e. the amount that we need to use to 
            // specify the position of the closest line
            float fNorm = vDist.dot(vDir01 );

            // Specified position along vector
            float fVal = fNorm/fMag;
          
            // Check for endpoints match
            int nIndicator = 1;
          
            // after exit, fVal is ratio of AW over AB
            //     i.e. W=A+(fVal)*(B-A)
            // fVal<0 -> closest point is on A end of AB
            // fVal>1 -> closest point is on B end of AB
            if( fVal<0.0f)
            {
                // closest point is A
                fVal = 0.0f;
                // A return of 2 means the projection fell outside the segment and was clamped to
                // an endpoint; 1 means it fell between them. With e0=(0,0), e1=(10,0) and
                // vPoint=(-3,4), fVal is -0.3, so vClosest is (0,0) and the result is 2. e0 must
                // differ from e1, because fMag 0 makes fVal NaN or infinite.
                nIndicator = 2;
            }else if( fVal>1.0f)
            {
                // closest point is B
                fVal = 1.0f;
                nIndicator = 2;
            }

            // Specify point with position computed above
            vClosest = e0 + (vDir01) * fVal;

            // All done
            return nIndicator;
        }


        // Helper function that determines if there  is an intersection between two line segments
        // the endpoints of the line are given by a,b,c,d, and the point is given by col
        public static bool lineSegmentIntersection(Vec2D a, Vec2D b, Vec2D c, Vec2D d, ref Vec2D col)
        {
            // Convenient variables for checking a-b vs c-d intersection
            float uaNum =  ((d[0]-c[0])*(a[1]-c[1])) - ((d[1]-c[1])*(a[0]-c[0]));
            float ubNum =  ((b[0]-a[0])*(a[1]-c[1]))  - ((b[1]-a[1])*(a[0]-c[0]));
            // den is the 2D cross product of the two directions. It is zero when the lines are
            // parallel, and then both numerators are zero as well only if the lines are collinear.
            float den = ((d[1]-c[1])*(b[0]-a[0])) - ((d[0]-c[0])*(b[1]-a[1]));


            // Consider overlapping lines as being intersecting
            if( MathHelpers.abs(den) < 0.0001f && MathHelpers.abs(uaNum)<0.0001f && MathHelpers.abs(ubNum)<0.0001f)
            {
                // Collinear but not overlapping: no contact
                Vec2D ab = b - a;
                // Project c and d onto a-b. A segment lies inside a-b between t=0 and t=abLen, the
                // squared length.
                float abLen = ab.dot(ab);
                float tc = (c - a).dot(ab);
                float td = (d - a).dot(ab);
                // If both ends fall before a, or both fall past b, the collinear segments do not
                // overlap.
                if ((tc < 0.0f && td < 0.0f) || (tc > abLen && td > abLen))
                {
                    return false;
                }
                // Compute "middle" point of overlap
                col[0] = (a[0] + b[0]) * 0.5f;
                col[1] = (a[1] + b[1]) * 0.5f;
                return true;
            }

            // in the case of lines parallel + separated and other edge conditions, den=0, so this edge condition 
            // is caught by parallelism check above
            if( MathHelpers.abs(den) < 0.0001f)
            {
                // Parallel but not collinear, so there can be no contact.
                return false;
            }

            // u_a is the fraction along a-b and u_b the fraction along c-d. For a=(0,0), b=(2,0),
            // c=(1,-1), d=(1,1): uaNum=2, ubNum=2, den=4, so both are 0.5 and col=(1,0).
            float u_a = uaNum/den;
            float u_b = ubNum/den;

            // The bounds are inclusive, so segments that only touch at an endpoint still count as
            // intersecting.
            if ((u_a < 0.0f || u_a > 1.0f)||(u_b < 0.0f || u_b > 1.0f))
            {
                return false;
            }

            // Specify intersection point with the point of first line + the ratio times (vector of first line)
            col[0] = a[0] + u_a * (b[0]-a[0]);
            col[1] = a[1] + u_a * (b[1]-a[1]);

            // Check for true intersection
            return true;
        }


        // Check for intersection of a circle and a line segment
        // Pass back the closets point to the given circle
        // Not a true intersection, just if they come close enough
        public static int CircleSegmentIntersect(Vec2D C, float r, Vec2D A, Vec2D B, ref Vec2D P)
        {
            // Returns 0 for no contact, 1 when the closest point is inside the segment, and 2 when
            // it is clamped to A or B.
            int nIndicator = 1;
            // Define vector AC as pointing from point A to the circle center
            AC = C - A;
            // Define vector AB as pointing from A to B
            AB = B - A;

            // Determine magnitude of AB
            float valAB = AB.dot(AB);

            // Handle degenerate case of degenerate polygon
            if( MathHelpers.abs(valAB)<0.001f)
            {
                // A segment shorter than about 0.03 units (squared length below 0.001) is no
                // contact, and P is left unchanged.
                return 0;
            }

            // Determine component of AC in the direction of AB
            float valAC = AC.dot(AB);

            // fval represents ratio of valAC by valAB
            // i.e CompOfAC = fVal * AB
            float fVal = valAC / valAB;


            // Check for endpoints match
          
            // after exit, fVal is ratio of AW over AB
            //     i.e. W=A+(fVal)*(B-A)
            // fVal<0 -> closest point is on A end of AB
            // fVal>1 -> closest point is on B end of AB
            if( fVal<0.0f)
            {
                // closest point is A
                fVal = 0.0f;
                nIndicator = 2;
            }else if( fVal>1.0f)
            {
                // closest point is B
                fVal = 1.0f;
                nIndicator = 2;
            }

            // Define Intersection point to be the computed endpoint plus the ratio times (AB)
            P = A + (AB * fVal);//the closest point

            // optimized distance calc , since normalized
            // distance from center to closest point
            // Shift C to the origin as it simplifies the math
            H = P - C;

            // distance = (H - 0) dot (H - 0).

            // compare distance squared not to root vs radius squared
            float distance = H.dot(H);
            // Comparing squared values avoids a square root. For C=(0,0), r=2, A=(-5,1), B=(5,1):
            // fVal=0.5, P=(0,1), distance 1 <= 4, so the result is 1.
            float radius_squared = r*r;

            // Touching exactly at the radius still counts as contact.
            if(distance > radius_squared)
            {
                return 0;
            }

            return nIndicator;
        }


        // Helper function that determines the nearest point on a line segment
        // the endpoints of the line are given by p1 and p2, the point is given by vPoint
        // This should be the same as snapShortest
        public static Vec2D nearestPointLineSegment(Vec2D p1, Vec2D p2, Vec2D vPoint)
        {
            Vec2D v = p2-p1;
            float vNorm = v.dot(vPoint-p1);
            float normalization = v.dot(v);
            // This uses the same clamp as snapShortest but reports no indicator. If p1 equals p2,
            // normalization is 0 and the result is NaN.
            float ratio = vNorm / normalization;
        
            if(ratio >1.0f){
                ratio =1.0f;
            }else if(ratio <0.0f){
                ratio =0.0f;
            }
            return (p1 + (v * ratio));
        }
        // Helper that determines if a point is within a region of a given spline (assumes closed path)
        public static bool pointInSpline(Vec2D p, List<Vec2D> spline)
        {
            // Even-odd ray cast toward +x. Each edge crossed to the right of p flips the state. An
            // empty or single-point list never flips it, so the result is false.
            bool inside = false;
            int i;
            int n = spline.Count;
            for(i=0; i<n; i++)
            {
                // line segment ploints
                Vec2D a = spline[i];
                // The modulo wraps the last point back to the first, which closes the path.
                Vec2D b = spline[((i + 1) % n)];

                // intersect curve between endpoints
                if(((p[1] < a[1]) != (p[1] < b[1]))){
                    float t = b[1] - a[1];
                    // Edges with equal y on both ends cannot straddle p's y, so this guard only
                    // protects the division.
                    if(t != 0.0f){
                        t = (p[1] - a[1]) / t;
                        float x = (a[0] + ((b[0] - a[0]) * t));
                        // Only crossings strictly to the right of p are counted.
                        if(x > p[0]){ inside = !inside; }
                    }
                }
            }
            return inside;
        }
    }
}
