/*
 * Scales an item about its centre according to the progress kept by GuiProgressFrame. bounceIn,
 * bounceOut and bounceQuick forward to goIn, goOut and goQuick. A pair of per-axis flags decides
 * which axes scale; an axis that does not bounce stays at scale 1. New frames copy their flags
 * from the shared static defaults, so setDefaultBounce only affects frames built after it is
 * called.
 */
namespace PelvoTro
{
    public class GuiBounceFrame : GuiProgressFrame
    {
        public GuiBounceFrame(Scene pOwner, int nID, string sImg,
							Vec2D vPos, Vec2D vSize) :
            this(pOwner, nID, sImg,
							vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
        { }

		public GuiBounceFrame(Scene pOwner, int nID, string sImg,
                            Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) :
            base(pOwner, nID, sImg, vPos, vSize, eAlign)
		{
            // A new frame moves at speed 5 and takes the current default axes.
            m_nSpeed = 5.0f;
            m_bBounceAxis[0] = s_bDefaultAxis[0];
            m_bBounceAxis[1] = s_bDefaultAxis[1];
        }

		public GuiBounceFrame(Scene pOwner, PFile pf, int nSaveVersion) :
            base(pOwner, pf, nSaveVersion)
		{
			// Saves older than version 14 are forced to speed 5; for newer saves the speed loaded
			// by the base is kept.
			if(nSaveVersion<14)
                m_nSpeed = 5.0f;
			m_bBounceAxis[0] = s_bDefaultAxis[0];
			m_bBounceAxis[1] = s_bDefaultAxis[1];
			// From version 15 on, the file stores the x flag and then the y flag, and these
			// replace the defaults.
			if(nSaveVersion >= 15)
			{
				m_bBounceAxis[0] = pf.getBool();
                m_bBounceAxis[1] = pf.getBool();
			}
		}

        public override int getType() { return (int)(GuiItemType.GUI_ITEM_BOUNCE_FRAME); }
        public override string getTypeName() { return "Bounce Frame"; }

		public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
		{
			return new GuiBounceFrame(pOwner, pf, nSaveVersion);
		}

		public void bounceIn( GuiItem pEventItem=null) {goIn(pEventItem);}
		public void bounceOut( GuiItem pEventItem=null) {goOut(pEventItem);}
		public void bounceQuick() {bounceQuick((GuiItem)null);}
        public void bounceQuick(GuiItem pEventItem) { goQuick(pEventItem); }

        public override void render()
        {
            // Nothing is drawn while progress is effectively zero, unless m_nFinalRender is set.
            if (m_nProgress < 0.0001f && m_nFinalRender == 0)
                return;
            if (finishedAnim() == true)
            {
                //Don't bother modifying the matrix if we're just gonna be scale 1
                base.render();
                return;
            }

            Vec2D vScales = this.getScales();
            Vec2D vPos = getScreenPos();
            Vec2D vCenter = vPos + getSize() * (0.5f);

            WPGL.glPushMatrix();
            // Translating to the centre, scaling, and translating back makes the scale happen
            // about the item's centre, not about the screen origin.
            WPGL.glTranslatef(vCenter[0], vCenter[1], 0.0f);
            WPGL.glScalef(vScales[0], vScales[1], 1.0f);
            WPGL.glTranslatef(-vCenter[0], -vCenter[1], 0.0f);
            base.render();
            WPGL.glPopMatrix();
        }

		public static void setDefaultBounce(int nAxis, bool bBounce)
		{
			// nAxis must be 0 or 1; any other value is outside the two-element array.
			s_bDefaultAxis[nAxis] = bBounce;
		}
		
		public void setBounce(int nAxis, bool bBounce)
		{
            m_bBounceAxis[nAxis] =  bBounce;
		}
		
		protected bool[] m_bBounceAxis = new bool[2];
		
		protected static bool[] s_bDefaultAxis = new bool[] { true, true };
		
		// Get the actual bounce scales
		public virtual Vec2D getScales()
		{
			Vec2D vScales = new Vec2D(0.0f);
			
			// Each bouncing axis is interpolated between 0 and 1 by m_nProgress, and each axis
			// that does not bounce is fixed at 1.
			for(int i=0;i<2;i++)
			{
				if(m_bBounceAxis[i])
					vScales[i] = MathHelpers.lerp(0.0f, 1.0f, m_nProgress);
				else vScales[i] = 1.0f;
			}
			return vScales;
		}
    }
}
