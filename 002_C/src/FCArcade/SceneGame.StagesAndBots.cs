/*
 * Runs the tutorial ("school") as a per-frame state machine and also provides per-mode colour and
 * theme lookup, stage length and weighted spawn selection, bot pop-up slots, the stage timer bar,
 * and the per-frame state dispatch. updateState is the entry point: it hands school mode to
 * updateSchool and other modes to their state handlers, then applies mode-specific rules.
 * updateSchool and renderSchool share m_nSchoolStep, m_nPhase, m_nHandTime and m_nHandWait, so the
 * hand hint drawn by renderSchool depends on timers advanced in updateSchool. activateBot,
 * updateBots and renderBots share the three-slot arrays m_nBotActive and m_nBotTime, where -1
 * marks a free slot.
 */
using System;

namespace FCArcade
{
public partial class SceneGame : Scene
{
	//---------------------------------------------------------------------------
	#region School
	//---------------------------------------------------------------------------
	protected bool updateSchool(int nDT)
	{
		// Step 6 leaves m_nPhase at -1. It is raised back to 0 here on the next frame, and step 7
		// then sets it to -1 again, so updateStateNormal always sees -1 during step 7.
		if (m_nPhase <= 0)
		{
			m_nPhase = 0;
		}

		m_fBarsOffset = 1.0f;
		updateTheme(nDT);

		// Forcing nGameRandom to 0 makes the fallback branch of the getStage* colour and theme
		// getters pick entry 0 for the whole tutorial.
		GlobalMembers.g_GameState.nGameRandom = 0;

		// While a wait is pending, nothing else runs, including the hand-hint update, and the step
		// does not advance.
		if (m_nPhaseWait > 0)
		{
			scrollMessage("", true);
			m_nPhaseWait -= nDT;
			return false;
		}

		// Steps 0–2 each spawn one stoppable plane type (3, then 2, then 1) and finish once no
		// planes are active. Step 3 spawns all three types, and steps 3–5 retry whenever a crash
		// was recorded. Steps 6–8 run a real stage, and step 9 ends the tutorial.
		switch (m_nSchoolStep)
		{
			case 0:
			{
				switch (m_nPhase)
				{
					case 0:
					{
						// Phase 0 snaps the main part out, and phase 1 then repeats each frame
						// until the animate-in has finished.
						m_pMainPart.animateOut(-1.0f, false);
						m_nPhase++;
						break;
					}

					case 1:
					{
						m_pMainPart.animateIn(1.0f, false);
						if (!m_pMainPart.finishedAnim())
						{
							return false;
						}
						m_nPhase++;
						m_nPhaseWait = 1500;
						SceneBotIntro.showIntro(IntroType.INTRO_SCHOOL_START);
						break;
					}

					case 2:
					{
						// A hand time of -1 keeps the hint hidden, and the 2000 ms wait must run
						// down before the hand first appears.
						m_nHandWait = 2000;
						m_nHandTime = -1;

						PlaneType pPlane = getPlaneType(3);
						// The flag is set on the type returned by getPlaneType before the plane is
						// spawned from that type.
						pPlane.bCanStop = true;

						Plane pNew = spawn(3, 1,true);
						if (pNew != null)
						{
							// The position is computed in screen pixels (for example, a width of
							// 480 gives x = 400 by integer division) and then multiplied by
							// nGameScaleInv to convert it to game coordinates. An angle of PI
							// points the plane toward negative x.
							pNew.m_vPos.set(GlobalMembers.g_pEng.getScreenWidth(false) * 5 / 6, GlobalMembers.g_pEng.getScreenHeight(false) / 2);
							pNew.m_vPos *= GlobalMembers.g_GameState.nGameScaleInv;
							pNew.angle = pNew.renderAngle = (float)DefineConstants.PI;

							m_Particles.addParticle(ParticleType.PTCL_IMP_CARGO, pNew.m_vPos, "");
							// The phase only advances if the spawn succeeded, so a failed spawn is
							// retried on the next frame.
							m_nPhase++;
						}
						break;
					}

					case 3:
					{
						scrollMessage(605);

						if (m_nActivePlanes <= 0)
						{
							m_nPhase = 0;
							m_nSchoolStep++;

							// After pushing the "stage" scene, the 3000 ms wait holds the next
							// step back for that long.
							GlobalMembers.g_pEng.pushScene("stage");

							m_nPhaseWait = 3000;
						}
						break;
					}

					// Any unexpected phase restarts the whole tutorial from step 0.
					default:
					{
						m_nSchoolStep = 0;
						m_nPhase = 0;
						break;
					}
				}
				break;
			}

			case 1:
			{
				switch (m_nPhase)
				{
					case 0:
					{
						m_nHandWait = 2000;
						m_nHandTime = -1;

						PlaneType pPlane = getPlaneType(2);
						pPlane.bCanStop = true;

						Plane pNew = spawn(2, 1,true);
						if (pNew != null)
						{
							pNew.m_vPos.set(GlobalMembers.g_pEng.getScreenWidth(false) * 5 / 6, GlobalMembers.g_pEng.getScreenHeight(false) / 2);
							pNew.m_vPos *= GlobalMembers.g_GameState.nGameScaleInv;
							pNew.angle = pNew.renderAngle = (float)DefineConstants.PI;

							m_Particles.addParticle(ParticleType.PTCL_IMP_CARGO, pNew.m_vPos, "");
							m_nPhase++;
						}
						break;
					}

					case 1:
					{
						scrollMessage(608);

						if (m_nActivePlanes <= 0)
						{
							m_nPhase = 0;
							m_nSchoolStep++;

							GlobalMembers.g_pEng.pushScene("stage");

							m_nPhaseWait = 3000;
						}
						break;
					}

					default:
					{
						m_nSchoolStep = 0;
						m_nPhase = 0;
						break;
					}
				}
				break;
			}

			case 2:
			{
				switch (m_nPhase)
				{
					case 0:
					{
						m_nHandWait = 2000;
						m_nHandTime = -1;

						PlaneType pPlane = getPlaneType(1);
						pPlane.bCanStop = true;

						Plane pNew = spawn(1, 1,true);
						if (pNew != null)
						{
							pNew.m_vPos.set(GlobalMembers.g_pEng.getScreenWidth(false) * 5 / 6, GlobalMembers.g_pEng.getScreenHeight(false) / 2);
							pNew.m_vPos *= GlobalMembers.g_GameState.nGameScaleInv;
							pNew.angle = pNew.renderAngle = (float)DefineConstants.PI;

							m_Particles.addParticle(ParticleType.PTCL_IMP_CARGO, pNew.m_vPos, "");
							m_nPhase++;
						}
						break;
					}

					case 1:
					{
						scrollMessage(603);

						if (m_nActivePlanes <= 0)
						{
							m_nPhase = 0;
							m_nSchoolStep++;

							GlobalMembers.g_pEng.pushScene("stage");

							m_nPhaseWait = 3000;
						}
						break;
					}

					default:
					{
						m_nSchoolStep = 0;
						m_nPhase = 0;
						break;
					}
				}
				break;
			}

			case 3:
			{
				switch (m_nPhase)
				{
					case 0:
					{
						PlaneType pType;

						pType = getPlaneType(1);
						pType.bCanStop = true;

						pType = getPlaneType(2);
						pType.bCanStop = true;

						pType = getPlaneType(3);
						pType.bCanStop = true;

						// The three planes are placed at 1/2, 3/4 and 1/4 of the screen height,
						// all at 5/6 of the width. Only the third spawn's success advances the
						// phase.
						Plane pNew = spawn(1, 1);
						if (pNew != null)
						{
							pNew.m_vPos.set(GlobalMembers.g_pEng.getScreenWidth(false) * 5 / 6, GlobalMembers.g_pEng.getScreenHeight(false) * 2 / 4);
							pNew.m_vPos *= GlobalMembers.g_GameState.nGameScaleInv;
							pNew.angle = pNew.renderAngle = (float)DefineConstants.PI;

							m_Particles.addParticle(ParticleType.PTCL_IMP_CARGO, pNew.m_vPos, "");
						}

						pNew = spawn(2, 1);
						if (pNew != null)
						{
							pNew.m_vPos.set(GlobalMembers.g_pEng.getScreenWidth(false) * 5 / 6, GlobalMembers.g_pEng.getScreenHeight(false) * 3 / 4);
							pNew.m_vPos *= GlobalMembers.g_GameState.nGameScaleInv;
							pNew.angle = pNew.renderAngle = (float)DefineConstants.PI;

							m_Particles.addParticle(ParticleType.PTCL_IMP_CARGO, pNew.m_vPos, "");
						}

						pNew = spawn(3, 1);
						if (pNew != null)
						{
							pNew.m_vPos.set(GlobalMembers.g_pEng.getScreenWidth(false) * 5 / 6, GlobalMembers.g_pEng.getScreenHeight(false) / 4);
							pNew.m_vPos *= GlobalMembers.g_GameState.nGameScaleInv;
							pNew.angle = pNew.renderAngle = (float)DefineConstants.PI;

							m_Particles.addParticle(ParticleType.PTCL_IMP_CARGO, pNew.m_vPos, "");
							m_nPhase++;
						}
						break;
					}

					case 1:
					{
						scrollMessage(600);

						if (m_nActivePlanes <= 0)
						{
							// If a plane crashed, the flag is cleared and the phase goes back to
							// 0, which respawns the same set. The step advances only on a
							// crash-free round.
							if (GlobalMembers.g_GameState.nCrashed == 0)
							{
								m_nPhase = 0;
								m_nSchoolStep++;

								GlobalMembers.g_pEng.pushScene("stage");

								m_nPhaseWait = 3000;
							}
							else
							{
								GlobalMembers.g_GameState.nCrashed = 0;
								m_nPhase = 0;
								break;
							}
						}
						break;
					}

					default:
					{
						m_nSchoolStep = 0;
						m_nPhase = 0;
						break;
					}
				}
				break;
			}

			case 4:
			{
				switch (m_nPhase)
				{
					case 0:
					{
						PlaneType pType;

						pType = getPlaneType(1);
						// From this step on, none of the three types may stop, and the planes keep
						// whatever position spawn gives them.
						pType.bCanStop = false;

						pType = getPlaneType(2);
						pType.bCanStop = false;

						pType = getPlaneType(3);
						pType.bCanStop = false;

						spawn(1, 1);
						spawn(2, 1);
						spawn(3, 1);

						m_nPhase++;
						break;
					}

					case 1:
					{
						scrollMessage(606);

						if (m_nActivePlanes <= 0)
						{
							if (GlobalMembers.g_GameState.nCrashed == 0)
							{
								m_nPhase++;
								// Phase 2 waits until this scene is on top again, which means the
								// pushed "stage" scene has been removed. This takes the place of
								// the fixed m_nPhaseWait used in steps 0–3.
								GlobalMembers.g_pEng.pushScene("stage");
							}
							else
							{
								GlobalMembers.g_GameState.nCrashed = 0;
								m_nPhase = 0;
								break;
							}
						}
						break;
					}

					case 2:
					{
						if (GlobalMembers.g_pEng.getTopScene() == this)
						{
							m_nPhase = 0;
							m_nSchoolStep++;
						}
						break;
					}

					default:
					{
						m_nSchoolStep = 0;
						m_nPhase = 0;
						break;
					}
				}
				break;
			}

			case 5:
			{
				switch (m_nPhase)
				{
					case 0:
					{
						spawn(9, 1);
						m_nPhase++;
						break;
					}

					case 1:
					{
						scrollMessage(601);

						if (m_nActivePlanes <= 0)
						{
							if (GlobalMembers.g_GameState.nCrashed == 0)
							{
								m_nPhase++;
								GlobalMembers.g_pEng.pushScene("stage");
							}
							else
							{
								GlobalMembers.g_GameState.nCrashed = 0;
								m_nPhase = 0;
								break;
							}
						}
						break;
					}

					case 2:
					{
						if (GlobalMembers.g_pEng.getTopScene() == this)
						{
							m_nPhase = 0;
							m_nSchoolStep++;
						}
						break;
					}

					default:
					{
						m_nSchoolStep = 0;
						m_nPhase = 0;
						break;
					}
				}
				break;
			}

			case 6:
			{
				// This one-frame setup resets the pause and stage timers and sets phase -1 and
				// sub-state 2 before the real stage runs in step 7.
				scrollMessage(607, true);
				m_nSchoolStep++;
				m_nPauseTime = 0;

				m_nPhase = -1;

				GlobalMembers.g_GameState.nStageTimer = 0;
				GlobalMembers.g_GameState.nSubState = 2;
				break;
			}

			case 7:
			{
				if (m_nPhase == 0)
				{
					m_nPhase = -1;
				}

				// The normal game logic runs on stage 0 until the stage timer reaches that stage's
				// length.
				GlobalMembers.g_GameState.nCurStage = 0;
				updateStateNormal(nDT);

				if (GlobalMembers.g_GameState.nStageTimer >= m_pStages[0].nStageLength)
				{
					m_nPhase = 0;
					m_nSchoolStep++;

					GlobalMembers.g_pEng.pushScene("stage");
				}
				break;
			}

			case 8:
			{
				// Auto-landing stays enabled until every plane is gone.
				m_bAutoLand = true;
				if (m_nActivePlanes <= 0)
				{
					m_nSchoolStep++;
					m_nPhase = 0;
				}
				break;
			}

			case 9:
			{
				if (m_nPhase == 0)
				{
					// On the first frame of step 9, the closing intro starts, the achievement is
					// granted and a 3000 ms wait begins. Later frames animate out and then finish.
					m_nPhase++;
					m_nPhaseWait = 3000;

					SceneBotIntro.showIntro(IntroType.INTRO_SCHOOL_END);

					GlobalMembers.g_pProfile.achieve("Certified_Pilot", true);
				}
				else
				{
					m_pMainPart.animateOut(1.0f);

					if (!m_pMainPart.finishedAnim())
					{
						return false;
					}

					// The profile is switched to infinite mode, which is marked unlocked, before
					// the scene stack is replaced. This is the only path on which updateSchool
					// returns true.
					var l = GlobalMembers.VAR(SaveVars.SV_MODE_SELECTED);
					GlobalMembers.g_pProfile.setVarI(l[0], l[1], (int)GameMode.GAME_MODE_INFINITE);

					var m = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, (int)GameMode.GAME_MODE_INFINITE);
					GlobalMembers.g_pProfile.setVarB(m[0], m[1], true);

					GlobalMembers.g_pProfile.scoreLevel();

					GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");

					GlobalMembers.g_pEng.saveLoadingImg();
					GlobalMembers.g_pEng.setRootScene("background", null, true);
					GlobalMembers.g_pEng.pushScene("menuMode", null, true);

					return true;
				}
				break;
			}

			default:
			{
				m_nSchoolStep = 0;
				m_nPhase = 0;
				break;
			}
		}

