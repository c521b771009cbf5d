/*
 * Runs the game scene's plane life cycle and scoring. Planes live in a fixed 32-slot pool:
 * getFreePlane hands out a slot with a fresh UID, and spawn, spawnSnake and spawnBonus fill it in.
 * Each placement claims a spawn point by pushing its nMinSpawnTime forward, and a point stays
 * blocked until m_nSceneTime catches up. snapPlane and linkPlane tie a flying plane's drawn path
 * to a runway or another plane. scoreHit and scorePlane send points through calcScore and update
 * the shared g_GameState score, multiplier, messages and achievements. changeState, setRunways and
 * updateAutoPlay drive state changes, runway availability and automatic steering.
 */
using System;
using System.Linq;

namespace FCArcade
{
	public partial class SceneGame : Scene
	{
		/// <summary>
		/// Button ID 3 pushes the pause scene on top of this one. Both message-box answers reset
		/// the profile and rebuild the stack as a background root with the menu above it. Only YES
		/// also unlocks the full version.
		/// </summary>
		public override void guiEvent(GuiEventType type, GuiItem pItem)
		{
			int nID = pItem.getID();

			if (type == GuiEventType.GUI_BTN_CLICK)
			{
				if (nID == 3)
				{
					GlobalMembers.g_pEng.pushScene("pause", null, false);
				}
			}
			else if (type == GuiEventType.GUI_MESSAGEBOX_NO)
			{
				// no
				GlobalMembers.g_pProfile.resetOriProfile();

				GlobalMembers.g_pEng.setRootScene("background", null, true);
				GlobalMembers.g_pEng.pushScene("menu", null, true);
			}
			else if (type == GuiEventType.GUI_MESSAGEBOX_YES)
			{
				GlobalMembers.g_pProfile.resetOriProfile();
				GlobalMembers.g_pEng.setRootScene("background", null, true);
				GlobalMembers.g_pEng.pushScene("menu", null, true);

				FCHelpers.UnlockFullVersion();
			}
		}

		// Uses next UID to avoid ABA problem with plane pointers
		public Plane getFreePlane()
		{
			// The scan starts one past the last UID handed out, so slots are reused round-robin
			// and a refilled slot gets a UID its previous occupant never had. The low five bits
			// pick the slot. For example, a last UID of 63 tries n=64 (slot 0), then n=65 (slot
			// 1), and so on. The 32 tries cover every slot once.
			int n = m_nLastPlaneUID;

			for (int i = 0; i < 32; i++)
			{
				n += 1;
				// Incrementing past int.MaxValue gives a negative n. Resetting to 0 keeps UIDs
				// non-negative and idx within 0..31.
				if (n < 0)
				{
					// UID = int so reset at wrap point
					n = 0;
				}
				int idx = n & 31;
				if (m_Planes[idx].m_State == PlaneState.STATE_INVALID)
				{
					// Found free plane
					m_Planes[idx].init(idx, n);
					// The UID is recorded only on success, so a full pool leaves m_nLastPlaneUID
					// unchanged.
					m_nLastPlaneUID = n;
					return m_Planes[idx];
				}
			}

			// No free planes
			return null;
		}

		/// <summary>
		/// Spawns the main plane, then a UID 71 segment trailing behind it. If the segment cannot
		/// be spawned, the main plane is released and null is returned, so a caller never receives
		/// the main plane without its segment.
		/// </summary>
		public Plane spawnBonus(SpawnType st, float fCoinPercent)
		{
			Plane pPlane = spawn(new SpawnInfo(st));

			// Squaring shrinks fractions: 0.5 becomes 0.25, while 1 stays 1.
			fCoinPercent *= fCoinPercent; // num bonus planes bias on 1 %

			// Golden only when the random number modulo 30 equals exactly 1.
			bool bGolden = (RandomNumbers.NextNumber() % 30) == 1;

			if (pPlane != null)
			{
				if (bGolden)
				{
					// Golden adds 1 after the squaring, so an input of 0.5 becomes 0.25 + 1 =
					// 1.25.
					fCoinPercent += 1f;
					pPlane.fSpeed *= 0.8f;
					pPlane.m_nBoostMultiplier = 1f;
				}

				// Spawn point -2 makes spawn skip spawn-point selection, and the segment is
				// positioned below instead.
				SpawnType sT = new SpawnType(71, 1, -2);
				sT.pType = getPlaneType(sT.nPlaneUID);
				Plane pSegmentPlane = spawn(new SpawnInfo(sT));

				if (pSegmentPlane != null)
				{
					// Scale grows linearly from 0.333 at fCoinPercent 0 to about 1.0 at 1 (1.25
					// gives about 1.166). fSD = 10 × scale sets how far back along the parent's
					// heading the segment sits; scale 1 puts it 10 units behind.
					float fSC = 0.33333f + (0.66666f * fCoinPercent);
					float fSD = 10.0f * fSC;

					pSegmentPlane.m_rParent = pPlane;
					pSegmentPlane.m_vPos = pPlane.m_vPos;
					pSegmentPlane.angle = pPlane.angle;
					pSegmentPlane.m_vPos[0] -= (float)Math.Cos((float)pPlane.angle) * fSD;
					pSegmentPlane.m_vPos[1] -= (float)Math.Sin((float)pPlane.angle) * fSD;

					pSegmentPlane.Spawn(sT.pType);

					pSegmentPlane.fScale = fSC;

					// For example, fCoinPercent 0.25 adds (int)11.5 = 11, so the value is 12 to 15
					// when NextNumber is non-negative.
					pSegmentPlane.m_nCastValue2 = 1 + (RandomNumbers.NextNumber() % 4) + (int)(46f * fCoinPercent);
					pSegmentPlane.bCollide = true;
					// These are set after Spawn(sT.pType), so they override whatever Spawn
					// assigned.
					pSegmentPlane.path.nPathPoints = 0;
					pSegmentPlane.nChasingPathPoint = -1;
					pSegmentPlane.m_nCastState = 1;
				}
				else
				{
					// Marking the slot invalid returns it to getFreePlane's pool.
					pPlane.m_State = PlaneState.STATE_INVALID;
					pPlane = null;
				}
			}

			return pPlane;
		}

