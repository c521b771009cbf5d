/*
 * Gives all fourteen bots their effects by switching on the bot id as a Bots value. getValueI maps
 * a level to a strength. The apply methods use that strength on the caller's ref value and return
 * 1 when a chance-based effect fires, while a local flag decides whether the scene's activateBot
 * is called. The text methods put the strength, or its gain at the next level, into the string
 * whose id follows the bot's name text.
 */
namespace PelvoTro
{
	public class SimpleBot : Bot
	{
		/// <summary>
		/// Holds the fractional remainder carried between incByPerc calls on this bot, so truncated
		/// gains are paid out later.
		/// </summary>
		protected float m_nSave;

		public SimpleBot(int nBotID) : base(nBotID)
		{
			this.m_nSave = 0f;
		}

		public override int getValueI(int nLevel)
		{
			int result = 0;
			// The strength is read as a percent, a chance in 100 or a count, depending on the bot.
			// Level 0 gives the base value, for example 150 for BOT_CRITICAL_SCORE.
			switch ((Bots)this.m_nBotId)
			{
			case Bots.BOT_CRITICAL_SCORE:
				result = 150 + nLevel * 15;
				break;
			case Bots.BOT_HARDCORE:
				result = 5 + nLevel * 2;
				break;
			case Bots.BOT_COINS:
				result = nLevel * 2;
				break;
			case Bots.BOT_SCORE:
				result = nLevel * 10;
				break;
			case Bots.BOT_SMALL_SNAKES:
				// Truncating division by 4.6 gives 1 for levels 0 to 4, 2 for levels 5 to 9, and 3
				// at level 10.
				result = 1 + (int)((float)nLevel / 4.6f);
				break;
			case Bots.BOT_FAST_YELLOW:
				result = 10 - nLevel;
				break;
			case Bots.BOT_AUTOLAND:
				result = nLevel;
				break;
			case Bots.BOT_LIFE:
				result = 1 + (int)((float)nLevel / 4.6f);
				break;
			case Bots.BOT_INVINCIBLE:
				result = 5 + nLevel;
				break;
			case Bots.BOT_INSURANCE:
				result = nLevel * 5;
				break;
			case Bots.BOT_RESURECTION:
				result = nLevel * 10;
				break;
			case Bots.BOT_DROPPER:
				result = nLevel * 10;
				break;
			case Bots.BOT_SWARM_BOOST:
				result = nLevel * 20;
				break;
			case Bots.BOT_XP:
				result = nLevel * 3;
				break;
			default:
				helper.showError(new string[]
				{
					string.Format("Bot {0} is not a SimpleBot::getValueI() bot!", this.m_nBotId)
				});
				break;
			}
			return result;
		}

