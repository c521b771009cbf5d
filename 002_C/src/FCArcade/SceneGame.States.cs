/*
 * Runs the scene's per-frame handlers for benchmark, normal play, bonus round, boss and game over.
 * Each handler treats g_GameState.nSubState as a step counter and advances it once that step's
 * condition holds, often after pushing the "stage" scene and waiting for this scene to be on top
 * again. Normal play advances a stage timer, picks spawn phases by weighted random choice with
 * rotating weights, and spawns planes while getScreenDifficulty is below a target that ramps over
 * the stage. The handlers share m_Planes, m_nActivePlanes, m_nPauseTime and the pending-spawn
 * fields, and updateTheme blends colours and cross-fades themes every frame.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FCArcade
{
	public partial class SceneGame : Scene
	{
		/// <summary>
		/// Sub-state 0 runs once and builds a fixed scene: planes on an 8-column grid, each
		/// circling a tiny path, bots equipped, and optionally a frozen field of score particles.
		/// Every later frame keeps the first nPlanesActive planes flying and winds each one's chase
		/// point down by a quarter of its path: with 128 points it goes 128, 96, 64, 32 and stops
		/// at 32, since 32 is not above 32.
		/// </summary>
		protected void updateStateBenchmark(int nDT)
		{
			if (GlobalMembers.g_GameState.nSubState == 0)
			{
				//set up planes
				int nPlanesLayout = GlobalMembers.mgrSettings.getVarI("benchmark_num_types", 10);
				// The range 1..10 keeps the modulo at the spawn call from dividing by zero and
				// limits planes to the first ten types.
				MathHelpers.clampVal(ref nPlanesLayout, 1, 10);
				// The particle flag is read from the "benchmark_rand_scores" setting.
				GlobalMembers.g_bBenchmarkHasParticles = GlobalMembers.mgrSettings.getVarB("benchmark_rand_scores", false);

				for (int i = 0; i < DefineConstants.NUM_PLANES; ++i)
				{
					Plane pPlane = m_Planes[i];
					Path pPath = pPlane.path;

					// Grid cell size. Plane 9, for example, lands in column 1, row 1, at about
					// (106.7, 128).
					float fX = 800.0f / 15.0f;
					float fY = 1024.0f / 16.0f;
					Vec2D vPlanePos = new Vec2D(fX + fX * (i % 8), fY + fY * (i / 8));
					pPlane.init(i, (int)Interlocked.Increment(ref m_nLastPlaneUID));
					pPlane.Spawn(m_pPlaneTypes[i % nPlanesLayout]);
					pPlane.m_State = PlaneState.STATE_FLYING;
					pPlane.m_vPos = vPlanePos;
					pPlane.m_nPauseTime = 0;
					// This reads the path's point count before the loop below rebuilds the path
					// with 128 points.
					pPlane.nChasingPathPoint = pPath.nPathPoints;
					pPlane.bCollide = false;

					for (int p = 0; p < 128; p++)
					{
						// The angle grows as p*4/NUM_PLANES and is scaled by 360 before Sin/Cos.
						// Each point sits on a unit circle, is scaled to radius 10 and is offset
						// to the plane's grid position.
						float fRadians = (float)(p << 2) / DefineConstants.NUM_PLANES;
						pPath.pathPoints[p].vPos.set((float)Math.Sin(fRadians * 360), (float)Math.Cos(fRadians * 360));
						pPath.pathPoints[p].vPos *= 10.0f;
						pPath.pathPoints[p].vPos += vPlanePos;
						pPath.nPathPoints = 128;
					}

					pPath.nLastResample = 0;
					pPath.nLastSmoothed = 0;
				}

				//set up bots
				int[] nBotType = new int[] {
					10,	//brute (auto on target)
					6,		//fly (spin wheel)
					0
				};

				// There are three bot slots. A slot whose equip id is -1 gets the default from
				// nBotType and its icon is set to match; slot 2 defaults to id 0.
				for (int p = 0; p < 3; ++p)
				{
					int nBotId = GlobalMembers.g_GameState.nBotEquip[p];
					if (nBotId == -1)
					{
						nBotId = nBotType[p];
						m_pBotSprite[p].setImage(GlobalMembers.g_pBotInfo[nBotId].sIcon, -1, false);
					}
					activateBot(nBotId);
				}


				// Twenty score/spark pairs are added, then advanced 800 ms in 16 ms steps (50
				// updates). The particle system is then paused, so they stay frozen late in their
				// life.
				if (GlobalMembers.g_bBenchmarkHasParticles)
				{
					//fill screen with particles
					for (uint iStartFrame = 0; iStartFrame < 20; ++iStartFrame)//fill screen with 20 sets of particles...
					{
						// x falls in 100..299 and y in 10..209. Roughly one in ten score particles
						// is a critical one, and each carries a random value from 0 to 9999.
						Vec2D vPos = new Vec2D((float)(100 + GlobalMembers.g_Random.Next(65536) % 200), (float)(10 + GlobalMembers.g_Random.Next(65536) % 200));
						m_Particles.addParticle(GlobalMembers.g_Random.Next(65536) % 10 != 0 ? ParticleType.PTCL_SCORE : ParticleType.PTCL_SCORE_CRIT, vPos, null, null, GlobalMembers.g_Random.Next(65536) % 10000);
						m_Particles.addParticle(ParticleType.PTCL_SCORE_SPARK, vPos, "", null, 0);
					}
					for (uint iMoveTime = 0; iMoveTime < (1000 * 0.8f); iMoveTime += 16)//...at 80% life...
					{
						m_Particles.update(16);
					}
					m_Particles.pause(true);
				}
				else
				{
					m_Particles.pause(false);
				}

				// Advancing past 0 makes the setup run only once.
				GlobalMembers.g_GameState.nSubState++;
			}

			//update planes
			int nPlanesActive = GlobalMembers.mgrSettings.getVarI("benchmark_DefineConstants.NUM_PLANES", 32);
			MathHelpers.clampVal(ref nPlanesActive, 0, DefineConstants.NUM_PLANES);
			for (int i = 0; i < DefineConstants.NUM_PLANES; ++i)
			{
				Plane pPlane = m_Planes[i];
				Path pPath = pPlane.path;
				if (i < nPlanesActive)
				{
					pPlane.m_State = PlaneState.STATE_FLYING;
					if (pPlane.nChasingPathPoint > pPath.nPathPoints / 4)
					{
						pPlane.nChasingPathPoint -= pPath.nPathPoints / 4;
					}
				}
				else
				{
					pPlane.m_State = PlaneState.STATE_INVALID;
				}
			}

			//update bots
			for (int p = 0; p < 3; ++p)
			{
				// Bot timers are pinned at 250 every frame.
				m_nBotTime[p] = 250;
			}

			// The banner is only re-issued once the previous message has left the screen.
			if (!messageOnScreen())
			{
				scrollMessage("!! Benchmark Mode !!", false);
			}
		}

		/// <summary>
		/// Sub-states 0 to 3 bring in the HUD: hide bars, push the "stage" scene, then animate the
		/// main part in once control returns, and finally run the game. After that the stage timer
		/// advances, stage end is handled, cargo is spawned, and sub-state 3 picks phases and
		/// spawns planes against the difficulty target.
		/// </summary>
		protected void updateStateNormal(int nDT)
		{
			if (GlobalMembers.g_GameState.nSubState == 0)
			{
				showBars(false, true);
				m_pMainPart.animateOut(-1.0f, false);
				GlobalMembers.g_GameState.nSubState += 1;
			}

			//show gui and wait for user to press pause
			else if (GlobalMembers.g_GameState.nSubState == 1)
			{
				showBars(true, false);
				m_pMainPart.animateOut(-1.0f, false);

				// The push happens only while this scene is on top, so the "stage" scene is pushed
				// once before nSubState moves on.
				if (GlobalMembers.g_pEng.getTopScene() == this)
				{
					GlobalMembers.g_pEng.pushScene("stage", null);
					GlobalMembers.g_GameState.nSubState++;
					GlobalMembers.g_GameState.nStateTime = 0;
				}
			}

			//animate overlay timer
			else if (GlobalMembers.g_GameState.nSubState == 2)
			{
				if (GlobalMembers.g_pEng.getTopScene() == this)
				{
					setTimer(true, 1.0f-GlobalMembers.g_GameState.fStageProgress);
					m_nTargetScrollSpeed = GlobalMembers.g_pVal.nBackgroundSpeed;
					m_pMainPart.animateIn(1.0f, false);

					if (m_pMainPart.finishedAnim())
					{
						GlobalMembers.g_GameState.nSubState += 1;
					}
				}
			}

			//game running
			else if (GlobalMembers.g_GameState.nSubState == 3)
			{
				setTimer(true, 1.0f-GlobalMembers.g_GameState.fStageProgress);

				if (GlobalMembers.g_pEng.getTopScene() == this)
				{
					m_pMainPart.animateIn(-1.0f, false);
				}
			}

			updateTheme(nDT);

			// The stage timer is frozen while paused or while a new plane type is being
			// introduced. A negative timer also stays frozen until the first phase is selected,
			// which sets it to 0.
			if (m_nPauseTime <= 0 && !m_bNewSpawnType)
			{
				if (this == GlobalMembers.g_pEng.getTopScene())
				{
					if (GlobalMembers.g_GameState.nStageTimer >= 0)
					{
						GlobalMembers.g_GameState.nStageTimer += nDT;
						GlobalMembers.g_GameState.fStageProgress = (float)GlobalMembers.g_GameState.nStageTimer / (float)getSpawnStageLength();
					}
				}

				// At stage end the set index, set count and timer are reset. Odyssey switches to
				// the bonus state, and awards an achievement on the first stage if nothing landed
				// and no lives were lost.
				if (GlobalMembers.g_GameState.nStageTimer >= getSpawnStageLength())
				{
					GlobalMembers.g_GameState.nStageSet = 0;
					GlobalMembers.g_GameState.nStageSetCount = 0;
					GlobalMembers.g_GameState.nStageTimer = 0;
					GlobalMembers.g_GameState.fStageProgress = 1.0f;

					if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ODYSSEY)
					{
						if (GlobalMembers.g_GameState.nCurStage == 0 && GlobalMembers.g_GameState.nLanded == 0 && GlobalMembers.g_GameState.nLivesLost == 0)
						{
							awardAchievement("Procrastinator");
						}

						changeState(GameStateEnum.GAME_STATE_BONUS);
					}

					// This check runs after any changeState above, so it acts only while the state
					// is still normal. One-stage modes end the game; others return to sub-state 1
					// and the next stage. The return skips spawning this frame.
					if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_NORMAL)
					{
						if (GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].bOneStage)
						{
							endGame(true, true);
						}
						else
						{
							GlobalMembers.g_GameState.nSubState = 1;
							gotoNextStage();
						}
					}

					return;
				}
			}

			int dt = nDT;

			// While a newly seen plane type is flagged, the flag clears only once nothing is
			// queued and no planes are active. Until then, the phase wait is re-armed to 1000 ms
			// every frame, so spawning resumes one second after the screen empties.
			if (m_bNewSpawnType)
			{
				if (m_pNextSpawn == null || m_pNextSpawn[m_pNextSpawnIdx] == null)
				{
					if (m_nActivePlanes <= 0)
					{
						//let stage timer begin?
						m_bNewSpawnType = false;
					}
				}

				if (m_nActivePlanes > 0)
				{
					m_nPhaseWait = 1000; //let phase wait timer re-align
				}
			}

			// The phase wait drains first; m_nSpawnTime only counts down after it. m_nSpawnTime
			// can go well below zero, which getScreenDifficulty reads.
			if (m_nPauseTime <= 0)
			{
				if (m_nPhaseWait > 0)
				{
					m_nPhaseWait -= dt;
				}
				else
				{
					m_nSpawnTime -= dt;
				}
			}

			GlobalMembers.g_GameState.nCargoTimer -= nDT;

			//cargo spawn!
			if (GlobalMembers.g_GameState.nCargoTimer <= 0 && GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_WAR && !m_bNewSpawnType)
			{
				if (spawn(DefineConstants.UID_CARGO_MONEY, 1, true) != null)
				{
					GlobalMembers.g_GameState.nCargoTimer = 30000;
				}
				else
				{
					GlobalMembers.g_GameState.nCargoTimer = 50;
				}
			}

			// Phase selection and spawning happen only in sub-state 3, with no pause and no phase
			// wait left.
			if (m_nPauseTime <= 0 && m_nPhaseWait <= 0)
			{
				if (GlobalMembers.g_GameState.nSubState < 3)
				{
					return;
				}

				// A value of -1 means no phase is running, so this frame chooses one.
				// m_nForcedPhase bypasses the weighted draw.
				if (m_nPhase == -1)//select phases
				{
					if (m_nForcedPhase >= 0)
					{
						m_nPhase = m_nForcedPhase;
					}
					else
					{
						Stage pStage = m_pStages[getSpawnStage()];
						PhaseSet pSet = pStage.pSets[GlobalMembers.g_GameState.nStageSet];
						m_pNextSpawn = null;
						m_pNextSpawnIdx = 0;
						//get sum of probabilities
						int nProb = pSet.nTotalProb;
						// The draw is 0..nTotalProb. Positive current weights are then subtracted
						// from index 0 upward until the draw reaches 0 on a positive-weight phase.
						// Example with weights {3,-2,5} and a draw of 6: 6-3=3, index 1 is
						// skipped, 3-5=-2 at index 2, so phase 2 is chosen. Running past nPhases
						// falls back to index 0.
						if (nProb > 0)
						{
							nProb = (GlobalMembers.g_Random.Next(65536) >> 3) % (nProb + 1);
						}

						int i = 0;
						if (pSet.pCurProbs[i] > 0)
						{
							nProb -= pSet.pCurProbs[i];
						}

						while ((nProb > 0 || pSet.pCurProbs[i] <= 0))
						{
							++i;
							if (pSet.pCurProbs[i] > 0)
							{
								nProb -= pSet.pCurProbs[i];
							}
							if (i >= pSet.nPhases)
							{
								i = 0;
								break;
							}
						}

						m_nPhase = pSet.pPhaseIds[i];
						// Rebalancing: the chosen phase drops to minus its base weight, and every
						// other phase gains its base weight. The total counts only positive
						// weights. With base {3,2,5} and current {3,-2,5}, choosing 2 gives
						// {6,0,-5} and a total of 6, so recent picks are less likely.
						pSet.nTotalProb = 0;
						for (int j = 0; j < pSet.nPhases; j++)
						{
							if (j == i)
							{
								pSet.pCurProbs[j] = -pSet.pBaseProbs[j];
							}
							else
							{
								pSet.pCurProbs[j] += pSet.pBaseProbs[j];
							}
							if (pSet.pCurProbs[j] > 0)
							{
								pSet.nTotalProb += pSet.pCurProbs[j];
							}
						}

						// After nRunCount selections the next phase set is used, but never beyond
						// the stage's last set.
						++GlobalMembers.g_GameState.nStageSetCount;
						if (GlobalMembers.g_GameState.nStageSetCount >= pSet.nRunCount && GlobalMembers.g_GameState.nStageSet < pStage.nSets - 1)
						{
							++GlobalMembers.g_GameState.nStageSet;
							GlobalMembers.g_GameState.nStageSetCount = 0;
						}
					}

					if (m_nPhase != -1)//bugfix
					{
						// nI > 0 means the phase opens with its initial spawn list before any
						// random spawns.
						m_nPhaseSpawns = m_vPhases[(int)m_nPhase].nSpawnCount;
						m_bInitSpawn = (m_vPhases[(int)m_nPhase].nI > 0);
					}
					m_nSpawnTime = 0;

					//reset stage timer
					if (GlobalMembers.g_GameState.nStageTimer < 0)
					{
						GlobalMembers.g_GameState.nStageTimer = 0;
					}
				}
				else
				{
					//spawn planes from the current phase
					if (m_nPhaseSpawns <= 0)
					{
						if (m_vPhases[(int)m_nPhase].nR != 0)
						{
							m_bRampUp = false;
						}

						m_nPrevPhase = m_nPhase;
						m_nPhase = -1;
						return;
					}

					// Timer and stage length must both be positive, because progress divides by
					// the stage length.
					if (GlobalMembers.g_GameState.nStageTimer > 0 && getSpawnStageLength() > 0)
					{
						float fEasyDiff = 1.0f;
						// The default range is 1 up to 2+(stage+1)*1.5; stage 2, for example,
						// gives 6.5. Blitz uses 2..10. One-stage modes use 1..5+landed/25 with
						// integer division, so 60 landed gives 7.
						float fHardDiff = 2.0f + (getSpawnStage() + 1) * 1.5f;
						bool bSpecialModeWave = false;

						if (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_ODYSSEY)
						{
							if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_BLITZ)
							{
								fEasyDiff = 2.0f;
								fHardDiff = 10.0f;
							}
							else if (GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].bOneStage)
							{
								fEasyDiff = 1.0f;
								fHardDiff = 5 + (GlobalMembers.g_GameState.nLanded / 25);
								bSpecialModeWave = true;
							}
						}

						float fProg;
						if (bSpecialModeWave)
						{
							fProg = (float)GlobalMembers.g_GameState.nStageTimer / (float)getSpawnStageLength();
							// The sine adds a ±0.1 ripple, 20 radians over the whole stage, on top
							// of linear progress.
							fProg = ((float)Math.Sin(fProg * 20) * 0.1f) + fProg;//10%
						}
						else
						{
							//single wave
							fProg = (float)GlobalMembers.g_GameState.nStageTimer / (float)getSpawnStageLength();
							// Progress is mapped to 2p-1, cubed, and mapped back, giving an
							// S-curve that is flat mid-stage. p=0.25 gives 0.4375, p=0.5 gives 0.5
							// and p=0.75 gives 0.5625. The last 10 s force ramp-up on.
							fProg = (fProg * 2.0f) - 1.0f;
							fProg = (1.0f + (fProg * fProg * fProg)) * 0.5f;
							if (getSpawnStageLength() - GlobalMembers.g_GameState.nStageTimer < 10000)
							{
								m_bRampUp = true;
							}
						}


						m_fTargetDifficulty = MathHelpers.lerp(fEasyDiff, fHardDiff, fProg);

						if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR)
						{
							m_fTargetDifficulty *= 2.0f;
						}

						m_fScreenDifficulty = getScreenDifficulty();

						if (m_nDeathEaseInTime > 0)
						{
							m_fTargetDifficulty = MathHelpers.lerp(0.0f, m_fTargetDifficulty, 30000.0f, 0.0f, (float)m_nDeathEaseInTime);
						}

						//spawn a plane based on its difficulty rating
						//get our spawn list first!
						if (!m_bRampUp)
						{
							if (m_fScreenDifficulty < m_fTargetDifficulty * 0.4f)
							{
								m_bRampUp = true;
							}
							return;
						}
						else if (m_nSpawnTime <= 0)
						{
							if (m_pNextSpawn != null && m_pNextSpawn[m_pNextSpawnIdx] != null) { }
							else
							{
								if (m_bInitSpawn)
								{
									m_pNextSpawn = m_vPhases[(int)m_nPhase].spnInitial;
									m_pNextSpawnIdx = 0;
									m_pNextSpawn[m_pNextSpawnIdx].nNumSpawns = m_vPhases[(int)m_nPhase].nI;
								}

								if (m_pNextSpawn == null || m_pNextSpawn[m_pNextSpawnIdx] == null)
								{
									getRandomSpawn(m_nPhase, ref m_pNextSpawn, ref m_pNextSpawnIdx);
									if (m_pNextSpawn != null && m_pNextSpawn[m_pNextSpawnIdx] != null)
									{
										m_pNextSpawn[m_pNextSpawnIdx].nNumSpawns = 1;
									}
								}

								if (m_pNextSpawn == null || m_pNextSpawn[m_pNextSpawnIdx] == null)
								{
									//get out of the loop
									m_nPhaseSpawns = 0;
									m_fSpawnDifficulty = -1f;
									return;
								}
								m_pNextSpawn[m_pNextSpawnIdx].bNewCast = SceneTip.checkType(m_pNextSpawn[m_pNextSpawnIdx].pTypes[0].pType);

								m_bNewSpawnType = m_pNextSpawn[m_pNextSpawnIdx].bNewCast;
								return;
							}

							// The projection is the screen difficulty with the queued entries
							// added. A plane is added if the screen is under 99% of target and the
							// projection is under 140%, or if the screen is almost empty. For a
							// target of 4, a screen of 3 and a projection of 5.5 pass, because 5.5
							// < 5.6.
							m_fSpawnDifficulty = getScreenDifficulty(m_pNextSpawn, m_pNextSpawnIdx, m_pNextSpawn[m_pNextSpawnIdx].nNumSpawns);

							bool bAddPlane = false;
							if (m_fScreenDifficulty < (m_fTargetDifficulty * 0.99) && m_fSpawnDifficulty < (m_fTargetDifficulty * 1.4f))
							{
								bAddPlane = true;
							}
							if (m_fScreenDifficulty < 0.01f)
							{
								bAddPlane = true;
							}

							if (bAddPlane)
							{
								// The loop spawns nNumSpawns consecutive SpawnInfo entries
								// starting at the queued index, then waits 500 ms. An initial wave
								// ends a phase whose nR is 0; otherwise only non-initial spawns
								// use up m_nPhaseSpawns.
								for (int i = 0; i < m_pNextSpawn[m_pNextSpawnIdx].nNumSpawns; ++i)
								{
									spawn(m_pNextSpawn[m_pNextSpawnIdx + i]);
								}
								m_pNextSpawn = null;
								m_pNextSpawnIdx = 0;
								m_nSpawnTime = 500; //X ms delay between spawns
								if (m_bInitSpawn)
								{
									m_bInitSpawn = false;
									if (m_vPhases[(int)m_nPhase].nR == 0)
									{
										m_nPhaseSpawns = 0; //spawn one wave only
									}
								}
								else
								{
									m_nPhaseSpawns--;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The candidate is the single entry at index 0.
		/// </summary>
		public float getScreenDifficulty(SpawnInfo[] si)
		{
			return getScreenDifficulty(si, 0, 1);
		}

		/// <summary>
		/// A null candidate list measures only the planes already flying.
		/// </summary>
		public float getScreenDifficulty()
		{
			return getScreenDifficulty(null, 0, 1);
		}

		/// <summary>
		/// The result sums nDifficulty over flying typed planes, halved when a plane is on target.
		/// Planes alive over 15 s are skipped unless bCollide is set. Satellites count only when
		/// the candidate adds satellites and no other type. Bomber ×2, carrier ×3 and snake ×1.5
		/// stack, so all three give ×9. Each active plane beyond 15 adds its square: 18 planes add
		/// 9. With no active planes the result is 0, even if a candidate is given.
		/// </summary>
		public float getScreenDifficulty(SpawnInfo[] si, int offset, int nSpawnInfo)
		{
			float fDifficulty = 0.0f;
			float fOtherDiff = 0.0f;
			bool bAllSatellites = false;
			bool bOtherPlanes = false;
			bool bBomber = false;
			bool bCarrier = false;
			bool bSnake = false;

			for (int i = 0; i < DefineConstants.NUM_PLANES; ++i)
			{
				if (m_Planes[i].m_State == PlaneState.STATE_INVALID)//not in use
				{
				}
				else if (m_Planes[i].bCollide == true || m_Planes[i].m_nTime <= 15000)//long living planes have no affect on difficulty
				{
					if (m_Planes[i].m_State == PlaneState.STATE_FLYING)
					{
						if (m_Planes[i].m_pType != null)
						{
							float fTemp = m_Planes[i].m_pType.nDifficulty;

							//cost is cut in half if the plane is on target
							if (m_Planes[i].bPlaneOnTarget)
							{
								fTemp *= 0.5f;
							}

							if (m_Planes[i].m_pType.cast == PlaneCast.CAST_WAR_PLANE_SATELLITE)
							{
								fOtherDiff += fTemp;
							}
							else
							{
								fDifficulty += fTemp;
							}
							if (m_Planes[i].m_pType.cast == PlaneCast.CAST_PLANE_BOMB)
							{
								bBomber = true;
							}
							if (m_Planes[i].m_pType.cast == PlaneCast.CAST_CARRIER)
							{
								bCarrier = true;
							}
							if (m_Planes[i].m_pType.cast == PlaneCast.CAST_PLANE_SNAKE)
							{
								bSnake = true;
							}
						}
					}
				}
			}
			if (si != null)
			{
				for (int i = 0; i < nSpawnInfo; ++i)
				{
					// Each candidate entry contributes nCount × nDifficulty for each of its nT
					// types.
					for (int j = 0; j < si[offset + i].nT; j++)
					{
						SpawnType pType = si[offset + i].pTypes[j];
						if (pType.pType != null)
						{
							float fTemp = pType.nCount * pType.pType.nDifficulty;
							if (pType.pType.cast == PlaneCast.CAST_WAR_PLANE_SATELLITE)
							{
								fOtherDiff += fTemp;
								bAllSatellites = true;
							}
							else
							{
								fDifficulty += fTemp;
								bOtherPlanes = true;
							}
							if (pType.pType.cast == PlaneCast.CAST_PLANE_BOMB)
							{
								bBomber = true;
							}
							if (pType.pType.cast == PlaneCast.CAST_CARRIER)
							{
								bCarrier = true;
							}
							if (pType.pType.cast == PlaneCast.CAST_PLANE_SNAKE)
							{
								bSnake = true;
							}
						}
					}
				}
			}
			if (bAllSatellites && !bOtherPlanes)
			{
				fDifficulty += fOtherDiff;//add satellite difficulty if no other plane type is on deck
			}
			if (bBomber)
			{
				fDifficulty *= 2.0f;
			}
			if (bCarrier)
			{
				fDifficulty *= 3.0f;
			}
			if (bSnake)
			{
				fDifficulty *= 1.5f;
			}

			int nAddedDifficulty = m_nActivePlanes - 15;//add difficulty if we have a lot of planes on the screen (per plane beyond 15)
			if (nAddedDifficulty > 0)
			{
				fDifficulty += (nAddedDifficulty * nAddedDifficulty);
			}

			//add more for un-satisfied cargoes
			if (m_nSpawnTime < -10000)
			{
				fDifficulty += (m_nSpawnTime + 10000) / 2000.0f;
			}

			if (m_nActivePlanes == 0)
			{
				fDifficulty = 0.0f;
			}

			return Math.Max(0.0f, fDifficulty);
		}


		/// <summary>
		/// Sub-states 4 to 8 run the bonus round. The handler pushes "stage" and auto-lands planes,
		/// waits for the screen to clear, fades in the bonus art, and spawns bonus planes until an
		/// ideal score reaches d. It then shows the bonus total, fades out, and returns to normal
		/// play on the next stage. d is a tenth of the score beyond nBonusScore, never under 1000.
		/// </summary>
		protected void updateStateBonus(int nDT)
		{
			float fColorFadeRate = 3.0f / 10000.0f;//arbitrary constant
			PColour pCalmColour = new PColour(71, 30, 118, 255);
			PColour pActiveColour = new PColour(197, 143, 255, 255);

			ulong d = (GlobalMembers.g_GameState.nScoreL - GlobalMembers.g_GameState.nBonusScore) / 10;

			if (d < 1000)
			{
				d = 1000;
			}

			// The rainbow offset drifts down 0.0003 per ms and wraps by 4/3 once below -2/3,
			// keeping it near [-2/3, 2/3).
			m_nScrollRainbow -= nDT * fColorFadeRate;
			float fRainbowScale = 4.0f / 3.0f;
			if (m_nScrollRainbow < -0.5f * fRainbowScale)
			{
				m_nScrollRainbow += fRainbowScale;
			}

			//setup for the bonus bonanza!
			if (GlobalMembers.g_GameState.nSubState == 4)
			{
				setTimer(true, 0.0f);
				GlobalMembers.g_pEng.pushScene("stage", null);
				m_bAutoLand = true;
				GlobalMembers.g_GameState.nSubState += 1;
			}
			//wait for planes to exit
			else if (GlobalMembers.g_GameState.nSubState == 5)
			{
				if (GlobalMembers.g_pEng.getTopScene() != this)
				{
					return;
				}

				if (m_nActivePlanes > 0)
				{
					return;
				}

				setTimer(false, 0.0f);

				// The spawn interval shrinks 100 ms per stage with a floor of 1300 ms; stage 3
				// gives 1700.
				GlobalMembers.g_GameState.nStateRate = Math.Max(1300, 2000 - GlobalMembers.g_GameState.nCurStage * 100);
				//set our animators
				GlobalMembers.g_GameState.nBonusSpawn = 0;
				GlobalMembers.g_GameState.nBonusIdealScore = 0;
				GlobalMembers.g_GameState.nStateTime = 0;

				GlobalMembers.g_GameState.nSubState += 1;
			}
			else if (GlobalMembers.g_GameState.nSubState == 6)
			{
				m_pBonusPart.animateIn(1.0f, false);

				// While the bonus part animates in, the rainbow fades in and the colours shift.
				// nStateTime is held at 0 so spawning starts only once the animation finishes.
				if (!m_pBonusPart.finishedAnim())
				{
					m_nRainbowBgAlpha = FCHelpers.cosineInterpolate(0.0f, 1.0f, 0, 0.2f, m_pBonusPart.getAnimProgress());
					m_Colours[0].interpFactor(pCalmColour, 25);
					m_Colours[1].interpFactor(pCalmColour, 25);
					m_Colours[2].interpFactor(pActiveColour, 25);

					GlobalMembers.g_GameState.nStateTime = 0;
					return;
				}

				//setup point spawns
				int dt = nDT;
				if (m_nActivePlanes < 1)
				{
					// With no planes on screen, time runs 20× faster, so the next spawn comes
					// almost at once.
					dt *= 20;
				}
				GlobalMembers.g_GameState.nStateTime += dt;
				float fDiffMod = GlobalMembers.g_GameState.nBonusIdealScore / (10 * 1000.0f);
				MathHelpers.clampVal(ref fDiffMod, 0.0f, 1.0f);

				//find the first spawn type that matches
				int[] pTypeBonusIds = new int[] { (int)DefineConstants.UID_BONUS_1, (int)DefineConstants.UID_BONUS_2, (int)DefineConstants.UID_BONUS_3, (int)DefineConstants.UID_BONUS_4 };
				// Bonus tier is nBonusSpawn / m_nSpawnPoints, capped at the fourth id. With 4
				// spawn points, 9 spawns give tier 2.
				int nId = Math.Min(pTypeBonusIds.Length - 1, GlobalMembers.g_GameState.nBonusSpawn / m_nSpawnPoints);//for now
				SpawnType pSpawn = new SpawnType(pTypeBonusIds[nId], 1, -1);

				if (GlobalMembers.g_GameState.nBonusIdealScore < d)
				{
					if (GlobalMembers.g_GameState.nStateTime > GlobalMembers.g_GameState.nStateRate)
					{
						pSpawn.nSpawnPoint = GlobalMembers.g_GameState.nBonusSpawn % m_nSpawnPoints;
						Plane pSpawned = spawnBonus(pSpawn, fDiffMod);
						if (pSpawned != null)
						{
							GlobalMembers.g_GameState.nStateTime -= GlobalMembers.g_GameState.nStateRate;
							// Each spawned plane adds its score times the new spawn count, so
							// later planes weigh more: the third spawn with score 50 adds 150.
							GlobalMembers.g_GameState.nBonusIdealScore += (ulong)(pSpawned.nScore * ++GlobalMembers.g_GameState.nBonusSpawn);
							//spawn a top row plane with the same credits every N planes
							if ((GlobalMembers.g_GameState.nBonusSpawn % m_nSpawnPoints) == 0)
							{
								// After each full round of spawn points the interval drops 250 ms,
								// to no less than 1000, and an extra 1000 ms is waited.
								GlobalMembers.g_GameState.nStateRate = Math.Max(GlobalMembers.g_GameState.nStateRate - 250, 1000);
								GlobalMembers.g_GameState.nStateTime -= 1000;
							}
						}

						// A second plane is tried every tick, even if the first failed. An odd
						// rate/250 mirrors the spawn point (1750 gives 7); an even one uses the
						// point half way round (1500 gives 6).
						if ((GlobalMembers.g_GameState.nStateRate / 250 & 1) != 0)
						{
							pSpawn.nSpawnPoint = m_nSpawnPoints - 1 - (GlobalMembers.g_GameState.nBonusSpawn % m_nSpawnPoints);
							pSpawned = spawnBonus(pSpawn, fDiffMod);
							if (pSpawned != null)
							{
								GlobalMembers.g_GameState.nBonusIdealScore += (ulong)(pSpawned.nScore * ++GlobalMembers.g_GameState.nBonusSpawn);
							}
						}
						else
						{
							pSpawn.nSpawnPoint = (GlobalMembers.g_GameState.nBonusSpawn + (m_nSpawnPoints >> 1)) % m_nSpawnPoints;
							pSpawned = spawnBonus(pSpawn, fDiffMod);
							if (pSpawned != null)
							{
								GlobalMembers.g_GameState.nBonusIdealScore += (ulong)(pSpawned.nScore * ++GlobalMembers.g_GameState.nBonusSpawn);
							}
						}
					}
				}
				else
				{
					// Once the target is reached, the handler waits until no bonus or cargo planes
					// remain.
					int nBonuses = 0;
					int nCargoes = 0;
					for (int i = 0; i < DefineConstants.NUM_PLANES; ++i)
					{
						if (m_Planes[i].m_State != PlaneState.STATE_INVALID)
						{
							if (m_Planes[i].m_pType.cast == PlaneCast.CAST_PLANE_BONUS)
							{
								++nBonuses;
							}
							else if (m_Planes[i].m_pType.cast == PlaneCast.CAST_CARGO_MONEY)
							{
								++nCargoes;
							}
						}
					}
					if (nBonuses == 0 && nCargoes == 0)
					{
						GlobalMembers.g_GameState.nSubState++;
						GlobalMembers.g_GameState.nStateTime = 0;
					}
				}
			}
			else if (GlobalMembers.g_GameState.nSubState == 7)
			{
				if (GlobalMembers.g_GameState.nStateTime == 0)
				{
					// The message is built only on the first frame, while nStateTime is still 0,
					// then shown for 1000 ms.
					GlobalMembers.g_tmpWide.formatNumber(GlobalMembers.g_GameState.nBonusScore, false);
					scrollMessage(GlobalMembers.mgrStrings.formatString(292, GlobalMembers.g_tmpWide.ToString()), true);
				}
				//show bonus delay
				GlobalMembers.g_GameState.nStateTime += nDT;
				if (GlobalMembers.g_GameState.nStateTime > 1000)
				{
					GlobalMembers.g_GameState.nStateTime = 0;
					GlobalMembers.g_GameState.nSubState += 1;
				}
			}
			else if (GlobalMembers.g_GameState.nSubState == 8)
			{
				GlobalMembers.g_GameState.nStateTime += nDT;
				// The rainbow fades out over 1000 ms. Leaving also waits for the bonus part's
				// animation, the message and every plane.
				m_nRainbowBgAlpha = FCHelpers.cosineInterpolate(1.0f, 0.0f, 0.0f, 1000f, GlobalMembers.g_GameState.nStateTime);

				updateTheme(nDT);//so the background is consistent

				m_pBonusPart.animateOut(1.0f, false);

				if (m_pBonusPart.finishedAnim())
				{
					if (messageOnScreen())
					{
						return;
					}

					if (m_nActivePlanes > 0)
					{
						//wait for all planes to leave
						return;
					}

					changeState(GameStateEnum.GAME_STATE_NORMAL);
					GlobalMembers.g_GameState.nSubState = 1;
					gotoNextStage();
				}
			}
		}

		protected void updateStateBoss(int nDT)
		{
		}

		/// <summary>
		/// Sub-states 9 to 13 wind the game down. The handler clears planes (Blitz) or auto-lands
		/// them (other modes) and waits for them to leave. It then pushes the stage-over scene and
		/// increments the stage once control returns. Finally it clears the game, bumps the
		/// games-played counters, total and per mode, and returns to the normal state.
		/// </summary>
		protected void updateStateOver(int nDT)
		{
			//delay a moment
			if (GlobalMembers.g_GameState.nSubState == 9)
			{
				if (m_nPauseTime > 0)
				{
					return;
				}

				//let all planes exit,
				if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_BLITZ)
				{
					clearAllPlanes(1, ClearScreenReason.CLEARSCREEN_ENDMODE);
				}
				else
				{
					m_bAutoLand = true;
				}

				GlobalMembers.g_pEng.pushScene("stage", null);
				GlobalMembers.g_GameState.nSubState += 1;
			}
			else if (GlobalMembers.g_GameState.nSubState == 10)
			{
				setTimer(false, 0.0f);
				m_pMainPart.animateIn(-1.0f, false);

				//wait for planes to leave
				if (GlobalMembers.g_pEng.getTopScene() != this)
				{
					return;
				}

				if (m_nActivePlanes > 0)
				{
					// Auto-landing is re-asserted every frame while planes remain outside Blitz.
					if (!m_bAutoLand && GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_BLITZ)
					{
						m_bAutoLand = true;
					}
					return;
				}

				GlobalMembers.g_GameState.nSubState += 1;
			}

			//stage is over.  show results: animate out
			//normal exit
			else if (GlobalMembers.g_GameState.nSubState == 11)
			{
				clearAllPlanes(1, ClearScreenReason.CLEARSCREEN_NONE);//make sure everything's gone

				showBars(false, false);
				setTimer(false, 0.0f);

				m_pMainPart.animateOut(2.0f, false);

				// pushScene's result is cast, so the "stageOver" scene must be a SceneStageOver.
				SceneStageOver pOver = (SceneStageOver)GlobalMembers.g_pEng.pushScene("stageOver", null);
				pOver.init(m_bContinueToNextStage, m_fStageOverBarY);

				GlobalMembers.g_GameState.nSubState += 1;
			}
			else if (GlobalMembers.g_GameState.nSubState == 12)
			{
				if (GlobalMembers.g_pEng.getTopScene() != this)
				{
					return;
				}
				if (!m_pMainPart.finishedAnim())
				{
					return;
				}

				GlobalMembers.g_GameState.nCurStage++;
				GlobalMembers.g_GameState.nSubState += 1;
			}
			else if (GlobalMembers.g_GameState.nSubState == 13)
			{
				clearGame(false);

				String[] sStr = GlobalMembers.VAR(SaveVars.SV_GAMES_PLAYED);
				GlobalMembers.g_pProfile.incVarI(sStr[0], sStr[1], 0, 1);
				sStr = GlobalMembers.VAR_INDEX(SaveVars.SV_GAMES_PLAYED, (int)GlobalMembers.g_GameState.nMode);
				GlobalMembers.g_pProfile.incVarI(sStr[0], sStr[1], 0, 1);

				changeState(GameStateEnum.GAME_STATE_NORMAL);
			}
		}

		/// <summary>
		/// War mode only. Turrets tagged like the runway open and fire. Each idle matched turret
		/// (nTime ≤ 0) gets a staggered negative start: -750, -500, -250, then 0, +250 and so on as
		/// nShootDelay keeps falling.
		/// </summary>
		public void shootMissiles(Runway pRunway)
		{
			if (pRunway == null)
			{
				return;
			}

			if (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_WAR)
			{
				return;
			}

			int nShootDelay = 3;

			for (int i = 0; i < m_nTurretPoints; ++i)
			{
				if (m_pTurretPoints[i].nTag == (int)pRunway.nTag)
				{
					m_pTurretPoints[i].bShoot = true;
					m_pTurretPoints[i].bOpen = true;
					m_pTurretPoints[i].sprite.setAnim(0, -1, SpriteMode.SPRITE_MODE_FRAME, 200, 1);
					if (m_pTurretPoints[i].nTime <= 0)
					{
						m_pTurretPoints[i].nTime = -1 * 250 * nShootDelay;
						nShootDelay--;
					}
				}
			}
		}

		/// <summary>
		/// Makes a weighted pick among the five hues other than the current one. With weights
		/// {4,1,3,2,5}, current 2 and a roll of 5: 5-4=1, then 1-1=0, so hue 1 is returned. The
		/// other weights must sum above zero, or the % throws DivideByZeroException.
		/// </summary>
		public int getRandomHue()
		{
			int nTotalHueProb = 0;

			for (int i = 0; i < 5; ++i)
			{
				if (i == m_nHue)
				{
					continue;
				}
				nTotalHueProb += GlobalMembers.g_pInfHueProbability[i];
			}

			int nHue = GlobalMembers.g_Random.Next(65536) % nTotalHueProb;
			for (int i = 0; i < 5; ++i)
			{
				if (i == m_nHue)
				{
					continue;
				}
				nHue -= GlobalMembers.g_pInfHueProbability[i];
				if (nHue <= 0)
				{
					return i;
				}
			}
			return 0;
		}

		/// <summary>
		/// Infinite mode picks a new hue every 30 s. Colours ease toward the stage's colours each
		/// frame.
		/// </summary>
		public void updateTheme(int nDT)
		{
			if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_INFINITE)
			{
				m_nHueTime += nDT;
				if (m_nHueTime > 30000)
				{
					m_nHue = getRandomHue();
					m_nHueTime = 0;
				}
			}
			m_Colours[0].interpFactor(getStageBgColour((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage), nDT);
			m_Colours[1].interpFactor(getStageEdgeColour((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage), nDT);
			m_Colours[2].interpFactor(getStageThemeColour((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage), nDT);

			if (m_nTheme != getStageTheme((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage))
			{
				// While the theme differs, the transition timer runs. Past 500 ms the theme
				// switches and the 15 scroll images are resized; past 1000 ms the timer resets to
				// 0.
				m_nTransitionTime += nDT;
				if (m_nTransitionTime > 500)
				{
					m_nTheme = getStageTheme((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage);

					//alter scroll image sizes
					for (int i = 0; i < 15; ++i)
					{
						Vec2D vImgSize = GlobalMembers.mgrTexture.getImgSize(m_Themes[getTheme()].nImgs[m_ScrollImgs[i].nThemeImg], true) * GlobalMembers.g_GameState.nGameScaleInv;
						m_ScrollImgs[i].m_vSize = vImgSize;
					}
				}
			}
			else if (m_nTransitionTime > 0)
			{
				m_nTransitionTime += nDT;
				if (m_nTransitionTime > 1000)
				{
					m_nTransitionTime = 0;
				}
			}
			// Alpha is |t-500|/500: 1 at 0, 0 at the switch at 500 ms, and 1 again at 1000. At
			// t=250 it is 0.5.
			m_fThemeAlpha = Math.Abs((m_nTransitionTime - 500) / 500.0f);
			MathHelpers.clampVal(ref m_fThemeAlpha, 0.0f, 1.0f);
		}
	}
}
