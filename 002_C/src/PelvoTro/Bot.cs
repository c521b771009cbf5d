/*
 * Base class for the fourteen bots in GlobalMembers.g_pBots. Each bot's level, XP, energy and
 * recharge date live in the profile, under keys that VAR_INDEX builds from a save-variable kind
 * and the bot id. Energy refills lazily inside getEnergy, so every read or change of energy goes
 * through it first. incExperience turns a score into XP and climbs the g_pBotXpPerLevel table up
 * to level 10. The virtual value and text methods here only report an error, and SimpleBot
 * overrides them.
 */
using System;
namespace PelvoTro
{
	public class Bot
	{
		/// <summary>
		/// The scene that activateBot is called on. It is shared by every bot, so it must be
		/// assigned before any apply method runs.
		/// </summary>
		public static SceneGame s_pGame;

		/// <summary>
		/// Used as the index into g_pBotInfo and g_pBots, and as the second part of every profile
		/// key for this bot.
		/// </summary>
		protected int m_nBotId;

		public Bot(int nBotId)
		{
			this.m_nBotId = nBotId;
		}

		~Bot()
		{}

		public virtual int getValueI(int nLevel)
		{
			helper.showError(new string[]
			{
				string.Format("getValueI call not implemented for bot {0}", this.getID())
			});
			return 0;
		}

		/// <summary>
		/// This default reports the error but still signals activation, and it leaves nParam
		/// unchanged.
		/// </summary>
		public virtual int applyValueI(ref int nParam)
		{
			helper.showError(new string[]
			{
				string.Format("applyValueI call not implemented for bot {0}", this.getID())
			});
			Bot.s_pGame.activateBot(this.m_nBotId);
			return 0;
		}

		public virtual float applyValueF(ref float nParam)
		{
			helper.showError(new string[]
			{
				string.Format("applyValueF call not implemented for bot {0}", this.getID())
			});
			Bot.s_pGame.activateBot(this.m_nBotId);
			return 0f;
		}

		public virtual ulong applyValueL(ref ulong nParam)
		{
			helper.showError(new string[]
			{
				string.Format("applyValueL call not implemented for bot {0}", this.getID())
			});
			Bot.s_pGame.activateBot(this.m_nBotId);
			return 0uL;
		}

		public virtual string getDescString()
		{
			helper.showError(new string[]
			{
				string.Format("getDescString call not implemented for bot {0}", this.getID())
			});
			return "";
		}

		public virtual string getNextLevelString(int nCurLevel = -1)
		{
			helper.showError(new string[]
			{
				string.Format("getNextLevelString call not implemented for bot {0}", this.getID())
			});
			return "";
		}

		public int getID()
		{
			return this.m_nBotId;
		}

		public string getName()
		{
			return GlobalMembers.mgrStrings.getString((int)GlobalMembers.g_pBotInfo[this.m_nBotId].nText);
		}

		/// <summary>
		/// A level that was never written reads as the default 0, which means not owned.
		/// </summary>
		public bool isOwned()
		{
			return this.getLevel() > 0;
		}

		public void unlockMe()
		{
			// Runs the level check with zero gain, which raises the level only if the stored XP
			// already meets g_pBotXpPerLevel[0]. The getEnergy call then brings the stored energy
			// and recharge date up to date.
			if (!this.isOwned())
			{
				this.incExperience(0uL);
				this.getEnergy();
			}
		}

		public int getLevel()
		{
			string[] array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_LEVEL, this.m_nBotId);
			return GlobalMembers.g_pProfile.getVarI(array[0], array[1], 0);
		}

