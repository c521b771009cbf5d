/*
 * Implements a drag-and-fling scroller that settles on whole-number positions. m_fOffset is the
 * continuous position in item units, and m_nValue is the integer it settles to, kept within
 * m_nMin..m_nMax. m_fInterval converts between items and pixels. mouseEvent moves the offset while
 * dragging and builds a velocity. update then flings with decay and pulls the offset toward the
 * value. Callers read getItemOffset to place each item. The m_bDrag, m_bScrolling and m_bMoving
 * flags clear in that order as the motion dies down.
 */
namespace FCArcade
{
	public class GuiSnapScroll : GuiItem
	{
		private int m_nAxis;
		private int m_nMin;
		private int m_nMax;
		private int m_nValue;
		private float m_fOffset;
		private bool m_bLocked;
		private bool m_bDrag;
		private bool m_bMoving;
		private bool m_bScrolling;
		private float m_fVelocity;
		private float m_fInterval;
		private Vec2D m_vDown = new Vec2D(0);
		private float m_fMinDist;
		private bool m_bMinDone;
		private float m_fVelocityMin;
		private float m_fVelocityDec;
		private float m_fGravity;
		/// <summary>
		/// Set only while this item cancels the owner GUI's mouse state, so its own mouseCancel
		/// does not end the drag it is running.
		/// </summary>
		private bool m_bMouseCancelHack;

		public GuiSnapScroll(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner, nID, null, vPos, vSize, eAlign)
		{
			create();
		}
		public GuiSnapScroll(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion)
		{
			create();
		}
		public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
		{
			return new GuiSnapScroll(pOwner, pf, nSaveVersion);
		}

		public override int getType() { return 111; }
		public override string getTypeName() { return "Snap Scroll"; }

		public override void mouseCancel(bool bKidsOnly)
		{
			base.mouseCancel(false);
			if (!m_bMouseCancelHack)
				m_bDrag = false;
		}
		public override bool mouseEvent(PtEvent e)
		{
			// block dragging if we're not done yet
			if (!m_bDrag && base.mouseEvent(e))
				return true;
			if (m_bLocked)
				return false;

			if (e.val != 1)
				return false;
			// The event counts as consumed only once a drag has passed the minimum-distance
			// threshold.
			bool ret = m_bDrag && m_bMinDone;
			bool bOver = pointOver(new Vec2D(e.nx, e.ny));
			if (e.type == PTEventType.PTE_MOUSE_DOWN)
			{
				m_bDrag = bOver;
				m_bMoving = m_bDrag;
				m_bScrolling = m_bDrag;
				m_vDown.set(e.nx, e.ny);
				// A negative minimum distance (the default -1) means the threshold is already
				// passed on press.
				m_bMinDone = (m_fMinDist < 0);
				ret = m_bDrag && m_bMinDone;
			}
			else if (e.type == PTEventType.PTE_MOUSE_MOVE)
			{
				if (m_bDrag)
				{
					if (!m_bMinDone)
					{
						Vec2D v = new Vec2D(e.nx, e.ny);
						float f = System.Math.Abs(v[m_nAxis]-m_vDown[m_nAxis]);
						if (f >= m_fMinDist)
							m_bMinDone = true;
					}
					else
					{
						float ed = 0;
						if (m_nAxis == 0)
							ed = -((float)e.dx/m_fInterval);
						else if (m_nAxis == 1)
							ed = -((float)e.dy/m_fInterval);
						// if we're out of bounds, scale it down
						if (m_fOffset < m_nMin || m_fOffset > m_nMax)
							ed *= 0.5f;
						m_fOffset += ed;
						// The velocity is a running average of per-move steps: velocity 0.4 and
						// step 0.2 give 0.3.
						m_fVelocity = (m_fVelocity+ed)*0.5f;
						m_bMouseCancelHack = true;
						// Cancels mouse handling across the owner GUI so other items drop their
						// presses once scrolling starts.
						m_pOwner.m_Gui.mouseCancel(false);
						m_bMouseCancelHack = false;
					}
				}
			}
			else if (e.type == PTEventType.PTE_MOUSE_UP)
			{
				m_bDrag = false;
			}
			return ret;
		}