		//update hand
		if (m_nSchoolStep < 3)
		{
			// The hand hint follows the first flying plane found among the 32 slots.
			Plane pPlane = null;

			for (int i = 0; i < 32; i++)
			{
				if (m_Planes[i].m_pType != null && m_Planes[i].m_State == PlaneState.STATE_FLYING)
				{
					pPlane = m_Planes[i];
					break;
				}
			}

			// Every runway's highlight is cleared each frame, and only the runway whose tag
			// matches that plane's nRunwayTag is lit, for 1000 ms.
			for (int j = 0; j < 8; j++)
			{
				Runway pRunway = m_pRunways[j];
				if (pRunway == null)
				{
					continue;
				}

				pRunway.nHighlightTimer = 0;
				if (pPlane != null && pPlane.m_pType.nRunwayTag == pRunway.nTag)
				{
					pRunway.nHighlightTimer = 1000;
				}
			}

			// While m_nHandTime is positive, the hand is showing and its time counts down.
			// Otherwise m_nHandWait counts down, and it is reset to 2000 while the plane is
			// already on target. When the wait expires, the hand shows for 1500 ms; at nDT = 16
			// the wait lasts about 125 frames.
			if (pPlane != null)
			{
				if (m_nHandTime > 0)
				{
					m_nHandTime -= nDT;
				}
				else
				{
					if (pPlane.bPlaneOnTarget)
					{
						m_nHandWait = 2000;
					}

					if (m_nHandWait > 0)
					{
						m_nHandWait -= nDT;
						if (m_nHandWait <= 0)
						{
							m_nHandTime = 1500;
							m_nHandWait = 2000;
						}
					}
				}
			}
		}
		return false;
	}

