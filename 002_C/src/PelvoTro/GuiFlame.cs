/*
 * Draws a pulsing flame image, rotated about the item's centre, whose length follows a Pulse value
 * that update advances. The saved form holds the angle, the width scale and the pulse range and
 * period; the length scale is set only at run time through setLengthScale.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelvoTro
{
	public class GuiFlame : GuiItem
	{
		public override int getType()
		{
			return 126;
		}
		
		public override string getTypeName()
		{
			return "Mothership Flame";
		}
		
		public GuiFlame(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner, nID, sImg, vPos, vSize, eAlign) { init(); }
		/// <summary>
		/// After the base data come the angle, width scale, pulse minimum, maximum and period, in
		/// that order, replacing the defaults set by init.
		/// </summary>
		public GuiFlame(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion) {
			init();
			m_fAngle = pf.getFloat();
			m_fWidthScale = pf.getFloat();
			
			float fMin = pf.getFloat();
			float fMax = pf.getFloat();
			int nPeriod = pf.getInt();
			m_pulse.set(fMin, fMax, nPeriod);
		}
		
		public override void update(int nDT) { m_pulse.update(nDT); }
		
		public override void render()
		{ 
			float fScale = GlobalMembers.g_GameState.nSpriteScaleInv;
			Vec2D vTL = getScreenPos();
			Vec2D vSize = getSize();
			
			//rendering
			if (m_nImg != -1 && !m_bHidden)
			{
				WPGL.glPushMatrix();
				
				// The centre is floored to whole pixels before the rotation is applied.
				WPGL.glTranslatef((float)(vTL[0] + System.Math.Floor(vSize[0]*0.5f)), (float)(vTL[1] + System.Math.Floor(vSize[1]*0.5f)), 0);
				WPGL.glRotatef(m_fAngle, 0,0,1);
				
				helper.setBlend(m_eBlendMode);
				
				m_Colour.apply();
				GlobalMembers.mgrTexture.apply(m_nImg);
				
				// The drawn size comes from the texture scaled by the inverse sprite scale; the
				// item's own size only places the centre.
				vSize = GlobalMembers.mgrTexture.getImgSize(m_nImg)*fScale;
				vSize[1] *= m_fWidthScale;
				
				// Example: an image 64 wide at scale 1, pulse 0.85 and length scale 2 gives a
				// flame 108.8 long.
				float fWidth = vSize[0]*m_pulse.getValue()*m_fLengthScale;
				// The rectangle runs from -fWidth to 0, so the flame reaches back from the centre
				// along the rotated negative x axis, centred across it. Children are not drawn.
				helper.fillRect(-fWidth, -vSize[1]*0.5f, fWidth, vSize[1]);
				
				WPGL.glPopMatrix();
			}
		}
		
		public void setLengthScale(float fLenghtScale) { m_fLengthScale = fLenghtScale; }
		
		private void init()
		{
			m_fAngle = 0;
			m_fWidthScale = 1;
			m_fLengthScale = 1;
			m_pulse.set(0.7f, 1.0f, 100); //min, max, period
			m_bAutoSizeToData = false;
		}
		
		private float m_fAngle;
		private float m_fWidthScale; // width relative to an image scale fScaleSprite
		private float m_fLengthScale; // scale flame legth
		private Pulse m_pulse = new Pulse();
	}
}
