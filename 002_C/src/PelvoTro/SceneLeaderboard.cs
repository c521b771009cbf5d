/*
 * The scene's state and flow run as follows. showScene sets up the background, the sliding frame
 * and the scroll frame, and reserves one GUI id that every row shares. When no picture is cached
 * yet, it requests the signed-in player's profile picture, then builds the rows with showScores.
 * showScores rebuilds every row for m_nMode and records the history rows in m_vOwnRows.
 * setPhotoImg stores the player's picture in gamerIcon and pushes it to those rows. It is reached
 * from this scene's profile callback and from GuiFriend's. Leaving takes two steps: a back click
 * slides the frame out, and the scene pops only on the later GUI_FRAME_OUT event.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace PelvoTro
{
	/*!
	  \brief Best scores of the leaderboard modes (Infinite, Odyssey, Rescue)

	  GuiFriend rows in a scroll frame: the player's best games from the score
	  history in the profile and, when signed in to Xbox LIVE, the player's LIVE
	  entry for the mode. Previous/next change the mode.
	*/
	public class SceneLeaderboard : Scene
	{
		public const int GUI_FRAME = 220186928;
		public const int GUI_SCROLL = 155531544;
		public const int GUI_LBL_MODE = 252844041;
		public const int GUI_BTN_PREV = 17727287;
		public const int GUI_BTN_NEXT = 17641881;
		public const int GUI_BTN_BACK = 17205579;

		/// <summary>
		/// Used both as each row's height and as the vertical step between rows.
		/// </summary>
		private const float ROW_HEIGHT = 64.0f;

		/// <summary>
		/// Stays -1 until a picture arrives. It survives hideScene, so later shows skip the profile
		/// request.
		/// </summary>
		public int gamerIcon;

		protected SceneBackground m_pBg;
		protected GuiSlideFrame m_pFrame;
		protected GuiScrollFrame m_pScroll;
		protected int m_nItemId;
		protected int m_nMode;
		/// <summary>
		/// Holds only the score-history rows built by showScores; the LIVE row is not added.
		/// </summary>
		protected List<GuiFriend> m_vOwnRows = new List<GuiFriend>();

		public SceneLeaderboard(string sName) : base(sName)
		{
			gamerIcon = -1;
			m_nMode = DefineConstants.FIRST_LB_GAME_MODE;
		}

		//-----------------------------------------------------------------------------
		public override void showScene()
		{
			base.showScene();

			m_pBg = (SceneBackground)GlobalMembers.g_pEng.getScene("background", false);
			m_pBg.setSkyColour(GlobalMembers.g_skyColour, false);
			m_pBg.setOffset(0.7f, 5f);

			m_pFrame = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME, 0);
			m_pFrame.slideIn(null);

			m_pScroll = (GuiScrollFrame)m_Gui.getItem(GUI_SCROLL, 0);
			m_pScroll.setScrollIndicator("ui/scroll_indicator.png");
			m_pScroll.setIndicatorOffset(-6f * GlobalMembers.g_GameState.nSpriteScale);
			m_pScroll.lockAxes(true, false);

			// One id is shared by every row that addRow creates.
			m_nItemId = m_Gui.getFreeIds(1);

			if (gamerIcon == -1)
			{
				SignedInGamer pGamer = Gamer.SignedInGamers[PlayerIndex.One];
				pGamer.BeginGetProfile(getProfileCallback, pGamer);
			}

			showScores();

			FCHelpers.setButtonSound(this, GUI_BTN_BACK, SoundConstant.SND_CANCEL);
			// The back button is hidden, but the hardware back flag still reaches it through
			// update.
			m_Gui.getItem(GUI_BTN_BACK, 0).setHidden(true);
		}

		//-----------------------------------------------------------------------------
		public override void hideScene()
		{
			m_vOwnRows.Clear();
			base.hideScene();
		}

		//-----------------------------------------------------------------------------
		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{
			int nID = pItem.getID();

			if (type == GuiEventType.GUI_BTN_CLICK)
			{
				if (nID == GUI_BTN_BACK)
				{
					// A click only starts the slide-out, tagged with the button. The pop happens
					// when the frame reports GUI_FRAME_OUT for that same item.
					m_pFrame.slideOut(pItem);
				}
				else if (nID == GUI_BTN_PREV || nID == GUI_BTN_NEXT)
				{
					// Modes wrap: next after LAST_LB_GAME_MODE goes to FIRST_LB_GAME_MODE, and
					// previous before FIRST goes to LAST.
					m_nMode += (nID == GUI_BTN_NEXT) ? 1 : -1;
					if (m_nMode > DefineConstants.LAST_LB_GAME_MODE)
						m_nMode = DefineConstants.FIRST_LB_GAME_MODE;
					else if (m_nMode < DefineConstants.FIRST_LB_GAME_MODE)
						m_nMode = DefineConstants.LAST_LB_GAME_MODE;
					showScores();
				}
			}
			else if (type == GuiEventType.GUI_FRAME_OUT)
			{
				if (nID == GUI_BTN_BACK)
				{
					GlobalMembers.g_pEng.popScene();
				}
			}
		}

		//-----------------------------------------------------------------------------
		public override void update(int nDT)
		{
			// The flag is consumed and turned into a back click, so hardware back takes the same
			// slide-out path.
			if (GlobalMembers.g_bHandleBackButton)
			{
				GlobalMembers.g_bHandleBackButton = false;
				guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_BACK, 0));
			}

			base.update(nDT);
			m_pBg.update(nDT);
		}

		//-----------------------------------------------------------------------------
		public override void render(bool bTop)
		{
			helper.set2DViewport();
			// The 2D viewport is set even when the scene is not on top, but its GUI is drawn only
			// when it is on top.
			if (!bTop) return;
			base.render(bTop);
		}

		//-----------------------------------------------------------------------------
		public override bool mouseEvent(PtEvent e)
		{
			// Input is ignored while the frame slides, so no button reacts mid-animation.
			if (m_pFrame.isAnimatingIn() || m_pFrame.isAnimatingOut())
				return false;

			return base.mouseEvent(e);
		}

		//-----------------------------------------------------------------------------
		/*!
		  \brief The player's gamer picture, for the player's rows
		*/
		public void setPhotoImg(int img)
		{
			gamerIcon = img;
			foreach (GuiFriend pRow in m_vOwnRows)
				pRow.setGamerIcon(img);
		}

		/// <summary>
		/// Handles the scene's own request from showScene. Any failure falls back to Icon.png, and
		/// either way setPhotoImg caches the result and applies it to the history rows.
		/// </summary>
		public void getProfileCallback(IAsyncResult result)
		{
			Gamer pGamer = result.AsyncState as Gamer;
			int image;
			try
			{
				GamerProfile profile = pGamer.EndGetProfile(result);
				image = GlobalMembers.mgrTexture.create(profile.GetGamerPicture(), pGamer.Gamertag, PtoImgFormat.IMG_FORMAT_RGBA, 0.5f, -1, true);
			}
			catch (Exception)
			{
				//load default img
				image = GlobalMembers.mgrTexture.load("Icon.png", PtoImgFormat.IMG_FORMAT_RGBA);
			}
			setPhotoImg(image);
		}

		//-----------------------------------------------------------------------------
		protected void showScores()
		{
			// Rows from the previous mode are dropped before the new ones are built.
			m_pScroll.removeAllChildren();
			m_vOwnRows.Clear();

			GuiLabel pLblMode = (GuiLabel)m_Gui.getItem(GUI_LBL_MODE, 0);
			pLblMode.setText(GlobalMembers.g_pGameModes[m_nMode].nTitle);

			SignedInGamer pGamer = Gamer.SignedInGamers[PlayerIndex.One];

			// the best games of the score history, best first
			List<ScoreInfo> vScores = new List<ScoreInfo>();
			// Each mode has 50 history slots, and a slot counts only when its nDate is above 0.
			// The kept scores are sorted high to low and trimmed to MAX_LEADERBOARD_SCORES, so
			// scores 30, 90 and 60 become ranks 1 to 3 as 90, 60, 30.
			for (int i = 0; i < 50; i++)
			{
				if (GlobalMembers.g_pProfile.m_pScoreHistory[m_nMode, i].nDate > 0)
					vScores.Add(GlobalMembers.g_pProfile.m_pScoreHistory[m_nMode, i]);
			}
			vScores.Sort((a, b) => b.nScore.CompareTo(a.nScore));
			if (vScores.Count > DefineConstants.MAX_LEADERBOARD_SCORES)
				vScores.RemoveRange(DefineConstants.MAX_LEADERBOARD_SCORES, vScores.Count - DefineConstants.MAX_LEADERBOARD_SCORES);

			// rows go up from the bottom of the scroll region, so the last one first
			Vec2D vPos = new Vec2D(0f, 0f);
			// The rows are added from the lowest rank up. With three scores, rank 3 sits at y 0,
			// rank 2 at 64 and rank 1 at 128.
			for (int i = vScores.Count - 1; i >= 0; i--)
			{
				FriendModeInfo info = new FriendModeInfo(i + 1, pGamer.Gamertag, (int)vScores[i].nScore, null);
				GuiFriend pRow = addRow(vPos);
				// The row's own label shows the rank, while init fills in the name and the
				// formatted score.
				pRow.setText((i + 1).ToString());
				pRow.init(ref info);
				if (gamerIcon != -1)
					pRow.setGamerIcon(gamerIcon);
				m_vOwnRows.Add(pRow);
				vPos[1] += ROW_HEIGHT;
			}

			// The LIVE row goes after the history rows, one step above rank 1. Its leaderboard
			// identity uses m_nMode - 1 as the mode index.
			if (pGamer.IsSignedInToLive)
			{
				GuiFriend pRow = addRow(vPos);
				pRow.init(pGamer.LeaderboardWriter.GetLeaderboard(LeaderboardIdentity.Create(LeaderboardKey.BestScoreLifeTime, m_nMode - 1)));
			}

			m_pScroll.recalcScrollArea();
			// The scroll area is recalculated for the new rows before scrolling to the minimum
			// offset on both axes.
			m_pScroll.scrollTo(new Vec2D(m_pScroll.getMinScrollOffset(0), m_pScroll.getMinScrollOffset(1)));
		}

		protected GuiFriend addRow(Vec2D vPos)
		{
			// Each row spans the scroll frame's full width and is ROW_HEIGHT tall.
			GuiFriend pRow = new GuiFriend(this, m_nItemId, vPos, new Vec2D(m_pScroll.getSize()[0], ROW_HEIGHT));
			pRow.setCodeState(CodeStateEnum.CODE_ITEM);
			m_pScroll.addChild(pRow, null);
			return pRow;
		}
	}
}
