/*
 * Displays one bot entry from g_pBots, indexed by m_nBuff: setBuff fills the name, level, XP bar,
 * image, description, energy, recharge and next-bonus items. showScene loads the bar textures that
 * hideScene unloads, and renderCustomItem draws the energy row from them. update reruns setBuff
 * whenever the energy-above-zero state flips. guiEvent handles using a battery and opening the
 * shop, and closes the scene by sliding the frame out, then popping it on frame-out. The
 * background tint follows the slide frame's progress, so render needs showScene to have set
 * m_pFrame.
 */
using System;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelvoTro
{
	public class SceneBuffInfo : Scene
	{
		/// <summary>
		/// GUI item IDs passed to getItem to find items in the loaded layout.
		/// </summary>
		public enum strID
		{
			ID_FRAME = 220186928,
			ID_BACK = 159686731,
			ID_USE = 193472370,
			ID_CURR = 159744950,
			ID_GLOW = 159878803,
			ID_IMAGE = 223564808,
			ID_SCROLL_FRAME = 199148295,
			ID_STR_TIREDOMETER = 71120863,
			ID_STR_BUFFNAME = 203697084,
			ID_STR_BUFF_LEVEL = 94899768,
			ID_STR_XP_BAR = 165995325,
			ID_STR_XP_BAR_FILL = 4735045,
			ID_STR_BUFF_EXP = 204312743,
			ID_STR_BUFF_EFFECT = 260092310,
			ID_STR_BUFF_CAPACITY = 48189197,
			ID_STR_BUFF_RECHARGE = 181593866,
			ID_STR_NO_BATTERIES = 79778955,
			ID_STR_NEXT_LEVEL = 40216328,
			ID_STR_NEXT_BONUS = 28708311
		}

		protected int m_nBuff;
		/// <summary>
		/// Holds the last seen result of energy &gt; 0; update compares against it to decide when
		/// to refresh.
		/// </summary>
		protected Boolean m_bTired;
		protected int m_nImgBar;
		protected int m_nImgBarGlow;
		protected int m_nImgXpBarGrey;
		protected GuiSlideFrame m_pFrame;
		
		public SceneBuffInfo(String sName) : base(sName)
		{
					m_bDeleteMe = true;
					m_bFreezeBackground = true;
		}

		public virtual void Dispose()
		{
		}

		public override void showScene() {
			base.showScene();
			m_pFrame = (GuiSlideFrame)m_Gui.getItem((int)strID.ID_FRAME, 0);
			FCHelpers.setButtonSound(this, (int)strID.ID_BACK, (int)SoundConstant.SND_CANCEL);
			m_nImgBar = GlobalMembers.mgrTexture.load("buffs/energy_bar.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			m_nImgBarGlow = GlobalMembers.mgrTexture.load("buffs/energy_bar_glow.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			m_nImgXpBarGrey = GlobalMembers.mgrTexture.load("buffs/xp_bar_grey.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			// Starting at index 0 with m_bTired false means the first update calls setBuff if that
			// bot has energy.
			m_nBuff = 0;
			m_bTired = false;
			// The back item stays hidden; the device back button reaches it through update.
			m_Gui.getItem((int)strID.ID_BACK, 0).setHidden(true);
		}
		
		public override void hideScene() {
			base.hideScene();
			GlobalMembers.mgrTexture.unload(ref m_nImgBar);
			GlobalMembers.mgrTexture.unload(ref m_nImgBarGlow);
			GlobalMembers.mgrTexture.unload(ref m_nImgXpBarGrey);
		}
		
		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{
			int nID = pItem.getID();
			switch (type) {
				case GuiEventType.GUI_BTN_CLICK:
				{
					if (nID == (int)strID.ID_BACK) {
						m_pFrame.slideOut(pItem);
						return;
					} else if (nID == (int)strID.ID_USE) {
						// check battery
						int maxEnergy = 0;
						int nEnergy = GlobalMembers.g_pBots[m_nBuff].getEnergy(ref maxEnergy);
						// A full battery only shows an OK message, and nothing is spent.
						if (nEnergy >= maxEnergy) {
							// battery already full
							SceneMsgBox pScene = (GlobalMembers.g_pEng.pushScene("msgbox", null, false) as SceneMsgBox);
							pScene.init(this, MsgType.MSGBOX_OK, (int)DefineConstants.NO_ID, (int)DefineConstants.TEXT_BOT_MSG_FULL, (int)DefineConstants.NO_ID);
							return;
						}
						// With at least one of currency 22, one is spent, the battery is used and
						// setBuff refreshes every label. Otherwise a yes/no box tagged ID_USE
						// opens, and its YES comes back below as GUI_MESSAGEBOX_YES.
						if (GlobalMembers.g_pProfile.getCurrency(22) > 0UL)
						{
							GlobalMembers.g_pProfile.loseCurrency(22, 1UL);
							GlobalMembers.g_pBots[m_nBuff].useBattery();
							GlobalMembers.mgrSound.play(SoundConstant.SND_POWERUP, false);
							setBuff(m_nBuff);
							// refresh  buff
						} else {
							SceneMsgBox msgbox = (GlobalMembers.g_pEng.pushScene("msgbox", null, false) as SceneMsgBox);
							msgbox.init(this, MsgType.MSGBOX_YESNO, (int)strID.ID_USE, (int)DefineConstants.TEXT_BOT_MSG_NOBATTERY, (int)DefineConstants.NO_ID);
						}
						return;
					} else if (nID == (int) strID.ID_CURR) {
						GuiCurrency pCurr = (GuiCurrency)m_Gui.getItem((int)strID.ID_CURR);
						SceneBuffShop pNext = (GlobalMembers.g_pEng.pushScene("buffshop", null, false) as SceneBuffShop);
						pNext.setShop(pCurr.getShopForCurrency(pCurr.getClickedCurrency()));
						return;
					}
				}
				break;

				case GuiEventType.GUI_MESSAGEBOX_YES:
				{
					if (nID == (int)strID.ID_USE) {
						SceneBuffShop pNext1 = (GlobalMembers.g_pEng.pushScene("buffshop", null, false) as SceneBuffShop);
						pNext1.setShop(ShopType.SHOP_BATTERIES);
						return;
					}
				}
				break;
				
				case GuiEventType.GUI_FRAME_OUT:
				{
					// Arrives once the slide-out started by the back click finishes.
					GlobalMembers.g_pEng.popScene();
				}
				break;
				default:
				break;
			}
		}

		public override void render(Boolean bTop) {
			GlobalMembers.mgrTexture.remove(false);
			helper.set2DViewport();
			// The tint alpha is half the frame progress, for example 0.25 at progress 0.5.
			WPGL.glColor4f(0, 0.3372549f, 0.75686276f, 0.5f * m_pFrame.getProgress());
			helper.fillRect(0, 0, GlobalMembers.g_pEng.getScreenWidth(false), GlobalMembers.g_pEng.getScreenHeight(false), 0);

			if (GlobalMembers.g_pBots[m_nBuff].getEnergy() == 0) {
				GuiItem pUse = m_Gui.getItem((int) strID.ID_GLOW);
				PColour oCol = pUse.getColour();
				// The glow pulses over 1024 scene-time steps: alpha is 1 at step 0 and about 0
				// near step 512.
				oCol[3] = (float) (0.5 + 0.5 * Math.Cos(2 * Math.PI * (m_nSceneTime & 1023) / 1023.0f));
				pUse.setColour(new PColour(oCol));
			}
			base.render(bTop);
		}

		/// <summary>
		/// Draws one cell per unit of maximum energy, each with a dark copy offset by one scaled
		/// unit, green while i is below the current energy and grey after. With a maximum of 5 and
		/// energy of 2, cells 0 and 1 are green, cells 2 to 4 are grey, and the glow sits centred
		/// on cell 2.
		/// </summary>
		public override void renderCustomItem(GuiItem pItem)
		{
			if (pItem.getID() == (int)strID.ID_STR_TIREDOMETER) {
				float nUiScale = GlobalMembers.g_GameState.nSpriteScale;
				// custom render tiredometer
				Vec2D vSize = GlobalMembers.mgrTexture.getImgSize(m_nImgBar, true);
				Vec2D vGlowSize = GlobalMembers.mgrTexture.getImgSize(m_nImgBarGlow, true);
				GlobalMembers.mgrTexture.apply(m_nImgBar, false);
				int nEnergyMax = 0;
				int nRecharge = 0;
				int nEnergy = GlobalMembers.g_pBots[m_nBuff].getEnergy(ref nEnergyMax, ref nRecharge);
				PColour oDark = new PColour(6, 33, 131, 255);
				PColour oOn = new PColour(73, 255, 99, 255);
				PColour oOff = new PColour(128, 128, 128, 255);
				// grey coloured in any bars we don't have
				Vec2D vPos = pItem.getScreenPos();
				Vec2D cPos = new Vec2D(vPos);
				for (int i = 0; i < nEnergyMax; ++i) {
					oDark.apply();
					helper.fillRect(cPos + new Vec2D(1 * nUiScale, -1 * nUiScale), vSize);
					if (i < nEnergy) {
							oOn.apply();
					} else {
						oOff.apply();
					}
					helper.fillRect(cPos, vSize);
					cPos[0] += vSize[0];
				}
				if (nEnergy < nEnergyMax) {
					// "glow" the bar which will charge next
					cPos = vPos;
					cPos[0] += nEnergy * vSize[0];
					float fGlow = (float) (0.5 + 0.5 * Math.Cos(2 * Math.PI * (m_nSceneTime & 1023) / 1023.0f));
					WPGL.glColor4f(1, 1, 1, fGlow);
					GlobalMembers.mgrTexture.apply(m_nImgBarGlow);
					helper.fillRect(cPos + vSize / 2 - vGlowSize / 2, vGlowSize);
				}
				// The item's own render comes after the bars, so its content draws on top.
				pItem.render();
			} else
				pItem.render();
		}

		public override void update(int nDT) {
			if (GlobalMembers.g_bHandleBackButton) {
				GlobalMembers.g_bHandleBackButton = false;
				// The device back press is handled as a click on the back item, which starts the
				// slide-out.
				this.guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem((int)strID.ID_BACK, 0));
			}
			base.update(nDT);
			Boolean bTired = (GlobalMembers.g_pBots[m_nBuff].getEnergy() > 0);
			if (m_bTired != bTired) {
				setBuff(m_nBuff);
				m_bTired = bTired;
			}
		}

		public void setBuff(int nBuff)
		{
			m_nBuff = nBuff;

			GuiLabel lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_BUFFNAME);
			lbl.setText(GlobalMembers.g_pBotInfo[nBuff].nText);

			int level = GlobalMembers.g_pBots[nBuff].getLevel();
			lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_BUFF_LEVEL);
			lbl.setText(GlobalMembers.mgrStrings.formatString((int)DefineConstants.TEXT_BOT_INFO_LEVEL, GlobalMembers.g_tmpWide.printf("{0:d}", level).ToString()));

			// set exp bar colour & scale
			ulong exp = GlobalMembers.g_pBots[nBuff].getExp();
			ulong xpRequired = 0;
			float barScale = 1;
			// Levels 1 to 9 fill the bar by progress between cumulative thresholds. With
			// thresholds of 100 and 300 and an experience of 200, the requirement is 200 and the
			// scale is 0.5. Level 0 and level 10 or above keep a full bar.
			if ((level > 0) && (level < 10)) {
				xpRequired = (ulong) (GlobalMembers.g_pBotXpPerLevel[level] - GlobalMembers.g_pBotXpPerLevel[level - 1]);
				barScale = (((ulong) ((long) exp - GlobalMembers.g_pBotXpPerLevel[level - 1])) / (float) (xpRequired));
		   } 

			GuiItem pXpBar = (GuiItem)m_Gui.getItem((int)strID.ID_STR_XP_BAR);
			GuiItem pBar = (GuiItem)m_Gui.getItem((int)strID.ID_STR_XP_BAR_FILL);
			// Below level 10 the bar is untextured in the XP colour; at level 10 it uses the grey
			// image in white.
			pBar.setImage(level < 10 ? -1 : m_nImgXpBarGrey);
			pBar.setColour(level < 10 ? GlobalMembers.g_cXP : new PColour(255, 255, 255, 255));
			Vec2D vSize = pXpBar.getSize();
			vSize[0] *= barScale;
			pBar.setSize(new Vec2D(vSize));
			pBar.setStretch(vSize[0] > GlobalMembers.mgrTexture.getImgSize(pBar.getImage(), true)[0], 0, 0);

			if (level < 10) {
				lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_BUFF_EXP);
				// The scale is reset to 1 before the text is set, so the width measured next is at
				// full size. The final scale is min(0.75, box width / text width); for example, a
				// 60-wide box and a 120-wide text give 0.5.
				lbl.m_nScale = 1;
				lbl.setText(GlobalMembers.g_tmpWide.formatNumber(xpRequired, false).ToString());
				lbl.m_nScale = MathHelpers.min(0.75f, lbl.getSize()[0] / lbl.getTextWidth());
			} else {
				lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_BUFF_EXP);
				lbl.m_nScale = 0.75f;
				lbl.setText("");
			}

			// set image
			GuiUberImage pImage = (GuiUberImage)m_Gui.getItem((int)strID.ID_IMAGE);
			pImage.setImage(GlobalMembers.g_pBots[nBuff].getActiveImage());
			if (!GlobalMembers.g_pBots[nBuff].isOwned()) {
				pImage.setTexMode(FCHelpers.TexMode.TEX_MODE_MASK, 1.0f);
				pImage.setColour(GlobalMembers.g_cDarkBlue);
			} else {
				pImage.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE, 1.0f);
				pImage.setColour(new PColour(255, 255, 255, 255));
			}

			// set desc (need to fix size, as scroll rect)
			lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_BUFF_EFFECT);
			lbl.setText(GlobalMembers.g_pBots[nBuff].getDescString());
			// The label height is set to the wrapped text height so the scroll frame sees all of
			// it, then the frame recalculates and scrolls to its minimum offsets.
			lbl.setSize(new Vec2D(lbl.getSize()[0], lbl.getTextHeight()));

			// also force the parent scroll rect to top
			GuiScrollFrame scroll = (GuiScrollFrame) m_Gui.getItem((int)strID.ID_SCROLL_FRAME);
			scroll.recalcScrollArea();
			scroll.scrollTo(new Vec2D(scroll.getMinScrollOffset(0), scroll.getMinScrollOffset(1)));

			// strings depending on energy
			int energyMax = 0;
			int recharge = 0;
			int energy = GlobalMembers.g_pBots[nBuff].getEnergy(ref energyMax, ref recharge);
			WideStr pzEnergy = new WideStr(10);
			pzEnergy.printf("{0:d}", energy);
			WideStr pzEnergyMax = new WideStr(10);
			pzEnergyMax.printf("{0:d}", energyMax);
			lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_BUFF_CAPACITY);
			lbl.setText(GlobalMembers.mgrStrings.formatString(136, pzEnergy.ToString(), pzEnergyMax.ToString(), null));
			// The recharge time shows only below maximum energy; at maximum the use button is
			// dimmed to one third alpha.
			if (energy < energyMax) {
				lbl = (GuiLabel)m_Gui.getItem((int) strID.ID_STR_BUFF_RECHARGE);
				lbl.setText(GlobalMembers.mgrStrings.formatString((int)DefineConstants.TEXT_BOT_INFO_CHARGE_TIME, GlobalMembers.g_tmpWide.formatTimeBig(recharge).ToString(), null, null));
				FCHelpers.setChildAlpha(m_Gui.getItem((int)strID.ID_USE), null, 1.0f);
			} else {
				lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_BUFF_RECHARGE);
				lbl.setText((int) DefineConstants.TEXT_BOT_INFO_CHARGE_FULL);
				FCHelpers.setChildAlpha(m_Gui.getItem((int)strID.ID_USE), null, 0.333f);
			}

			m_Gui.getItem((int)strID.ID_STR_NO_BATTERIES).setHidden(energy > 0);

			// prepare flashing highlight on use button
			float fExtra = 10 * GlobalMembers.g_GameState.nSpriteScale;
			GuiItem pGlow = m_Gui.getItem((int)strID.ID_GLOW);
			GuiItem pUse = m_Gui.getItem((int)strID.ID_USE);
			pGlow.setPos(pUse.getPos() - fExtra);
			pGlow.setSize(pUse.getSize() + fExtra * 2);
			pGlow.setColour(new PColour(255, 255, 255, 0));

			// change pre/next level info
			if (level < 10) {
				int nLvl;
				String pTxt;
				// Finds the first level from the current one up that has a bonus string. For
				// example, at level 3 with an empty string at 3 and text at 4, that text is shown
				// and the bonus line says level 5; reaching 10 means no bonus is left.
				for (nLvl = level; nLvl < 10; ++nLvl) {
					pTxt = GlobalMembers.g_pBots[nBuff].getNextLevelString(nLvl);
					if (pTxt.Length != 0) {
						lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_NEXT_LEVEL);
						lbl.setText(pTxt);
						break;
					}
				}
				lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_NEXT_BONUS);
				if (nLvl == 10) {
					lbl.setText((int)DefineConstants.TEXT_BOT_INFO_NEXT_MAX);
				} else {
					lbl.setText(GlobalMembers.mgrStrings.formatString((int)DefineConstants.TEXT_BOT_INFO_NEXT_AT, GlobalMembers.g_tmpWide.printf("{0:d}", nLvl + 1).ToString()));
				}
			} else {
				lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_NEXT_BONUS);
				lbl.setText((int)DefineConstants.TEXT_BOT_INFO_NEXT_MAX);
				lbl = (GuiLabel) m_Gui.getItem((int)strID.ID_STR_NEXT_LEVEL);
				lbl.setText((int)DefineConstants.TEXT_BOT_INFO_XP_MAX);
			}

		}
	}
}
