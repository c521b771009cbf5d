/*
 * Slides an item in or out by shifting it a fraction of its own size, with that fraction taken
 * from GuiProgressFrame's progress. Sliding in and sliding out have separate direction vectors,
 * and the one used depends on m_bIn. The item can optionally be clipped to its own resting
 * rectangle so that only the part inside that area shows. slideIn, slideOut and slideQuick wrap
 * goIn, goOut and goQuick and pass on whether the move started.
 */
namespace PelvoTro
{
    public class GuiSlideFrame : GuiProgressFrame
    {
		public override int getType() { return (int)(GuiItemType.GUI_ITEM_SLIDE_FRAME); }
        public override string getTypeName() { return "Slide Frame"; }

		public GuiSlideFrame(Scene pOwner, int nID, string sImg,
							Vec2D vPos, Vec2D vSize):
			this(pOwner, nID, sImg, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
        { }

		protected Vec2D m_vSlideAxisIn = new Vec2D(0.0f);
		protected Vec2D m_vSlideAxisOut = new Vec2D(0.0f);

		public GuiSlideFrame(Scene pOwner, int nID, string sImg,
							Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) :
			base(pOwner, nID, sImg, vPos, vSize, eAlign)
		{
			// By default the frame moves at speed 4, slides in along (1, 0) and out along (−1, 0),
			// and has clipping off.
			m_nSpeed = 4.0f;
			m_vSlideAxisIn = new Vec2D(1, 0);
			m_vSlideAxisOut = new Vec2D(-1, 0);
			m_bClip = false;
		}

		
		public GuiSlideFrame(Scene pOwner, PFile pf, int nSaveVersion) :
			base(pOwner, pf, nSaveVersion)
		{
			// Saves older than version 14 are forced to speed 4.
			if(nSaveVersion<14)
				m_nSpeed = 4.0f;
			m_vSlideAxisIn = new Vec2D(1, 0);
			m_vSlideAxisOut = new Vec2D(-1, 0);
			if(nSaveVersion >= 15)
			{
				// Versions 15 to 21 store only the in direction as two ints, and the out direction
				// is its negation; version 22 and later store both vectors.
				if(nSaveVersion < 22)
				{
					m_vSlideAxisIn[0] = (int)pf.getInt();
					m_vSlideAxisIn[1] = (int)pf.getInt();
					m_vSlideAxisOut = -m_vSlideAxisIn;
				}
				else
				{
					//Load the vectors
					m_vSlideAxisIn = pf.getVec2D();
					m_vSlideAxisOut = pf.getVec2D();
				}
			}
			// Clipping is not part of the saved data, so it is always off after loading.
			m_bClip = false;
		}

        public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
        {
            return new GuiSlideFrame(pOwner, pf, nSaveVersion);
        }

        public override void render()
        {
            // Important to not have any fp errors - skip the whole shebang if in final position.
            if (this.finishedAnim() == true && m_nProgress > 0.5f)
            {
                // This branch is reached only when the animation has finished at the high end of
                // progress; there the item is drawn untransformed.
                base.render();
                return;
            }

            // Get offsets and stuff
            Vec2D vOffs = getOffsets();
            Vec2D vPos = this.getScreenPos();
            Vec2D vSize = getSize();

            //ClipPlane:
            if (this.m_bClip)
                helper.setClip2D(vPos[0], vPos[1], vSize[0], vSize[1]);

            //Matrix:
            WPGL.glPushMatrix();
            // The offsets are fractions of the item size, and multiplying by the size turns them
            // into pixels.
            WPGL.glTranslatef(vOffs[0] * vSize[0], vOffs[1] * vSize[1], 0.0f);

            base.render();

            WPGL.glPopMatrix();

            // The clip is reset only after the matrix has been popped, which mirrors the order in
            // which both were set.
            if (this.m_bClip)
                helper.resetClip2D();
        }

        public void setSlideAxisIn(Vec2D vDir)
        {
            m_vSlideAxisIn = vDir;
        }

		public void setSlideAxisOut(Vec2D vDir)
		{
			m_vSlideAxisOut = vDir;
		}

		public void setClip(bool bClip)
		{
			m_bClip = bClip;
		}

		public bool slideIn(GuiItem pEventItem=null)
		{
			//so you can invoke and know whether it is going in right away.
            if (this.goIn(pEventItem)) { return true; }
            return false;
		}

		public bool slideOut(GuiItem pEventItem=null)
		{
			if(this.goOut(pEventItem)) {return true;}
			return false;
		}

		public bool slideQuick(GuiItem pEventItem = null)
		{
			if(this.goQuick(pEventItem)) return true;
			return false;
		}
		
		// Get progress offsets
		public virtual Vec2D getOffsets()
		{
            Vec2D vOffs = new Vec2D(0.0f);
			
			// The direction vector is chosen by the current in/out state.
			Vec2D vSlideDir = m_bIn ? m_vSlideAxisIn : m_vSlideAxisOut;
            // A component counts only if its magnitude is above 0.5, so each component acts as a
            // sign and smaller components leave that axis still.
            if (vSlideDir[0] < -0.5f || vSlideDir[0] > 0.5f)
			{
                // Example, sliding in along (1, 0) at progress 0.25: lerp gives −0.75, and neither
                // flip applies, so the item sits 0.75 widths left of rest and moves right. With a
                // direction of −1 the first flip makes it +0.75.
                vOffs[0] = MathHelpers.lerp(-1.0f, 0.0f, m_nProgress);
                if (vSlideDir[0] < 0.5f)
					vOffs[0] = -vOffs[0];
                // The out case flips the sign again, so an out vector slides the item toward the
                // side that the vector points to.
                if (m_bIn == false)
					vOffs[0] = -vOffs[0];
			}
			else vOffs[0] = 0.0f;
            if (vSlideDir[1] < -0.5f || vSlideDir[1] > 0.5f)
			{
                vOffs[1] = MathHelpers.lerp(-1.0f, 0.0f, m_nProgress);
                if (vSlideDir[1] < 0.5f)
					vOffs[1] = -vOffs[1];
                if (m_bIn == false)
					vOffs[1] = -vOffs[1];
			}
            else vOffs[1] = 0.0f;
			
			return vOffs;
		}

        protected bool m_bClip;
    }
}