	protected void renderSchool()
	{
		// Drawing happens in game space: translated by the game offset and scaled by nGameScale.
		WPGL.glPushMatrix();
		WPGL.glTranslatef(GlobalMembers.g_GameState.vGameOffset[0], GlobalMembers.g_GameState.vGameOffset[1], 0.0f);
		WPGL.glScalef(GlobalMembers.g_GameState.nGameScale, GlobalMembers.g_GameState.nGameScale, 1.0f);

		float fScale = GlobalMembers.g_GameState.nSpriteScale;
		// The offset is multiplied by nGameScaleInv when drawing, which cancels the glScalef so
		// the hand keeps its on-screen size.
		Vec2D vSpriteOffset = new Vec2D(-150.0f * fScale, -16.0f * fScale);

		if (m_nSchoolStep < 3)
		{
			Plane pPlane = null; 
			for (int i = 0; i < 32; i++)
			{
				if (m_Planes[i].m_pType != null && m_Planes[i].m_State == PlaneState.STATE_FLYING)
				{
					pPlane = m_Planes[i];
					break;
				}
			}

			Runway pRunway = null;
			if (pPlane != null && pPlane.m_pType != null)
			{
				pRunway = pPlane.m_pType.pRunway;
			}

			if (pPlane != null && pRunway != null && m_nHandTime > 0)
			{
				float fAlpha = 1.0f;
				Vec2D vPos = new Vec2D(0.0f);

				// fRatio falls from 1 to 0 as the hand time runs from 1500 to 0. Above 0.2, the
				// hand fades in over the first tenth while moving from the plane to the runway
				// start. Below 0.2, it stays at the runway start and fades out. For example, 1200
				// ms gives a ratio of 0.8, a raw alpha of 2 passed through clampVal, and a
				// position 75% plane and 25% runway start.
				float fRatio = m_nHandTime / 1500.0f;
				if (fRatio > 0.2f)
				{
					fAlpha = 1.0f - (fRatio - 0.9f) / 0.1f;
					MathHelpers.clampVal(ref fAlpha);

					fRatio = (fRatio - 0.2f) / 0.8f;
					vPos = pPlane.m_vPos * fRatio + pRunway.vStart * (1.0f - fRatio);
				}
				else
				{
					fAlpha = fRatio / 0.2f;
					vPos = pRunway.vStart;
				}

				WPGL.glColor4f(1.0f, 1.0f, 1.0f, fAlpha);
				helper.drawImage(m_nImgHand, vPos + vSpriteOffset * GlobalMembers.g_GameState.nGameScaleInv, false, GlobalMembers.g_GameState.nGameScaleInv);
			}
		}

		WPGL.glPopMatrix();
	}
	#endregion 

