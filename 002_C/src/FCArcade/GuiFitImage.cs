/*
 * Draws an item's texture centred in its box, scaled down uniformly when it is too large and never
 * enlarged.
 */
namespace FCArcade
{
	public class GuiFitImage:GuiItem
	{
		public override int getType()
		{
			return 120;
		}
		public override string getTypeName()
		{
			return "Fit Image";
		}

		public GuiFitImage(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner, nID, sImg, vPos, vSize, eAlign)
		{
			init();
		}
		public GuiFitImage(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion)
		{
			init();
		}

		public override void render()
		{
			Vec2D pos = getScreenPos();
			Vec2D size = getSize();

			if (m_nImg != -1 && !m_bHidden)
			{
				Vec2D imgSize = GlobalMembers.mgrTexture.getImgSize(m_nImg, true);
				float fWidthRatio = (float)(size[0] / imgSize.x);
				float fHeightRatio = (float)(size[1] / imgSize.y);

				// Shrinks by the smaller ratio to keep the aspect; e.g. a 200×50 image in a 100×50
				// box gives ratios 0.5 and 1, so it draws at 100×25 with offset (0, 12) after
				// truncating to whole pixels.
				if (fWidthRatio < 1 || fHeightRatio < 1)
				{
					imgSize *= MathHelpers.min(fWidthRatio, fHeightRatio);
				}

				Vec2D offset = (size - imgSize) * 0.5f;
				offset.@set((int)offset[0], (int)offset[1]);

				helper.setBlend(m_eBlendMode);

				m_Colour.apply();
				GlobalMembers.mgrTexture.apply(m_nImg);
				helper.fillRect(pos + offset, imgSize);
			}
		}
		private void init()
		{
		}
	}
}
