/*
 * Shows an unsigned count that rolls toward a target value and can briefly pop in size. setTarget
 * sets the goal and rate. Each update moves the shown value a step sized by the remaining gap,
 * formats it through the shared GlobalMembers.g_tmpWide buffer and sets it as the label text.
 * bounce starts a 0-to-1 phase that update advances and render uses as a scale about the text's
 * anchor point. Its -1 sentinel means no bounce is running.
 */
using System;

namespace FCArcade
{
	public class GuiNumberRoll : GuiShadowLabel
	{
		//--------------------------------------------------------------
		public GuiNumberRoll(Scene pOwner,int nID,Vec2D vPos,Vec2D vSize,GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner,nID,-1,vPos,vSize,eAlign) {
			init();
		}
		public GuiNumberRoll(Scene pOwner,PFile pf,int nSaveVersion) : base(pOwner,pf,nSaveVersion) {
			init();
		}

		//--------------------------------------------------------------
		public override int getType() { return (int)CustomGuis.GUI_ITEM_NUMBERROLL; }
		public override String getTypeName() { return "Number Roll Label"; }

		//--------------------------------------------------------------
		public static GuiItem createItem(Scene pOwner,PFile pf,int nSaveVersion) {
			return new GuiNumberRoll(pOwner,pf,nSaveVersion);
		}

		//--------------------------------------------------------------
		public override void update(int nDt) {
			base.update(nDt);
			if (m_nValue != m_nTarget) {
				// The step passed to matchL is one plus the remaining gap times m_nSpeed. Rolling
				// from 0 toward 100 at 0.1, the first step is 11. It shrinks as the gap closes but
				// never falls below 1.
				FCHelpers.matchL(ref m_nValue,m_nTarget,(long)(1.0f + Math.Abs((float)m_nValue - (float)m_nTarget) * m_nSpeed));
				GlobalMembers.g_tmpWide.formatNumber(m_nValue,false);
				setText(GlobalMembers.g_tmpWide.ToString());
			}
			if (m_fBounce >= 0) {
				// The phase grows by 0.003 per millisecond, so a bounce lasts about a third of a
				// second before being reset to the -1 idle sentinel.
				MathHelpers.match(ref m_fBounce,1.0f,nDt * 0.003f);
				if (m_fBounce > 0.999f)
					m_fBounce = -1;
			}
		}

		//--------------------------------------------------------------
		public override void render() {
			if (m_fBounce >= 0) {
				// Breakpoints x and values y make the scale rise from 1 to 2 by phase 0.3, then
				// fall back to 1 at phase 1.
				float[] y = new float[] {1,2,1};
				float[] x = new float[] {0,0.3f,1};

				float curScale = FCHelpers.piecewiseLerp(m_fBounce,3,y,x);

				Vec2D pos = getScreenPos();
				// The pivot is moved to the same anchor the alignment bits give the text, so the
				// pop grows out from where the text is placed.
				if ((m_nAlign & (int)TextAllignment.TEXT_HCENTER) != 0)
					pos[0] += getSize()[0] * 0.5f;
				else if ((m_nAlign & (int)TextAllignment.TEXT_HRIGHT) != 0)
					pos[0] += getSize()[0];
				if ((m_nAlign & (int)TextAllignment.TEXT_VCENTER) != 0)
					pos[1] += getSize()[1] * 0.5f;
				else if ((m_nAlign & (int)TextAllignment.TEXT_VBOTTOM) != 0)
					pos[1] += getSize()[1];

				// Translate, scale, translate back scales about pos. This push is paired with the
				// pop below under the same m_fBounce test, and nothing between them changes
				// m_fBounce.
				WPGL.glPushMatrix();
				WPGL.glTranslatef(pos[0],pos[1],0);
				WPGL.glScalef(curScale,curScale,1);
				WPGL.glTranslatef(-pos[0],-pos[1],0);
			}

			base.render();

			if (m_fBounce >= 0) {
				WPGL.glPopMatrix();
			}
		}

		//--------------------------------------------------------------
		public void setTarget(ulong nTarget,float nSpeed = 0.1f) {
			m_nTarget = nTarget;
			m_nSpeed = nSpeed;
		}

		//--------------------------------------------------------------
		public void snapValue(ulong nValue) {
			// Setting both values at once makes isAnimating false immediately, so update does no
			// rolling.
			m_nTarget = m_nValue = nValue;
			GlobalMembers.g_tmpWide.formatNumber(m_nValue,false);
			setText(GlobalMembers.g_tmpWide.ToString());
		}

		//--------------------------------------------------------------
		public ulong getTarget() {
			return m_nTarget;
		}
		
		//--------------------------------------------------------------
		public ulong getValue() {
			return m_nValue;
		}

		//--------------------------------------------------------------
		public bool isAnimating() {
			return m_nValue != m_nTarget;
		}

		//--------------------------------------------------------------
		public void bounce() {
			m_fBounce = 0;
		}

		//--------------------------------------------------------------
		public bool isBouncing() {
			return m_fBounce >= 0;
		}

		//--------------------------------------------------------------
		protected void init() {
			m_nValue = 0;
			m_nTarget = 0;
			m_nSpeed = 0.1f;
			// -1 marks no bounce in progress; bounce() sets it to 0 to start one.
			m_fBounce = -1;

			GlobalMembers.g_tmpWide.formatNumber(m_nValue,false);
			setText(GlobalMembers.g_tmpWide.ToString());
		}

		//--------------------------------------------------------------
		protected float m_nSpeed;
		protected ulong m_nValue;
		protected ulong m_nTarget;
		protected float m_fBounce;
	};
}
