/*
 * Draws a row of equally spaced dots centred in the item, one highlighted in blue and the rest in
 * grey, like a page indicator. setCount and setValue set how many dots there are and which one is
 * active, and render places and tints each dot.
 */
namespace FCArcade
{
	//!CLASS
	//!-----
	// GuiDots
	//!DESC
	//!-----
	// Dots gui object
	class GuiDots : GuiItem
	{
		public GuiDots(Scene pOwner, int nID,
			string sImg,
			Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL)
			: base(pOwner, nID, sImg, vPos, vSize, eAlign)
		{ init(); }

		public GuiDots(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion) { init(); }

		public override int getType() { return (int)CustomGuis.GUI_ITEM_DOTS; }
		public override string getTypeName() { return "Dots"; }

		public void setCount(int nCount) { m_nCount = nCount; if (m_nCount < 1) m_nCount = 1; }
		/// <summary>
		/// The value is clamped against the current count, so call setCount first. For example,
		/// with a count of 3, setValue(5) stores 2. A later setCount does not re-clamp the value.
		/// </summary>
		public void setValue(int nValue) { m_nValue = nValue;  MathHelpers.clampVal(ref m_nValue, 0, m_nCount - 1); }

		int m_nCount;
		int m_nValue;
		int m_nImgDot;

		// internal
		void init() { m_nCount = 1; m_nValue = 0; m_nImgDot = GlobalMembers.mgrTexture.load("ui/ipod_dot.png", PtoImgFormat.IMG_FORMAT_RGBA, false); }
		public override void render()
		{
			// blah colours
			PColour idle = new PColour(153, 148, 141, 255);
			PColour actv = new PColour(30, 112, 206, 255);


			GlobalMembers.mgrTexture.apply(m_nImgDot);
			// Rendering
			Vec2D screenPos = getScreenPos() + (getSize() * 0.5f);
			Vec2D ImgSize = GlobalMembers.mgrTexture.getImgSize(m_nImgDot, true);
			// Each dot is followed by a gap one dot wide, and the last dot has no gap after it.
			// For example, 3 dots of width 8 give (3*2-1)*8 = 40, so the first dot starts 20 left
			// of the centre.
			float dotsWidth = (((m_nCount * 2) - 1) * ImgSize[0]);
			Vec2D StartPos = new Vec2D((float)screenPos[0] - (dotsWidth * 0.5f), screenPos[1]);

			for (int i = 0; i < m_nCount; i++)
			{
				if (i == m_nValue)
				{
					actv.apply(m_Colour[3]);
				}
				else
				{
					idle.apply(m_Colour[3]);
				}

				// Each dot is vertically centred on the item's middle, and then the x position
				// moves on by one dot plus one gap.
				helper.fillRect((int)StartPos[0], (int)(StartPos[1] - (ImgSize[1] * 0.5f)), ImgSize[0], ImgSize[1], 0);
				StartPos[0] += (ImgSize[0] * 2);
			}


		}

	}
}
