/*
 * Draws the item's image flipped horizontally, vertically or both within its own rectangle, then
 * draws its children unflipped. Without any mirroring it hands the whole job to the base render.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelvoTro
{
	public class GuiMirrorFrame : GuiItem
	{
		public override int getType()
		{
			return 121;
		}
		
		public override string getTypeName()
		{
			return "Mirror Frame";
		}
		
		public GuiMirrorFrame(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner, nID, sImg, vPos, vSize, eAlign) { init(); }
		/// <summary>
		/// The two mirror flags are read after the base data, X first.
		/// </summary>
		public GuiMirrorFrame(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion)
		{
			init();
			m_bMirrorX = pf.getBool();
			m_bMirrorY = pf.getBool();
		}
		
		public override void render() { 
			
			if (!m_bMirrorX && !m_bMirrorY) { base.render(); return; }
			
			Vec2D vTL = getScreenPos();
			Vec2D vSize = getSize();
			
			float fScaleX = m_bMirrorX ? -1 : 1;
			float fScaleY = m_bMirrorY ? -1 : 1;
			
			// Translating by 2x+w and then scaling by -1 reflects about the item's centre: with x
			// 100 and w 50, 100 maps to 150 and 150 to 100, so the image stays in place.
			float fTranslateX = m_bMirrorX ? 2*vTL[0] + vSize[0] : 0;
			float fTranslateY = m_bMirrorY ? 2*vTL[1] + vSize[1] : 0;
			
			//rendering
			if (m_nImg != -1 && !m_bHidden)
			{
				WPGL.glPushMatrix();
				
				WPGL.glTranslatef(fTranslateX, fTranslateY, 0);
				WPGL.glScalef(fScaleX, fScaleY, 1);
				
				m_Colour.apply();
				helper.setBlend(m_eBlendMode);
				
				if (m_bStretch)
				{
					helper.drawImageStretch(m_nImg, vTL, vSize, m_nStretchCW, m_nStretchCH);
				}
				else
				{
					GlobalMembers.mgrTexture.apply(m_nImg);
					helper.fillRect(vTL, vSize);
				}
				
				WPGL.glPopMatrix();
			}
			
			// Children are drawn after the matrix is popped, so they aren't mirrored.
			if(!m_bHidden)
			{
				for (GuiItem pItem=m_pChildren; pItem!=null; pItem=pItem.getNext())
				{
					if (!pItem.getHidden())
					{
						pItem.render();
					}
				}
			}
		}
		
		private void init()
		{
			m_bMirrorX = false;
			m_bMirrorY = false;
		}
		
		private bool m_bMirrorX;
		private bool m_bMirrorY;
	}
}
