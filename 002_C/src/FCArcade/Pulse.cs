/*
 * Moves a value toward random targets in [min, max], one leg at a time. Each leg lasts m_nInterval
 * units of the time passed to update. The first leg after reset always runs from min to max. Later
 * legs start from the current value and head to a random point in the range. getValue returns the
 * current value.
 */
using System;

namespace FCArcade
{
	class Pulse
	{
		int m_nInterval;
		float m_fMin;
		float m_fMax;
		
		int m_nTime;
		float m_fOrigin;
		float m_fTarget;
		float m_fValue;
		
		public virtual void delete()
		{
		}
		
		public Pulse()
		{
			m_fMin = 0;
			m_fMax = 1;
			m_nInterval = 1000;	
			reset();
		}
		
		
		public Pulse( float fMin, float fMax, int nInterval )
		{
			set(fMin, fMax, nInterval);
		}
		
		public void set( float fMin, float fMax, int nInterval )
		{
			m_fMin = fMin;
			m_fMax = fMax;
			m_nInterval = nInterval;
			reset();
		}
		
		public void reset()
		{
			m_nTime = 0;
			m_fValue = m_fMin;
			m_fOrigin = m_fMin;
			m_fTarget = m_fMax;
		}
		
		public void setRange( float fMin, float fMax)
		{
			m_fMin = fMin;
			m_fMax = fMax;
			reset();
		}
		
		public void setInterval( int nInterval )
		{
			this.m_nInterval = nInterval;
			reset();
		}
		
		public void update( int nDT )
		{
			FCArcade.MathHelpers.match(ref this.m_nTime, m_nInterval, nDT);
			
			// Progress through the leg, from 0 to 1, used as the interpolation factor.
			float fPos = (float)m_nTime/(float)m_nInterval;
			
			m_fValue = MathHelpers.lerp( m_fOrigin, m_fTarget, fPos, false );
			
			if( m_nTime >= m_nInterval ) {
				Random pRand = new Random();
				
				m_nTime = 0;
				m_fOrigin = m_fValue;
				// With min 0.5, max 1 and a random fraction of 0.5, the next target is 0.75.
				m_fTarget = m_fMin + (pRand.Next(65536)/65536.0f) * (m_fMax - m_fMin);
			}
		}
		
		public int getInterval()
		{ 
			return m_nInterval;
		}
		
		public float getMin()
		{ 
			return m_fMin;
		}
		
		public float getMax()
		{ 
			return m_fMax;
		}
		
		public float getValue()
		{
			return m_fValue;
		}
	}
}
