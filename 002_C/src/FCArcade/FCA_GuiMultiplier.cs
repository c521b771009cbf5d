/*
 * Draws the multiplier panel and keeps its text label in step with the game state. On its first
 * update it finds the first GuiLabel child and caches it. Each render reads the global game state
 * and the "game" scene fetched in init. From them it picks the colour slots, the multiplier count
 * and a fill fraction for the background. Stardust mode skips the panel and label, but the
 * children are still drawn.
 */
namespace FCArcade
{
	public class GuiMultiplier : GuiItem
	{
		public override int getType() { return 128; }
		public override string getTypeName() { return "Mothership Multiplier"; }

		private GuiLabel m_pLabel;
		private bool m_bLabelFound;

		public GuiMultiplier(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner, nID, sImg, vPos, vSize, eAlign)
		{
			init();
		}
		public GuiMultiplier(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion)
		{
			init();
		}

		private SceneGame m_pGame;

		public override void update(int nDT)
		{
			base.update(nDT);

			// find kid item that is the label
			if (!m_bLabelFound)
			{
				for (GuiItem item = getChildren();item != null;item = item.getNext())
				{
					// `as` leaves m_pLabel null for each non-label child, so it ends null if no
					// GuiLabel is found.
					m_pLabel = item as GuiLabel;
					if (m_pLabel != null)
					{
						m_pLabel.setPosL(m_pLabel.getPosL()-new Vec2D(0, 5));
						break;
					}
				}
				m_bLabelFound = true;
			}
		}
		public override void render()
		{
			Vec2D pos = getScreenPos();
			Vec2D size = getSize();
			if (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_STARDUST)
			{
				// which var in the colour arrays to use
				int c = 0;
				// multiplier count
				int m = 0;
				// which 'layer' in the multiplier item to use
				int v = 0;
				float nPercent = 1;

				if (m_pGame != null && m_pGame.m_bActive)
				{
					// this runway type with value c gets multiplier
					for (int i = 0;i < 9;i++)
					{
						if (GlobalMembers.g_nMultColourTag[i] == GlobalMembers.g_GameState.nLastRunwayUsed)
						{
							c = i;
							break;
						}
					}
					m = GlobalMembers.g_GameState.nMultiplier;
					v = 1;
					// Odyssey ignores the runway match: any positive multiplier uses colour slot 4
					// and fill 1, otherwise both are 0.
					if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ODYSSEY)
					{
						if (m > 0)
						{
							c = 4;
							v = 1;
						}
						else
						{
							c = 0;
							v = 0;
						}
					}
					else if (c <= 0)
					{
						c = 0;
						m = 0;
						v = 0;
					}

					// fade out in odyssey
					if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ODYSSEY && GlobalMembers.g_GameState.nMultiplier > 0)
					{
						// loop through landing indicators, clock shows the time since ship last landed on that runway
						int t = 1500;
						// t ends as the smallest non-negative time since any runway landing,
						// capped at 1500. For example, landings 300 and 900 ago give t=300, so
						// nPercent=(1500-300)/1500=0.8. With no landing inside 1500, nPercent is
						// 0.
						for (int i = 0;i < m_pGame.m_nRunways;i++)
						{
							int n = GlobalMembers.g_GameState.nTime-m_pGame.m_pRunways[i].nLastLandTime;
							if (n >= 0 && n < t)
								t = n;
						}
						nPercent = ((1500-t)/1500.0f);
					}

					if (m_pLabel != null)
					{
						GlobalMembers.mgrFont.getClass(5);
						m_pLabel.setColour(GlobalMembers.g_cMultFill[v]);
						m_pLabel.m_shadowColor = GlobalMembers.g_cMultShadow[c];
						m_pLabel.m_outlineColor = GlobalMembers.g_cMultOutline[c];
						GlobalMembers.g_tmpWide.strcpy("x");
						GlobalMembers.g_tmpWide.formatNumber(m, true);
						m_pLabel.setText(GlobalMembers.g_tmpWide.ToString());
						// m_nScoreScale is cut by 0.7 on every render, so a bump to it makes the
						// label pop large and then shrink back to scale 1.
						m_pLabel.m_nScale = 1+m_pGame.m_nScoreScale;
	m_pLabel.m_nScale *= GlobalMembers.g_GameState.nSpriteScaleInv;
						m_pGame.m_nScoreScale *= 0.7f;
					}
				}

				GlobalMembers.g_cMultBg[c].apply();
				GlobalMembers.mgrTexture.apply(m_nImg, false);
				helper.fillRectPercent(pos[0], pos[1], size[0], size[1], 0, nPercent);
			}
			if (!m_bHidden)
			{
				for (GuiItem item = m_pChildren; item != null; item = item.getNext())
				{
					if (!item.getHidden())
						item.render();
				}
			}
		}

		private void init()
		{
			m_pLabel = null;
			m_bLabelFound = false;
			m_bAutoSizeToData = false;

			m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game", false);
		}
	}
}
