/*
 * A handle to a Plane by UID, resolved through the static s_pPlanes table using the UID's low five
 * bits, which gives 32 slots. A UID of -1 means unset. Stale handles are caught by isValid, which
 * checks that the plane in the slot still has the same UID and is not invalid.
 */
namespace FCArcade
{
	public class PlaneRef
	{
		
		public static int s_nLastUID;
		public static Plane[] s_pPlanes;
		public static implicit operator PlaneRef(Plane pPlane)
		{
			PlaneRef pRef = new PlaneRef();
			pRef.nUID = ( pPlane==null ? -1 : pPlane.m_nUID );
			return pRef;
		}
		
		public int nUID;
		
		public PlaneRef()
		{
			nUID = -1;
		}
		
		public static bool operator == (PlaneRef self, Plane pPlane){
			// An unset handle never equals a plane, not even one whose UID is also -1.
			return ( self.nUID != -1 && pPlane != null && self.nUID == pPlane.m_nUID );
		}
		
		public static bool operator != (PlaneRef self, Plane pPlane){
			return !( self == pPlane );
		}
		
		public static bool operator == (PlaneRef self, PlaneRef pRef){
			return ( self.nUID == pRef.nUID );
		}
		
		public static bool operator != (PlaneRef self, PlaneRef pRef){
			return !( self == pRef );
		}

		
		public Plane getRef()
		{
			// Returns whatever plane is in the slot, with no check that the handle is set or still
			// current.
			return s_pPlanes[ nUID & 31 ];
		}
		
		public void setNull()
		{
			reset();
		}
		
		public Plane getPtr()
		{
			if( !isSet() )
				return null;
			return s_pPlanes[ nUID & 31 ];
		}
		
		public Plane getValidPtr()
		{
			if( !isValid() )
				return null;
			return s_pPlanes[ nUID & 31 ];
		}
		
		
		public PlaneRef reset()
		{
			nUID = -1;
			return this;
		}
		
		public bool isSet()
		{
			return ( nUID != -1 );	
		}
		
		public bool isValid()
		{
			if( nUID == -1 )
				return false;
			// A slot that now holds a different plane, such as UID 37 where 5 was stored (both map
			// to slot 5), fails this check.
			if( s_pPlanes[ nUID & 31 ].m_nUID != nUID )
				return false;
			if( s_pPlanes[ nUID & 31 ].m_State == PlaneState.STATE_INVALID )
				return false;
			return true;
		}
		
	}

}
