/*
 * Runs the per-frame plane logic for the game scene: it turns touches into drawn flight paths,
 * steps planes, handles screen clears and auto-landing, detects collisions and near-miss warnings,
 * takes lives, and spawns in limited mode. updatePaths pairs each of three touch slots with an
 * entry in the shared GlobalMembers.pTouchPaths array, which binds a finger to the path it is
 * drawing. A binding is released when the finger lifts, when input is locked, when the path snaps
 * or links to a target, or when the path fills up. updatePlanes either counts down a pending
 * screen clear or runs auto-land, updateCollisions, updateState and the per-plane updates.
 * loseLife and clearAllPlanes only arm m_nClearTimer; the planes are removed later, when
 * updatePlanes sees that timer run out.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.IO;

namespace FCArcade
{
	public partial class SceneGame : Scene
	{
        /// <summary>
        /// For each touch slot, this first drops a stale binding. On touch-down it then picks the
        /// best plane in range. While the finger drags, it appends points to the bound path, and
        /// when the touch ends or input is locked, it finalises the path. Last, it clears the
        /// one-frame down/up flags.
        /// </summary>
        protected void updatePaths(int nDT)
        {
            // These corners are passed to clamp on every point added and on every finalised path,
            // which holds paths to a 480 by 320 area.
            Vec2D vMinClamp = Vec2D.vZERO;
            Vec2D vMaxClamp = new Vec2D(480, 320);

            // Slot i always pairs touchPoints[i] with GlobalMembers.pTouchPaths[i].
            for (int i = 0; i < 3; i++)
            {
                if (GlobalMembers.pTouchPaths[i] != null)
                {
                    // Releasing a binding whose plane is gone or whose path was emptied lets that
                    // plane be picked again, and keeps the dragging branch below from reading
                    // pathPoints[nPathPoints - 1] at index -1.
                    if (GlobalMembers.pTouchPaths[i].pPlane.m_State == PlaneState.STATE_INVALID || GlobalMembers.pTouchPaths[i].pPlane.path.nPathPoints <= 0)
                    {
                        GlobalMembers.pTouchPaths[i] = null;
                    }
                }

                // New input is only taken while no screen clear is counting down and auto-land is
                // off; otherwise the else branch finalises any bound path.
                if (touchPoints[i].bValid && touchPoints[i].bTouching && m_nClearTimer <= 0 && !m_bAutoLand)
                {
                    if (touchPoints[i].bDown)
                    {
                        InteractType nInteract = InteractType.INTERACT_NONE;
                        // A candidate must score below 1024 after the scaling and the 32*32 bias
                        // below. For example, a plane 40 px away scores 1600 - 1024 = 576 and
                        // qualifies, while one 50 px away scores 1476 and does not. Direct grabs
                        // and path-end grabs keep separate best scores.
                        float fLowestSqrDist = 1024;
                        float fLowestSqrDistExt = 1024;
                        int nTouchPlane = -1;

                        for (int j = 0; j < 32; j++)
                        {

                            Plane pPlane = m_Planes[j];
                            // Only flying planes with no parent can be picked, so child planes are
                            // never grabbed directly.
                            if (pPlane.m_State == PlaneState.STATE_FLYING && !pPlane.m_rParent.isSet())
                            {
                                // skip planes that cant be touched at all
                                if (pPlane.m_pType.bCanBeTouched == false) continue;

                                // skip planes that are already being toouched
                                int k;
                                // k reaches 3 only if no slot already holds this plane's path, so
                                // two fingers never drag the same plane.
                                for (k = 0; k < 3; k++)
                                {
                                    if (GlobalMembers.pTouchPaths[k] == pPlane.path)
                                    {
                                        break;
                                    }
                                }
                                if (k == 3)
                                {
                                    bool bStationaryOnly = false;
                                    // In one-touch mode, a plane that already has a path and isn't
                                    // paused ignores touches; only waiting or pathless planes
                                    // respond.
                                    if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ONETOUCH)
                                    {
                                        if (pPlane.m_nPauseTime <= 0 && pPlane.path.nPathPoints > 0)
                                        {
                                            bStationaryOnly = true;
                                        }
                                    }
                                    if (!bStationaryOnly)
                                    {
                                        Vec3D vToImp = new Vec3D(touchPoints[i].vPos - pPlane.m_vPos);
                                        float fSqrDist = vToImp.magSqr();
                                        // With the 0.8 factor, an off-target plane qualifies out
                                        // to about 50.6 px (2560 * 0.8 - 1024 = 1024), against
                                        // about 45.3 px for a plane that is landing.
                                        if (!pPlane.bPlaneOnTarget)
                                        {
                                            // increase the priority of touching a plane
                                            // when the plane's final path isn't going to land
                                            fSqrDist *= 0.8f;
                                        }
                                        fSqrDist -= (32 * 32);
                                        if (fSqrDist < fLowestSqrDist)
                                        {
                                            // interactPlane is only asked about a closer
                                            // candidate. A plane answering INTERACT_NONE does not
                                            // lower the threshold, so a farther plane can still
                                            // win.
                                            InteractType nPlaneInteract = pPlane.interactPlane();
                                            if (nPlaneInteract != InteractType.INTERACT_NONE)
                                            {
                                                nInteract = nPlaneInteract;
                                                fLowestSqrDist = fSqrDist;
                                                nTouchPlane = j;
                                            }
                                        }

                                        // check extend dist (is lower priority)
                                        if (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_ONETOUCH && pPlane.path.nPathPoints > 3 && !pPlane.bPlaneOnTarget && pPlane.nChasingPathPoint < pPlane.path.nPathPoints)
                                        {
                                            // Extend is only weighed when nothing is chosen yet or
                                            // the current choice is already an extend, so a direct
                                            // grab found on an earlier plane keeps priority.
                                            if (nTouchPlane == -1 || nInteract == InteractType.INTERACT_EXTEND)
                                            {
                                                int nPathPoint = pPlane.path.nPathPoints - 1;
                                                vToImp = new Vec3D(touchPoints[i].vPos - pPlane.path.pathPoints[nPathPoint].vPos);
                                                // Doubling the vector quadruples the squared
                                                // distance, so the finger must be within about 22.6
                                                // px of the path's end (4 * 22.6² - 1024 ≈ 1024).
                                                vToImp *= 2;
                                                fSqrDist = vToImp.magSqr();
                                                fSqrDist -= (32 * 32);
                                                if (fSqrDist < fLowestSqrDistExt)
                                                {
                                                    nInteract = InteractType.INTERACT_EXTEND;
                                                    fLowestSqrDistExt = fSqrDist;
                                                    nTouchPlane = j;
                                                }
                                            }
                                        }
                                    } // if bStationaryOnly == false
                                }
                            }
                        }
                        // If no plane scored in range, nothing is bound, and later drag frames of
                        // this touch do nothing.
                        if (nTouchPlane >= 0)
                        {
                            Plane pPlane = m_Planes[nTouchPlane];
                            m_Gui.mouseCancel(false);

                            // touchPlane may return another plane or null. A non-null result
                            // switches to drawing a fresh path on that plane. A null result leaves
                            // pPlane null, so both branches below are skipped.
                            if (nInteract == InteractType.INTERACT_TOUCH)
                            {
                                Plane pTouchPlane = pPlane.touchPlane();
                                if (pTouchPlane != null)
                                {
                                    // touching can lead to a change of path data
                                    nInteract = InteractType.INTERACT_PATH;
                                }
                                pPlane = pTouchPlane;
                            }
                            // if the plane is waiting
                            if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_ONETOUCH && pPlane != null && pPlane.m_nPauseTime > 0 && pPlane.path.nPathPoints > 0)
                            {
                                pPlane.m_nPauseTime = 0; // start it off now
                            }
                            else if (pPlane != null && nInteract != InteractType.INTERACT_TOUCH)
                            {
                                // Binding the finger here is what lets later frames append points
                                // in the dragging branch.
                                GlobalMembers.pTouchPaths[i] = pPlane.path;

                                if (nInteract == InteractType.INTERACT_PATH)
                                {
                                    // The offset makes the new path start at the plane itself
                                    // (touch + offset = plane position) rather than under the
                                    // finger. It then shrinks by 10% per added point, so the line
                                    // eases toward the finger; an offset of 20 px falls to about 7
                                    // px after ten points.
                                    pPlane.path.vTouchOffset = pPlane.m_vPos - touchPoints[i].vPos;
                                    pPlane.path.nPathPoints = 1;
                                    pPlane.path.pathPoints[0].vPos = touchPoints[i].vPos + pPlane.path.vTouchOffset;
                                    pPlane.path.bPathSnapped = false;
                                    pPlane.nChasingPathPoint = 0;
                                    pPlane.nPathTime = 0;
                                }
                                else if (nInteract == InteractType.INTERACT_EXTEND)
                                {
                                    // The path is trimmed at the chased point and the chase index
                                    // restarts at 0. The offset is then taken from the last point,
                                    // so the drag continues from the line's end instead of jumping
                                    // to the finger.
                                    pPlane.path.trim(pPlane.nChasingPathPoint);
                                    pPlane.nChasingPathPoint = 0;

                                    int nPathPoint = pPlane.path.nPathPoints - 1;
                                    pPlane.path.vTouchOffset = pPlane.path.pathPoints[nPathPoint].vPos - touchPoints[i].vPos;

                                    // Winding the resample and smooth markers back 5 points,
                                    // floored at 0 for short paths, makes the last stretch get
                                    // reprocessed together with the points appended from here.
                                    pPlane.path.nLastResample -= 5;
                                    pPlane.path.nLastSmoothed -= 5;
                                    if (pPlane.path.nLastResample < 0) pPlane.path.nLastResample = 0;
                                    if (pPlane.path.nLastSmoothed < 0) pPlane.path.nLastSmoothed = 0;
                                }

                                // A fresh or extended path starts out not landing: the large
                                // nLandingPathPoint and the cleared bPlaneOnTarget hold until
                                // snapPlane or linkPlane succeed.
                                pPlane.nPathHighlight = 400;
                                pPlane.planeHighlightCount = 45;
                                pPlane.bPlaneOnTarget = false;
                                pPlane.nLandingPathPoint = 1000000;
                                pPlane.m_nPauseTime = 0;

                                GlobalMembers.mgrSound.play((int)SoundConstant.SND_PLANE_SELECT, false);
                                pPlane.m_nHighlightTimer = 500;
                            }
                        }
                    }
                    // make sure its still dragging
                    else if (GlobalMembers.pTouchPaths[i] != null)
                    {
                        Path pPath = GlobalMembers.pTouchPaths[i];
                        // p0 is the current last point. The stale check at the top guarantees at
                        // least one point, and a new point is only added once finger plus offset
                        // has moved more than about 1.4 px (squared distance above 2).
                        PathPoint p0 = pPath.pathPoints[pPath.nPathPoints - 1];

                        // add a new point if desired
                        if ((touchPoints[i].vPos + pPath.vTouchOffset - p0.vPos).magSqr() > 2)
                        {
                            // add a new point
                            if (pPath.nPathPoints < 128)
                            {
                                // The offset decays before the point is placed, so each new point
                                // sits a little closer to the finger.
                                pPath.vTouchOffset *= 0.9f;
                                pPath.pathPoints[pPath.nPathPoints].vPos = touchPoints[i].vPos + pPath.vTouchOffset;
                                pPath.nPathPoints++;

                                // Passing false runs the incremental passes on each new point; the
                                // true passes run only when the path is finalised.
                                GlobalMembers.pTouchPaths[i].resample(false, true);
                                GlobalMembers.pTouchPaths[i].smooth(false, true);
                                GlobalMembers.pTouchPaths[i].clamp(vMinClamp, vMaxClamp);

                                // if its on the runway, snap it
                                if (GlobalMembers.pTouchPaths[i].pPlane != null)
                                {
                                    GlobalMembers.pTouchPaths[i].pPlane.nPathHighlight = 400;

                                    // linkPlane is only tried when snapPlane fails. Either success
                                    // finalises the path at once and frees the slot, so further
                                    // dragging by this finger does nothing until the next
                                    // touch-down.
                                    if (snapPlane(GlobalMembers.pTouchPaths[i].pPlane) || linkPlane(GlobalMembers.pTouchPaths[i].pPlane))
                                    {
                                        GlobalMembers.pTouchPaths[i].pPlane.nPathHighlight = 700;
                                        GlobalMembers.pTouchPaths[i].bPathSnapped = true;
                                        GlobalMembers.pTouchPaths[i].resample(true, true);
                                        GlobalMembers.pTouchPaths[i].smooth(true, true);
                                        GlobalMembers.pTouchPaths[i].clamp(vMinClamp, vMaxClamp);
                                        GlobalMembers.pTouchPaths[i] = null;
                                        GlobalMembers.mgrSound.play((int)SoundConstant.SND_RUNWAY_SNAP, false);

                                        // pPath still refers to the path here, because only the
                                        // slot was set to null.
                                        if (pPath.pPlane.m_pType.uid == DefineConstants.CALLSIGN_KYLIE && GlobalMembers.g_GameState.usingBot((int)Bots.BOT_SELECTKYLIE))
                                        {
                                            activateBot((int)Bots.BOT_SELECTKYLIE);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // At 128 points the path is full, so it is finalised and released
                                // just as if the finger had lifted.
                                GlobalMembers.pTouchPaths[i].resample(true, true);
                                GlobalMembers.pTouchPaths[i].smooth(true, true);
                                GlobalMembers.pTouchPaths[i].clamp(vMinClamp, vMaxClamp);
                                GlobalMembers.pTouchPaths[i] = null;
                            }
                        }
                    }

                }
                else
                {
                    // The touch ended or input is locked: a bound path gets the full passes, and
                    // the slot is always cleared.
                    if (GlobalMembers.pTouchPaths[i] != null)
                    {
                        GlobalMembers.pTouchPaths[i].resample(true, true);
                        GlobalMembers.pTouchPaths[i].smooth(true, true);
                        GlobalMembers.pTouchPaths[i].clamp(vMinClamp, vMaxClamp);
                    }
                    GlobalMembers.pTouchPaths[i] = null;
                }
            }

            // cleanup touched points
            for (int i = 0; i < 3; i++)
            {
                // Down and up are one-frame edges. A slot whose finger lifted stays valid for
                // exactly one frame, so the else branch above can finalise its path before the
                // slot is dropped.
                if (touchPoints[i].bValid)
                {
                    touchPoints[i].bDown = false;
                    touchPoints[i].bUp = false;
                    if (!touchPoints[i].bTouching)
                        touchPoints[i].bValid = false;
                }
            }
        }

        /// <summary>
        /// While a clear countdown runs, nothing else happens: no collisions, state updates or
        /// plane movement. When the countdown expires the planes are removed; otherwise auto-land,
        /// collisions, the pause timer, updateState and the plane updates run in that order.
        /// </summary>
        protected void updatePlanes(int nDT)
        {
            if (m_nClearTimer > 0)
            {
                m_nClearTimer -= nDT;
                if (m_nClearTimer <= 0)
                {
                    for (int i = 0; i < 32; i++)
                    {
                        if (m_Planes[i].m_State != PlaneState.STATE_INVALID)
                        {
                            // A power-up clear spares cargo-money planes; every other non-invalid
                            // plane is removed, including those with no type.
                            if (m_nClearTimerReason != ClearScreenReason.CLEARSCREEN_POWERUP || m_Planes[i].m_pType == null || m_Planes[i].m_pType.cast != PlaneCast.CAST_CARGO_MONEY)
                            {
                                // add a warp effect
                                if (m_Planes[i].m_State != PlaneState.STATE_COLLIDING)
                                {
                                    // Colliding planes vanish without a warp. Landing planes get a
                                    // plain warp, and the rest get one tinted with their type's
                                    // colour.
                                    if (m_Planes[i].bPlaneOnTarget)
                                    {
                                        m_Particles.addParticle(ParticleType.PTCL_WARP, m_Planes[i].m_vPos, "");
                                    }
                                    else
                                    {
                                        m_Particles.addParticle(ParticleType.PTCL_WARP, m_Planes[i].m_vPos, "", m_Planes[i].m_pType.colour);
                                    }
                                }

                                m_Planes[i].m_State = PlaneState.STATE_INVALID;
                            }
                        }
                    }
                    // After a clear, the runway memory and the score multiplier start over.
                    m_nClearTimerReason = ClearScreenReason.CLEARSCREEN_NONE;
                    // reset stuff
                    GlobalMembers.g_GameState.nLastRunwayUsed = -1;
                    GlobalMembers.g_GameState.nMultiplier = 0; // clear up multiplier when screen cleared
                }
            }
            else
            {
                // execute auto land system
                if (m_bAutoLand)
                {
                    for (int i = 0; i < 32; i++)
                    {
                        if (m_Planes[i].m_State == PlaneState.STATE_FLYING)
                        {
                            // Auto-land removes planes that cannot land themselves: those with no
                            // type, no runway, or that can't be touched. The rest have collision
                            // turned off and, unless already landing or attached to a parent, get
                            // a newly generated path.
                            if (m_Planes[i].m_pType == null || m_Planes[i].m_pType.pRunway == null || m_Planes[i].m_pType.bCanBeTouched == false)
                            {
                                m_Planes[i].m_State = PlaneState.STATE_INVALID;
                            }
                            else
                            {
                                m_Planes[i].bCollide = false;
                                if (!m_Planes[i].bPlaneOnTarget && !m_Planes[i].m_rParent.isValid())
                                {
                                    m_Planes[i].clearPath();
                                    m_Planes[i].generatePath();
                                }
                            }
                        }
                    }
                    // m_nActivePlanes still holds the count from the previous pass here, so
                    // auto-land ends the frame after no counted planes remain.
                    if (m_nActivePlanes == 0)
                        m_bAutoLand = false;
                }
                // Collisions are checked on positions from the previous update, before any plane
                // moves this frame.
                updateCollisions(nDT);
                if (m_nPauseTime > 0)
                {
                    m_nPauseTime -= nDT;
                }

                updateState(nDT);
                // If updateState deactivates the scene, planes are neither moved nor recounted.
                if (!m_bActive)
                {
                    return;
                }

                int nActivePlanes = 0;
                for (int i = 0; i < 32; i++)
                {
                    if (m_Planes[i].m_State != PlaneState.STATE_INVALID)
                    {
                        m_Planes[i].update(nDT);
                        if (m_bAutoLand)
                        {
                            // Auto-land calls update three times per frame, so planes move at
                            // triple speed.
                            m_Planes[i].update(nDT);
                            m_Planes[i].update(nDT);
                        }

                        // count planes
                        if (m_Planes[i].m_State == PlaneState.STATE_FLYING && m_Planes[i].m_pType != null &&
                            m_Planes[i].m_pType.bCountMe && !m_Planes[i].m_rParent.isValid())
                        {
                            // Only flying root planes whose type has bCountMe are counted; child
                            // planes never are.
                            nActivePlanes++;
                        }
                    }
                }
                m_nActivePlanes = nActivePlanes;

                // full screen achievement
                if (GlobalMembers.g_GameState.nState != GameStateEnum.GAME_STATE_BONUS)
                {
                    // The achievement needs 20 or more counted planes at once, and never counts
                    // during a bonus stage.
                    if (m_nActivePlanes >= 20)
                    {
                        awardAchievement("Full_Screen_Ahead");
                    }
                }
            }
        }

        /// <summary>
        /// Resets per-frame warnings and speed limits, then tests each unordered pair of plane
        /// slots. A bounding-circle check comes first, then a spline or circle test, and a hit is
        /// handled as a crash; pairs that don't hit can get a near-miss warning and speed limits.
        /// Finally, warnings spread along parent/child chains.
        /// </summary>
        protected void updateCollisions(int nDT)
        {
            // reset stuff
            for (int i = 0; i < 32; i++)
            {
                if (m_Planes[i].m_State != PlaneState.STATE_COLLIDING)
                {
                    // The previous flag goes to bLastWarning so a newly started warning can be
                    // told apart. fSpeedLimit is reset to 10000, which the pair checks below only
                    // ever lower.
                    m_Planes[i].bLastWarning = m_Planes[i].bWarning;
                    m_Planes[i].bWarning = false;
                    m_Planes[i].fSpeedLimit = 10000;
                }
            }

            // run through all plane2 vs plane2 collisions
            for (int i = 0; i < 32 - 1; i++)
            {
                if (m_Planes[i].checkPlane())
                {
                    for (int j = i + 1; j < 32; j++)
                    {
                        // Both planes must agree that they can crash into each other.
                        if (m_Planes[j].checkPlane()
                            && m_Planes[i].canCrash(m_Planes[j])
                            && m_Planes[j].canCrash(m_Planes[i]))
                        {
                            Vec2D vDist = m_Planes[i].m_vPos - m_Planes[j].m_vPos;
                            float fPSqrDist = vDist.magSqr();

                            bool bIntersect = false;

							// are we inside the plane's boundary?
                            float fBCRadius = m_Planes[i].fSize * m_Planes[i].fScale + m_Planes[j].fSize * m_Planes[j].fScale;
                            if (fPSqrDist < fBCRadius * fBCRadius)
                            {
                                Plane p0 = m_Planes[i];
                                Plane p1 = m_Planes[j];

                                int nDataPoints1 = p0.m_pType.m_vSpline.Count;
                                int nDataPoints2 = p1.m_pType.m_vSpline.Count;

                                // A type with at least 2 spline points is tested by its outline,
                                // and one with fewer by a circle. The spline/circle helper takes
                                // the spline plane first, hence the swapped arguments below; two
                                // circles already inside the radius count as a hit.
                                if (nDataPoints1 >= 2 && nDataPoints2 >= 2)
                                {
                                    bIntersect = GlobalMembers.collideSplineSpline(p0, p1);
                                }
                                else if (nDataPoints1 >= 2 && nDataPoints2 < 2)
                                {
                                    bIntersect = GlobalMembers.collideSplineCircle(p0, p1);
                                }
                                else if (nDataPoints1 < 2 && nDataPoints2 >= 2)
                                {
                                    bIntersect = GlobalMembers.collideSplineCircle(p1, p0);
                                }
                                else
                                {
                                    bIntersect = true;
                                }
                            }

                            if (bIntersect)
                            {
                                // Nothing happens here unless both planes report a crash.
                                bool bPlane1Crashed = m_Planes[i].didCrash(m_Planes[j]);
                                bool bPlane2Crashed = m_Planes[j].didCrash(m_Planes[i]);
                                if (bPlane1Crashed)
                                {
                                    if (bPlane2Crashed)
                                    {
                                        int nCrashCount = 0; // no bombs crash
                                        Vec2D pCrashPos = new Vec2D(0f);

                                        // A bomb whose m_nCastState is 0 is neither marked
                                        // colliding nor counted. The crash effect goes at the mean
                                        // position of the counted planes: planes at (100,0) and
                                        // (120,0) give (110,0), and if one of them is such a bomb,
                                        // only the other's position is used.
                                        if (m_Planes[i].m_pType.cast != PlaneCast.CAST_PLANE_BOMB ||
                                            m_Planes[i].m_nCastState != 0)
                                        {
                                            m_Planes[i].m_State = PlaneState.STATE_COLLIDING;
                                            GlobalMembers.g_pProfile.crashPlane(m_Planes[i].m_pType.cast);
                                            pCrashPos += m_Planes[i].m_vPos;
                                            nCrashCount++;
                                        }
                                        if (m_Planes[j].m_pType.cast != PlaneCast.CAST_PLANE_BOMB ||
                                            m_Planes[j].m_nCastState != 0)
                                        {
                                            m_Planes[j].m_State = PlaneState.STATE_COLLIDING;
                                            GlobalMembers.g_pProfile.crashPlane(m_Planes[j].m_pType.cast);
                                            pCrashPos += m_Planes[j].m_vPos;
                                            nCrashCount++;
                                        }
                                        // bonus can lose multiplier but not end game
                                        if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_BONUS)
                                        {
                                            // In a bonus stage a crash costs one multiplier step,
                                            // floored at 0, instead of a life; the planes still
                                            // become colliding.
                                            m_Particles.addParticle(ParticleType.PTCL_EXP, m_Planes[i].m_vPos, "");
                                            m_Particles.addParticle(ParticleType.PTCL_EXP, m_Planes[j].m_vPos, "");
                                            GlobalMembers.g_GameState.nMultiplier = Math.Max(0, GlobalMembers.g_GameState.nMultiplier - 1);
                                        }
                                        else if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_BLITZ)
                                        {
                                            // Blitz has no lives, so a crash clears the screen
                                            // after 5000 instead.
                                            clearAllPlanes(5000, ClearScreenReason.CLEARSCREEN_CRASH);
                                            if (nCrashCount > 0)
                                            {
                                                m_Particles.addParticle(ParticleType.PTCL_CRASH, pCrashPos * (1.0f / nCrashCount), "");
                                            }
                                        }
                                        else
                                        {
                                            loseLife(true);
                                            if (nCrashCount > 0)
                                            {
                                                m_Particles.addParticle(ParticleType.PTCL_CRASH, pCrashPos * (1.0f / nCrashCount), "");
                                            }
                                        }

                                        GlobalMembers.mgrSound.play((int)SoundConstant.SND_CRASH, false);
                                        m_Planes[i].bWarning = true;
                                        m_Planes[j].bWarning = true;
                                    }
                                }
                            }
                            else if (m_Planes[i].warnCrash(m_Planes[j]) && m_Planes[j].warnCrash(m_Planes[i]))
                            {
                                // collision warning
                                bool bWarning = false;
                                // Predictive slow-down runs when either type can slow down and the
                                // SELECTSIMON bot is not in use; otherwise only a fixed 20 px
                                // proximity check runs.
                                bool bSlowDown = m_Planes[j].m_pType.bCanSlowDown || m_Planes[i].m_pType.bCanSlowDown;

                                if (bSlowDown && !GlobalMembers.g_GameState.usingBot((int)Bots.BOT_SELECTSIMON))
                                {
                                    if (fPSqrDist < DefineConstants.SQR(100))
                                    {
                                        // Time to impact is taken as 3 times the gap between the
                                        // bounding circles less a 3 px margin, floored at 0. For
                                        // example, 50 px apart with radius 22 gives 3 * (50 - 22 -
                                        // 3) = 75.
                                        float fImpactTime = 3 * (float)Math.Max(0, Math.Sqrt((float)fPSqrDist) - fBCRadius - 3);

                                        Plane[] vImpacters = { m_Planes[i], m_Planes[j] };
                                        Vec2D[] vImpactDir = new Vec2D[2];
                                        // vImpactDir[n] points from plane n toward the other.
                                        // vImpactAngle[n] is the cosine between plane n's heading
                                        // and that direction: 1 when flying straight at the other,
                                        // negative when flying away.
                                        vImpactDir[0] = (vImpacters[1].m_vPos - vImpacters[0].m_vPos);
                                        vImpactDir[0].normalise(1);
                                        vImpactDir[1] = vImpactDir[0] * -1;
                                        float[] vImpactAngle = new float[2];
                                        vImpactAngle[0] = new Vec2D((float)Math.Cos(vImpacters[0].angle), (float)Math.Sin(vImpacters[0].angle)).dot(vImpactDir[0]);
                                        vImpactAngle[1] = new Vec2D((float)Math.Cos(vImpacters[1].angle), (float)Math.Sin(vImpacters[1].angle)).dot(vImpactDir[1]);

                                        for (var n = 0; n < 2; n++)
                                        {
                                            int nO = (n + 1) % 2;
                                            float fAngle = vImpactAngle[n];
                                            // When the plane is partway along its path, a segment
                                            // about 3 points ahead is also checked, and the larger
                                            // cosine is kept, so an upcoming turn toward the other
                                            // plane counts. nP is capped at nPathPoints - 2, so nP
                                            // + 1 stays inside the path.
                                            if (vImpacters[n].nChasingPathPoint > 0 && vImpacters[n].nChasingPathPoint <= vImpacters[n].path.nPathPoints - 2)
                                            {
                                                int nP = Math.Min(vImpacters[n].path.nPathPoints - 2, vImpacters[n].nChasingPathPoint + 3);
                                                Vec2D vDir = (vImpacters[n].path.pathPoints[nP + 1].vPos - vImpacters[n].path.pathPoints[nP].vPos);
                                                vDir.normalise(1);
                                                fAngle = Math.Max(fAngle, vDir.dot(vImpactDir[n]));
                                            }
                                            // Only a plane heading toward the other gets a limit.
                                            if (fAngle > 0)
                                            {
                                                // The speed ratio is damped: a ratio of 2 becomes
                                                // 1.8. The limit is the impact time plus the larger
                                                // of half this plane's speed and the other's retreat
                                                // speed times that ratio, divided by the cosine. For
                                                // example, an impact time of 75, own speed 40 and
                                                // the other approaching gives 75 + 20 = 95, and at a
                                                // cosine of 0.5 the limit is 190.
                                                float fSRatio = vImpacters[n].fSpeed / vImpacters[nO].fSpeed;
                                                fSRatio = 1 + (fSRatio - 1) * 0.8f;
                                                float fSpeed2 = fImpactTime + Math.Max(0.5f * vImpacters[n].fSpeed, -vImpactAngle[nO] * vImpacters[nO].fLastSpeed * fSRatio);
                                                fSpeed2 /= fAngle;
                                                // Each plane keeps the lowest limit found over all
                                                // pairs this frame.
                                                if (vImpacters[n].fSpeedLimit > fSpeed2) vImpacters[n].fSpeedLimit = fSpeed2;
                                                // A positive sum of both speeds projected on the
                                                // line between the planes means the gap is
                                                // shrinking, and then a warning fires within 10 px
                                                // of the bounding radius.
                                                if (vImpacters[n].fLastSpeed * vImpactAngle[n] + vImpacters[nO].fLastSpeed * vImpactAngle[nO] > 0)
                                                {
                                                    float fExtDiff = 10;
                                                    if (fPSqrDist < DefineConstants.SQR(fBCRadius + fExtDiff)) bWarning = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    bWarning = fPSqrDist < DefineConstants.SQR(20);
                                }
                                if (bWarning)
                                {
                                    m_Planes[i].bWarning = true;
                                    m_Planes[j].bWarning = true;

                                    // A marker only appears if neither plane was warned in the
                                    // last 2000 of scene time and at least one of them was not
                                    // already warning last frame.
                                    if (m_nSceneTime - m_Planes[i].nWarningTime > 2000 && m_nSceneTime - m_Planes[j].nWarningTime > 2000)
                                    {
                                        if (!m_Planes[i].bLastWarning || !m_Planes[j].bLastWarning)
                                        {
                                            if (m_Planes[i].m_pType.bCanSpawnWarnings && m_Planes[j].m_pType.bCanSpawnWarnings)
                                            {
                                                Vec2D vPos = (m_Planes[i].m_vPos + m_Planes[j].m_vPos) * 0.5f;
                                                int nNewWarning = -1;
                                                // There is no break, so the highest free slot (nTime
                                                // < 0) among the 10 wins. With none free, there is
                                                // no marker or sound and nWarningTime is not
                                                // updated.
                                                for (int k = 0; k < 10; k++)
                                                {
                                                    if (m_pWarnings[k].nTime < 0)
                                                    {
                                                        nNewWarning = k;
                                                    }
                                                }
                                                if (nNewWarning >= 0)
                                                {
                                                    m_pWarnings[nNewWarning].nTime = 0;
                                                    m_pWarnings[nNewWarning].nFadeTime = 0;
                                                    m_pWarnings[nNewWarning].pPlane1 = m_Planes[i];
                                                    m_pWarnings[nNewWarning].pPlane2 = m_Planes[j];
                                                    m_pWarnings[nNewWarning].vPos = vPos;
                                                    m_pWarnings[nNewWarning].fSize = 40;
                                                    m_Planes[i].nWarningTime = m_nSceneTime;
                                                    m_Planes[j].nWarningTime = m_nSceneTime;
                                                    GlobalMembers.mgrSound.play((int)SoundConstant.SND_PROXIMITY, false);
                                                }
                                            }
                                        }
                                    }
                                }
                            } // end of if warning
                        } // end of planes to be checked
                    }
                }
            }

            // update warning children
            for (int i = 0; i < 32; i++)
            {
                if (m_Planes[i].bWarning)
                {
                    // A warning spreads up through every ancestor via m_rParent.
                    Plane pRef = m_Planes[i].m_rParent.getPtr();
                    while (pRef != null)
                    {
                        pRef.bWarning = true;
                        pRef = pRef.m_rParent.getPtr();
                    }
                    // It then spreads downward, following only the first plane found whose parent
                    // is the current one at each level, until none is found.
                    Plane pRoot = m_Planes[i];
                    while (pRoot != null)
                    {
                        pRef = pRoot;
                        pRoot = null;
                        for (int j = 0; j < 32; j++)
                        {
                            if (m_Planes[j].m_rParent == pRef)
                            {
                                m_Planes[j].bWarning = true;
                                pRoot = m_Planes[j];
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the invincibility bot is in use and its applyValueI returns nonzero, no life is
        /// lost; counted planes just stop colliding. Otherwise a life is taken (not in blitz or
        /// with infinite lives), the crash message scrolls, the death timers start, and a screen
        /// clear can be requested.
        /// </summary>
        public void loseLife(bool bClear = false)
        {
            int nLifeBonus = 0;
            if (GlobalMembers.g_GameState.usingBot((int)Bots.BOT_INVINCIBLE) && GlobalMembers.g_pBots[(int)Bots.BOT_INVINCIBLE].applyValueI(ref nLifeBonus) != 0)
            {
                for (int i = 0; i < 32; i++)
                {
                    if (m_Planes[i].m_State != PlaneState.STATE_INVALID && m_Planes[i].m_pType.bCountMe)
                    {
                        m_Planes[i].bCollide = false;
                    }
                }
            }
            else
            {
                if (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_BLITZ && GlobalMembers.isInfinityLife == false)
                {
                    GlobalMembers.g_GameState.nLives--;
                    GlobalMembers.g_GameState.nLivesLost++;
                }
                GlobalMembers.g_tmpStr = string.Format("{0}|death", new object[] { GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].pDebugName });
                scrollMessage(GlobalMembers.mgrStrings.getString(DefineConstants.TEXT_GAME_MSG_CRASH), true);
                m_nDeathTimer = 5000;
                m_nDeathEaseInTime = 30000;

                if (bClear)
                {
                    clearAllPlanes(5000, ClearScreenReason.CLEARSCREEN_CRASH);
                }
            }
        }

        /// <summary>
        /// This only arms the countdown; updatePlanes removes the planes when it expires. Calling
        /// it again while it runs restarts the timer and replaces the reason.
        /// </summary>
        public void clearAllPlanes(int timer, ClearScreenReason reason)
        {
            m_nClearTimer = timer;
            m_nClearTimerReason = reason;
        }

        /// <summary>
        /// Does nothing while any turret point still has time left or a pending shot. Otherwise it
        /// spawns one random plane from the spawn phase and attaches a second spawned plane to it
        /// as a child.
        /// </summary>
        public void updateLimitedSpawn(int nDT)
        {
            // wait for turret points to clear
            for (int i = 0; i < m_nTurretPoints; i++)
            {
                if (m_pTurretPoints[i].nTime > 0 || m_pTurretPoints[i].bShoot)
                {
                    return;
                }
            }

            // The loop turns the CALLSIGN_SPAWN uid into a list index. If no phase matches, the
            // uid value itself is passed on as the index.
            int phaseIndex = DefineConstants.CALLSIGN_SPAWN;
            for (var i = 0; i < m_vPhases.Count; ++i)
            {
                if (m_vPhases[i].uid == phaseIndex)
                {
                    phaseIndex = i;
                    break;
                }
            }
            SpawnInfo[] pInfos = null;
            int nPhaseSpawns = 0;
            SpawnInfo pInfo = getRandomSpawn(phaseIndex, ref pInfos, ref nPhaseSpawns);
            if (pInfo != null)
            {
                Plane pPlane = spawn(pInfo);
                if (pPlane != null)
                {
                    m_nSpawnTime = 3000;
                    // The second plane sits on the first and is parented to it, so it is left out
                    // of touch picking and the active count and shares its warnings.
                    Plane pTarg = spawn(72, 1, false);
                    if (pTarg != null)
                    {
                        pTarg.m_vPos = pPlane.m_vPos;
                        pTarg.m_rParent = (PlaneRef)pPlane;
                    }
                }
            }
        }


    }
}
