#if XNA_BUILD
using FCArcade;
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
	public class SceneAbout : Scene 
	{
		public SceneAbout(string sName) : base(sName)
		{
			m_bDeleteMe = true;
		}
		
		public const int GUI_FRAME = 220186928;
		public const int GUI_MR_OGLE = 187895188;
		public const int GUI_LBL_JALVILIX1 = 179156424;
		public const int GUI_LBL_JALVILIX2 = 179156425;
		public const int GUI_LBL_VERSION = 273806992;
		public const int GUI_LBL_JALVILIX3 = 179156426;
		public const int GUI_BTN_BACK = 17205579;
		public const int GUI_ORIGIN_LOGO_IS_HERE = 70031059;
		public const int GUI_LBL_JALVILIX4 = 179156427;
	
		 private GuiProgressFrame m_pFrame = null;

		//-----------------------------------------------------------------------------
		public override void showScene()
		{
			base.showScene();

			GuiSlideFrame pFrame = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME, 0);
			var size_pos = pFrame.getSize();

			GuiLabel pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_JALVILIX1, 0);
			GuiLabel pFontLabel = pLabel;

			float fWidth, fHeight;
			{
				var vSize1 = pLabel.getSizeL();
				fWidth = vSize1[0];
				fHeight = GlobalMembers.mgrFont.getWrapHeight(pFontLabel.m_nFont, GlobalMembers.mgrStrings.getString(pLabel.getTextID()), fWidth, pLabel.m_nScale);
			}
			pLabel.setSize(new Vec2D(fWidth, fHeight));
			var pos_tmp = pLabel.getPos();
			var size_tmp = pLabel.getSize();

			pos_tmp.y = size_pos.y - 60 - size_tmp.y;
			pLabel.setPos(pos_tmp);

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_JALVILIX2, 0);

			{
				var vSize2 = pLabel.getSizeL();
				fWidth = vSize2[0];
				fHeight = GlobalMembers.mgrFont.getWrapHeight(pFontLabel.m_nFont, GlobalMembers.mgrStrings.getString(pLabel.getTextID()), fWidth, pLabel.m_nScale);
			}
			pLabel.setSize(new Vec2D(fWidth, fHeight));
			var pos_t = pLabel.getPos();
			var size_t = pLabel.getSize();

			pos_t.y = pos_tmp.y - size_t.y - 8;
			pLabel.setPos(pos_t);


			GuiLabel pLblVersion = (GuiLabel)m_Gui.getItem(GUI_LBL_VERSION, 0);

			int id_returned = pLblVersion.getTextID();
			if((GlobalMembers.mgrStrings.getStringsLang() == 5) || (GlobalMembers.mgrStrings.getStringsLang() == 10))
			{
				GlobalMembers.g_tmpStr = string.Format("{0}[{1}]", GlobalMembers.mgrStrings.getString(id_returned), GlobalMembers.g_pEng.getBuildString());
			}
			else 
			{
        		GlobalMembers.g_tmpStr = string.Format("{0} [{1}]", GlobalMembers.mgrStrings.getString(id_returned), GlobalMembers.g_pEng.getBuildString());
			}
			GlobalMembers.g_tmpWide.strcpy ( GlobalMembers.g_tmpStr ) ;

			pLblVersion.setText(GlobalMembers.g_tmpWide.ToString());
			var pos_wide = pLblVersion.getPos();
			var size_wide = pLblVersion.getSize();

			pos_wide.y = pos_t.y - size_wide.y - 8;
			pLblVersion.setPos(pos_wide);


			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_JALVILIX3, 0);
	
			// manually set the size of the text to better fit text in scene

			{
				var vSize3 = pLabel.getSizeL();
				fWidth = vSize3[0];
				fHeight = GlobalMembers.mgrFont.getWrapHeight(pFontLabel.m_nFont, GlobalMembers.mgrStrings.getString(pLabel.getTextID()), fWidth, pLabel.m_nScale);
			}
			pLabel.setSize(new Vec2D(fWidth, fHeight));
			var pos_lb3 = pLabel.getPos();
			var size_lb3 = pLabel.getSize();

			pos_lb3.y = pos_wide.y - size_lb3.y - 8;
			pLabel.setPos(pos_lb3);

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_JALVILIX4, 0);
			fWidth = pLabel.getSizeL()[0];
			fHeight = GlobalMembers.mgrFont.getWrapHeight(pFontLabel.m_nFont, GlobalMembers.mgrStrings.getString(pLabel.getTextID()), fWidth, pLabel.m_nScale);

			pLabel.setSize(new Vec2D(fWidth, fHeight));
			var pos_lb4 = pLabel.getPos();
			var size_lb4 = pLabel.getSize();

			pos_lb4.y = pos_lb3.y - size_lb4.y;
			pLabel.setPos(pos_lb4);
	
			bool isGame = GlobalMembers.g_pEng.getScene("game", false).m_bActive;
			bool isShip = GlobalMembers.g_pEng.getScene("menuShip", false).m_bActive;

			if((isGame == true)&&(isShip == false))
			{
				GuiItem pBackBtn = m_Gui.getItem(GUI_BTN_BACK, 0);
				var back_posL = pBackBtn.getPosL();
				back_posL.x = back_posL.x + 40;
				pBackBtn.setPosL(back_posL);
			}
	
			FCHelpers.setButtonSound (this, GUI_BTN_BACK, SoundConstant.SND_CANCEL) ;
			m_Gui.getItem(GUI_BTN_BACK, 0).setHidden(true);
		}
		
		//-----------------------------------------------------------------------------
		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{
			int nID = pItem.getID();
		
			switch (type)
			{
				case GuiEventType.GUI_BTN_CLICK:
				{
					int nButton = nID;
					switch (nButton)
					{
						case GUI_BTN_BACK:
							GlobalMembers.g_pEng.popScene();
							break;
						default:
							break;
					}
				}break;
			}
		}

		//-----------------------------------------------------------------------------
		public override void update(int nDT)
		{
			if (GlobalMembers.g_bHandleBackButton)
			{
				GlobalMembers.g_bHandleBackButton = false;
				guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_BACK, 0));//BackButton
			}
			base.update(nDT);
		}
		
		//---------------------------------------------------------------------
		public override void render(bool bTop)
		{
			helper.set2DViewport();
			if (!bTop) return;
			base.render(bTop);
		}


		//-----------------------------------------------------------------------------
		public override bool mouseEvent(PtEvent e)
		{
			MrOgle pMrOgle = (MrOgle)m_Gui.getItem(GUI_MR_OGLE, 0);
			pMrOgle.globalMouseEvent(ref e);

			return base.mouseEvent(e);
		}
	}
}