	//-------------------------------------------------------------------------------
	#region Colours
	//-------------------------------------------------------------------------------
	public PColour getBgColour()
	{
		return m_Colours[0];
	}

	public PColour getEdgeColour()
	{
		return m_Colours[1];
	}

	public int getTheme()
	{
		return m_nTheme;
	}

	protected PColour getColourVariant(PColour[] pColourArray, int nHue)
	{
		// Palettes hold four variants per hue. For example, hue 2 with prev variant 1 and next
		// variant 3 blends entries 9 and 11 by m_fHueVariantTime.
		PColour c = pColourArray[nHue * 4 + m_nHueVariantPrev];
		c.interpPerc(pColourArray[nHue * 4 + m_nHueVariantNext], m_fHueVariantTime);
		return c;
	}

	public PColour getStageBgColour(int nMode, int nStage)
	{
		// Infinite mode uses the animated hue variant. Odyssey cycles through ten entries by stage
		// (stage 13 uses entry 3). Other modes index by nGameRandom.
		if (nMode == (int)GameMode.GAME_MODE_INFINITE)
		{
			return getColourVariant(GlobalMembers.g_pInfBgColours, m_nHue);
		}
		else if (nMode == (int)GameMode.GAME_MODE_ODYSSEY)
		{
			return GlobalMembers.g_pStageColours[nStage % 10];
		}

		return GlobalMembers.g_pStageColours[GlobalMembers.g_GameState.nGameRandom % 10];
	}

