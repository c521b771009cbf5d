/*
 * Draws a solid-colour rectangle: when it is visible, it applies its colour and blend mode,
 * unbinds any texture and fills its screen rectangle, then always runs the base render.
 */
using System;
using Microsoft.Xna.Framework;

namespace PelvoTro
{
	public class GuiRect : GuiItem
	{
		public GuiRect (Scene pOwner, int nID, String sImg, Vec2D vPos, Vec2D vSize) : this (pOwner, nID, sImg, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL) {
		}
		
		public GuiRect (Scene pOwner, int nID, String sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) : base(pOwner, nID, sImg, vPos, vSize, eAlign) {
		}
		
        public GuiRect(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion)	{
		}

		public override int getType () {
			return (int)GuiItemType.GUI_ITEM_RECT;
		}
		
		public override String getTypeName() {
			return "Fill Rect";
		}
		
		public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion) {
			return new GuiRect(pOwner, pf, nSaveVersion);
		}
		
		public override void render() {
			Vec2D vPos = getScreenPos();
			Vec2D vSize = getSize();
			
			
			if (!m_bHidden) {
				m_Colour.apply();
				helper.setBlend(m_eBlendMode, false);
				// Unbinding the texture makes the fill plain colour instead of sampling whatever
				// image was bound last.
				GlobalMembers.mgrTexture.remove(false);
				helper.fillRect(vPos, vSize, 0);
			}

			base.render();
		}
	}
}
