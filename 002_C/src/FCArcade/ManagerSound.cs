/*
 * Plays sound effects and two looping background tracks on XNA audio, and gives way to the user's
 * own MediaPlayer music. load returns a slot index used as the sound ID. play puts that sound on
 * one of up to 13 channels, and update frees channels whose instance has stopped. Music follows
 * mPlayingMusic: playMp3 goes from enqueueing to loading to mp3_PlayMusic, and update calls
 * resumeMp3 every tick unless user music is on, in which case it stops game music. loadBackgound
 * must run before any music call, since those calls use both background instances directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using System.IO;

namespace FCArcade
{
	public class ManagerSound :SettingsHandler
	{
		/// <summary>
		/// While this is true, neither playMp3 nor resumeMp3 starts music. It starts as true, so no
		/// music plays until it is cleared.
		/// </summary>
		public bool m_bPausedInSplashScene = true;

		/// <summary>
		/// This is the upper bound on simultaneous effect channels. play adds channels only as
		/// needed, up to this count.
		/// </summary>
		const int NUM_CHANNELS = 13;

		enum MusicType
		{
			MUSIC_NONE,
			MUSIC_GAME,
			MUSIC_SHOP
		};

		/// <summary>
		/// There is one slot per loaded file. Non-looping plays reuse the slot's single instance,
		/// so several channels can point at the same instance.
		/// </summary>
		class SoundInfo
		{
			public SoundInfo(){}
			public int nid;
			public String fname;
			public bool loaded;
			public SoundEffect effect;
			public SoundEffectInstance instance;
		};

		/// <summary>
		/// A channel is free when its instance is null. update and unload clear the instance and
		/// set nSoundID to -1 together.
		/// </summary>
		class ChannelInfo
		{
			public ChannelInfo(){}
			public int nSoundID;
			public int lifetime;
			public SoundEffectInstance instance;
		};

		/// <summary>
		/// The index into this list is the sound ID that load returns. Only shutdown removes
		/// entries, so IDs stay valid, and unloaded slots are reused.
		/// </summary>
		List<SoundInfo> m_vSoundList = new List<SoundInfo>(0);
		List<ChannelInfo> m_vChannels = new List<ChannelInfo>(NUM_CHANNELS);

		private float m_nSoundVolume;
		private float m_nMp3Volume;

		
		private bool loaded;
		
		private bool m_bSfxEnabled;
		private bool m_bMusicEnabled;
		private int bgFile;
		/// <summary>
		/// update resets this to -1 each tick, so play ignores a second request for the same ID
		/// within one tick.
		/// </summary>
		private int m_nLastPlayer;
		// For when the application loses focus
		private bool m_bALSuspended;

		DynamicSoundEffectInstance mDynamicSound = null;
		BinaryReader m_reader;
		int m_chunkCount = 0;
		string[] m_mp3TracksEnqueued = new string[3];
		int m_curIndex = 0;
		int m_mp3NumEnqueued = 0;
		List<string> m_mp3Queue = new List<string>();
		bool m_bMP3Loop = false;

		SoundInfo mGameSoundInfo = new SoundInfo();
		SoundInfo mShopSoundInfo = new SoundInfo();

		bool m_bUserMusicOn;
		/// <summary>
		/// This adds up update deltas while neither user music nor the game-music flag is active.
		/// </summary>
		int resumeTime;

		MusicType mPlayingMusic;

		bool m_bSoundSuspended;

		public ManagerSound()
		{

			bgFile = m_nLastPlayer = -1;
			this.loaded = false;
			m_bALSuspended = false;
		}

		/// <summary>
		/// This reads whether user music is playing now and subscribes so the flag stays current.
		/// </summary>
		public bool init()
		{
			bgFile = -1;
			loaded = true;

			MediaPlayer.MediaStateChanged += new EventHandler<EventArgs>(UserMusicStateChanged);

			// Set whatever is currently playing
			m_bUserMusicOn = !Microsoft.Xna.Framework.Media.MediaPlayer.GameHasControl;

			return true;
		}

		public void UserMusicStateChanged(Object sender, EventArgs args) 
		{
			m_bUserMusicOn = !Microsoft.Xna.Framework.Media.MediaPlayer.GameHasControl;
		}

		public void shutdown()
		{
			helper.sysLog("Shutdown() Manager Sound");

			for (int i = 0; i < m_vSoundList.Count; i++)
			{
				m_vSoundList[i].loaded = false;
				m_vSoundList[i].effect = null;
				m_vSoundList[i].instance = null;
			}
			m_vSoundList.Clear();
			m_vChannels.Clear();
			stopMp3(true);
			mGameSoundInfo.effect = null;
			mGameSoundInfo.instance = null;
			mShopSoundInfo.effect = null;
			mShopSoundInfo.instance = null;
		}

		public void loadBackgound()
		{
			mGameSoundInfo.effect = GlobalMembers.g_ContentManager.Load<SoundEffect>("sound/music_game.mp3");
			mGameSoundInfo.instance = mGameSoundInfo.effect.CreateInstance();
			mShopSoundInfo.effect = GlobalMembers.g_ContentManager.Load<SoundEffect>("sound/music_shop.mp3");
			mShopSoundInfo.instance = mShopSoundInfo.effect.CreateInstance();
			mGameSoundInfo.instance.Volume = m_nMp3Volume;
			mShopSoundInfo.instance.Volume = m_nMp3Volume;
			mGameSoundInfo.instance.IsLooped = true;
			mShopSoundInfo.instance.IsLooped = true;
		}

		/// <summary>
		/// A file that is already loaded returns its existing index without loading again.
		/// Otherwise the first unloaded slot is filled, and only when there is none does the list
		/// grow by one.
		/// </summary>
		public int load(string fname)
		{
			int i;

			// Check if sound already loaded.
			for (i = 0; i < m_vSoundList.Count; i++)
			{
				if ((m_vSoundList[i].loaded) && (m_vSoundList[i].fname.CompareTo(fname)==0))
				{
					return i;
				}
			}

			helper.sysLog("Loading Sound [%s]", fname);


			// There's usually a load of unused slots so we'll try to grab one of them rather then resize first
			for (i = 0; i < m_vSoundList.Count; i++)
			{
				// A reused slot keeps nid as 0, while a new slot stores its index in nid.
				if (!m_vSoundList[i].loaded)
				{
					m_vSoundList[i].nid = 0;
					m_vSoundList[i].fname = fname;
					loadSoundData(fname, m_vSoundList[i]);
					m_vSoundList[i].loaded = true;
					return (i);
				}
			}

			// It's ok, we didn't find one, lets make a new slot
			SoundInfo tmp = new SoundInfo();
			m_vSoundList.Add(tmp);
			i = m_vSoundList.Count - 1;

			m_vSoundList[i].nid = 0;
			m_vSoundList[i].fname = fname;

			// If loading fails, the new slot stays unloaded and -1 is returned, and the next load
			// will reuse that slot.
			if (loadSoundData(fname, m_vSoundList[i]))
			{
				m_vSoundList[i].loaded = true;
				m_vSoundList[i].nid = i;
			}
			else
				return -1;

			return (i);
		}
 
		/// <summary>
		/// The caller's ID is set to -1 before the range check, so even an invalid ID comes back
		/// cleared.
		/// </summary>
		public void unload(ref int nOldID)
		{
			int baseID = nOldID;
			nOldID = -1;

			if (baseID < 0 || baseID >= this.m_vSoundList.Count) return;

			helper.sysLog("Unloading Sound [%s]", this.m_vSoundList[baseID].fname);

			// Make sure it's stopped to avoid unfreed channels
			stop(baseID);

			for (int i = 0; i < m_vChannels.Count; i++)
			{
				if (m_vChannels[i].nSoundID == baseID)
				{
					m_vChannels[i].nSoundID = -1;
					m_vChannels[i].instance = null;
				}
			}
			m_vSoundList[baseID].effect = null;
			m_vSoundList[baseID].instance = null;
			m_vSoundList[baseID].loaded = false;
			// Unloading any sound also stops the music and reloads both background tracks, leaving
			// mPlayingMusic at MUSIC_NONE.
			stopMp3(true);
			mGameSoundInfo.effect = null;
			mGameSoundInfo.instance = null;
			mShopSoundInfo.effect = null;
			mShopSoundInfo.instance = null;
			loadBackgound();
		}

		/// <summary>
		/// Once no user music plays, resumeTime grows until it passes the global resume time, and
		/// then the flag that allows resumeMp3 to start music is set.
		/// </summary>
		public void update(int delta)
		{
			if (!isPlayingUserMusic() && !GlobalMembers.isPlayingGameMusicBeforePause)
			{
				resumeTime += delta;
				if (resumeTime > GlobalMembers.gameMusicResumtTime)
				{
					resumeTime = 0;
					GlobalMembers.isPlayingGameMusicBeforePause = true;
				}
			}
			if (isPlayingUserMusic())
			{
				if (mPlayingMusic != MusicType.MUSIC_NONE)
				{
					stopMp3(true);
				}
			}
			else
			{
				resumeMp3();
			}
			// Clearing this lets the same sound play again in the next tick.
			m_nLastPlayer = -1;
			for (int i = 0; i < m_vChannels.Count; i++)
			{
				if (m_vChannels[i].instance != null)
				{
					// A channel whose instance is neither playing nor paused has finished, so it
					// is freed. Paused channels stay taken, so enableSFX can resume them.
					if ((m_vChannels[i].instance.State == SoundState.Playing) || (m_vChannels[i].instance.State == SoundState.Paused)){}
					else
					{
						m_vChannels[i].nSoundID = -1;
						m_vChannels[i].instance = null;
					}
				}
			}
		}

		public void play(SoundConstant id, bool bLoop = false) { play((int)id, bLoop); }
		/// <summary>
		/// The call does nothing while suspended, while effects are disabled, for an ID out of
		/// range, or for an unloaded slot. Effects start disabled until enableSFX(true) runs,
		/// either directly or through settingChanged or setSoundVolume.
		/// </summary>
		public void play(int nID, bool bLoop = false)
		{
			if (m_bALSuspended)
				return;

			if (!m_bSfxEnabled)
				return;

			if (nID < 0 || nID >= m_vSoundList.Count)
				return;
			if (!m_vSoundList[nID].loaded)
				return;

			
			if (nID == m_nLastPlayer) return; // to Prevent sounds drawning each other out.
			m_nLastPlayer = nID;

			// A freed channel is reused first, and a new one is added only below NUM_CHANNELS.
			// When all 13 are busy, the sound is dropped and logged.
			int freeInd = -1;
			for (int i = 0; i < m_vChannels.Count; i++)
			{
				if (m_vChannels[i].instance == null)
				{
					freeInd = i;
					break;
				}
			}

			if (freeInd == -1 && m_vChannels.Count < NUM_CHANNELS)
			{
				ChannelInfo tmp = new ChannelInfo();
				tmp.lifetime = 0;
				freeInd = m_vChannels.Count;
				m_vChannels.Add(tmp); // create
			}
			if (freeInd != -1)
			{
				// Sound Effect Instance
				m_vChannels[freeInd].nSoundID = nID;
				// a looping sound gets an instance of its own, as a played instance cannot be set to loop
				m_vChannels[freeInd].instance = bLoop ? m_vSoundList[nID].effect.CreateInstance() : m_vSoundList[nID].instance;
				// A looping instance takes the current effect volume when it is created, while
				// shared instances get their volume from setSoundVolume.
				if (bLoop)
				{
					m_vChannels[freeInd].instance.Volume = m_nSoundVolume;
					m_vChannels[freeInd].instance.IsLooped = true;
				}
				m_vChannels[freeInd].instance.Play();
			}
			else
			{
				helper.dlog("Audio Error: Ran out of audio channels!");
			}
		}

		/// <summary>
		/// isPlaying stays true until update frees the channel, so playOnce does not restart a
		/// sound before the tick after it ends.
		/// </summary>
		public void playOnce(int nID, bool bLoop = false)
		{
			if (!isPlaying(nID))
				play(nID, bLoop);
		}

		public void stop(int nID)
		{
			for (int i = 0; i < m_vChannels.Count; i++)
			{
				if (m_vChannels[i].nSoundID == nID)
				{
					m_vChannels[i].instance.Stop();
				}
			}
		}

		public void stopAll()
		{
			for (int i = 0; i < m_vChannels.Count; i++)
			{
				if (m_vChannels[i].nSoundID != (-1))
				{
					m_vChannels[i].instance.Stop();
				}
			}
		}
		/// <summary>
		/// This is true while any channel holds the ID, whether the sound is playing, paused, or
		/// stopped but not yet freed by update.
		/// </summary>
		public bool isPlaying(int nID)
		{
			for (int i = 0; i < m_vChannels.Count; i++)
				if (m_vChannels[i].nSoundID == nID) return true;
			return false;
		}

		public void settingChanged(ValInfo pUpdatedVersion)
		{
			enableSFX(pUpdatedVersion.value.b);
		}

		/// <summary>
		/// Disabling pauses each playing channel and enabling resumes each paused one, so looping
		/// effects carry on where they were.
		/// </summary>
		public void enableSFX(bool bEnabled)
		{
			m_bSfxEnabled = bEnabled;
			if (!m_bSfxEnabled)
			{
				for (int i = 0; i < m_vChannels.Count; i++)
				{
					if (m_vChannels[i].nSoundID != -1)
					{
						if (m_vChannels[i].instance.State == SoundState.Playing)
						{
							m_vChannels[i].instance.Pause();
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < m_vChannels.Count; i++)
				{
					if (m_vChannels[i].nSoundID != -1)
					{
						if (m_vChannels[i].instance.State == SoundState.Paused)
						{
							m_vChannels[i].instance.Resume();
						}
					}
				}
			}
		}

		public bool getSfxEnabled()
		{
			return m_bSfxEnabled;
		}

		public void enableMusic(bool bEnabled)
		{
			m_bMusicEnabled = bEnabled;

			if (m_bMusicEnabled)
			{
				resumeMp3();
			}
			else
			{
				if (mPlayingMusic == MusicType.MUSIC_GAME)
				{
					if (mGameSoundInfo.instance.State == SoundState.Playing)
					{
						mGameSoundInfo.instance.Stop(true);
					}
				}
				else if (mPlayingMusic == MusicType.MUSIC_SHOP)
				{
					if (mShopSoundInfo.instance.State == SoundState.Playing)
					{
						mShopSoundInfo.instance.Stop(true);
					}
				}
			}
		}

		public bool getMusicEnabled()
		{
			return m_bMusicEnabled;
		}

		/// <summary>
		/// Values outside 0 to 1 are reported and ignored. Moving from 0 to above 0 enables
		/// effects, and moving to 0 disables them.
		/// </summary>
		public void setSoundVolume(float fPercent)
		{
			if ((fPercent < 0) || (fPercent > 1))
			{
				helper.showError(string.Format("MangerSound:: invalid effect volume {0:F}\n", fPercent));
				return;
			}

			if (m_nSoundVolume == 0 && fPercent > 0)
			{
				this.enableSFX(true);
			}

			// Disable when set to 0 because theres a noticable pause when we
			// restart playback when changing the settings slider, suggesting
			// that Sound.enabled = false pauses the sound server for the 
			// client and that Sound.gain=0 still has to do all of the 
			// processing.
			if (fPercent == 0 && m_nSoundVolume > 0)
			{
				this.enableSFX(false);
			}

			// The old value is stored only after the checks above, because they compare against
			// it. For example, going from 0 to 0.5 calls enableSFX(true).
			this.m_nSoundVolume = fPercent;

			// Only each slot's shared instance is updated, so looping channel instances keep the
			// volume they started with.
			for (int i = 0; i < this.m_vSoundList.Count; i++)
			{
				if (this.m_vSoundList[i].instance != null)
				{
					this.m_vSoundList[i].instance.Volume = this.m_nSoundVolume;
				}
			}

		}

		public float getSoundVolume()
		{
			return this.m_nSoundVolume;
		}

		public void setMp3Volume(float fPercent)
		{
			if ((fPercent < 0) || (fPercent > 1))
			{
				helper.showError(string.Format("MangerSound:: invalid Mp3 volume {0:F}\n", fPercent));
				return;
			}

			if (m_nMp3Volume == 0 && fPercent > 0)
			{
				this.enableMusic(true);
			}

			// Disable when set to 0 because theres a noticable pause when we
			// restart playback when changing the settings slider, suggesting
			// that Sound.enabled = false pauses the sound server for the 
			// client and that Sound.gain=0 still has to do all of the 
			// processing.
			if (fPercent == 0 && m_nMp3Volume > 0)
			{
				this.enableMusic(false);
			}


			this.m_nMp3Volume = fPercent;
			if (mGameSoundInfo.instance != null)
			{
				mGameSoundInfo.instance.Volume = this.m_nMp3Volume;
			}
			if (mShopSoundInfo.instance != null)
			{
				mShopSoundInfo.instance.Volume = this.m_nMp3Volume;
			}
		}

		public float getMp3Volume()
		{
			return this.m_nMp3Volume;
		}

		/// <summary>
		/// This returns false when the requested track already heads the queue while music plays,
		/// or while sound is suspended. Only a true result lets playMp3 go on.
		/// </summary>
		private bool mp3_EnqueueMusicTrack(String filename, bool clearQueue)
		{
			if (mPlayingMusic != MusicType.MUSIC_NONE && m_mp3NumEnqueued > 0 &&
				m_mp3TracksEnqueued[0].CompareTo(filename)==0)
			{
				// Let already existing track to continue playback
				return false;
			}

			// playMp3 always clears the queue, so only the first entry of the three-entry array is
			// used there.
			if (clearQueue || m_bSoundSuspended)
				m_mp3NumEnqueued = 0;

			m_mp3TracksEnqueued[m_mp3NumEnqueued] = string.Copy(filename);
			m_mp3NumEnqueued++;
			if (m_bSoundSuspended)
				return false;

			return true;
		}

		private void callbackBufferNeeded(object sender, EventArgs e)
		{
			byte[] buffer = m_reader.ReadBytes(m_chunkCount);

			int realSize = buffer.GetLength(0);
			if (realSize == 0)
			{
				m_curIndex = (m_curIndex + 1) % m_mp3Queue.Count;
				mp3_LoadOneTrack(m_curIndex);
				mDynamicSound.Play();
			}
			else
			{
				mDynamicSound.SubmitBuffer(buffer, 0, realSize);
			}
		}

		private void mp3_LoadOneTrack(int index)
		{
			Stream stream;
			stream = (System.IO.Stream)TitleContainer.OpenStream(m_mp3Queue[index]);

			m_reader = new BinaryReader(stream);

			m_reader.ReadInt32(); // RIFF

			m_reader.ReadInt32(); // size

			m_reader.ReadInt32(); // WAVE

			m_reader.ReadInt32(); // fmt_


			int sub_chunk_size = m_reader.ReadInt32();

			m_reader.ReadInt16(); // audio format

			int num_channels = m_reader.ReadInt16();

			int sample_rate = m_reader.ReadInt32();

			m_reader.ReadInt32(); // byte rate

			m_reader.ReadInt16(); // block align

			m_reader.ReadInt16(); // bits per sample

			if (sub_chunk_size == 18)
			{ // Read any extra values
				int fmt_extra_size = m_reader.ReadInt16();
				m_reader.ReadBytes(fmt_extra_size);
			}

			m_reader.ReadInt32();

			m_reader.ReadInt32();

			mDynamicSound = new DynamicSoundEffectInstance(sample_rate, (AudioChannels)num_channels);

			m_chunkCount = mDynamicSound.GetSampleSizeInBytes(TimeSpan.FromMilliseconds(2000));

			mDynamicSound.BufferNeeded += new EventHandler<EventArgs>(callbackBufferNeeded);

		}

		/// <summary>
		/// Resetting mPlayingMusic to MUSIC_NONE here is what lets mp3_PlayMusic go ahead, because
		/// mp3_PlayMusic does nothing while music is marked as playing.
		/// </summary>
		private void mp3_LoadTracks()
		{
			if (m_bSoundSuspended)
				return;

			m_mp3Queue.Clear();
			mPlayingMusic = MusicType.MUSIC_NONE;

			if (m_mp3NumEnqueued <= 0)
				return;

			for (int i = 0; i < m_mp3NumEnqueued; i++)
			{
				m_mp3Queue.Add(m_mp3TracksEnqueued[i]);
			}
		}

		/// <summary>
		/// The game track is chosen only for that exact name, and any other name plays the shop
		/// track. The other instance is stopped first, so only one background track plays.
		/// </summary>
		private void mp3_PlayMusic(string name)
		{
			if (!m_bSoundSuspended && !m_bUserMusicOn && mPlayingMusic == MusicType.MUSIC_NONE)
			{
				if (name == "sound/music_game.mp3")
				{
					mShopSoundInfo.instance.Stop();
					mGameSoundInfo.instance.Volume = getMp3Volume();
					mGameSoundInfo.instance.Play();
					mPlayingMusic = MusicType.MUSIC_GAME;
				}
				else
				{
					mGameSoundInfo.instance.Stop();
					mShopSoundInfo.instance.Volume = getMp3Volume();
					mShopSoundInfo.instance.Play();
					mPlayingMusic = MusicType.MUSIC_SHOP;
				}
			}
		}

		private void mp3_StopMusic(bool stopImmediately)
		{
			if (mPlayingMusic == MusicType.MUSIC_GAME)
			{
				mGameSoundInfo.instance.Stop(stopImmediately);
			}
			else if (mPlayingMusic == MusicType.MUSIC_SHOP)
			{
				mShopSoundInfo.instance.Stop(stopImmediately);
			}
			mPlayingMusic = MusicType.MUSIC_NONE;
		}

		private bool mp3_isPlaying()
		{
			if (isPlayingUserMusic())
				return true;
			if (mPlayingMusic != MusicType.MUSIC_NONE)
				return true;

			return false;
		}

		/// <summary>
		/// The track starts only if it was newly enqueued, the resume flag is set, the splash pause
		/// is off, music is enabled and no user music plays.
		/// </summary>
		public void playMp3(string sName)
		{
			if (mp3_EnqueueMusicTrack(sName, true))
			{
				if (GlobalMembers.isPlayingGameMusicBeforePause == true)
				{
					if (m_bPausedInSplashScene == false && m_bMusicEnabled == true)
					{
						if (!isPlayingUserMusic())
						{
							mp3_LoadTracks();
							mp3_PlayMusic(sName);
						}
					}
				}
			}
		}

		public void stopMp3(bool bStopImediatly = true)
		{
			if (bStopImediatly)
			{
				mp3_StopMusic(true);
			}
			m_bMP3Loop = bStopImediatly;
		}

		/// <summary>
		/// update calls this every tick when no user music plays, so music restarts as soon as all
		/// the conditions hold.
		/// </summary>
		public void resumeMp3()
		{

			if (m_bMusicEnabled == true && (m_bPausedInSplashScene == false) && 
				!isPlayingUserMusic() && GlobalMembers.isPlayingGameMusicBeforePause)
			{
				// With nothing marked as playing, the game track is the default.
				if (mPlayingMusic == MusicType.MUSIC_NONE)
				{
					mGameSoundInfo.instance.Play();
					mPlayingMusic = MusicType.MUSIC_GAME;
				}
				if (mPlayingMusic == MusicType.MUSIC_GAME && mGameSoundInfo.instance.State != SoundState.Playing)
				{
					mGameSoundInfo.instance.Resume();
				}
				if (mPlayingMusic == MusicType.MUSIC_SHOP && mShopSoundInfo.instance.State != SoundState.Playing)
				{
					mShopSoundInfo.instance.Resume();
				}
			}
		}

		/// <summary>
		/// This checks both background instances directly, so loadBackgound must have run first.
		/// </summary>
		public bool isPlayingGameMusic()
		{
			if (mGameSoundInfo.instance.State == SoundState.Playing || mShopSoundInfo.instance.State == SoundState.Playing)
				return true;
			return false;
		}

		public bool isPlayingMp3()
		{
			return mp3_isPlaying();
		}

		public void stopUserMusic()
		{
			MediaPlayer.Stop();
		}

		public void pauseUserMusic()
		{
			MediaPlayer.Pause();
		}

		public bool isPlayingUserMusic()
		{
			return m_bUserMusicOn;
		}

		// To prod to check if the music state change signal's hasn't come
		public void refreshIsPlayingUserMusic()
		{
			m_bUserMusicOn = !Microsoft.Xna.Framework.Media.MediaPlayer.GameHasControl;
		}

		/// <summary>
		/// This only sets the flag that play checks, and bForce has no effect beyond setting it
		/// again.
		/// </summary>
		public void SuspendOpenAL(bool bForce = false)
		{
			if (m_bALSuspended && !bForce) return;
			m_bALSuspended = true;
		}

		public void ResumeOpenAL(bool bForce = false)
		{
			if ((m_bALSuspended == false) && !bForce)
				return;
			m_bALSuspended = false;
		}

		// Internal loader
		// ---------------
		private bool loadSoundData(String fname, SoundInfo snd)
		{
			// This returns true whenever Load succeeds, and an asset that fails to load raises an
			// exception from Load instead.
			snd.effect = GlobalMembers.g_ContentManager.Load<SoundEffect>(fname);
			snd.instance = snd.effect.CreateInstance();
			return true;
		}

	}
}