	public PColour getStageEdgeColour(int nMode, int nStage)
	{
		if (nMode == (int)GameMode.GAME_MODE_INFINITE)
		{
			return getColourVariant(GlobalMembers.g_pInfVigColours, m_nHue);
		}
		else if (nMode == (int)GameMode.GAME_MODE_ODYSSEY)
		{
			return GlobalMembers.g_pVigColours[nStage % 10];
		}

		return GlobalMembers.g_pVigColours[GlobalMembers.g_GameState.nGameRandom % 10];
	}

	public PColour getStageThemeColour(int nMode, int nStage)
	{
		if (nMode == (int)GameMode.GAME_MODE_INFINITE)
		{
			return getColourVariant(GlobalMembers.g_pInfThemeColours, m_nHue);
		}
		else if (nMode == (int)GameMode.GAME_MODE_ODYSSEY)
		{
			return GlobalMembers.g_pThemeColours[nStage % 10];
		}

		return GlobalMembers.g_pThemeColours[GlobalMembers.g_GameState.nGameRandom % 10];
	}

	public PColour getStagePlanetColour(int nMode, int nStage)
	{
		if (nMode == (int)GameMode.GAME_MODE_INFINITE)
		{
			// Unlike the other getters, infinite mode here indexes by m_nHue directly, with no
			// variant blending.
			return GlobalMembers.g_pInfPlanetColours[m_nHue];
		}
		else if (nMode == (int)GameMode.GAME_MODE_ODYSSEY)
		{
			return GlobalMembers.g_pPlanetColours[nStage % 10];
		}

		return GlobalMembers.g_pPlanetColours[GlobalMembers.g_GameState.nGameRandom % 10];
	}

	public int getStageTheme(int nMode, int nStage)
	{
		if (nMode == (int)GameMode.GAME_MODE_INFINITE)
		{
			// Theme 6 is returned only in infinite mode. Other modes get 0–5; for example, odyssey
			// stage 8 gives theme 2.
			return 6;
		}
		else if (nMode == (int)GameMode.GAME_MODE_ODYSSEY)
		{
			return nStage % 6;
		}

		return GlobalMembers.g_GameState.nGameRandom % 6;
	}
	#endregion

	//-------------------------------------------------------------------------------
	#region Stages
	//-------------------------------------------------------------------------------
	public int getSpawnStage()
	{
		// Stages past the defined list reuse the last stage's spawn data.
		if (GlobalMembers.g_GameState.nCurStage < m_nStages)
		{
			return GlobalMembers.g_GameState.nCurStage;
		}

		return m_nStages - 1;
	}

	public int getSpawnStageLength()
	{
		// In multi-stage modes, each stage beyond the last defined one adds 60000 ms. For example,
		// with 5 stages and nCurStage 7, stage 4's length gets 3 × 60000 added. In one-stage
		// modes, once the timer reaches length - 1, the length is kept one millisecond ahead of
		// the timer, so the timer never reaches it.
		int nLength = m_pStages[getSpawnStage()].nStageLength;

		if (!GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].bOneStage)
		{
			if (GlobalMembers.g_GameState.nCurStage >= m_nStages)
			{
				int nInnerLoops = GlobalMembers.g_GameState.nCurStage - (m_nStages - 1);
				nLength += nInnerLoops * 60 * 1000;
			}
		}
		else if (GlobalMembers.g_GameState.nStageTimer >= nLength - 1)
		{
			nLength = (GlobalMembers.g_GameState.nStageTimer + 1);
		}

