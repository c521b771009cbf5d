// Stand-in for Xbox LIVE GamerServices (Microsoft.Xna.Framework.GamerServices, not served for MonoGame):
// behaves as a phone with no connection. A local gamer is signed in at start but not to Live; the
// asynchronous calls complete at once with nothing earned or listed; the game stays in trial mode,
// the marketplace buys nothing and no title update is ever required.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

[assembly: InternalsVisibleTo("FCArcade.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
	internal class CompletedAsyncResult : IAsyncResult
	{
		public object AsyncState { get; private set; }
		public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
		public bool CompletedSynchronously { get { return true; } }
		public bool IsCompleted { get { return true; } }

		// Completes at once and calls the callback, as a call that found no connection.
		public static IAsyncResult complete(AsyncCallback callback, object state)
		{
			CompletedAsyncResult result = new CompletedAsyncResult();
			result.AsyncState = state;
			if (callback != null)
			{
				callback(result);
			}
			return result;
		}
	}

	public abstract class Gamer
	{
		private static SignedInGamerCollection s_SignedInGamers = new SignedInGamerCollection();

		public static SignedInGamerCollection SignedInGamers { get { return s_SignedInGamers; } }

		public string Gamertag { get; protected set; }

		public object Tag { get; set; }

		public IAsyncResult BeginGetProfile(AsyncCallback callback, object asyncState)
		{
			return CompletedAsyncResult.complete(callback, asyncState);
		}

		public GamerProfile EndGetProfile(IAsyncResult result)
		{
			return new GamerProfile();
		}
	}

	public class SignedInGamerCollection
	{
		private SignedInGamer m_pLocal = new SignedInGamer();

		public SignedInGamer this[PlayerIndex index]
		{
			get { return index == PlayerIndex.One ? m_pLocal : null; }
		}
	}

	public class SignedInEventArgs : EventArgs
	{
		public SignedInEventArgs(SignedInGamer gamer)
		{
			Gamer = gamer;
		}

		public SignedInGamer Gamer { get; private set; }
	}

	public class SignedInGamer : Gamer
	{
		// The local gamer is signed in from the start, so a handler added at any time hears of it at once.
		public static event EventHandler<SignedInEventArgs> SignedIn
		{
			add
			{
				value(null, new SignedInEventArgs(Gamer.SignedInGamers[PlayerIndex.One]));
			}
			remove
			{
			}
		}

		private LeaderboardWriter m_pLeaderboardWriter = new LeaderboardWriter();

		internal SignedInGamer()
		{
			Gamertag = "Player";
		}

		public bool IsSignedInToLive { get { return false; } }

		public LeaderboardWriter LeaderboardWriter { get { return m_pLeaderboardWriter; } }

		public IAsyncResult BeginGetAchievements(AsyncCallback callback, object state)
		{
			return CompletedAsyncResult.complete(callback, state);
		}

		public AchievementCollection EndGetAchievements(IAsyncResult result)
		{
			return new AchievementCollection();
		}

		public IAsyncResult BeginAwardAchievement(string achievementKey, AsyncCallback callback, object state)
		{
			return CompletedAsyncResult.complete(callback, state);
		}

		public void EndAwardAchievement(IAsyncResult result)
		{
		}
	}

	public class GamerProfile
	{
		internal GamerProfile()
		{
		}

		// No picture comes without a connection.
		public Stream GetGamerPicture()
		{
			return null;
		}
	}

	public class Achievement
	{
		internal Achievement()
		{
		}

		public string Key { get; private set; }

		public bool IsEarned { get; private set; }
	}

	public class AchievementCollection
	{
		private List<Achievement> m_vAchievements = new List<Achievement>();

		internal AchievementCollection()
		{
		}

		public int Count { get { return m_vAchievements.Count; } }

		public Achievement this[int index] { get { return m_vAchievements[index]; } }
	}

	public enum LeaderboardKey
	{
		BestScoreLifeTime
	}

	public struct LeaderboardIdentity
	{
		public static LeaderboardIdentity Create(LeaderboardKey key)
		{
			return new LeaderboardIdentity();
		}

		public static LeaderboardIdentity Create(LeaderboardKey key, int gameMode)
		{
			return new LeaderboardIdentity();
		}
	}

	public class LeaderboardWriter
	{
		internal LeaderboardWriter()
		{
		}

		// The entry is written nowhere.
		public LeaderboardEntry GetLeaderboard(LeaderboardIdentity leaderboardId)
		{
			return new LeaderboardEntry(Gamer.SignedInGamers[PlayerIndex.One]);
		}
	}

	public class LeaderboardEntry
	{
		private PropertyDictionary m_pColumns = new PropertyDictionary();

		internal LeaderboardEntry(Gamer gamer)
		{
			Gamer = gamer;
		}

		public Gamer Gamer { get; private set; }

		public long Rating { get; set; }

		public PropertyDictionary Columns { get { return m_pColumns; } }
	}

	public class PropertyDictionary
	{
		internal PropertyDictionary()
		{
		}

		public int GetValueInt32(string key)
		{
			return 0;
		}
	}

	public enum MessageBoxIcon
	{
		Alert
	}

	public static class Guide
	{
		private static bool s_bTrialMode = true;

		// Only a test may change it.
		public static bool IsTrialMode
		{
			get { return s_bTrialMode; }
			internal set { s_bTrialMode = value; }
		}

		public static bool IsVisible { get { return false; } }

		// Nothing is bought.
		public static void ShowMarketplace(PlayerIndex player)
		{
		}

		// Nobody answers the box: it completes with no button pressed.
		public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
		{
			return CompletedAsyncResult.complete(callback, state);
		}

		public static int? EndShowMessageBox(IAsyncResult result)
		{
			return null;
		}
	}

	// Never raised here.
	public class GameUpdateRequiredException : Exception
	{
	}
}
