using FCArcade;
#if XNA_BUILD
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#elif WINCE_BUILD
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using FCArcade;
#endif

namespace FCArcade
{
	public class GuiLoadingWheel : GuiItem
	{
		protected int m_nImgWheel;
		protected int m_nImgShip;

		//---------------------------------------------------------------------
		public override int getType() 
		{
			return 106;
		}

		//---------------------------------------------------------------------
		public override string getTypeName() 
		{
			return "Loading Wheel";
		}

		public GuiLoadingWheel(Scene pOwner, PFile pf, int nSaveVersion) 
			: base(pOwner, pf, nSaveVersion)
		{
			create();
		}

		//-----------------------------------------------------------------------------
		public GuiLoadingWheel(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize) 
			: this(pOwner, nID, sImg, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
		{
		}

		//-----------------------------------------------------------------------------
		public GuiLoadingWheel(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) 
			: base(pOwner, nID, sImg, vPos, vSize, eAlign)
		{
			create();
		}

		//-----------------------------------------------------------------------------
		public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
		{
			return new GuiLoadingWheel(pOwner, pf, nSaveVersion);
		}

		//-----------------------------------------------------------------------------
		public override void render() 
		{
			var vSize = getSize();
			var vTopLeft = getScreenPos();
			var vCenter = vTopLeft + vSize*0.5f;

			GlobalMembers.mgrTexture.apply(m_nImgWheel, false);

			WPGL.glPushMatrix();
			WPGL.glTranslatef(vCenter[0], vCenter[1], 0);
			WPGL.glScalef(vSize[0], vSize[1], 1);

			float nProgress = m_pOwner.m_nSceneTime % 1000 / (float)1000;
			float nCurId = nProgress*12;

			for (int i = 0; i < 12; ++i)
			{
				float nId = i <= nCurId ? i : i - 12;
				float nAlpha = 1f - (nCurId - nId)/12f;
				WPGL.glColor4f(1f, 1f, 1f, nAlpha*m_Colour[3]);
				helper.fillRect(-.5f, -.5f, 1, 1, 0);
				WPGL.glRotatef(-30, 0f, 0f, 1f);
			}
			WPGL.glRotatef(-nProgress*360f + 30f, 0f, 0f, 1f);

			WPGL.glColor4f(1, 1, 1, m_Colour[3]);

			GlobalMembers.mgrTexture.apply(m_nImgShip, false);
			helper.fillRect(-.5f, -.5f, 1, 1, 0);

			WPGL.glPopMatrix();
			base.render();
		}

		//---------------------------------------------------------------------
		public override void delete() 
		{
			base.delete();
			GlobalMembers.mgrTexture.unload(ref m_nImgWheel);
			GlobalMembers.mgrTexture.unload(ref m_nImgShip);
		}

		//-----------------------------------------------------------------------------
		protected void create() 
		{
			m_nImgWheel = GlobalMembers.mgrTexture.load("ui/loading_wheel.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_nImgShip = GlobalMembers.mgrTexture.load("ui/loading_ship.png", PtoImgFormat.IMG_FORMAT_RGBA);
		}
	}
}