		return nLength;
	}
	#endregion

	//-----------------------------------------------------------------------------
	#region Spawning
	//-----------------------------------------------------------------------------
	public int getSpawnProb(SpawnInfo si)
	{
		// The probability is 0 for an empty entry or one with any missing type, and also when no
		// planes are active and none of its types has bCountMe.
		if (si.nT == 0)
		{
			return 0;
		}

		int nNonLimited = 0;
		for (int i = 0; i < si.nT; i++)
		{
			SpawnType pType = si.pTypes[i];
			if (pType.pType == null)
			{
				return 0;
			}

			if (pType.pType.bCountMe)
			{
				nNonLimited++;
			}
		}

		if (m_nActivePlanes == 0 && nNonLimited == 0)
		{
			return 0;
		}

		if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR)
		{
			if (m_nActivePlanes > 0 && nNonLimited > 0)
			{
				// In war mode, the health of flying planes whose type lacks bCountMe is summed
				// against a target of 3. The shortfall ratio is clamped and squared, and it
				// multiplies the base probability by 1 + 100 × ratio. For example, health 1 gives
				// (2/3)² ≈ 0.444, so a base of 10 becomes 454.
				int nActiveHealth = 0;
				int nTargetHealth = 3;
				for (int i = 0; i < 32; i++)
				{
					if (m_Planes[i].m_State == PlaneState.STATE_FLYING && !m_Planes[i].m_pType.bCountMe)
					{
						nActiveHealth += m_Planes[i].m_nHealth;
					}
				}

				float fRatio = 1.0f - nActiveHealth / (float)nTargetHealth;
				MathHelpers.clampVal(ref fRatio);
				fRatio *= fRatio;

				return (int)(si.nProb * (1.0f + 100.0f * fRatio));
			}
		}

		return si.nProb;
	}

	public SpawnInfo getRandomSpawn(int nPhaseID, ref SpawnInfo[] arr, ref int idx)
	{
		// The buffer holds 12 weights, so a phase's nR must not exceed 12.
		int[] nProb = new int[12];

		int nTotal = 0;
		for (int i = 0; i < m_vPhases[nPhaseID].nR; i++)
		{
			nProb[i] = getSpawnProb(m_vPhases[nPhaseID].spnRepeat[i]);
			nTotal += nProb[i];
		}

		if (nTotal > 0)
		{
			// A draw in 0..nTotal inclusive has the weights subtracted in turn until it is ≤ 0.
			// For example, with weights 3 and 5, draws 0–3 pick entry 0 and draws 4–8 pick entry
			// 1. arr and idx are written only when an entry is returned.
			int nRndInt = (RandomNumbers.NextNumber() >> 5) % (nTotal + 1);
			for (int i = 0; i < m_vPhases[nPhaseID].nR; i++)
			{
				nRndInt -= nProb[i];

				if (nRndInt <= 0)
				{
					arr = m_vPhases[nPhaseID].spnRepeat;
					idx = i;

					return m_vPhases[nPhaseID].spnRepeat[i];
				}
			}
		}

		return null;
	}
	#endregion

	//-----------------------------------------------------------------------------
	#region Bot Intros
	//-----------------------------------------------------------------------------
	public void showBars(bool bEnabled, bool bForce = false)
	{
		// With bForce, the offset jumps straight to its end value instead of easing there in
		// updateBars.
		m_bBarsShown = bEnabled;
		if (bForce)
		{
			m_fBarsOffset = m_bBarsShown ? 1.0f : 0.0f;
		}
	}

	public void updateBars(int nDT)
	{
		if (m_bBarsShown)
		{
			// Showing eases in by a step proportional to the remaining distance, with a minimum
			// step of 0.001 (from 0 at nDT = 16, the first step is 0.048). Hiding is linear at
			// 0.001 per ms, so it takes 1000 ms to go from fully shown to hidden.
			float fSpeed = (1.0f - m_fBarsOffset) * nDT * 0.003f;
			MathHelpers.match(ref m_fBarsOffset, 1.0f, Math.Max(0.001f, fSpeed));
		}
		else
		{
			MathHelpers.match(ref m_fBarsOffset, 0.0f, nDT * 0.001f);
		}
	}

	public void activateBot(int nBot)
	{
		// A bot already in a slot has its timer restarted there. Otherwise the first free slot of
		// the three is used, and if none is free the request is ignored. Sound 12 plays for every
		// bot except the combo bot.
		int cMatch = -1;
		int cFree = -1;

		for (int i = 0; i < 3; i++)
		{
			if (m_nBotActive[i] == -1 && cFree == -1)
			{
				cFree = i;
			}

			if (m_nBotActive[i] == nBot)
			{
				cMatch = i;
			}
		}

		if (cFree != -1 || cMatch != -1)
		{
			int c = (cMatch != -1) ? cMatch : cFree;
			m_nBotActive[c] = nBot;
			m_nBotTime[c] = 0;

			if (nBot != (int)Bots.BOT_COMBO)
			{
				GlobalMembers.mgrSound.play(12);
			}
		}
	}

	public void updateBots(int nDT)
	{
		// A slot is freed once its timer passes 2000 ms, which matches the end of the fade-out in
		// renderBots.
		for (int i = 0; i < 3; i++)
		{
			if (m_nBotActive[i] != -1)
			{
				m_nBotTime[i] += nDT;
				if (m_nBotTime[i] > 2000)
				{
					m_nBotActive[i] = -1;
				}
			}
		}
	}

	public void renderBots()
	{
		float fScale = GlobalMembers.g_GameState.nGameScaleInv;
		int x = (int)FontClassType.FONT_CLASS_GAME_MESSAGE;
		// The three slots sit at x = 420, 330 and 240. p drops by 90 on every iteration, even for
		// empty slots, so each slot keeps a fixed place.
		float p = 420.0f;

		for (int i = 0; i < 3; i++)
		{
			if (m_nBotActive[i] != -1)
			{
				int j = m_nBotActive[i];
				BotInfo info = GlobalMembers.g_pBotInfo[j];

				// The sprite comes from the bot's slot in the game state. Benchmark mode uses the
				// display slot index instead, and in other states a bot with no slot is skipped.
				int s = GlobalMembers.g_GameState.getBotSlot(j);
				if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_BENCHMARK)
				{
					s = i;
				}		
				else if (s == -1)
				{
					continue;
				}

				float fScaleX = 1.0f;
				float fAlpha = 1.0f;

				// The pop-up eases in over the first 500 ms and eases out from 1500 to 2000 ms.
				// fScaleX also sets the height, so the sprite slides from -0.5 to 0.4 of its
				// scaled height.
				if (m_nBotTime[i] <= 500)
				{
					float fWidthRatio = FCHelpers.easeOut(m_nBotTime[i] / 500.0f);
					fScaleX = fWidthRatio;
					fAlpha = fWidthRatio;
				}
				else if (m_nBotTime[i] > 1500 && m_nBotTime[i] <= 2000)
				{
					float fWidthRatio = FCHelpers.easeOut((m_nBotTime[i] - 1500) / 500.0f);
					fScaleX = (1.0f - fWidthRatio);
					fAlpha = (1.0f - fWidthRatio);
				}

				float fHeight = GlobalMembers.mgrTexture.getImgSize(m_pBotSprite[s].getImage(), true)[1] * fScale * 0.7f;
				Vec2D vPos = new Vec2D(p, -fHeight * 0.5f + fScaleX * fHeight * 0.9f);

				//glow
				WPGL.glColor4f(1.0f, 1.0f, 1.0f, fAlpha * 0.8f);
				helper.setBlend(helper.BlendMode.BLEND_ADD);
				helper.drawImage(m_nImgTipGlow, vPos, true, fScale * (0.3f + fAlpha * 0.7f) * 0.8f);
				helper.setBlend(helper.BlendMode.BLEND_NORMAL);

				//string
				if (m_nBotTime[i] < 1500)
				{
					// The text is drawn only before 1500 ms, with per-frame random offsets scaled
					// by fScale that make it jitter.
					float fOffset1 = fScale * (-1.0f + 2.0f * RandomNumbers.NextNumber() / 65536.0f);
					float fOffset2 = fScale * (-1.0f + 2.0f * RandomNumbers.NextNumber() / 65536.0f);
					FontClass pInfo = GlobalMembers.mgrFont.getClass(x);

					string str = GlobalMembers.mgrStrings.getString(info.nText + 4);

					float fStringWidth = GlobalMembers.mgrFont.getStrWidth((int)pInfo.nFont, str, fScale * 0.9f) + 1.0f;
					// Text wider than 150 is scaled down to fit, but never below 0.7. For example,
					// a width of 200 gives 0.75, and a width of 300 gives 0.7.
					float fStringScale = fStringWidth > 150.0f ? Math.Max(0.7f, 150.0f / fStringWidth) : 1.0f;

					WPGL.glColor4f(1.0f, 1.0f, 1.0f, fAlpha);
					GlobalMembers.mgrFont.pushState();
					GlobalMembers.mgrFont.applyClass(x, fAlpha);
					GlobalMembers.mgrFont.setShadow(pInfo.bShadow, pInfo.vShadowOffset * fScale, pInfo.cShadow);
					GlobalMembers.mgrFont.renderStrWrap(-1, str, vPos[0] + fOffset1, vPos[1] + 35.0f + fOffset2, 150.0f, 66, fScale * 0.9f * fStringScale);
					GlobalMembers.mgrFont.popState();
				}

				//sprite
				WPGL.glColor4f(1.0f, 1.0f, 1.0f, 1.0f);
				m_pBotSprite[s].draw(vPos, 0.0f, fScale * 0.7f);
			}

			p -= 90.0f;
		}
	}
	#endregion 

	//-----------------------------------------------------------------------------
	#region Ticker
	//-----------------------------------------------------------------------------
	public void setTimer(bool bIn, float fRatio = -1.0f)
	{
		// The frame slides only when the requested state changes, so repeated calls with the same
		// state leave it alone.
		if (bIn != m_bTimerIn)
		{
			m_bTimerIn = bIn;

			if (m_bTimerIn)
			{
				m_pPhaseFrame.slideIn();
			}
			else
			{
				m_pPhaseFrame.slideOut();
			}
		}

		// A ratio outside 0..1, such as the default -1, leaves the bar as it is. Otherwise the
		// fill width is the background width times the ratio, and the spark is centred on the
		// fill's right edge, converted to coordinates relative to its parent.
		if (fRatio >= 0.0f && fRatio <= 1.0f)
		{
			Vec2D v = m_pPhaseBarBg.getSize();
			v[0] *= fRatio;
			m_pPhaseBarFill.setSize(v);

			Vec2D p = m_pPhaseBarSpark.getPos();
			p[0] = (float)m_pPhaseBarFill.getScreenPos()[0] + (float)m_pPhaseBarFill.getSize()[0] - (float)m_pPhaseBarSpark.getSize()[0] * 0.5f;
			p[0] -= m_pPhaseBarSpark.getParent().getScreenPos()[0];
			m_pPhaseBarSpark.setPos(p);
		}
	}

	public void updateTimer(int nDT, bool bForce = false)
	{
		// The bar colours are refreshed on every call, but the label is rebuilt only when the
		// stage changes or bForce is set.
		m_pPhaseBarFill.setColour(m_Colours[0]);
		m_pPhaseBarBg.setColour(m_Colours[1]);

		if (m_pPhaseLabel != null)
		{
			if (GlobalMembers.g_GameState.nCurStage != m_nLastStage || bForce)
			{
				m_nLastStage = GlobalMembers.g_GameState.nCurStage;

				// The stage is shown 1-based and centred vertically within the label's parent.
				GlobalMembers.g_tmpWide.printf("{0}", (GlobalMembers.g_GameState.nCurStage + 1));
				m_pPhaseLabel.setText(GlobalMembers.g_tmpWide.ToString());

				Vec2D pSize = m_pPhaseLabel.getParent().getSizeL();
				Vec2D pLblSize = m_pPhaseLabel.getSizeL();

				Vec2D pLblPos = m_pPhaseLabel.getPosL();
				pLblPos[1] = (pSize[1] - pLblSize[1]) * 0.5f;
				m_pPhaseLabel.setPosL(pLblPos);
			}
		}
	}
	#endregion

	//-----------------------------------------------------------------------------
	#region Update
	//-----------------------------------------------------------------------------
	public void updateState(int nDT)
	{
		// School mode takes precedence over every game state, and the other states each get their
		// own handler.
		if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_SCHOOL)
		{
			updateSchool(nDT);
		}
		else if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_BONUS)
		{
			updateStateBonus(nDT);
		}
		else if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_OVER)
		{
			updateStateOver(nDT);
		}
		else if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_BENCHMARK)
		{
			updateStateBenchmark(nDT);
		}
		else
		{
			updateStateNormal(nDT);
		}

		if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ODYSSEY)
		{
			// If no runway recorded a landing in the last 1500 ms, the odyssey multiplier drops to
			// 0 and the score display scale is set to -0.5. A negative time difference is ignored.
			bool bLanded = false;
			for (int i = 0; i < m_nRunways; i++)
			{
				int nTimeSinceLastLand = GlobalMembers.g_GameState.nTime - m_pRunways[i].nLastLandTime;
				if (nTimeSinceLastLand >= 0 && nTimeSinceLastLand < 1500)
				{
					bLanded = true;
					break;
				}
			}

			if (!bLanded && GlobalMembers.g_GameState.nMultiplier > 0)
			{
				GlobalMembers.g_GameState.nMultiplier = 0;
				m_nScoreScale = -0.5f;
				return;
			}
		}
		else if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ASTEROIDS)
		{
			// The angle drifts by 1e-5 radians per ms and is wrapped by IEEERemainder into -π..π.
			GlobalMembers.g_GameState.nAsteroidAngle += nDT * 1e-5f;
			GlobalMembers.g_GameState.nAsteroidAngle = (float)Math.IEEERemainder(GlobalMembers.g_GameState.nAsteroidAngle, 2.0 * DefineConstants.PI);
			GlobalMembers.g_GameState.nAsteroidTimer -= nDT;

			if (GlobalMembers.g_GameState.nAsteroidTimer <= 0 && GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_NORMAL)
			{
				Plane p = spawn(0, 1);
				if (p != null)
				{
					// The timer is reset only after a successful spawn, so a failed spawn retries
					// on the next frame. The shifted random value is at most 4095, so the delay
					// falls between 2500 and 6595 ms.
					GlobalMembers.g_GameState.nAsteroidTimer = 2500 + ((GlobalMembers.g_Random.Next(65536) >> 4) % 8191);
				}
			}
		}
		else if(GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_STARDUST)
		{
			GlobalMembers.g_GameState.nAsteroidAngle += nDT * 1e-5f;
			GlobalMembers.g_GameState.nAsteroidAngle = (float)Math.IEEERemainder(GlobalMembers.g_GameState.nAsteroidAngle, 2 * DefineConstants.PI);
			GlobalMembers.g_GameState.nAsteroidTimer -= nDT;

			if (GlobalMembers.g_GameState.nAsteroidTimer <= 0 && GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_NORMAL)
			{
				Plane p = null;

				// The value 0..4095 taken modulo 100 splits spawns roughly into 10% type 51 at a
				// random spot, 25% type 0 and 65% type 50.
				switch ((GlobalMembers.g_Random.Next(65536) >> 4) % 100)
				{
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
					case 9:
						p = spawn(51, 1, false);
						if (p != null)
						{
							// This position is taken in 0..479 by 0..319, without the
							// nGameScaleInv conversion that the school spawns apply.
							p.m_vPos.set(GlobalMembers.g_Random.Next(65536) % 480, GlobalMembers.g_Random.Next(65536) % 320);
						}
						break;
	
					case 10:
					case 11:
					case 12:
					case 13:
					case 14:
					case 15:
					case 16:
					case 17:
					case 18:
					case 19:
					case 20:
					case 21:
					case 22:
					case 23:
					case 24:
					case 25:
					case 26:
					case 27:
					case 28:
					case 29:
					case 30:
					case 31:
					case 32:
					case 33:
					case 34:
						p = spawn(0, 1);
						break;

					default:
						p = spawn(50, 1);
						break;
				}

				if (p != null)
				{
					// The delay here falls between 2500 and 3522 ms, and as in asteroids mode the
					// timer is reset only after a successful spawn.
					GlobalMembers.g_GameState.nAsteroidTimer = 2500 + ((GlobalMembers.g_Random.Next(65536) >> 4) % 1023);
				}
			}
		}
	}
	#endregion
}
}