		public void setAxis(int nAxis) { m_nAxis = nAxis; }
		public void setRange(int nMin, int nMax)
		{
			m_nMin = nMin;
			m_nMax = nMax;
			MathHelpers.clampVal(ref m_nValue, nMin, nMax);
			MathHelpers.clampVal(ref m_fOffset, (float)nMin, (float)nMax);
		}
		public void setInterval(float fInterval) { m_fInterval = fInterval; }
		/// <summary>
		/// Sets the target value but not the offset, unless bSnap is set. Without it, update glides
		/// the offset to the new value.
		/// </summary>
		public void setValue(int nValue, bool bSnap = false)
		{
			m_bDrag = false;
			m_fVelocity = 0;
			m_nValue = nValue;
			MathHelpers.clampVal(ref m_nValue, m_nMin, m_nMax);
			if (bSnap)
				snapToValue();
		}
		public void setMinimumDistance(float fMinimum) { m_fMinDist = fMinimum; }
		public void setMinimumVelocity(float fMinimum) { m_fVelocityMin = fMinimum; }
		public void setDeceleration(float fDeceleration) { m_fVelocityDec = fDeceleration; }
		public void setGravity(float fGravity) { m_fGravity = fGravity; }
		public void snapToValue()
		{
			m_bDrag = false;
			m_bMoving = false;
			m_bScrolling = false;
			m_fVelocity = 0;
			m_fOffset = m_nValue;
		}

		public bool isDragging() { return m_bDrag; }
		public bool isScrolling() { return m_bScrolling; }
		public bool isMoving() { return m_bMoving; }
		public void beginDrag()
		{
			m_bDrag = true;
			m_bMoving = true;
			m_bScrolling = true;
		}
		public void endDrag() { m_bDrag = false; }
		public void lockDrag(bool bLocked)
		{
			m_bLocked = bLocked;
			if (m_bLocked)
				m_bDrag = false;
		}

		public override void update(int nDT)
		{
			base.update(nDT);
			if (m_bDrag)
			{
				// While dragging, the value is the offset rounded to the nearest integer, for
				// example 2.6 gives 3.
				m_nValue = (int)(m_fOffset+0.5f);
				MathHelpers.clampVal(ref m_nValue, m_nMin, m_nMax);
				// normalise velocity to avoid rubberband bounce effect after releasing
				m_fVelocity *= 0.2f;
			}
			else
			{
				if (System.Math.Abs(m_fVelocity) > m_fVelocityMin)
				{
					// The fling moves the offset by velocity*nDT*0.1. The value is rounded away in
					// the direction of travel, so the scroller settles on the next item ahead.
					m_fOffset += m_fVelocity*nDT*0.1f;
					m_nValue = (int)(m_fVelocity > 0 ? System.Math.Ceiling(m_fOffset) : System.Math.Floor(m_fOffset));
					MathHelpers.clampVal(ref m_nValue, m_nMin, m_nMax);
					m_fVelocity *= m_fVelocityDec;
				}
				// The pull step is proportional to the remaining gap. A gap of 1 with nDT 16 and
				// gravity 1 gives a step of 0.08, so the approach slows as it nears the value;
				// match stops it from overshooting.
				MathHelpers.match(ref m_fOffset, (float)m_nValue, System.Math.Abs(m_fOffset-m_nValue)*nDT*0.005f*m_fGravity);
			}
			if (!m_bDrag && System.Math.Abs(m_fVelocity) <= m_fVelocityMin)
				m_bScrolling = false;
			if (!m_bScrolling && System.Math.Abs(m_fOffset-m_nValue) < 0.01f)
				m_bMoving = false;
		}
		/// <summary>
		/// Pixel offset of item nIndex from the current position: index 3 at offset 2.5 with
		/// interval 100 gives 50.
		/// </summary>
		public float getItemOffset(int nIndex) { return (nIndex-m_fOffset)*m_fInterval; }

		public void setOffset(float fOffset) { m_fOffset = fOffset; }

		public int getMin() { return m_nMin; }
		public int getMax() { return m_nMax; }
		public int getValue() { return m_nValue; }
		public float getOffset() { return m_fOffset; }
		public float getInterval() { return m_fInterval; }

		private void create()
		{
			m_nAxis = 0;
			m_nMin = 0;
			m_nMax = 0;
			m_fMinDist = -1;
			m_nValue = m_nMin;
			m_fOffset = m_nMin;
			m_bLocked = false;
			m_bDrag = false;
			m_bMoving = false;
			m_bScrolling = false;
			m_fVelocity = 0;
			m_fInterval = 1;
			m_fVelocityMin = 0.01f;
			m_fVelocityDec = 0.8f;
			m_fGravity = 1;
			m_bMouseCancelHack = false;
		}
	}
}
