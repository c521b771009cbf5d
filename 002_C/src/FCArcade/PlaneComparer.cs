/*
 * Orders plane indices by their entries in GlobalMembers.g_Planes: by state first, then by their
 * type's zHeight and cast, then by index.
 */
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace FCArcade
{
    public class PlaneComparer : IComparer<int>
    {
        static PlaneComparer _singleton;
        /// <summary>
        /// The comparer keeps no per-call state, so one lazily created instance serves every sort.
        /// </summary>
        public static PlaneComparer Singleton
        {
            get { if (_singleton == null) _singleton = new PlaneComparer(); return _singleton; }
        }
        int IComparer<int>.Compare(int a, int b)
        {
            Plane pa = GlobalMembers.g_Planes[a];
            Plane pb = GlobalMembers.g_Planes[b];
            // When the states differ, a flying plane always sorts after a non-flying one;
            // otherwise the larger numeric state comes first.
            if (pa.m_State != pb.m_State) // Different states
            {
                if (pa.m_State == PlaneState.STATE_FLYING)
                    return 1;
                if (pb.m_State == PlaneState.STATE_FLYING)
                    return -1;
                return ((int)pa.m_State > (int)pb.m_State) ? -1 : 1;
            }
            // Both planes share a non-invalid state here: lower zHeight sorts first, and on equal
            // zHeight the larger cast value does.
            if (pa.m_State != PlaneState.STATE_INVALID && pa.m_pType.cast != pb.m_pType.cast) // Same state, and the planes are alive, different casts
            {
                if (pa.m_pType.zHeight != pb.m_pType.zHeight)
                    return (pa.m_pType.zHeight < pb.m_pType.zHeight) ? -1 : 1;
                return ((int)pa.m_pType.cast > (int)pb.m_pType.cast) ? -1 : 1;
            }
            // Same state, and the plane is either removed or the casts are the same
            return (a < b) ? -1 : ((a == b) ? 0 : 1);
        }
    }
}