		public override int applyValueI(ref int nParam)
		{
			int result = 0;
			bool flag = true;
			// If flag is still true after the switch, activateBot is called. Percent modifiers,
			// failed rolls and BOT_RESURECTION clear it, while unknown ids keep it.
			switch ((Bots)this.m_nBotId)
			{
			case Bots.BOT_CRITICAL_SCORE:
				// The low three bits are all set in 1 of 8 values, a 12.5% chance. On success,
				// level 4 gives 210%, turning 100 into 310.
				if ((GlobalMembers.g_Random.Next(65536) & 7) == 7)
				{
					float nPerc = (float)this.getValueI(this.getLevel()) / 100f;
					this.incByPerc(ref nParam, nPerc);
					result = 1;
				}
				else
				{
					flag = false;
				}
				break;
			case Bots.BOT_HARDCORE:
			{
				float nPerc2 = (float)this.getValueI(this.getLevel()) / 100f;
				this.incByPerc(ref nParam, nPerc2);
				flag = false;
				break;
			}
			case Bots.BOT_COINS:
			{
				float nPerc3 = (float)this.getValueI(this.getLevel()) / 100f;
				this.incByPerc(ref nParam, nPerc3);
				break;
			}
			case Bots.BOT_SCORE:
			{
				float nPerc4 = (float)this.getValueI(this.getLevel()) / 100f;
				this.incByPerc(ref nParam, nPerc4);
				flag = false;
				break;
			}
			case Bots.BOT_SMALL_SNAKES:
				result = this.getValueI(this.getLevel());
				nParam -= result;
				break;
			case Bots.BOT_FAST_YELLOW:
			{
				float nPerc5 = (float)this.getValueI(this.getLevel()) / 100f;
				// A negative percent shrinks nParam; level 3 cuts 7%.
				this.incByPerc(ref nParam, -nPerc5);
				flag = false;
				break;
			}
			case Bots.BOT_AUTOLAND:
			{
				int value = this.getValueI(this.getLevel());
				// A random value mod 100 that falls below the strength succeeds in about that
				// percent of rolls.
				if (GlobalMembers.g_Random.Next(65536) % 100 < value)
				{
					result = 1;
				}
				else
				{
					flag = false;
				}
				break;
			}
			case Bots.BOT_LIFE:
				result = this.getValueI(this.getLevel());
				nParam += result;
				break;
			case Bots.BOT_INVINCIBLE:
			{
				int value2 = this.getValueI(this.getLevel());
				helper.dlog(new string[]
				{
					string.Format("{0}", value2)
				});
				if (GlobalMembers.g_Random.Next(65536) % 100 < value2)
				{
					result = 1;
				}
				else
				{
					flag = false;
				}
				break;
			}
			case Bots.BOT_INSURANCE:
			{
				float nPerc6 = (float)this.getValueI(this.getLevel()) / 100f;
				this.incByPerc(ref nParam, -nPerc6);
				flag = false;
				break;
			}
			case Bots.BOT_RESURECTION:
			{
				int value3 = this.getValueI(this.getLevel());
				if (GlobalMembers.g_Random.Next(65536) % 100 < value3)
				{
					result = 1;
				}
				// Success is reported only through the return value, and activation is never
				// signalled for this bot.
				flag = false;
				break;
			}
			case Bots.BOT_DROPPER:
			{
				int value4 = this.getValueI(this.getLevel());
				if (GlobalMembers.g_Random.Next(65536) % 100 < value4)
				{
					result = 1;
				}
				else
				{
					flag = false;
				}
				break;
			}
			default:
				helper.showError(new string[]
				{
					string.Format("Bot {0} is not a SimpleBot::applyValueI() bot!", this.m_nBotId)
				});
				break;
			}
			if (flag)
			{
				Bot.s_pGame.activateBot(this.m_nBotId);
			}
			return result;
		}

		public override float applyValueF(ref float nParam)
		{
			float result = 0f;
			bool flag = true;
			if ((Bots)this.m_nBotId == Bots.BOT_SWARM_BOOST)
			{
				// The strength is added directly rather than scaled, so level 5 adds 1.0. No
				// activation is signalled.
				nParam += (float)this.getValueI(this.getLevel()) / 100f;
				flag = false;
			}
			else
			{
				helper.showError(new string[]
				{
					string.Format("Bot {0} is not a SimpleBot::applyValueF() bot!", this.m_nBotId)
				});
			}
			if (flag)
			{
				Bot.s_pGame.activateBot(this.m_nBotId);
			}
			return result;
		}

		public override ulong applyValueL(ref ulong nParam)
		{
			ulong result = 0uL;
			bool flag = true;
			if ((Bots)this.m_nBotId == Bots.BOT_XP)
			{
				double num = (double)this.getValueI(this.getLevel()) / 100.0;
				// Level 5 gives 15%, truncated, so 40 becomes 46. Activation is signalled, and 0
				// is returned.
				nParam += (ulong)((double)nParam * num);
			}
			else
			{
				helper.showError(new string[]
				{
					string.Format("Bot {0} is not a SimpleBot::applyValueL() bot!", this.m_nBotId)
				});
			}
			if (flag)
			{
				Bot.s_pGame.activateBot(this.m_nBotId);
			}
			return result;
		}

