using System.Collections.Generic;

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
	public class SceneStats : Scene 
	{
		public const int GUI_GLOW = 159878803;
		public const int GUI_FRAME = 220186928;
		public const int GUI_SCROLL_FRAME = 199148295;
		public const int GUI_STATS = 235676020;
		public const int GUI_BG = 5862158;
		public const int GUI_STATS_GLOBAL = 249037028;
		public const int GUI_IMG_GLOBAL = 126683864;
		public const int GUI_LBL_TITLE_5 = 215264565;
		public const int GUI_LBL_STAT_5 = 117679960;
		public const int GUI_LBL_TITLE_4 = 215264564;
		public const int GUI_LBL_STAT_4 = 117679959;
		public const int GUI_LBL_TITLE_3 = 215264563;
		public const int GUI_LBL_STAT_3 = 117679958;
		public const int GUI_LBL_TITLE_2 = 215264562;
		public const int GUI_LBL_STAT_2 = 117679957;
		public const int GUI_LBL_TITLE_1 = 215264561;
		public const int GUI_LBL_STAT_1 = 117679956;
		public const int GUI_BTN_ACHIEVEMENTS = 51756587;
		public const int GUI_BTN_LEADERBOARDS = 238076511;
		public const int GUI_LBL_RANK = 253008816;
		public const int GUI_LBL_RANK_PERCENT = 65270046;
		public const int GUI_MR_OGLE = 187895188;
		public const int GUI_LBL_HIGHEST_SCORE = 114029038;
		public const int GUI_STATS_MODE = 2171196;
		public const int GUI_GRAPH_BG = 97995435;
		public const int GUI_GRAPH = 221372951;
		public const int GUI_ARROW = 214275920;
		public const int GUI_LBL_MODE_STAT_1 = 73289280;
		public const int GUI_LBL_MODE_STAT_2 = 73289281;
		public const int GUI_LBL_MODE_STAT_3 = 73289282;
		public const int GUI_IMG_MODE = 167266468;
		public const int GUI_IMG_MODE_BOT_3 = 211201742;
		public const int GUI_IMG_MODE_BOT_2 = 211201741;
		public const int GUI_IMG_MODE_BOT_1 = 211201740;
		public const int GUI_BTN_MODE_LEADERBOARDS = 228917167;
		public const int GUI_MR_OGLE_MODE = 42452058;
		public const int GUI_DOTS = 159774420;
		
		public const int GUI_BTN_BACK = 1;	

		protected int m_nPage;
		protected int m_nColumn;
		protected SceneBackground m_pBg;
		protected GuiSlideFrame m_pFrame;
		protected GuiSnapScroll m_pScrollFrame;
		protected Stack<int> m_pageStack;
		protected Vec2D m_vScrollOrigin = new Vec2D();
		
		public SceneStats(string sName) : base(sName)
		{
			m_pageStack = new Stack<int>();
			m_pageStack.Clear();
		}
		
		
		public override void showScene()
		{
			base.showScene();
			m_pBg = (SceneBackground)GlobalMembers.g_pEng.getScene("background", false);
			m_pBg.setSkyColour(GlobalMembers.g_skyColour, false);
			m_pBg.setOffset(0.7f, 5f);

			m_nColumn = -1;
			m_nPage = -1;
			m_pageStack.Clear();
			setPage(0, true);

			m_pFrame = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME, 0);
			m_pFrame.slideIn(null);

			m_pScrollFrame = (GuiSnapScroll)m_Gui.getItem(GUI_SCROLL_FRAME, 0);
			m_pScrollFrame.setInterval(m_pScrollFrame.getSize()[0] * 2);
			m_pScrollFrame.setRange(0, 3);
			m_pScrollFrame.setMinimumDistance(10 * GlobalMembers.g_GameState.nSpriteScale);
			m_pScrollFrame.setMinimumVelocity(0.00001f);
			m_pScrollFrame.setDeceleration(0f);

			GuiDots pDots = (GuiDots)m_Gui.getItem(GUI_DOTS, 0);
			pDots.setCount(4);
			pDots.setValue(m_nPage);

			GuiItem pFullStats = m_Gui.getItem(GUI_STATS, 0);
			m_vScrollOrigin = pFullStats.getPos();

			FCHelpers.setButtonSound (this, GUI_BTN_BACK, SoundConstant.SND_CANCEL) ;

			m_Gui.getItem(GUI_BTN_BACK, 0).setHidden(true);

			regainFocus(null);
		}
		
		//-----------------------------------------------------------------------------
		public override void hideScene()
		{
			base.hideScene();
		}
		
		//-----------------------------------------------------------------------------
		public override void regainFocus(Scene oldTop)
		{
			base.regainFocus(oldTop);
		}
		
		//-----------------------------------------------------------------------------
		public override bool mouseEvent(PtEvent e)
		{
			if (m_pFrame.isAnimatingIn() || m_pFrame.isAnimatingOut())
			{
				return false;
			}

			MrOgle pMrOgle = (MrOgle)m_Gui.getItem(GUI_MR_OGLE, 0);
			pMrOgle.globalMouseEvent(ref e);

			pMrOgle = (MrOgle)m_Gui.getItem(GUI_MR_OGLE_MODE, 0);
			pMrOgle.globalMouseEvent(ref e);

			return base.mouseEvent(e);
		}
		
		//-----------------------------------------------------------------------------
		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{
			int nID = pItem.getID();
			
			if (type == GuiEventType.GUI_BTN_CLICK)
			{
				m_pFrame.slideOut(pItem);
			}
			else if (type == GuiEventType.GUI_FRAME_OUT && nID == GUI_BTN_BACK)
			{
				GlobalMembers.g_pEng.popScene();
			}
			
		}
		
		//---------------------------------------------------------------------
		public override void render(bool bTop)
		{
			helper.set2DViewport();
			GuiItem pItem = m_Gui.getItem(GUI_GLOW, 0);
			PColour c = pItem.getColour();
			c[3] = m_pFrame.getProgress();
			pItem.setColour(c);
			if (bTop)
			base.render(bTop);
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

			m_pBg.update(nDT);

			if (!m_bActive)
			{
				return;
			}

			int nNewPage = (int)(m_pScrollFrame.getOffset() + 0.5f);
			if (m_nPage != nNewPage)
			{
				setPage(nNewPage);
			}

			Vec2D vOffset = new Vec2D(m_vScrollOrigin);
			vOffset[0] += m_pScrollFrame.getItemOffset(m_nPage);

			GuiItem pFullStats = m_Gui.getItem(GUI_STATS, 0);
			pFullStats.setPos(vOffset);

			GuiDots pDots = (GuiDots)m_Gui.getItem(GUI_DOTS, 0);
			pDots.setValue(m_nPage);

			GuiGraph pGraph = (GuiGraph)m_Gui.getItem(GUI_GRAPH, 0);
			if (m_nColumn != pGraph.getSelection())
			{
				setColumn(pGraph.getSelection());
			}
		}

		//-----------------------------------------------------------------------------
		public void showPage(int nMode, bool bSnap = false)
		{
			m_pScrollFrame.setValue(nMode, bSnap);
		}

		//-----------------------------------------------------------------------------
		protected void setPage(int nPage, bool bPushToStack = true) 
		{
			if (nPage < 0 || nPage >= 4)
			{
				return;
			}

			m_nPage = nPage;

			if (nPage == 0)
			{
				setGlobal();
				return;
			}

			setMode(nPage);
		}

		//-----------------------------------------------------------------------------
		protected void setGlobal() 
		{
			var pProfile = GlobalMembers.g_pProfile;
			var sWide = GlobalMembers.g_tmpWide;

			m_Gui.getItem(GUI_STATS_GLOBAL, 0).setHidden(false);
			m_Gui.getItem(GUI_STATS_MODE, 0).setHidden(true);

			GuiLabel pLabel = null;

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_TITLE_1, 0);
			pLabel.setText(659);	//"Games Played:");

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_STAT_1, 0);
			var nValues = GlobalMembers.VAR(SaveVars.SV_GAMES_PLAYED);
			sWide.formatNumber(pProfile.getVarI(nValues[0], nValues[1]), false);
			pLabel.setText(sWide.ToString());

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_TITLE_2, 0);
			pLabel.setText(668);	//"Planes Landed:");

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_STAT_2, 0);
			nValues = GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED);
			sWide.formatNumber(pProfile.getVarI(nValues[0], nValues[1]), false);
			pLabel.setText(sWide.ToString());

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_TITLE_3, 0);
			pLabel.setText(663);	//"Longest Time Played:");

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_STAT_3, 0);
			nValues = GlobalMembers.VAR(SaveVars.SV_LONGEST_TIME);
			sWide.formatTimeBig(pProfile.getVarI(nValues[0], nValues[1]) / 1000);
			pLabel.setText(sWide.ToString());

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_TITLE_4, 0);
			pLabel.setText(656);	//"Total Coins Earned:");

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_STAT_4, 0);
			nValues = GlobalMembers.VAR(SaveVars.SV_CASH);
			sWide.formatNumber(pProfile.getVarL(nValues[0], nValues[1]), false);
			pLabel.setText(sWide.ToString());

			{
				int nCurrent = 0;
				int nMax = 0;

				var list = GlobalMembers.mgrAchievements.getList();
				foreach (var ptr in list)
				{
					nMax += ptr.nPoints;
					if (ptr.bAchieved)
					{
						nCurrent += ptr.nPoints;
					}
				}

				pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_TITLE_5, 0);
				pLabel.setText(654);	//Achievement Points:");
				pLabel.setHidden(true);

				sWide.printf("{0}/{1}", nCurrent, nMax);
				pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_STAT_5, 0);
				pLabel.setText(sWide.ToString());
				pLabel.setHidden(true);
			}

			ulong nHighestScore = 0;

			for (int i = 0; i < 4; ++i)
			{
				nValues = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_SCORE, i);
				ulong nScore = pProfile.getVarL(nValues[0], nValues[1]);
				if (nScore > nHighestScore)
				{
					nHighestScore = nScore;
				}
			}

			pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_HIGHEST_SCORE, 0);
			pLabel.setText(sWide.formatNumber(nHighestScore).ToString());
			pLabel.m_nScale = MathHelpers.min(1f, pLabel.getSize()[0] / pLabel.getTextWidth());

			GuiItem pBtnAchieve = m_Gui.getItem(GUI_BTN_ACHIEVEMENTS, 0);
			pBtnAchieve.setHidden(true);

			GuiItem pBtnLeaderboard = m_Gui.getItem(GUI_BTN_LEADERBOARDS, 0);
			pBtnLeaderboard.setHidden(true);

			GuiItem pLabelRank = m_Gui.getItem(GUI_LBL_RANK, 0);
			pLabelRank.setHidden(true);
		}

		//-----------------------------------------------------------------------------
		protected void setMode(int nMode) 
		{
			string sIcon = string.Format("ui/mode/mode_{0:D2}_title.png", nMode);
			GuiItem pImg = m_Gui.getItem(GUI_IMG_MODE, 0);
			pImg.setImage(sIcon);

			m_Gui.getItem(GUI_STATS_GLOBAL, 0).setHidden(true);
			m_Gui.getItem(GUI_STATS_MODE, 0).setHidden(false);

			GuiGraph pGraph = (GuiGraph)m_Gui.getItem(GUI_GRAPH, 0);
			pGraph.setMode(nMode);
			setColumn(pGraph.getSelection());

			GuiItem pBtnLeader = m_Gui.getItem(GUI_BTN_MODE_LEADERBOARDS, 0);
			pBtnLeader.setHidden(true);
		}

		//-----------------------------------------------------------------------------
		protected void setColumn(int nColumn) 
		{
			int nMode = m_nPage;

			if (nMode <= 0 || nMode >= 4)
			{
				return;
			}

			m_nColumn = nColumn;

			var pWhite = new PColour(255, 255, 255, 255);
			var pYellow = new PColour(255, 255, 139, 255);

			(m_Gui.getItem(GUI_IMG_MODE_BOT_1, 0)).setImage(-1);
			(m_Gui.getItem(GUI_IMG_MODE_BOT_2, 0)).setImage(-1);
			(m_Gui.getItem(GUI_IMG_MODE_BOT_3, 0)).setImage(-1);
			m_Gui.getItem(GUI_ARROW, 0).setHidden(true);

			((GuiLabel)m_Gui.getItem(GUI_LBL_MODE_STAT_1, 0)).m_nScale = 1;
			((GuiLabel)m_Gui.getItem(GUI_LBL_MODE_STAT_2, 0)).m_nScale = 1;
			((GuiLabel)m_Gui.getItem(GUI_LBL_MODE_STAT_3, 0)).m_nScale = 1;

			if (nColumn < 0)
			{
				((GuiLabel)m_Gui.getItem(GUI_LBL_MODE_STAT_1, 0)).setText(550);//"--   ");
				((GuiLabel)m_Gui.getItem(GUI_LBL_MODE_STAT_2, 0)).setText(550);//"--   ");
				((GuiLabel)m_Gui.getItem(GUI_LBL_MODE_STAT_3, 0)).setText(550);//"--   ");
				return;
			}

			GuiGraph pGraph = (GuiGraph)m_Gui.getItem(GUI_GRAPH, 0);
			GuiItem pArrow = m_Gui.getItem(GUI_ARROW, 0);
			var vPos = new Vec2D(pArrow.getScreenPos());
			var vGraphPos = new Vec2D(pGraph.getScreenPos());
			float nColumnPos = pGraph.getColumnOffset(nColumn);
			vPos[0] = vGraphPos[0] + (int)(nColumnPos - pArrow.getSize()[0]*0.5f);
			pArrow.setPos(vPos + (pArrow.getPos() - pArrow.getScreenPos()));
			pArrow.setHidden(false);

			int nIndex = pGraph.getColumnIndex(nColumn);

			var pGameRecord = GlobalMembers.g_pProfile.m_pScoreHistory[nMode, nIndex];

			{
				GuiLabel pLabel = null;

				pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_MODE_STAT_1, 0);
				pLabel.setText(GlobalMembers.g_tmpWide.formatNumber(pGameRecord.nScore, false).ToString());
				
				float nFinalScale = pLabel.getSize()[0] / pLabel.getTextWidth();
				float nWantedScale = 1;
				pLabel.m_nScale = MathHelpers.min(nWantedScale,nFinalScale);

				pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_MODE_STAT_2, 0);
				pLabel.setText(GlobalMembers.g_tmpWide.formatTimeBig(pGameRecord.nTime/1000).ToString());
				nFinalScale = pLabel.getSize()[0] / pLabel.getTextWidth();
				nWantedScale = 1;
				pLabel.m_nScale = MathHelpers.min(nWantedScale,nFinalScale);

				pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_MODE_STAT_3, 0);
				pLabel.setText(GlobalMembers.g_tmpWide.formatNumber(pGameRecord.nCoins, false).ToString());
				nFinalScale = pLabel.getSize()[0] / pLabel.getTextWidth();
				nWantedScale = 1;
				pLabel.m_nScale = MathHelpers.min(nWantedScale,nFinalScale);
			}

			GuiItem[] aBots =
			{
				m_Gui.getItem(GUI_IMG_MODE_BOT_1, 0),
				m_Gui.getItem(GUI_IMG_MODE_BOT_2, 0),
				m_Gui.getItem(GUI_IMG_MODE_BOT_3, 0)
			};


			int nBots = 0;
			for (int i = 0; i < aBots.Length; ++i)
			{
				if (pGameRecord.nBots[i] >= 0)
				{
					var pBot = GlobalMembers.g_pBotInfo[pGameRecord.nBots[i]];
					aBots[i].setImage(pBot.sIcon);
					++nBots;
				}
			}

			Vec2D vParentSize = aBots[0].getParent().getSizeL();
			float nWidth = vParentSize[0];
			float nSpacing = 30;
			float nX = 0;
			switch (nBots%2)
			{
				case 0:
					nX = nWidth*0.5f - nBots/2*(aBots[0].getSizeL()[0]+nSpacing) + nSpacing*0.5f;
					break;
				case 1:
				default:
					nX = nWidth*0.5f - aBots[0].getSizeL()[0]*0.5f - nBots/2*(aBots[0].getSizeL()[0]+nSpacing);
					break;
			}

			for (int i = 0; i < aBots.Length; ++i)
			{
				if (pGameRecord.nBots[i] >= 0)
				{
					float nY = aBots[i].getPosL()[1];
					aBots[i].setPosL(new Vec2D(nX + i*(aBots[i].getSizeL()[0]+nSpacing), nY));
				}
			}
		}
	}
}
