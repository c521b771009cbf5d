using System;

namespace PelvoTro
{
	/*!
	  \brief The introductions to bots, crystals, batteries, the school and continues

	  Each one is shown once and remembered in the profile (SV_BOT_INTRO_SHOWN,
	  indexed by IntroType). showIntro pushes a "botIntro" scene that puts the
	  intro's lines in the message box one after the other, hands out its gift
	  and pops.
	*/
	public class SceneBotIntro : Scene
	{
		protected IntroType m_nType;
		protected int[] m_pTexts;
		protected int m_nText;

		public SceneBotIntro(string sName) : base(sName)
		{
			m_bDeleteMe = true;
			m_Gui.disableSaveLoad(true);
		}

		//-----------------------------------------------------------------------------
		/*!
		  \brief Is this intro due now?
		*/
		public static bool checkIntro(IntroType nType)
		{
			if (isShown(nType))
			{
				return false;
			}

			// This counts games played; it is 0 if never set.
			int nGames = GlobalMembers.g_pProfile.getVarI(GlobalMembers.VAR(SaveVars.SV_BOT_INTRO_GAMES), 0);

			switch (nType)
			{
				case IntroType.INTRO_BOT:
					return nGames >= 2;
				case IntroType.INTRO_CRYSTAL:
					// Besides the bot intro, the crystal intro also needs SV_CRYSTAL_INTRO_SHOWN,
					// which is set outside this class.
					return isShown(IntroType.INTRO_BOT) && GlobalMembers.g_pProfile.getVarB(GlobalMembers.VAR(SaveVars.SV_CRYSTAL_INTRO_SHOWN), false);
				case IntroType.INTRO_BATTERY:
					return isShown(IntroType.INTRO_CRYSTAL) && nGames >= 5;
				case IntroType.INTRO_CONTINUE:
					return isShown(IntroType.INTRO_BOT);
			}
			// Types not listed, such as the school intros, are due whenever they haven't been
			// shown.
			return true;
		}

		/*!
		  \brief Show the intro now, and remember it was shown
		*/
		public static void showIntro(IntroType nType)
		{
			// The flag is set before the scene is pushed, so checkIntro is false for this type
			// from now on, even if the player leaves partway.
			string[] sShown = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, (int)nType);
			GlobalMembers.g_pProfile.setVarB(sShown[0], sShown[1], true);

			SceneBotIntro pIntro = new SceneBotIntro("botIntro");
			pIntro.m_nType = nType;
			GlobalMembers.g_pEng.pushScene(pIntro, null, false);
		}

		protected static bool isShown(IntroType nType)
		{
			string[] sShown = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_SHOWN, (int)nType);
			return GlobalMembers.g_pProfile.getVarB(sShown[0], sShown[1], false);
		}

		//-----------------------------------------------------------------------------
		public override void showScene()
		{
			base.showScene();

			// If this type's gift was already handed out, the REPEAT line replaces the gift line.
			string[] sGifted = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, (int)m_nType);
			bool bGifted = GlobalMembers.g_pProfile.getVarB(sGifted[0], sGifted[1], false);

			switch (m_nType)
			{
				case IntroType.INTRO_BOT:
					m_pTexts = new int[] { TextIDs.TEXT_BOT_INTRO_GIRL, TextIDs.TEXT_BOT_INTRO_BUDDIES, TextIDs.TEXT_BOT_INTRO_FRIENDS };
					break;
				case IntroType.INTRO_CRYSTAL:
					m_pTexts = new int[] { TextIDs.TEXT_BOT_INTRO_XP, bGifted ? TextIDs.TEXT_BOT_INTRO_CRYSTAL_REPEAT : TextIDs.TEXT_BOT_INTRO_CRYSTAL, TextIDs.TEXT_BOT_INTRO_CRYSTAL_STORE };
					break;
				case IntroType.INTRO_BATTERY:
					m_pTexts = new int[] { TextIDs.TEXT_BOT_INTRO_SLEEPING, bGifted ? TextIDs.TEXT_BOT_INTRO_BATTERY_REPEAT : TextIDs.TEXT_BOT_INTRO_BATTERY, TextIDs.TEXT_BOT_INTRO_BATTERY_STORE };
					break;
				case IntroType.INTRO_SCHOOL_START:
					m_pTexts = new int[] { TextIDs.TEXT_SCHOOL_INTRO };
					break;
				case IntroType.INTRO_SCHOOL_END:
					m_pTexts = new int[] { TextIDs.TEXT_SCHOOL_COMPLETE };
					break;
				// This covers INTRO_CONTINUE and any other type.
				default:
					m_pTexts = new int[] { TextIDs.TEXT_CONTINUE_INTRO };
					break;
			}
			m_nText = 0;
		}

		//-----------------------------------------------------------------------------
		public override void update(int nDT)
		{
			base.update(nDT);

			// A pushed message box sits on top, so this only runs again once the player has closed
			// it. That gives one line per box.
			if (GlobalMembers.g_pEng.getTopScene() != this)
			{
				return;
			}

			// next line, once the last message box has gone
			if (m_nText < m_pTexts.Length)
			{
				SceneMsgBox pMsgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
				pMsgBox.init(this, MsgType.MSGBOX_OK, (int)m_nType, m_pTexts[m_nText]);
				m_nText++;
				return;
			}

			// This is reached only after the last box has closed.
			gift();
			GlobalMembers.g_pEng.popScene();
		}

		//-----------------------------------------------------------------------------
		/*!
		  \brief The crystal and battery intros give one of each, the first time only
		*/
		protected void gift()
		{
			// The gifted flag makes each gift one-off per type; types without a gift just get the
			// flag.
			string[] sGifted = GlobalMembers.VAR_INDEX(SaveVars.SV_BOT_INTRO_GIFTED, (int)m_nType);
			if (!GlobalMembers.g_pProfile.getVarB(sGifted[0], sGifted[1], false))
			{
				if (m_nType == IntroType.INTRO_CRYSTAL)
				{
					GlobalMembers.g_pProfile.gainCurrency((int)SaveVars.SV_POWERCRYSTALS, 1);
				}
				else if (m_nType == IntroType.INTRO_BATTERY)
				{
					GlobalMembers.g_pProfile.gainCurrency((int)SaveVars.SV_BATTERIES, 1);
				}
				GlobalMembers.g_pProfile.setVarB(sGifted[0], sGifted[1], true);
			}
			// This saves every time, which also persists the shown flag set in showIntro.
			GlobalMembers.g_pProfile.saveAll();
		}
	}
}