		public override string getDescString()
		{
			string result = "";
			// The description text uses the id right after the bot's name id, filled with the
			// strength at the current level.
			int nKeyC = (int)(GlobalMembers.g_pBotInfo[this.m_nBotId].nText + 1);
			int value = this.getValueI(this.getLevel());
			switch ((Bots)this.m_nBotId)
			{
			case Bots.BOT_CRITICAL_SCORE:
			case Bots.BOT_HARDCORE:
			case Bots.BOT_COINS:
			case Bots.BOT_SCORE:
			case Bots.BOT_SMALL_SNAKES:
			case Bots.BOT_FAST_YELLOW:
			case Bots.BOT_AUTOLAND:
			case Bots.BOT_LIFE:
			case Bots.BOT_INVINCIBLE:
			case Bots.BOT_INSURANCE:
			case Bots.BOT_RESURECTION:
			case Bots.BOT_DROPPER:
			case Bots.BOT_SWARM_BOOST:
			case Bots.BOT_XP:
				GlobalMembers.g_tmpWide.formatNumber(value, false);
				result = GlobalMembers.mgrStrings.formatString(nKeyC, GlobalMembers.g_tmpWide.ToString(), null, null);
				break;
			default:
				helper.showError(new string[]
				{
					string.Format("Bot {0} does not have getDescString implemented!", this.m_nBotId)
				});
				break;
			}
			return result;
		}

		public override string getNextLevelString(int nCurLevel = -1)
		{
			string result = "";
			int nKeyC = (int)(GlobalMembers.g_pBotInfo[this.m_nBotId].nText + 2);
			// Only a positive nCurLevel replaces the stored level. The result is empty at level 10
			// or when the next level brings no change, for example BOT_SMALL_SNAKES going from 1
			// to 2.
			int num = (nCurLevel > 0) ? nCurLevel : this.getLevel();
			if (num >= 10)
			{
				return result;
			}
			int num2 = this.getValueI(num + 1) - this.getValueI(num);
			if (num2 == 0)
			{
				return result;
			}
			switch ((Bots)this.m_nBotId)
			{
			case Bots.BOT_CRITICAL_SCORE:
			case Bots.BOT_HARDCORE:
			case Bots.BOT_COINS:
			case Bots.BOT_SCORE:
			case Bots.BOT_SMALL_SNAKES:
			case Bots.BOT_FAST_YELLOW:
			case Bots.BOT_AUTOLAND:
			case Bots.BOT_LIFE:
			case Bots.BOT_INVINCIBLE:
			case Bots.BOT_INSURANCE:
			case Bots.BOT_RESURECTION:
			case Bots.BOT_DROPPER:
			case Bots.BOT_SWARM_BOOST:
			case Bots.BOT_XP:
				// The sign is always shown, giving +15 for BOT_CRITICAL_SCORE and -1 for
				// BOT_FAST_YELLOW.
				GlobalMembers.g_tmpWide.printf("{0:+0;-0}", new object[]
				{
					num2
				});
				result = GlobalMembers.mgrStrings.formatString(nKeyC, GlobalMembers.g_tmpWide.ToString(), null, null);
				break;
			default:
				helper.showError(new string[]
				{
					string.Format("Bot {0} does not have getNextLevelString implemented!", this.m_nBotId)
				});
				break;
			}
			return result;
		}

		/// <summary>
		/// Adds the truncated product and banks the dropped fraction in m_nSave, adding one extra
		/// point once that reaches 1. Example: 15 at 10% adds 1 and banks 0.5, so a second such
		/// call adds 2. A negative nPerc leaves a negative remainder, which lowers m_nSave instead.
		/// </summary>
		protected void incByPerc(ref int nValue, float nPerc)
		{
			float num = (float)nValue * nPerc;
			int num2 = (int)num;
			nValue += num2;
			this.m_nSave += num - (float)num2;
			if (this.m_nSave >= 1f)
			{
				nValue++;
				this.m_nSave -= 1f;
			}
		}
	}
}
