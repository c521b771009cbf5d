/*
 * Draws a bot's status badge over a button layout: the level number inside a ring that fills as a
 * pie with experience toward the next level, and a battery gauge that takes turns with an info
 * icon. init loads the "bot_label" layout and four textures. setBot binds a bot index and sets the
 * name label and ring image. render reads level, experience and energy from the global bot tables
 * on every frame, and Dispose unloads the textures. Until setBot is called, m_nBot stays -1 and
 * render shows placeholder values.
 */
using MathHelpers = FCArcade.MathHelpers;

namespace FCArcade
{
	public class GuiBotLabel:GuiButton
	{
		/// <summary>
		/// IDs of child items in the "bot_label" layout, looked up with getItem to place drawing
		/// and to set text and images.
		/// </summary>
		public const int GUI_BOT_LABEL_BG = 72250110;
		public const int GUI_BOT_LABEL_NAME = 41000481;
		public const int GUI_BTN_BOT_LABEL_INFO = 72253048;
		public const int GUI_BOT_LABEL_XP = 72250845;

		public override int getType()
		{
			return 129;
		}

		public override string getTypeName()
		{
			return "Bot Label";
		}

		/// <summary>
		/// Defaults the alignment to bottom-left; both public constructors end in init, so the
		/// layout and textures are always loaded.
		/// </summary>
		public GuiBotLabel(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize) : this(pOwner, nID, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
		{
		}
		public GuiBotLabel(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) : base(pOwner, nID, null, vPos, vSize, eAlign)
		{
			init();
		}
		public GuiBotLabel(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion)
		{
			init();
		}
		/// <summary>
		/// Releases the four textures loaded in init; each unload takes its handle by ref.
		/// </summary>
		public virtual void Dispose()
		{
			GlobalMembers.mgrTexture.unload(ref m_nImgXpFill);
			GlobalMembers.mgrTexture.unload(ref m_nImgBatteryRecess);
			GlobalMembers.mgrTexture.unload(ref m_nImgBatteryFill);
			GlobalMembers.mgrTexture.unload(ref m_nImgInfoIcon);
		}

		public override void render()
		{
			base.render();

			float fScale = (float)GlobalMembers.g_GameState.nSpriteScale;
			float fAlpha = m_Colour[3];

			//find progress through current level
			int nLevel = 1;
			float fProgress = (float)0.5;
			int nMaxEnergy = 2;
			int nEnergy = 1;

			if (m_nBot >= 0)
			{
				nLevel = GlobalMembers.g_pBots[m_nBot].getLevel();

				//AND sanity check it
				ulong nXp = GlobalMembers.g_pBots[m_nBot].getExp();

				// With a bound bot, progress starts at 1, so levels outside 1..9 show a full ring.
				// For levels 1 to 9 it is the fraction of the gap between the previous and next
				// thresholds in g_pBotXpPerLevel; e.g. thresholds 100 and 300 with 200 experience
				// give 0.5.
				fProgress = 1f;

				if (nLevel > 0 && nLevel < 10)
				{
					int nMinXP = (int)GlobalMembers.g_pBotXpPerLevel[nLevel-1];
					int nMaxXP = (int)GlobalMembers.g_pBotXpPerLevel[nLevel];

					fProgress = (float)((int)nXp - nMinXP) / (float)(nMaxXP - nMinXP);
				}
				// getEnergy returns the current energy and writes the maximum into nMaxEnergy.
				nEnergy = GlobalMembers.g_pBots[m_nBot].getEnergy(ref nMaxEnergy);
			}

			//render completion bar
			GuiItem pRing = getItem(GUI_BOT_LABEL_XP, 0);
			Vec2D vRingPos = pRing.getScreenPos() + pRing.getSize() * 0.5f;

			// At level 10 no fill is drawn, since setBot gave the ring its max image; otherwise a
			// pie sweeps 360 × progress degrees around the ring's centre.
			if (nLevel != 10)
			{
				Vec2D vSize = GlobalMembers.mgrTexture.getImgSize(m_nImgXpFill, true);
				// Cubing the alpha makes the fill and level text fade faster than the rest of the
				// label as m_Colour's alpha drops.
				WPGL.glColor4f(1, 1, 1, fAlpha * fAlpha * fAlpha);
				GlobalMembers.mgrTexture.apply(m_nImgXpFill);
				helper.fillPie(new Vec2D(vRingPos), vSize.x * 0.5f, 0, 360 * fProgress);
			}
			//render level text
			GlobalMembers.g_tmpWide.printf("{0}", nLevel);

			// convert to text
			GlobalMembers.mgrFont.pushState();
			GlobalMembers.mgrFont.applyClass(12, fAlpha * fAlpha * fAlpha);
			GlobalMembers.mgrFont.renderStr(-1, GlobalMembers.g_tmpWide.ToString(), vRingPos.x, vRingPos.y + 0.5f * fScale, 34, 0.83f);
			GlobalMembers.mgrFont.popState();

			// show battery item, or alternate with info icon
			bool bCharging = false;
			float fAlpha2 = 1;

			// With no energy the battery is always shown at full strength. Otherwise it shows
			// during the later half of each 6000-tick scene-time cycle and the info icon during
			// the earlier half, and the key arrays make fAlpha2 fade in over the first tenth of
			// each 3000-tick half and out over the last tenth.
			if (nEnergy == 0)
			{
				bCharging = true;
				fAlpha2 = 1;
			}
			else
			{
				bCharging = m_pOwner.m_nSceneTime % 6000 > 3000;
				float[] fProgs = new float[] {0, 1, 1, 0};
				var fTimes = new float[] {0, 0.1f, 0.9f, 1};

				fAlpha2 = (float)FCHelpers.piecewiseLerp((float)(m_pOwner.m_nSceneTime % 3000) / 3000.0f, 4, fProgs, fTimes);
			}


			if (bCharging)
			{
				WPGL.glColor4f(1, 1, 1, fAlpha * fAlpha2);
				GlobalMembers.mgrTexture.apply(m_nImgBatteryRecess);

				// The battery is drawn at the info button's centre, offset by -5 and -8 units
				// times the sprite scale.
				Vec2D pItemPos = getItem(GUI_BTN_BOT_LABEL_INFO, 0).getScreenPos() + getItem(GUI_BTN_BOT_LABEL_INFO, 0).getSize() * 0.5f;

				Vec2D vSize = GlobalMembers.mgrTexture.getImgSize(m_nImgBatteryRecess, true);
				helper.fillRect(pItemPos.x - (int)5 * fScale, pItemPos.y - (int)8 * fScale, vSize.x, vSize.y);

				float fLevel = (float)0.0;
				if (nEnergy > 0)
				{
					GlobalMembers.g_cEnergy.apply(fAlpha * fAlpha2);
					if (nEnergy == nMaxEnergy)
					{
						fLevel = (float)1;
					}
					else
					{
						// Partial energy maps into 0.1..0.85, so a nearly empty battery still
						// shows some fill and only a full one reaches 1; e.g. 1 of 2 gives 0.1 +
						// 0.375 = 0.475.
						fLevel = (float)(0.1 + 0.75 * nEnergy / nMaxEnergy);
					}
				}
				else
				{
					// An empty battery is drawn full in red, its alpha pulsing over each 1000-tick
					// period.
					float fPulse = (float)FCHelpers.bounceUp((float)(m_pOwner.m_nSceneTime % 1000) / 1000f, 0f, 0f, 0.5f);
					WPGL.glColor4f(1, 0, 0, fPulse * fAlpha * fAlpha2);
					fLevel = (float)1;
				}

				GlobalMembers.mgrTexture.apply(m_nImgBatteryFill);
				vSize = GlobalMembers.mgrTexture.getImgSize(m_nImgBatteryFill, true);
				helper.fillRectPercent(pItemPos.x - (int)5 * fScale, pItemPos.y - (int)8 * fScale, vSize.x, vSize.y, 1, fLevel);
			}
			else
			{
				WPGL.glColor4f(1, 1, 1, fAlpha * fAlpha2);

				Vec2D pItemPos = getItem(GUI_BTN_BOT_LABEL_INFO, 0).getScreenPos() + getItem(GUI_BTN_BOT_LABEL_INFO, 0).getSize() * 0.5f;
				helper.drawImage(m_nImgInfoIcon, new Vec2D(pItemPos.x - 0.5f, pItemPos.y + 0.5f), true);
			}

			GlobalMembers.mgrFont.setShadow(false);
		}

		/// <summary>
		/// nBot indexes both g_pBotInfo and g_pBots with no range check. The ring image is picked
		/// only here, so a bot that later reaches level 10 keeps the empty ring until setBot runs
		/// again.
		/// </summary>
		public void setBot(int nBot)
		{
			m_nBot = nBot;
			GuiItem pItem = null;
			GuiLabel pLabel = null;

			pLabel = (GuiLabel)(object)getItem(GUI_BOT_LABEL_NAME, 0);
			pLabel.setText(GlobalMembers.mgrStrings.getString((int)GlobalMembers.g_pBotInfo[m_nBot].nText));

			int nLevel = GlobalMembers.g_pBots[m_nBot].getLevel();
			{
				if (nLevel == 10)
				{
					pItem = getItem(GUI_BOT_LABEL_XP, 0);
					pItem.setImage("buffs/bot_max_ring.png");
				}
				else
				{
					pItem = getItem(GUI_BOT_LABEL_XP, 0);
					pItem.setImage("buffs/bot_level_empty.png");
				}
			}
		}
		private void init()
		{
			// Centres the background child at zero position, loads the four textures that render
			// draws and Dispose releases, and marks no bot as bound.
			setCodeState(CodeStateEnum.CODE_CHILDREN);
			loadLayout("bot_label");

			GuiItem pItem = getItem(GUI_BOT_LABEL_BG, 0);
			pItem.setAlign(GuiItemAlign.GUI_ALIGN_CENTER);
			pItem.setPos(new Vec2D(Vec2D.vZERO));

			//prepare our images to draw
			m_nImgXpFill = GlobalMembers.mgrTexture.load("buffs/bot_level_filled.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			m_nImgBatteryRecess = GlobalMembers.mgrTexture.load("buffs/battery_recess.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			m_nImgBatteryFill = GlobalMembers.mgrTexture.load("buffs/bot_battery_fill.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			m_nImgInfoIcon = GlobalMembers.mgrTexture.load("buffs/info_icon.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);

			m_nBot = -1;
		}

		private int m_nBot;
		private int m_nImgXpFill;
		private int m_nImgBatteryRecess;
		private int m_nImgBatteryFill;
		private int m_nImgInfoIcon;
	}
}