		public ulong getExp()
		{
			string[] array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_XP, this.m_nBotId);
			return GlobalMembers.g_pProfile.getVarL(array[0], array[1], 0uL);
		}

		public int getEnergy()
		{
			int num = 0;
			int num2 = 0;
			return this.getEnergy(ref num, ref num2);
		}

		public int getEnergy(ref int nMax)
		{
			int num = 0;
			return this.getEnergy(ref nMax, ref num);
		}

		/// <summary>
		/// Maximum energy is level + 2. Each span of more than 3600 seconds since the stored
		/// recharge date adds one point and moves the date forward an hour, stopping at the
		/// maximum. Example: level 1 (max 3), energy 0, date 7500 s ago. The loop yields 1, then 2,
		/// leaving 300 s elapsed, so energy 2 and a date 300 s ago are stored, and nChargeTime is
		/// 3300.
		/// </summary>
		public int getEnergy(ref int nMax, ref int nChargeTime)
		{
			int level = this.getLevel();
			int num = level + 2;
			string[] array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_ENERGY, this.m_nBotId);
			int num2 = GlobalMembers.g_pProfile.getVarI(array[0], array[1], 0);
			int num3 = -1;
			int num4 = GlobalMembers.time();
			// While the bot is full, the date keeps being reset to now, so the first hour only
			// starts counting once energy falls below the maximum.
			if (num2 == num)
			{
				array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_RECHARGE_DATE, this.m_nBotId);
				GlobalMembers.g_pProfile.setVarI(array[0], array[1], num4);
			}
			else
			{
				array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_RECHARGE_DATE, this.m_nBotId);
				int num5 = GlobalMembers.g_pProfile.getVarI(array[0], array[1], 0);
				bool flag = false;
				while ((num3 = num4 - num5) > 3600)
				{
					num2++;
					num5 += 3600;
					flag = true;
					if (num2 == num)
					{
						break;
					}
				}
				// Writes only when a point was gained. At the maximum the date becomes now;
				// otherwise the advanced date keeps the partial hour already elapsed.
				if (flag)
				{
					array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_RECHARGE_DATE, this.m_nBotId);
					if (num2 == num)
					{
						GlobalMembers.g_pProfile.setVarI(array[0], array[1], num4);
					}
					else
					{
						GlobalMembers.g_pProfile.setVarI(array[0], array[1], num5);
					}
					array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_ENERGY, this.m_nBotId);
					GlobalMembers.g_pProfile.setVarI(array[0], array[1], num2);
				}
			}
			nMax = num;
			// num3 stays -1 when the bot was already full, which gives 3601 here.
			nChargeTime = 3600 - num3;
			return num2;
		}

		public void useEnergy()
		{
			// Going through getEnergy first counts any pending refills. For a full bot it also
			// resets the recharge date to now before the point is spent.
			int energy = this.getEnergy();
			string[] array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_ENERGY, this.m_nBotId);
			GlobalMembers.g_pProfile.setVarI(array[0], array[1], energy - 1);
		}

		public void useBattery()
		{
			int num = 0;
			int energy = this.getEnergy(ref num);
			if (energy < num)
			{
				string[] array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_ENERGY, this.m_nBotId);
				GlobalMembers.g_pProfile.setVarI(array[0], array[1], energy + 1);
			}
		}

		public int getCost()
		{
			return 0;
		}

		public string getActiveImage()
		{
			return this.getImage(this.getEnergy() <= 0);
		}

		public string getImage(bool bTired)
		{
			string text = GlobalMembers.g_pBotInfo[this.m_nBotId].sIcon;
			if (bTired)
			{
				// Replaces the extension, so icon.png becomes icon_tired.png. A name with no dot
				// is returned unchanged.
				int num = text.LastIndexOf('.');
				if (num != -1)
				{
					text = text.Substring(0, num) + "_tired.png";
				}
			}
			return text;
		}

		public ulong incExperience(ulong nScore)
		{
			int num = this.getLevel();
			// A bot at level 10 gains nothing and returns the last table entry.
			if (num >= 10)
			{
				return (ulong)GlobalMembers.g_pBotXpPerLevel[9];
			}
			// XP is one tenth of the score, truncated, so 257 gives 25. Bot 13, when in use,
			// raises this before the power crystal triples it, so the two effects multiply.
			ulong num2 = nScore / 10uL;
			if (GlobalMembers.g_GameState.usingBot(13))
			{
				GlobalMembers.g_pBots[13].applyValueL(ref num2);
			}
			if (GlobalMembers.g_GameState.m_bPowerCrystal)
			{
				num2 *= 3uL;
			}
			num2 += this.getExp();
			string[] array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_XP, this.m_nBotId);
			GlobalMembers.g_pProfile.setVarL(array[0], array[1], num2);
			// One call can cross several levels, and each new level is saved at once. Reaching 10
			// pins XP to the last entry, then checks all fourteen bots to grant the achievement.
			while (num < 10 && num2 >= (ulong)GlobalMembers.g_pBotXpPerLevel[num])
			{
				num++;
				array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_LEVEL, this.m_nBotId);
				GlobalMembers.g_pProfile.setVarI(array[0], array[1], num);
				if (num >= 10)
				{
					num = 10;
					array = GlobalMembers.VAR_INDEX(SaveVars.SV_BUFF_XP, this.m_nBotId);
					GlobalMembers.g_pProfile.setVarL(array[0], array[1], (ulong)GlobalMembers.g_pBotXpPerLevel[9]);
					bool flag = true;
					for (int i = 0; i < 14; i++)
					{
						if (GlobalMembers.g_pBots[i].getLevel() != 10)
						{
							flag = false;
							break;
						}
					}
					if (flag)
					{
						GlobalMembers.g_pProfile.achieve("Maxing_Them_All", true);
					}
				}
			}
			return num2;
		}

		public static void createBots()
		{
			// Slot and id must match, because every lookup indexes g_pBots and g_pBotInfo by
			// m_nBotId.
			GlobalMembers.g_pBots[0] = new SimpleBot(0);
			GlobalMembers.g_pBots[1] = new SimpleBot(1);
			GlobalMembers.g_pBots[2] = new SimpleBot(2);
			GlobalMembers.g_pBots[3] = new SimpleBot(3);
			GlobalMembers.g_pBots[4] = new SimpleBot(4);
			GlobalMembers.g_pBots[5] = new SimpleBot(5);
			GlobalMembers.g_pBots[6] = new SimpleBot(6);
			GlobalMembers.g_pBots[7] = new SimpleBot(7);
			GlobalMembers.g_pBots[8] = new SimpleBot(8);
			GlobalMembers.g_pBots[9] = new SimpleBot(9);
			GlobalMembers.g_pBots[10] = new SimpleBot(10);
			GlobalMembers.g_pBots[11] = new SimpleBot(11);
			GlobalMembers.g_pBots[12] = new SimpleBot(12);
			GlobalMembers.g_pBots[13] = new SimpleBot(13);
		}

		public static void freeBots()
		{
			for (int i = 0; i < 14; i++)
			{
				GlobalMembers.SAFE_DELETE(GlobalMembers.g_pBots[i]);
			}
		}
	}
}