		/// <summary>
		/// Builds a chain of nLength planes, each parented to the one allocated before it, and
		/// returns the head. The length depends on the game mode.
		/// </summary>
		public Plane spawnSnake(SpawnType st)
		{
			Plane pInitialPlane = null;
			Plane pLastPlane = null;
			int nLength;

			// In snakes mode, UIDs 1 and 3 give 4 segments, 5 gives 3, 6 gives 6, and any other
			// UID gives 1.
			if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_SNAKES)
			{
				nLength = 1;
				switch (st.nPlaneUID)
				{
					case 1:
					case 3:
						nLength = 4;
						break;
					case 5:
						nLength = 3;
						break;
					case 6:
						nLength = 6;
						break;
				}
			}
			else
				if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ASTEROIDS ||
					GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_STARDUST ||
					GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_RESCUE)
			{
				nLength = 3;
			}
			else
			{
				// Other modes read snake_length (default 8), halve it for UIDs 10 and 12 (8
				// becomes 4), and let bot 4 modify it. The result is clamped to at least 1.
				nLength = GlobalMembers.mgrSettings.getVarI("snake_length", 8);
				if (st.nPlaneUID == 12 ||
					st.nPlaneUID == 10)
				{
					nLength >>= 1;
				}

				if (GlobalMembers.g_GameState.usingBot(4))
				{
					GlobalMembers.g_pBots[4].applyValueI(ref nLength);
				}

				if (nLength <= 0)
				{
					nLength = 1;
				}
			}

			// If the pool runs dry mid-chain, that segment is skipped and the snake is shorter.
			// The next allocated plane still links to the last one that succeeded.
			for (int i = 0; i < nLength; ++i)
			{
				Plane pPlane = getFreePlane();

				if (pPlane != null)
				{
					pPlane.m_State = PlaneState.STATE_FLYING;
					pPlane.nLastStateTime = 0;

					// The head picks a random spawn point and walks forward cyclically past points
					// still blocked. If every point is blocked, the head's slot is released and
					// null is returned; no other segment has been allocated by then.
					if (pLastPlane == null)
					{
						// head of snake
						int sp = (int)((RandomNumbers.NextNumber() >> 5) % m_nSpawnPoints);
						int ssp = sp;

						while (m_pSpawnPoints[sp].nMinSpawnTime > m_nSceneTime)
						{
							sp = (sp + 1) % m_nSpawnPoints;
							if (sp == ssp)
							{
								pPlane.m_State = PlaneState.STATE_INVALID;
								return null;
							}
						}

						// The block time scales with length and inversely with speed. For example,
						// nSpeed 1000 and 4 segments give 35 / 1.0 × 4 = 140 time units after now.
						m_pSpawnPoints[sp].nMinSpawnTime = (int)((float)m_nSceneTime + ((35.0f / ((float)st.pType.nSpeed / 1000.0f)) * (float)nLength));
						pPlane.m_vPos = m_pSpawnPoints[sp].vPos;
					  	// The head is aimed at the point (270,160) before adjustSpawnPoint adjusts
					  	// it.
					  	pPlane.angle = (float)Math.Atan2(160.0f - pPlane.m_vPos[1], 270.0f - pPlane.m_vPos[0]);
						GlobalMembers.adjustSpawnPoint(ref pPlane, st.pType.nSpeed);
					}
					else
					{
						// Each follower copies its predecessor's position and heading, then steps
						// back nSnakeGap along that heading. With heading 0 and a gap of 20, it
						// sits 20 units to the left.
						pPlane.m_vPos = pLastPlane.m_vPos;
						pPlane.angle = pLastPlane.angle;
						pPlane.m_vPos[0] -= (float)Math.Cos(pLastPlane.angle) * GlobalMembers.g_pVal.nSnakeGap;
						pPlane.m_vPos[1] -= (float)Math.Sin(pLastPlane.angle) * GlobalMembers.g_pVal.nSnakeGap;
					}

					pPlane.path.nPathPoints = 0;
					pPlane.nChasingPathPoint = -1;
					pPlane.Spawn(st.pType);
					// The head gets a null parent because pLastPlane is still null on its pass.
					pPlane.m_rParent = pLastPlane;
					pLastPlane = pPlane;

					if (pInitialPlane == null)
					{
						pInitialPlane = pPlane;
					}

					// Odd-indexed segments start at half their frame count (8 frames gives frame
					// 4), so neighbouring segments animate out of step.
					if ((i % 2) != 0)
					{
						pPlane.planeSprite.m_nFrame = (pPlane.planeSprite.m_nFrames >> 1);
						pPlane.planeSpriteGlow.m_nFrame = (pPlane.planeSpriteGlow.m_nFrames >> 1);
					}

					// Snakes with no pathing exist..
					if (GlobalMembers.g_GameState.usingBot(14) &&
						GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_SNAKES &&
						st.nPlaneUID == 5 &&
						i == 0)
					{
						pPlane.generatePath();
					}

					
				}
			}

			// With bot 6, an applyValueI result of 1 (given a starting value of 0) gives the head
			// a path and turns its collision off.
			if (pInitialPlane != null && GlobalMembers.g_GameState.usingBot(6))
			{
				int nClear = 0;
				if (GlobalMembers.g_pBots[6].applyValueI(ref nClear) == 1)
				{
					pInitialPlane.generatePath();
					pInitialPlane.bCollide = false;
				}
			}

