/*
 * Draws a twinkling sparkle with additive blending: four diagonal rays that pulse in and out
 * around a small diamond, faded in and out on a repeating timer. update drives two clocks, one for
 * the fade cycle and one for the ray motion, and render reads them. The drawing is scaled so the
 * shape fills the item rectangle.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelvoTro
{
	public class GuiSparkle : GuiItem
	{
		public override int getType()
		{
			return 108;
		}
		
		public override string getTypeName()
		{
			return "Sparkle";
		}
		
		public GuiSparkle(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion) { create(); }
		public GuiSparkle(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner, nID, null, vPos, vSize, eAlign) { create(); }
		
		public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion) { return new GuiSparkle(pOwner, pf, nSaveVersion); }
		
		public virtual void Dispose()
		{
			GlobalMembers.mgrTexture.unload(ref m_nImgSparkle);
		}
		
		public override void update(int nDT)
		{
			m_nTime += nDT;
			// The timer runs to 1000 and then restarts at -500, so each flash lasts about a second
			// and is followed by a dark gap of about half a second.
			if (m_nTime > 1000) m_nTime = -500;
			m_nPhaseTime += nDT;
		}
		
		public override void render()
		{
			helper.setBlend(helper.BlendMode.BLEND_ADD);
			
			if (m_nTime > 0)
			{
				// Brightness follows a triangle over the flash, doubled and capped at 1: p 0.1
				// gives 0.4, and from p 0.25 to 0.75 it is full.
				float p = m_nTime / 1000.0f;
				float t1 = 1.0f-System.Math.Abs(p-0.5f)*2.0f;
				t1 = System.Math.Min(t1*2.0f,1.0f);
				
				m_Colour.apply(m_Colour[3] * t1);
				GlobalMembers.mgrTexture.apply(m_nImgSparkle);
				
				Vec2D vPos = getScreenPos();
				Vec2D vSize = getSize();
				Vec2D vCentre = vPos + vSize*0.5f;
				
				float fRadius = 8;
				float fLen = (float)(System.Math.Cos(MathHelper.ToRadians(45))*fRadius);
				
				WPGL.glPushMatrix();
				WPGL.glTranslatef(vCentre[0], vCentre[1], 0);
				// The scale maps about 5.66, which is 8 times cos 45°, to half the item size, so a
				// ray tip at radius 8 on the diagonal lands near the item's corner.
				WPGL.glScalef(vSize[0]*0.5f/fLen, vSize[1]*0.5f/fLen, 1);
				
				Vec2D[] vDir = new Vec2D[4];
				vDir[0] = new Vec2D(1.0f,1.0f);
				vDir[1] = new Vec2D(1.0f,-1.0f);
				vDir[2] = new Vec2D(-1.0f,-1.0f);
				vDir[3] = new Vec2D(-1.0f,1.0f);
				
				// Rays run on a 900 ms cycle, each a quarter cycle behind the last; each one runs
				// from length 1 to an end that swings between 4 and 8.
				float phase = (m_nPhaseTime%900)/900.0f;
	            for (int i=0; i<4;i++)
				{
	                float p1 = (phase + i*0.25f) % 1.0f;
					float dist = System.Math.Abs(p1-0.5f)*2.0f;				
					
					vDir[i].normalise(1.0f);
					Vec2D vEnd = vDir[i]*(fRadius+dist*fRadius)*0.5f;
					Vec3D e = new Vec3D(vEnd);					
					helper.fillLine(new Vec3D(vDir[i]), e, 1.0f);
	            }
				
				// The texture is taken off so the 2x2 square, turned 45°, fills in as a solid
				// diamond at the centre.
				GlobalMembers.mgrTexture.remove();
				
				WPGL.glRotatef(45, 0,0,1);
				helper.fillRect(-1,-1,2,2);
					
				WPGL.glPopMatrix();
			}
			
			// The base render also runs under additive blending; the normal mode is restored only
			// after it.
			base.render();
			
			helper.setBlend(helper.BlendMode.BLEND_NORMAL);
		}
		
		private void create()
		{
			m_nImgSparkle = GlobalMembers.mgrTexture.load("ui/sparkle.png", PtoImgFormat.IMG_FORMAT_RGBA, true, false);
			// A random start offsets each sparkle's cycle so that several don't flash together.
			m_nTime = -500 + RandomNumbers.NextNumber()%1500;
			m_nPhaseTime = 0;
			
			m_bAutoSizeToData = false;
		}
		
		private int m_nTime;
		private int m_nPhaseTime;
		private int m_nImgSparkle;
	}
}