			return pInitialPlane;
		}

		// May spawn more than one plane!
		public Plane spawn(SpawnInfo si)
		{
			// Holds the last plane spawned, so when there are several types or counts the most
			// recent one is returned. A spawn-point search that fails returns null at once, even
			// though planes spawned earlier in this call keep flying.
			Plane pSpawned = null;

			if (si.nT == 0)
			{
				return null;
			}

			// Nothing spawns once the game is over or no lives remain.
			if (GlobalMembers.g_GameState.bOver || GlobalMembers.g_GameState.nLives <= 0)
			{
				// Skip spawning if dead
				return null;
			}

			for (int i = 0; i < si.nT; ++i)
			{
				SpawnType sT = si.pTypes[i];
				if (sT.pType == null)
				{
					sT.pType = getPlaneType(sT.nPlaneUID);
				}
				if (sT.pType != null)
				{
					PlaneType pT = sT.pType;
					// Outside war mode with bot 5 active, UID 2 is replaced by 42. pT keeps the
					// original type, and the tip check uses it.
					if (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_WAR && 
						GlobalMembers.g_GameState.usingBot(5) &&
						sT.nPlaneUID == 2)
					{
						sT.nPlaneUID = 42;
						sT.pType = getPlaneType(sT.nPlaneUID);
					}

					for (int c = 0; c < sT.nCount; ++c)
					{
						// A snake type consumes one count for the whole chain, not one per
						// segment.
						if (sT.pType.cast == PlaneCast.CAST_PLANE_SNAKE)
						{
							pSpawned = spawnSnake(sT);
						} else {
							Plane pPlane = getFreePlane();
							if (pPlane != null)
							{
								pPlane.m_State = PlaneState.STATE_FLYING;
								pPlane.nLastStateTime = 0;

								SpawnPoint pSpawn = null;
								// The search checks the points after the random one in cyclic
								// order and returns null if it wraps back to the start. It accepts
								// an unblocked point whose direction to the centre (240,160) is
								// within about 32 degrees of the asteroid angle (dot > 0.85).
								if (sT.nPlaneUID == 0)//asteroid
								{
						          	int sp = (int)((RandomNumbers.NextNumber() >> 5) % m_nSpawnPoints);
									int ssp = sp;
									Vec2D vD = new Vec2D((float)Math.Cos(GlobalMembers.g_GameState.nAsteroidAngle), (float)Math.Sin(GlobalMembers.g_GameState.nAsteroidAngle));
									vD.normalise(1.0f);
									Vec2D vC = new Vec2D(240.0f, 160.0f);
									while (true)
									{
										sp = (sp + 1) % m_nSpawnPoints;
										if (sp == ssp)
										{
											pPlane.m_State = PlaneState.STATE_INVALID;
											return null;
										}

										if (m_pSpawnPoints[sp].nMinSpawnTime <= m_nSceneTime)
										{
									      	Vec2D vT = vC - m_pSpawnPoints[sp].vPos;
											vT.normalise(1.0f);
											if (vD.dot(vT) > 0.85f)
											{
												break;
											}
										}
									}
									pSpawn = m_pSpawnPoints[sp];
								}
								else if (sT.nPlaneUID == 9)
								{
									// The search starts at index 7 to 10. It skips points that are
									// blocked, have x below 230, or have y above 250.
									int sp = 7 + (int)((RandomNumbers.NextNumber() >> 5) % (int)(4));
									int ssp = sp;
									while (m_pSpawnPoints[sp].nMinSpawnTime > m_nSceneTime ||
										m_pSpawnPoints[sp].vPos[0] < 230 ||
										m_pSpawnPoints[sp].vPos[1] > 250)
									{
										sp = (sp + 1) % m_nSpawnPoints;
										if (sp == ssp)
										{
											pPlane.m_State = PlaneState.STATE_INVALID;
											return null;
										}
									}
									pSpawn = m_pSpawnPoints[sp];
								}
								else if (sT.nSpawnPoint == -1)
								{
									// find closest spawn point
									int sp = (int)((RandomNumbers.NextNumber() >> 5) % m_nSpawnPoints);
									int ssp = sp;

									while (m_pSpawnPoints[sp].nMinSpawnTime > m_nSceneTime)
									{
										sp = (sp + 1) % m_nSpawnPoints;

										if (sp == ssp)
										{
											pPlane.m_State = PlaneState.STATE_INVALID;
											return null;
										}
									}

									pSpawn = m_pSpawnPoints[sp];
								}
								else if (sT.nSpawnPoint != -2)
								{
									if (sT.nSpawnPoint < 0 || sT.nSpawnPoint >= m_nSpawnPoints)
									{
										pPlane.m_State = PlaneState.STATE_INVALID;
										return null;
									}
									pSpawn = m_pSpawnPoints[sT.nSpawnPoint];
								}

								if (pSpawn != null)
								{
									// Blocks the chosen point for 70 / (speed/1000): nSpeed 500
									// gives 140 time units.
									pSpawn.nMinSpawnTime = (int)(m_nSceneTime + 70.0f / ((float)sT.pType.nSpeed / 1000.0f));
									pPlane.m_vPos = pSpawn.vPos;
									pPlane.angle = (float)Math.Atan2(160.0f - pPlane.m_vPos[1], 270.0f - pPlane.m_vPos[0]);
									GlobalMembers.adjustSpawnPoint(ref pPlane, sT.pType.nSpeed);
								}

								pPlane.path.nPathPoints = 0;
								pPlane.nChasingPathPoint = -1;
								pPlane.Spawn(sT.pType);

								if (GlobalMembers.g_GameState.usingBot(14) &&
									sT.nPlaneUID == 5) // plane
								{
									pPlane.generatePath();
								}

								// Only splitter casts can pass this test. Because &&
								// short-circuits, autoland() is called only when every earlier
								// check holds. A passing plane gets cast state 1 and double speed.
								if (GlobalMembers.g_GameState.usingBot(6) &&
									pSpawn != null &&
									sT.pType.bCountMe == true &&
									sT.pType.cast != PlaneCast.CAST_ADRIFT_PERSON && 
									sT.pType.cast != PlaneCast.CAST_PLANE_DRONE && 
									sT.nPlaneUID != 6 && // ufo
									sT.nPlaneUID != 73 && // bonus bullet
									sT.nPlaneUID != 100 && // coin
									sT.nPlaneUID != 101 && // gem
									sT.nPlaneUID != 102 && // gold
									sT.nPlaneUID != 103 && // diamond
									sT.nPlaneUID != 71 && // script
									sT.nPlaneUID != 9 && // boost
									pPlane.path.nPathPoints <= 0 &&
									pPlane.autoland() == true &&
									sT.pType.cast == PlaneCast.CAST_PLANE_SPLITTER)
								{
									pPlane.m_nCastState = 1;
									pPlane.fSpeed *= 2.0f;
								}

								// Shields around planes
								if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR && sT.pType.cast == PlaneCast.CAST_PLANE_NONE)
								{
									// The shield is spawned with point -2 (bUseSpawn false), then
									// placed on its parent. The recursive call can return null,
									// for example when the pool is full.
									Plane pSpawnSegment = spawn(72, 1, false);
									if (pSpawnSegment != null)
									{
										pSpawnSegment.m_vPos = pPlane.m_vPos;
										pSpawnSegment.m_rParent = pPlane;
									}
								}

								if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR &&
									sT.pType.cast == PlaneCast.CAST_WAR_PLANE_SATELLITE)
								{
									pPlane.m_nTime = 1201;
								}

								// Spawning a UID 42 plane outside war mode activates bot 5, the
								// bot that triggers the UID 2 to 42 swap above.
								if (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_WAR &&
									sT.pType.uid == 42)
								{
									activateBot(5);
								}

								pSpawned = pPlane;
							}
						}
					}

					// The tip check uses pT, the type before any swap.
					if (pSpawned != null && SceneTip.checkType(pT, null))
					{
						// Only show tip for first plane
						showTip(pSpawned);
					}
				}
			}

			return pSpawned;
		}

		/// <summary>
		/// True only while the stage timer is strictly between 0 and getSpawnStageLength().
		/// </summary>
		public bool canSpawn()
		{
			if (GlobalMembers.g_GameState.nStageTimer <= 0)
			{
				return false;
			}

			if (GlobalMembers.g_GameState.nStageTimer >= getSpawnStageLength())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// bUseSpawn false maps to -2, which leaves positioning to the caller, as scoreHit and the
		/// war shields do. True maps to -1, a random free spawn point.
		/// </summary>
		public Plane spawn(int nUID, int nCount = 1, bool bUseSpawn = true)
		{
			int nSpawnPoint = (bUseSpawn == false) ? -2 : -1;
			return spawn(new SpawnInfo(new SpawnType(nUID, nCount, nSpawnPoint)));
		}

		// Finds first runway from start point to end and idles plane if landing path is set.
		// Fills in nLandingPathPoint if successful. 
		// Fills in bPlaneOnTarget if start is right on line to runway. 
		// Fills in runway target if active planes end point is within threshold
		public bool snapPlane(Plane pPlane)
		{
			// Only flying planes snap. Each runway in the type's linked list is tried in order,
			// and the first match wins.
			if (pPlane.m_State != PlaneState.STATE_FLYING)
			{
				return false;
			}

			for (Runway rRunway = pPlane.m_pType.pRunway; rRunway != null; rRunway = rRunway.m_pNextRunway)
			{
				// Follow the path to this point, allow some wiggle room at the start in case the player has left it
				Runway rRunwayLand = rRunway;

				bool bCanWiggle = pPlane.bWarning == false;

				int nPt;
				// Scans from the second path point for one within 16 units of the runway start
				// (squared distance under 256). With bWarning set, points near the start are
				// skipped until the path first leaves that 16-unit circle.
				for (nPt = 1; nPt < pPlane.path.nPathPoints; ++nPt)
				{
					Vec2D vD = pPlane.path.pathPoints[nPt].vPos - pPlane.path.pathPoints[nPt - 1].vPos;
					if ((rRunwayLand.vStart - pPlane.path.pathPoints[nPt].vPos).magSqr() < 256)
					{
						if (bCanWiggle)
						{
							break;
						}
						else
						{
							continue;
						}
					}
					else
					{
						bCanWiggle = true;
					}
				}

				// nPt stays below nPathPoints only when the loop broke on a match.
				if (nPt < pPlane.path.nPathPoints)
				{
					// starts on target, so plane is already on track and ready to land
					pPlane.bPlaneOnTarget = true;

					// A tolerance under 180 means an ordinary runway, and completePathToRunway
					// returns the landing point.
					if (rRunwayLand.nTollerance < 180)
					{
						// not an endless runway
						// resample path, trim excess path and set idle path
						pPlane.nLandingPathPoint = pPlane.completePathToRunway(rRunwayLand);
					}
					else
					{
						// endless runway means complete the current path into then runway
						pPlane.nLandingPathPoint = nPt;

						pPlane.path.nPathPoints = nPt + 2;
						if (pPlane.path.nPathPoints > 128)
						{
							pPlane.path.nPathPoints = 128;
						}

						if (pPlane.path.nLastResample > nPt)
						{
							pPlane.path.nLastResample = nPt;
						}
						if (pPlane.path.nLastSmoothed > nPt)
						{
							pPlane.path.nLastSmoothed = nPt;
						}

						nPt += 1;
						if (nPt < pPlane.path.nPathPoints)
						{
							pPlane.path.pathPoints[nPt].vPos = rRunwayLand.vStart;
						}

						// Coin runways put the landing point at the path length, one past the last
						// point.
						if (rRunwayLand.nTag == RunwayTag.RUNWAY_TAG_COINS)
						{
							pPlane.nLandingPathPoint = pPlane.path.nPathPoints;
						}
					}

					return true;
				}
				else
				{
					// no match
					continue;
				}
			}

			// failed
			return false;
		}

		/// <summary>
		/// Clears the current target first, so any failure leaves the plane untargeted. The path's
		/// final point is matched against other live planes in slot order, and the first one whose
		/// assignTarget accepts wins.
		/// </summary>
		public bool linkPlane(Plane pPlane)
		{
			if (pPlane.m_State != PlaneState.STATE_FLYING)
			{
				return false;
			}

			if (!pPlane.m_pType.bCanTarget)
			{
				return false;
			}

			pPlane.clearTarget();

			if (pPlane.path.nPathPoints <= 0)
			{
				return false;
			}

			// got last point in path
			Vec2D vEnd = pPlane.path.pathPoints[pPlane.path.nPathPoints - 1].vPos;

			// if any plane is within a reasonable radius (recursive so can have cars moving along behind)
			for (int i = 0; i < 32; ++i)
			{
				if (i == pPlane.m_nIndex)
				{
					// self
					continue;
				}

				Plane pL = m_Planes[i];
				if (pL.m_State == PlaneState.STATE_INVALID)
				{
					continue;
				}

				float fDistSqr = (vEnd - pL.m_vPos).mag();
				// The comparison uses plain distance, so a plane with fSize 20 links when the path
				// end is within 24 units.
				if (fDistSqr <= pL.fSize * 1.2f)
				{
					// set target
					if (pPlane.assignTarget(pL))
					{
						return true;
					}
				}
			}

			return false;
		}

		// may be modified by bots/etc
		public int calcScore(int nScore)
		{
			// brain slug, damage plane
			if (GlobalMembers.g_GameState.usingBot(3))
			{
				GlobalMembers.g_pBots[3].applyValueI(ref nScore);
			}
			// brain slug, strong plane
			if (GlobalMembers.g_GameState.usingBot(1))
			{
				GlobalMembers.g_pBots[1].applyValueI(ref nScore);
			}

			// rank scoring
			if (GlobalMembers.g_GameState.usingBot(5))
			{
				GlobalMembers.g_pBots[5].applyValueI(ref nScore);
			}
			// Bots 3, 1 and 5 apply in that order, each to the previous result. Landing scores
			// pass through this via awardScore; hits pass through it via scoreHit.
			return nScore;
		}

		// pShooter should be alive here...
		public void scoreHit(Plane pTarget, Plane pShooter = null)
		{
			// The shooter adds 5 points per rank, so rank 2 adds 10 before calcScore.
			int nScore = pTarget.nScore;

			// Extra points from ranks
			if (pShooter != null && 
				pShooter.m_State != PlaneState.STATE_INVALID)
			{
                nScore += (pShooter.m_nRank * 5);
			}

			nScore = calcScore(nScore);

			// The previous total is saved before adding, so threshold checks can compare before
			// and after.
			GlobalMembers.g_GameState.nLastScoreL = GlobalMembers.g_GameState.nScoreL;
			GlobalMembers.g_GameState.nScoreL += (ulong)nScore;// grant score
			m_Particles.addParticle(ParticleType.PTCL_SCORE, pTarget.m_vPos, "", null, nScore);

			// Trigger bonus bullet if enough hit
			GlobalMembers.g_GameState.nEnemyHits++;

			// Every tenth hit (10, 20, …) spawns a UID 73 plane at the target, heading toward
			// (240,160).
			if (GlobalMembers.g_GameState.nEnemyHits % 10 == 0)
			{
				Plane pPlane = spawn(73, 1, false);
				if (pPlane != null)
				{
					pPlane.m_vPos = pTarget.m_vPos;
					Vec2D vD = new Vec2D(240f, 160f) - pPlane.m_vPos;

					pPlane.angle = pPlane.renderAngle = (float)Math.Atan2(vD[1], vD[0]);
				}
			}

			GlobalMembers.mgrSound.play(22, false); // kill sound
		}

		/// <summary>
		/// Announces a rank, adjusts scroll speed and the score pulse, updates the landing
		/// multiplier from the runway, then awards the score along with messages, achievements and
		/// leaderboard targets.
		/// </summary>
		public void scorePlane(Plane pPlane)
		{
			// R-A-N-K increase & message
			if (pPlane.m_nRank > 0)
			{
				// Rank is 1-based, so rank 1 reads element 0 of both arrays.
				GlobalMembers.g_tmpWide.printf("{0}, {1}!", GlobalMembers.g_sRankCongrats[pPlane.m_nRank - 1], GlobalMembers.g_sRankName[pPlane.m_nRank - 1]);

				scrollMessage(GlobalMembers.g_tmpWide.ToString(), true);
			}

			// Boost to score on landing
			m_nScrollSpeed += GlobalMembers.g_pVal.nBackgroundInc;

			// Pulse score
			m_nBasePulseTime = 500;

			// landPlane's result serves as the first-landing flag for the Pointy_Plane
			// achievements.
			bool bFirstLanding = GlobalMembers.g_pProfile.landPlane(pPlane.m_pType.cast);

			// Find runway
			int nMultiplier = 1;
			// The runway comes from the plane's type, then from its parent's type. For an adrift
			// person, the tag stored in m_nCastValue overrides both.
			Runway pRunway = pPlane.m_pType.pRunway;
			if (pRunway == null && pPlane.m_rParent.isValid())
			{
				pRunway = pPlane.m_rParent.getRef().m_pType.pRunway;
			}

			if (pPlane.m_pType.cast == PlaneCast.CAST_ADRIFT_PERSON)
			{
				pRunway = getRunway((RunwayTag)pPlane.m_nCastValue, 0);
			}

			if (pRunway != null)
			{
				// In Odyssey, every landing adds 1 to the multiplier, capped at 5, with no check
				// for a repeated runway.
				if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ODYSSEY)
				{
					pRunway.nLastLandTime = GlobalMembers.g_GameState.nTime;
					GlobalMembers.g_GameState.nMultiplier++;
					m_nScoreScale = 0.25f;
					if (GlobalMembers.g_GameState.nMultiplier > 5)
					{
						GlobalMembers.g_GameState.nMultiplier = 5;
					}
				}
				else
				{
					// Apply de-multiplier if landing at different runway
					pRunway.nLastLandTime = GlobalMembers.g_GameState.nTime;
					// Landing on the same tag as last time adds 1, with messages at 10, 20, 30 and
					// 50. A different tag resets the multiplier to 1.
					if ((int)pRunway.nTag == GlobalMembers.g_GameState.nLastRunwayUsed)
					{
						m_nScoreScale = 0.25f;
						// double multiplier score on same runway
						GlobalMembers.g_GameState.nMultiplier += 1;
						if (GlobalMembers.g_GameState.nMultiplier == 10)
						{
							scrollMessage(295, false);
						}
						else if (GlobalMembers.g_GameState.nMultiplier == 20)
						{
							scrollMessage(296, false);
						}
						else if (GlobalMembers.g_GameState.nMultiplier == 30)
						{
							scrollMessage(297, false);
						}
						else if (GlobalMembers.g_GameState.nMultiplier == 50)
						{
							scrollMessage(298, false);
						}

						if (pRunway.nTag == RunwayTag.RUNWAY_TAG_GREEN ||
							pRunway.nTag == RunwayTag.RUNWAY_TAG_YELLOW ||
							pRunway.nTag == RunwayTag.RUNWAY_TAG_RED)
						{
							if (GlobalMembers.g_GameState.nMultiplier >= 25)
							{
								awardAchievement("Malt_Runway_1");
							}
							if (GlobalMembers.g_GameState.nMultiplier >= 50)
							{
								awardAchievement("Malt_Runway_2");
							}
						}
					}
					else
					{
						GlobalMembers.g_GameState.nMultiplier = 1;
						m_nScoreScale = -0.5f;
					}
				}

				nMultiplier = GlobalMembers.g_GameState.nMultiplier;

				// Finger_Zinger needs every one of the first three runways to have been landed on
				// within the last 1000 time units. The loop breaks on the first stale one, leaving
				// i below 3.
				if (m_bAutoLand == false)
				{
					int i;
					for (i = 0; i < 3; ++i)
					{
						if (GlobalMembers.g_GameState.nTime - m_pRunways[i].nLastLandTime > 1000)
						{
							break;
						}
					}

					if (i == 3)
					{
						awardAchievement("Finger_Zinger");
					}
				}

				// score
				GlobalMembers.g_GameState.nLastRunwayUsed = (int)pRunway.nTag;
			}

			{
				// Outside war and stardust, the multiplier applies (50 × 3 = 150). awardScore can
				// change nScore through ref, so the bonus tally and achievements see the final
				// value.
				int nScore = pPlane.nScore;
				if (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_WAR &&
					GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_STARDUST)// no scoring for hand offs 
				{
				   	nScore *= nMultiplier;
				}

				if (nScore > 0)
				{
					awardScore(ref nScore, pPlane.m_vPos);

					if (pRunway != null)
					{
						if (pRunway.nTag == RunwayTag.RUNWAY_TAG_BONUS)
						{
							GlobalMembers.g_GameState.nBonusScore += (ulong)nScore;
						}
					}

					if (pRunway != null)
					{
						if (bFirstLanding)
						{
							if (nScore > 500)
							{
								awardAchievement("Pointy_Plane_1");
							}
							if (nScore > 1000)
							{
								awardAchievement("Pointy_Plane_2");
							}
						}
					}

					// Only one message per landing. The 1000 check comes first, then 5000, then
					// any 10000 boundary. For example, 9800 to 10300 crosses from 0 to 1 and
					// announces 10000. Thresholds need strictly greater, so landing exactly on
					// 1000 does not trigger.
					if (GlobalMembers.g_GameState.nLastScoreL < 1000 && GlobalMembers.g_GameState.nScoreL > 1000)
					{
						// 1000 threshold
						GlobalMembers.g_tmpWide.formatNumber(1000, false);
						GlobalMembers.g_tmpWide.appendf(" {0}", GlobalMembers.mgrStrings.getString(300));// Points and bonus lives
						scrollMessage(GlobalMembers.g_tmpWide.ToString(), false);
					}
					else if (GlobalMembers.g_GameState.nLastScoreL < 5000 && GlobalMembers.g_GameState.nScoreL > 5000)
					{
						// 5000 threshold
						GlobalMembers.g_tmpWide.formatNumber(5000, false);
						GlobalMembers.g_tmpWide.appendf(" {0}", GlobalMembers.mgrStrings.getString(300));// Points and bonus lives
						scrollMessage(GlobalMembers.g_tmpWide.ToString(), false);
					}
					else
					{
						ulong nLast = GlobalMembers.g_GameState.nLastScoreL / (ulong)(10000);
						ulong nCur = GlobalMembers.g_GameState.nScoreL / (ulong)(10000);
						if (nLast != nCur)
						{
							// 10000 thresholds
							GlobalMembers.g_tmpWide.formatNumber(nCur * 10000, false);
							GlobalMembers.g_tmpWide.appendf(" {0}", GlobalMembers.mgrStrings.getString(300));// Points and bonus lives
							scrollMessage(GlobalMembers.g_tmpWide.ToString(), false);
						}
					}

					// The next target is queried when none exists yet (0) or the current one was
					// passed, but only while targeting is enabled. A failed query disables
					// targeting.
					bool bNewTargetSet = false;
					if (GlobalMembers.g_GameState.nLeaderboardScoreTarget == (ulong)0)
					{
						bNewTargetSet = true;
					}
					else
					{
						if (GlobalMembers.g_GameState.bLeaderboardScoreTargetSet == true &&
							GlobalMembers.g_GameState.nScoreL > GlobalMembers.g_GameState.nLeaderboardScoreTarget)
						{
							scrollMessage(GlobalMembers.g_GameState.sLeaderboardScoreTargetString, true);
							bNewTargetSet = true;
						}
					}

					if (bNewTargetSet == true &&
						GlobalMembers.g_GameState.bLeaderboardScoreTargetSet == true)
					{
						// AND QUERY for next target
						ulong nNewTarget = 0;
						if (GlobalMembers.g_pLeaderboard.getNextLeaderboardTarget(
							(int)GlobalMembers.g_GameState.nMode, 
							GlobalMembers.g_GameState.nScoreL, 
							GlobalMembers.g_GameState.nLeaderboardScoreTarget, 
							ref nNewTarget, ref GlobalMembers.g_tmpWide) == true)
						{
							// Got meta-data for target
							GlobalMembers.g_GameState.sLeaderboardScoreTargetString = GlobalMembers.g_tmpWide.ToString();
							GlobalMembers.g_GameState.nLeaderboardScoreTarget = nNewTarget;
						}
						else
						{
							// Can't get target
							GlobalMembers.g_GameState.bLeaderboardScoreTargetSet = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// After calcScore, bot 0 may change the score again. A non-zero return marks a cash bonus,
		/// which switches the sound and particles.
		/// </summary>
		public void awardScore(ref int nScore, Vec2D vPos)
		{
			nScore = calcScore(nScore);

			// Can be modified by bots or upgrades
			bool bCashBonus = false;
			if (GlobalMembers.g_GameState.usingBot(0)) // credit farmer
			{
				if (GlobalMembers.g_pBots[0].applyValueI(ref nScore) != 0)
				{
					bCashBonus = true;
				}
			}

			if (bCashBonus)
			{
				GlobalMembers.mgrSound.play(11, false);
			}

			GlobalMembers.g_GameState.nLastScoreL = GlobalMembers.g_GameState.nScoreL;
			GlobalMembers.g_GameState.nScoreL += (ulong)nScore;// grant score
			m_Particles.addParticle(ParticleType.PTCL_SCORE_SPARK, vPos, "");

			if (bCashBonus)
			{
				m_Particles.addParticle(ParticleType.PTCL_IMP_CARGO, vPos, "");
				m_Particles.addParticle(ParticleType.PTCL_SCORE_CRIT, vPos, "", null, nScore);
			}
			else
			{
				m_Particles.addParticle(ParticleType.PTCL_SCORE, vPos, "", null, nScore);
			}
		}

		public void awardAchievement(string nAchievement)
		{
			GlobalMembers.g_pProfile.achieve(nAchievement, true);
		}

		/// <summary>
		/// Resolves the string ID, then takes the string path.
		/// </summary>
		public void scrollMessage(int nMsg, bool bForce = false)
		{
			scrollMessage(GlobalMembers.mgrStrings.getString(nMsg), bForce);
		}
		/// <summary>
		/// In the tutorial (school mode, step below 6), the message is set at x=240. Because it is
		/// then non-empty, the second block replaces it at x=721 only when bForce is set.
		/// </summary>
		public void scrollMessage(string pMsg, bool bForce = false)
		{
			if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_SCHOOL &&
				m_nSchoolStep < 6) // is a tutorial
			{
				WideStr s = new WideStr(ref m_pMessage, 256, false);
				m_pMessage = s.strcpy(pMsg).ToString();
				FontClass pClassFont = GlobalMembers.mgrFont.getClass(4); // med

				m_vMessagePos[0] = 240;
				m_vMessagePos[1] = 256;
			}

			if (!messageOnScreen() || bForce)
			{
				WideStr s = new WideStr(ref m_pMessage, 256, false);
				m_pMessage = s.strcpy(pMsg).ToString();
				m_vMessagePos[0] = 640.0f + 81.0f;
				m_vMessagePos[1] = 256;
			}
		}
		/// <summary>
		/// The message counts as on screen while m_pMessage is non-empty.
		/// </summary>
		public bool messageOnScreen()
		{
			return m_pMessage != "";
		}

		/// <summary>
		/// Advances the stage. In Odyssey it also awards progress achievements; the no-life-lost
		/// ones count stages from nStartStage, so starting at 2 and reaching 8 gives 6, earning
		/// Professional_Pilot and Expert_Pilot.
		/// </summary>
		protected void gotoNextStage()
		{
			// Restart stage! New state every n planes
			GlobalMembers.g_tmpStr = string.Format("{0}|stage_complete", GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].pDebugName);

			// restart from state 0
			GlobalMembers.g_GameState.nCurStage += 1;

			if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ODYSSEY)
			{
				awardAchievement("Explorer");
				if (GlobalMembers.g_GameState.nCurStage >= 9)
				{
					awardAchievement("Edge_of_the_Universe");
				}
				if (GlobalMembers.g_GameState.nCurStage >= 21)
				{
					awardAchievement("The_Fourth_Dimension");
				}

				if (GlobalMembers.g_GameState.nLivesLost == 0)
				{
					int nStages = GlobalMembers.g_GameState.nCurStage - GlobalMembers.g_GameState.nStartStage;

					if (nStages >= 3)
					{
						awardAchievement("Professional_Pilot");
					}

					if (nStages >= 6)
					{
						awardAchievement("Expert_Pilot");
					}

					if (nStages >= 9)
					{
						awardAchievement("Master_Pilot");
					}
				}
			}
		}

		/// <summary>
		/// Resets the bonus score and state timers, then picks a substate for the new state. The
		/// bonus state starts its time at -15000 with rate 6000.
		/// </summary>
		public void changeState(GameStateEnum nNewState)
		{
			GlobalMembers.g_GameState.nState = nNewState;
			GlobalMembers.g_GameState.nBonusScore = 0;
			GlobalMembers.g_GameState.nStateTime = 0;
			GlobalMembers.g_GameState.nStateRate = 0;

			if (nNewState == GameStateEnum.GAME_STATE_NORMAL)
			{
				GlobalMembers.g_GameState.nSubState = 0; // new level
			}
			else if (nNewState == GameStateEnum.GAME_STATE_BONUS)
			{
				GlobalMembers.g_GameState.nSubState = 4; // activate 
				// setup to deactivate
				GlobalMembers.g_GameState.nStateRate = 6000;
				GlobalMembers.g_GameState.nStateTime = -15000;
			}
			else if (nNewState == GameStateEnum.GAME_STATE_OVER)
			{
				if (GlobalMembers.g_GameState.bPass)
				{
					GlobalMembers.g_GameState.nSubState = 9; // fadein, lives left
				}
				else
				{
					GlobalMembers.g_GameState.nSubState = 11; // fail stage, fadeout
				}
			}
			else if (nNewState == GameStateEnum.GAME_STATE_BENCHMARK)
			{
				GlobalMembers.g_GameState.nSubState = 0; // run & score
			}

			// Must run after nState is assigned, because the bonus runway's bActive reads the new
			// state.
			setRunways(false);
		}
		// modes can prevent runway usage by setting bActive = false in Runway
		protected void setRunways(bool bDisableAll)
		{
			// With bDisableAll, every runway is deactivated regardless of state.
			for (int i = 0; i < m_nRunways; ++i)
			{
				if (bDisableAll)
				{
					m_pRunways[i].bActive = false;
				}
				else
				{
					if (m_pRunways[i].nTag == RunwayTag.RUNWAY_TAG_BONUS)
					{
						// set active only in bonus state
						m_pRunways[i].bActive = (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_BONUS);
					}
					else
					{
						m_pRunways[i].bActive = true;
					}
				}
			}
		}

		/// <summary>
		/// Steers each flying, touchable, parentless plane. Child planes only get their collision
		/// turned off.
		/// </summary>
		protected void updateAutoPlay(int nDT)
		{
			// Plane stress test 
			for (int i = 0; i < 32; ++i)
			{
				Plane pPlane = m_Planes[i];
				if (pPlane.m_State != PlaneState.STATE_FLYING) // plane is active?
				{
					continue;
				}
				if (pPlane.m_rParent.isSet() == true)
				{
					pPlane.bCollide = false;
					continue; // ignore child planes
				}

				if (pPlane.m_pType.bCanBeTouched == false) // plane doesn't move/cruising cars
				{
					continue;
				}

				bool bRepath = false;

				if (pPlane.bCollide == true) // plane hasn't been disabled from collision?
				{
					// Sums unit vectors toward flying, colliding neighbours within about 45 units
					// (squared 2048). Under 32 units (squared 1024), this plane's collision is
					// turned off. When both planes are on target, the one nearer its runway start
					// keeps its course.
					Vec2D vD = new Vec2D(0.0f);
					for (int l = 0; l < 32; ++l)
					{
						if (i != l &&
							m_Planes[l].m_State == PlaneState.STATE_FLYING &&
							m_Planes[l].bCollide == true)
						{
							Vec2D vDir = m_Planes[l].m_vPos - pPlane.m_vPos;
							float fDist = vDir.magSqr();
						    if (fDist < 2048)
						    {
						    	bool bMove = true;
						    	if (fDist < 1024) // too close! stop avoiding and allow hit
						    	{
						    		pPlane.bCollide = false;
						    	}
						    	else if (pPlane.bPlaneOnTarget && 
						      				m_Planes[l].bPlaneOnTarget)
						    	{
						    		// always move the one that's further from the target
									Vec2D vTrg0 = pPlane.m_pType.pRunway.vStart;
						        	Vec2D vTrg1 = m_Planes[l].m_pType.pRunway.vStart;
						        	Vec2D vT = vTrg0 - pPlane.m_vPos;
						        	if (vT.magSqr() < (vTrg1 - m_Planes[l].m_vPos).magSqr())
						        	{
						          		bMove = false;
						    		}
						    	}
						    	else if (pPlane.bPlaneOnTarget == true)
					    		{
									// don't require active runway, since that can flip-flop
					      			// this plane is more important
					      			bMove = false;
					    		}

					    		if (bMove)
					    		{
						    		// Adds a unit vector toward the neighbour. The new path runs
						    		// the opposite way, so a single neighbour directly to the
						    		// right sends the plane 3 units left.
						    		vD += (vDir) * (1.0f / vDir.mag());
					    		}
						    }
						}
					}

					float fDrift = vD.magSqr();
					// The squared magnitude must exceed 0.1 before the plane is repathed.
					if (fDrift > 0.1f)
					{
						// Send player around this point
						bRepath = true;
						pPlane.clearPath();
						pPlane.path.nPathPoints = 2;
						pPlane.path.pathPoints[0].vPos = pPlane.m_vPos;
						pPlane.path.pathPoints[1].vPos = pPlane.m_vPos - (vD * 3.0f);
						// repath
						pPlane.path.resample(true, true);
					    pPlane.path.smooth(true, true);
					}
				}

				if (bRepath == false)
				{
					// Without a repath, an off-target plane more than 1000 time units past its
					// warning lets interactPlane choose between touching and regenerating its
					// path.
					if (pPlane.bPlaneOnTarget == false &&
						(m_nSceneTime - pPlane.nWarningTime) > 1000)// give them a bit of time to recover
					{
				  		InteractType itInteract = pPlane.interactPlane();
				  		if (itInteract == InteractType.INTERACT_TOUCH)
				  		{
				    		pPlane.touchPlane();
				  		}
				  		else if (itInteract == InteractType.INTERACT_PATH)
				  		{
				    		pPlane.clearPath();
				    		pPlane.generatePath();
						}
					}
				}
			}
		}

	}
}
