/*
 * Models one moving object on the playfield and every cast-specific behaviour it can have. `init`
 * resets a pooled slot, `Spawn` configures it from a `PlaneType`, and `update` then runs each
 * tick: it applies the cast's behaviour and moves the plane along its drawn path, after its
 * parent, or on a free heading that bounces off the screen edges. Pairs of planes are settled
 * through `canCrash`, `warnCrash` and `didCrash`, player input through `interactPlane` and
 * `touchPlane`, and `LandPlane` awards score or coins when a path reaches its runway. Followers
 * chain to one another through `PlaneRef` links (`m_rParent`, `m_rSpawner`, `m_rCastRef`,
 * `m_rTarget`). Rendering, the edge entry marker and `transferData` read the same fields. Static
 * sprites and image handles shared by all planes are loaded by `setupSprites` and released by
 * `clearSprites`, and nearly every method calls through the static `s_pGame`, which must be
 * assigned before planes update or render.
 */
using System;

namespace FCArcade
{
    public class Plane
    {
        /// <summary>
        /// Highlight countdown, reduced by `nDT` in `update`. Above 400 it drives the pulsing path
        /// width and the additive sprite glow; from 400 down to 0 `renderPath` fades the
        /// highlighted path out.
        /// </summary>
        public int nPathHighlight;
        /// <summary>
        /// Accumulates `nDT` while the path has more than one point. While it is still 0, the next
        /// `update` snaps `renderAngle` straight to `angle`, so a freshly drawn path turns the
        /// sprite at once instead of easing.
        /// </summary>
        public int nPathTime;
        /// <summary>
        /// Type assigned by `Spawn`. `init` and the constructor leave it null, and `update` turns a
        /// plane with no type invalid.
        /// </summary>
        public PlaneType m_pType;
        /// <summary>
        /// Slot index given to `init`. `Spawn` copies it into `nGroup`, so each freshly spawned
        /// plane starts in a collision group of its own.
        /// </summary>
        public int m_nIndex;
        public int m_nUID;
        /// <summary>
        /// Lifecycle state. `STATE_INVALID` marks a free slot that `update` and `render` skip; most
        /// removals in this class are done by setting it.
        /// </summary>
        public PlaneState m_State;
        /// <summary>
        /// Per-cast state value. The carrier keeps its remaining cargo count here, the asteroid its
        /// touch count, the bomb its post-blast frame counter and the splitter its split phase; the
        /// war casts cast it to their own state enums.
        /// </summary>
        public int m_nCastState;
        /// <summary>
        /// Per-cast timer or tag. Shooters and droppers accumulate their fire timer here, money
        /// cargo its lifetime, adrift persons their runway tag 1 to 3, missile cargo the runway tag
        /// it delivers to, and war casts their phase countdowns.
        /// </summary>
        public int m_nCastValue;
        /// <summary>
        /// Second per-cast value: the carrier's cargo type index, money cargo's coin value, the
        /// number of shots fired by shooters and droppers, and the satellite's size level from 0 to
        /// 3.
        /// </summary>
        public int m_nCastValue2;
        /// <summary>
        /// Float per-cast value: the bomb's blast-ring radius (-1 when hidden), the carrier's drawn
        /// hull angle, and the satellite's remaining charge distance.
        /// </summary>
        public float m_fCastValue;
        /// <summary>
        /// Planes with equal `nGroup` never crash or warn against each other. `init` sets it to -1,
        /// and a parasite adopts its host's group when it attaches.
        /// </summary>
        public int nGroup;
        /// <summary>
        /// False makes the plane skip collision entirely through `checkPlane`, and `render` draws
        /// it at half alpha.
        /// </summary>
        public bool bCollide;
        public float fSize;
        public float fScale;
        public int nScore;
        /// <summary>
        /// Heading in radians that steers movement. `renderAngle` eases toward it each update and
        /// is used for drawing, which adds 180 degrees because sprites face the other way.
        /// </summary>
        public float angle;
        public float renderAngle;
        /// <summary>
        /// Index of the path point being steered toward. It is -1 after `init`, and once it reaches
        /// `path.nPathPoints` the path counts as consumed.
        /// </summary>
        public int nChasingPathPoint;
        /// <summary>
        /// `xDir` and `yDir` hold the last movement step (per-second velocity right after `Spawn`),
        /// saved and restored by `transferData`.
        /// </summary>
        public float xDir;
        public float yDir;
        /// <summary>
        /// Value of `m_nTime` when `LandPlane` switched the plane into `STATE_LANDING`.
        /// </summary>
        public int nLastStateTime;
        public int nFrame;
        public float fSpeed;
        /// <summary>
        /// Speed actually used in the last movement step. Snake segments and cargo followers read
        /// their parent's value to keep pace.
        /// </summary>
        public float fLastSpeed;
        /// <summary>
        /// `fMaxSpeed` ramps up over time for types with `bCanSlowDown` and caps the step speed; it
        /// is itself capped by `fSpeedLimit`, which `Spawn` sets to 10000.
        /// </summary>
        public float fMaxSpeed;
        public float fSpeedLimit;
        /// <summary>
        /// Multiplier applied to the step speed while `bPlaneOnTarget` is set.
        /// </summary>
        public float m_nBoostMultiplier;
        public int planeHighlightCount;
        /// <summary>
        /// Set when the path leads onto a runway. Planes on target draw the plain sprite instead of
        /// the glow, and running off the end of the path while on target lands and removes them.
        /// </summary>
        public bool bPlaneOnTarget;
        /// <summary>
        /// Path index past which `update` calls `LandPlane`. `init` and `clearPath` set it to
        /// 1000000 so it is never passed.
        /// </summary>
        public int nLandingPathPoint;
        /// <summary>
        /// Flags and timing for the collision warning that `renderWarning` blinks.
        /// </summary>
        public bool bWarning;
        public bool bLastWarning;
        public int nWarningTime;
        public int nLastWarningRingTime;
        /// <summary>
        /// `inx` and `iny` are the screen-edge point where the plane was last seen outside the
        /// screen; `renderOutsideMarker` draws the entry marker there.
        /// </summary>
        public float inx;
        public float iny;
        /// <summary>
        /// `m_nTime` at the last recorded edge crossing. -10000 means none, which makes
        /// `checkPlane` use the 1200 spawn grace instead of the 400 entry grace.
        /// </summary>
        public int m_nEnterTime;
        public float m_fEnterAngle;
        /// <summary>
        /// Elapsed update time in `nDT` units, advanced by `update`. Many spawners force it to 1201
        /// to skip the 1200 collision grace. While colliding it is reset to 0 and counts down.
        /// </summary>
        public int m_nTime;
        /// <summary>
        /// While positive the plane does not move. An attached plane copies its parent's value
        /// instead of counting down on its own.
        /// </summary>
        public int m_nPauseTime;
        /// <summary>
        /// Hits left in war mode. `Spawn` sets 3; `didCrash` and `collideBoss` bounce the plane
        /// while the count stays at 0 or more and crash it below 0.
        /// </summary>
        public int m_nHealth;
        /// <summary>
        /// Rank from 0 to 8, raised by `promoteRank`. `render` shows badge `s_nImgRank[m_nRank -
        /// 1]` when it is above 0.
        /// </summary>
        public int m_nRank;
        public int m_nRankTimer;
        public int m_nHighlightTimer;
        /// <summary>
        /// Path owned by this plane. `init` and `transferData` set `path.pPlane` back to this
        /// plane.
        /// </summary>
        public Path path = new Path();
        /// <summary>
        /// Links a war projectile to the plane that fired it, and a launcher to the missile it is
        /// guiding.
        /// </summary>
        public PlaneRef m_rCastRef = new PlaneRef();
        public Vec2D m_vPos = new Vec2D(0f);
        /// <summary>
        /// Plane this one follows or is attached to (snake segment, cargo, adrift person,
        /// parasite). `update` drops the link when that parent turns invalid.
        /// </summary>
        public PlaneRef m_rParent = new PlaneRef();
        /// <summary>
        /// Plane that spawned this one. While set, `update` holds back this plane's collision grace
        /// until both planes pass `checkPlane`.
        /// </summary>
        public PlaneRef m_rSpawner = new PlaneRef();
        /// <summary>
        /// For an attached parasite, the vector from it to its host, stored in the host's unrotated
        /// frame so it can be turned back with the host each update.
        /// </summary>
        public Vec2D m_vOffset = new Vec2D(0f);
        /// <summary>
        /// `planeSprite` is drawn while on target and `planeSpriteGlow` otherwise; both get their
        /// image from the type in `Spawn` and on load.
        /// </summary>
        public Sprite planeSprite = new Sprite();
        public Sprite planeSpriteGlow = new Sprite();
        /// <summary>
        /// Target chosen by war weapons through `acquireTarget` or `assignTarget`. `update` clears
        /// it once it is no longer valid.
        /// </summary>
        public PlaneRef m_rTarget = new PlaneRef();
        /// <summary>
        /// Unit direction of the laserer's beam, refreshed while aiming and then held fixed while
        /// shooting.
        /// </summary>
        public Vec2D m_vLaserDir = new Vec2D(0f);

        /// <summary>
        /// A new plane stays unspawned: no type and UID -1 until `init` and `Spawn` run.
        /// </summary>
        public Plane()
        {
            m_pType = null;
            m_nUID = -1;
            m_nRank = 0;
        }
        ~Plane() {}

        public void updateWarningRings(int nDT)
        {
        }
        public void renderWarningRings()
        {
        }
        public void launchWarningRings()
        {
        }

        /// <summary>
        /// Resets a pooled slot for reuse. Callers must follow with `Spawn`, which needs `m_nIndex`
        /// from here and supplies the type that `init` clears.
        /// </summary>
        public void init(int nIndex, int nUID)
        {
            m_nIndex = nIndex;
            m_nUID = nUID;
            // A zero time together with the -10000 enter-time sentinel set below makes
            // `checkPlane` refuse collisions until `m_nTime` reaches 1200.
            m_nTime = m_nPauseTime = 0;
            m_vPos = new Vec2D(-999.9f);
            angle = renderAngle = 180f;
            xDir = yDir = 0f;
            m_State = PlaneState.STATE_INVALID;
            path.nPathPoints = 0;
            path.bPathSnapped = false;
            // -1 marks that no path point is being chased; path builders raise it to 0.
            nChasingPathPoint = -1;
            nLastStateTime = 0;
            path.planeAngle = 0f;
            // The path keeps a back-reference to its owner, which has to be restored whenever the
            // slot is reused.
            path.pPlane = this;
            nFrame = 0;
            planeHighlightCount = 0;
            bPlaneOnTarget = false;
            // Sentinel far beyond any path length, so `update` never triggers a landing until a
            // real landing index is stored.
            nLandingPathPoint = 1000000;
            nPathHighlight = 0;
            m_nHighlightTimer = 0;
            bWarning = false;
            bLastWarning = false;
            // Same -10000 sentinel as `m_nEnterTime`, marking that no warning time has been
            // recorded.
            nWarningTime = -10000;
            nLastWarningRingTime = 0;
            inx = 0f;
            iny = 0f;
            m_fEnterAngle = 0f;
            m_nEnterTime = -10000;
            m_pType = null;
            // Clearing both links keeps a recycled slot from following or deferring to planes from
            // its previous life.
            m_rParent.setNull();
            m_rSpawner.setNull();
            nGroup = -1;
        }

        /// <summary>
        /// Copies the type's speed, size, collision and score settings and sets the sprites. It
        /// then runs the cast-specific setup, which reads whatever `m_vPos` and `angle` hold at the
        /// time of the call. `m_nIndex` must already be set by `init`.
        /// </summary>
        public void Spawn(PlaneType pType)
        {
            m_pType = pType;
            nGroup = m_nIndex;
            fSpeed = m_pType.nSpeed;
            fLastSpeed = m_pType.nSpeed;
            m_nBoostMultiplier = m_pType.nBoostMultiplier;
            fSize = m_pType.nSize;
            bCollide = m_pType.bCanCollide;
            nScore = m_pType.nScore;
            // In stardust mode a plane starts with no score of its own; the stardust branch of
            // `didCrash` builds its score on contact instead.
            if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_STARDUST)
            {
                nScore = 0;
            }
            fSpeedLimit = 10000f;
            // The slow-down ramp in `update` starts from the plane's own speed.
            fMaxSpeed = fSpeed;
            nPathTime = 0;
            fScale = 1f;
            path.planeAngle = angle;
            renderAngle = angle;
            // Initial velocity is the heading's unit vector scaled by `fSpeed`; `update`
            // overwrites it with per-step values later.
            xDir = (float)Math.Cos(angle) * fSpeed;
            yDir = (float)Math.Sin(angle) * fSpeed;
            planeSprite.setImage(m_pType.m_nTexture, m_pType.m_nFrameSize);
            planeSpriteGlow.setImage(m_pType.m_nTextureGlow, m_pType.m_nFrameSize);
            // Only types with a positive frame size are animated; the rest keep a single frame.
            if (m_pType.m_nFrameSize > 0f)
            {
                planeSprite.setAnim(0, planeSprite.m_nFrames - 1, SpriteMode.SPRITE_MODE_ANIM_LOOP, 100, 1);
                planeSpriteGlow.setAnim(0, planeSpriteGlow.m_nFrames - 1, SpriteMode.SPRITE_MODE_ANIM_LOOP, 100, 1);
            }
            m_nCastState = 0;
            m_nCastValue = 0;
            m_fCastValue = 0f;
            m_rCastRef.setNull();
            m_nCastValue2 = 0;
            // Every spawn starts with 3 war-mode hit points, whatever the type.
            m_nHealth = 3;
            m_nRank = 0;
            m_nRankTimer = 0;
            m_rTarget.setNull();
            if (m_pType.uid == 5 && GlobalMembers.g_GameState.usingBot(12))
            {
                GlobalMembers.g_pBots[12].applyValueF(ref m_nBoostMultiplier);
            }

            switch (m_pType.cast)
            {
                case PlaneCast.CAST_PLANE_BOMB:
                    // A bomb gets a two-point path from its spawn position to a point past the
                    // centre (240,160), pushed 96 and 64 units toward the far side. For example, a
                    // spawn at (0,100) aims at (336,224).
                    path.nPathPoints = 2;
                    path.pathPoints[0].vPos = m_vPos;
                    path.pathPoints[1].vPos.set(240f, 160f);
                    if (m_vPos[0] < 240f)
                    {
                        path.pathPoints[1].vPos[0] += 96f;
                    }
                    else
                    {
                        path.pathPoints[1].vPos[0] -= 96f;
                    }
                    if (m_vPos[1] < 160f)
                    {
                        path.pathPoints[1].vPos[1] += 64f;
                    }
                    else
                    {
                        path.pathPoints[1].vPos[1] -= 64f;
                    }
                    // The two points are resampled and smoothed into a full path before the bomb
                    // starts chasing point 0.
                    path.resample(true, true);
                    path.smooth(true, true);
                    nChasingPathPoint = 0;
                    break;
                case PlaneCast.CAST_PLANE_DRONE:
                    nChasingPathPoint = 0;
                    break;
                case PlaneCast.CAST_PLANE_BONUS:
                    // A bonus plane that still carries a parent link when it is spawned is
                    // cancelled at once.
                    if (m_rParent.isSet())
                    {
                        m_State = PlaneState.STATE_INVALID;
                        m_rParent.setNull();
                    }
                    break;
                case PlaneCast.CAST_CARRIER:
                    {
                        // A carrier starts with 10 cargo pieces, which `touchPlane` releases one
                        // at a time and `render` draws along the hull.
                        m_nCastState = 10;
                        // `>>` binds tighter than `&`, so this takes bits 4 and 5 of the random
                        // number, giving 0 to 3. Rolls 0 and 1 give cargo type 1 and 2; rolls 2
                        // and 3 both give type 3, so type 3 is twice as likely.
                        int nCargoRoll = GlobalMembers.g_Random.Next(65536) >> 4 & 3;
                        switch (nCargoRoll)
                        {
                            case 0:
                                m_nCastValue2 = 1;
                                break;
                            case 1:
                                m_nCastValue2 = 2;
                                break;
                            default:
                                m_nCastValue2 = 3;
                                break;
                        }
                        // The carrier starts one `fSize` behind its given position along its
                        // heading.
                        Vec2D vForward = new Vec2D((float)Math.Cos(angle), (float)Math.Sin(angle));
                        vForward.normalise(1f);
                        m_vPos -= vForward * fSize;
                        Vec2D vDock = new Vec2D(320f, 80f);
                        Vec2D vToDock = vDock - m_vPos;
                        // Both the heading and the drawn hull angle start pointing at the dock
                        // point (320,80), which `update` steers toward while cargo remains.
                        m_fCastValue = angle = MathHelpers.radians(vToDock.get2DAngle());
                        break;
                    }
                case PlaneCast.CAST_ADRIFT_PERSON:
                    // Type uid 61, 62 or 63 gives the runway tag 1, 2 or 3 that this person must
                    // touch to be picked up; it also selects the person's entry-marker image.
                    switch (pType.uid)
                    {
                        case 61:
                            m_nCastValue = 1;
                            break;
                        case 62:
                            m_nCastValue = 2;
                            break;
                        case 63:
                            m_nCastValue = 3;
                            break;
                    }
                    // An enter time of 1 makes `checkPlane` use the 400 entry grace, and a time of
                    // 10000 is already far past it, so the person collides at once.
                    m_nEnterTime = 1;
                    m_nTime = 10000;
                    break;
                case PlaneCast.CAST_MISSILE_PLAYER:
                    planeSprite.setAnim(0, planeSprite.m_nFrames - 1, SpriteMode.SPRITE_MODE_ANIM_LOOP, 10, 1);
                    break;
                case PlaneCast.CAST_MISSILE_BOSS:
                case PlaneCast.CAST_PLANE_ASTEROID:
                case PlaneCast.CAST_PLANE_STARDUST:
                    planeSprite.setAnim(0, planeSprite.m_nFrames - 1, SpriteMode.SPRITE_MODE_ANIM_LOOP, 10, 1);
                    // Starting at 1201 puts the time past the 1200 spawn grace in `checkPlane`, so
                    // these hazards collide immediately.
                    m_nTime = 1201;
                    break;
                case PlaneCast.CAST_CARGO_MONEY:
                    // The coin value is 50 plus 5 times a random 0 to 10, so it lies between 50
                    // and 100 in steps of 5; a remainder of 4 gives 70.
                    m_nCastValue2 = 50 + 5 * (GlobalMembers.g_Random.Next(65536) % 11);
                    m_nCastValue = 0;
                    break;
                case PlaneCast.CAST_CARGO_MISSILES:
                    m_nCastValue = 0;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Tells how player input reaches this plane: a tap (`INTERACT_TOUCH`), a drawn path
        /// (`INTERACT_PATH`) or nothing.
        /// </summary>
        public InteractType interactPlane()
        {
            switch (m_pType.cast)
            {
                case PlaneCast.CAST_PLANE_SPLITTER:
                    // An unsplit splitter reacts to a tap. In phase 1 (just split) it ignores
                    // input until `update` moves it to phase 2, after which it takes paths.
                    if (m_nCastState == 0)
                    {
                        return InteractType.INTERACT_TOUCH;
                    }
                    if (m_nCastState == 1)
                    {
                        return InteractType.INTERACT_NONE;
                    }
                    return InteractType.INTERACT_PATH;
                case PlaneCast.CAST_CARGO_MONEY:
                    // Money cargo can be tapped only while it is not already heading for a runway.
                    if (!bPlaneOnTarget)
                    {
                        return InteractType.INTERACT_TOUCH;
                    }
                    return InteractType.INTERACT_NONE;
                case PlaneCast.CAST_PLANE_ASTEROID:
                    return InteractType.INTERACT_TOUCH;
                case PlaneCast.CAST_CARRIER:
                    return InteractType.INTERACT_TOUCH;
                default:
                    return InteractType.INTERACT_PATH;
            }
        }

        /// <summary>
        /// Handles a tap on the plane. It returns the newly released cargo for a carrier and null
        /// in every other case.
        /// </summary>
        public Plane touchPlane()
        {
            switch (m_pType.cast)
            {
                case PlaneCast.CAST_PLANE_SPLITTER:
                    {
                        // Marking the splitter as split first keeps a second tap from splitting it
                        // again, even if no new plane can be spawned.
                        m_nCastState = 1;
                        fSpeed *= 2f;
                        Plane pSplit = null;
                        if (GlobalMembers.g_GameState.usingBot(16))
                        {
                            pSplit = s_pGame.spawn(33, 1, false);
                        }
                        else
                        {
                            pSplit = s_pGame.spawn(13, 1, false);
                        }
                        if (pSplit != null)
                        {
                            // The two halves part by 90 degrees. With `angle` 0, the new half is
                            // pushed 0.25 `fSize` toward +90 degrees and heads at +45 degrees; the
                            // original is pushed the opposite way and heads at -45 degrees.
                            float fSplitAngle = FCHelpers.normalizeRadianAngle(angle + MathHelpers.radians(90f));
                            angle = FCHelpers.normalizeRadianAngle(angle - MathHelpers.radians(45f));
                            Vec2D vOffset = new Vec2D((float)Math.Cos(fSplitAngle), (float)Math.Sin(fSplitAngle));
                            vOffset *= fSize * 0.25f;
                            pSplit.m_vPos = m_vPos + vOffset;
                            m_vPos -= vOffset;
                            pSplit.angle = fSplitAngle - MathHelpers.radians(45f);
                            pSplit.renderAngle = renderAngle;
                            pSplit.m_nCastState = 1;
                            pSplit.fSpeed *= 2f;
                            pSplit.bCollide = bCollide;
                            // Both halves have their pause cleared. The new half skips the spawn
                            // grace, but its `m_rSpawner` link defers its collisions until both
                            // halves pass `checkPlane`.
                            pSplit.m_nPauseTime = m_nPauseTime = 0;
                            pSplit.m_nTime = 1201;
                            pSplit.m_rSpawner = (PlaneRef)this;
                            GlobalMembers.mgrSound.play(9, false);
                        }
                        break;
                    }
                case PlaneCast.CAST_CARRIER:
                    {
                        // `vStep` points 6 units backward along the hull. The release point is
                        // `m_vPos + (5 - m_nCastState) * vStep`, the same spot where `render`
                        // draws the last, larger cargo. With 10 left it is 30 units ahead of the
                        // centre; with 5 left it is the centre.
                        Vec2D vStep = new Vec2D((float)Math.Cos(renderAngle + MathHelpers.radians(180f)) * 6f, (float)Math.Sin(renderAngle + MathHelpers.radians(180f)) * 6f);
                        Vec2D vSpawnPos = m_vPos;
                        vSpawnPos += vStep * 5f;
                        vSpawnPos -= vStep * (float)m_nCastState;
                        bool bOffScreen = vSpawnPos[0] < 0f || vSpawnPos[0] > 480f || vSpawnPos[1] < 0f || vSpawnPos[1] > 320f;
                        // Cargo is released only while some remains and the release point lies
                        // inside the 480 by 320 area.
                        if (m_nCastState > 0 && !bOffScreen)
                        {
                            Plane pCargo = s_pGame.spawn(m_nCastValue2, 1, false);
                            if (pCargo != null)
                            {
                                m_nCastState--;
                                pCargo.angle = angle;
                                pCargo.renderAngle = renderAngle;
                                pCargo.bCollide = bCollide;
                                pCargo.m_rSpawner = (PlaneRef)this;
                                pCargo.m_vPos = vSpawnPos;
                                GlobalMembers.mgrSound.play(9, false);
                                // Outside infinite mode each released cargo also gets a half-scale
                                // follower, type 71, placed one cargo size behind it and linked to
                                // it as parent.
                                if (GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_INFINITE)
                                {
                                    Plane pTrailer = s_pGame.spawn(71, 1, false);
                                    if (pTrailer != null)
                                    {
                                        pTrailer.m_rParent = (PlaneRef)pCargo;
                                        pTrailer.m_vPos = pCargo.m_vPos;
                                        pTrailer.angle = pCargo.angle;
                                        pTrailer.m_vPos[0] -= (float)Math.Cos(pCargo.angle) * pCargo.fSize;
                                        pTrailer.m_vPos[1] -= (float)Math.Sin(pCargo.angle) * pCargo.fSize;
                                        pTrailer.fScale = 0.5f;
                                        pTrailer.m_nCastValue2 = 10;
                                        pTrailer.m_rSpawner = (PlaneRef)this;
                                    }
                                }
                                // Once the last cargo is gone the carrier stops colliding, and
                                // `update` sends it toward its exit point.
                                if (m_nCastState == 0)
                                {
                                    bCollide = false;
                                }
                                return pCargo;
                            }
                        }
                        break;
                    }
                case PlaneCast.CAST_CARGO_MONEY:
                    // A tapped money cargo is banked at once: `LandPlane` credits the coins, and
                    // the plane is removed right after.
                    fSpeed *= 4f;
                    m_nPauseTime = 0;
                    s_pGame.m_Particles.addParticle(ParticleType.PTCL_WARP, m_vPos, "", m_pType.colour, 0);
                    LandPlane();
                    m_State = PlaneState.STATE_INVALID;
                    break;
                case PlaneCast.CAST_PLANE_ASTEROID:
                    // An asteroid reacts to a tap only once its 1000-unit cooldown in
                    // `m_nCastValue` has run out. Each hit counts up `m_nCastState` and shrinks
                    // size and scale by a quarter; after three hits the scale is 0.421875, and
                    // `update` removes it when the cooldown ends.
                    if (m_nCastValue <= 0)
                    {
                        GlobalMembers.mgrSound.play(21, false);
                        m_nCastState++;
                        m_nCastValue = 1000;
                        fSize *= 0.75f;
                        fScale *= 0.75f;
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "", m_pType.colour, 0);
                    }
                    break;
                case PlaneCast.CAST_CARGO_MISSILES:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Decides whether this plane takes part in collisions now: it must be flying, collidable
        /// and past its grace time.
        /// </summary>
        public bool checkPlane()
        {
            if (m_State != PlaneState.STATE_FLYING)
            {
                return false;
            }
            if (!bCollide)
            {
                return false;
            }
            // With no edge crossing recorded, the plane must have existed for 1200 time units.
            // After a crossing it needs only 400 units since entering; for example, entering at
            // time 3000 makes it collidable from 3400.
            if (m_nEnterTime == -10000)
            {
                if (m_nTime < 1200)
                {
                    return false;
                }
            }
            else if (m_nTime - m_nEnterTime < 400)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Decides whether a contact with the other plane may be treated as a crash. It is checked
        /// before `didCrash`.
        /// </summary>
        public bool canCrash(Plane p2)
        {
            // A plane never crashes with its own child or with planes of the same group. A plane
            // or other plane without a type can always crash.
            if (p2.m_rParent == this)
            {
                return false;
            }
            if (p2.nGroup == nGroup)
            {
                return false;
            }
            if (m_pType == null || p2.m_pType == null)
            {
                return true;
            }
            switch (m_pType.cast)
            {
                case PlaneCast.CAST_PLANE_PARASITE:
                    // A parasite meeting something it cannot attach to crashes with it, except
                    // with plain planes, cargo and player missiles.
                    if (!p2.m_pType.bCanBeAttached)
                    {
                        if (p2.m_pType.cast == PlaneCast.CAST_PLANE_NONE || p2.m_pType.cast == PlaneCast.CAST_CARGO_MONEY || p2.m_pType.cast == PlaneCast.CAST_CARGO_MISSILES || p2.m_pType.cast == PlaneCast.CAST_MISSILE_PLAYER)
                        {
                            return false;
                        }
                        return true;
                    }
                    // For an attached parasite, both sides climb their parasite chains to the
                    // planes that carry them. There is no crash when one carrier is the other's
                    // parent, so chains on the same host do not destroy each other.
                    if (m_rParent.isSet())
                    {
                        Plane pHost = this;
                        Plane pOtherHost = p2;
                        while (pHost.m_pType.cast == PlaneCast.CAST_PLANE_PARASITE && pHost.m_rParent.isValid())
                        {
                            pHost = pHost.m_rParent.getPtr();
                        }
                        while (pOtherHost.m_pType.cast == PlaneCast.CAST_PLANE_PARASITE && pOtherHost.m_rParent.isValid())
                        {
                            pOtherHost = pOtherHost.m_rParent.getPtr();
                        }
                        if (pHost.m_rParent == pOtherHost || pOtherHost.m_rParent == pHost)
                        {
                            return false;
                        }
                    }
                    break;
                case PlaneCast.CAST_CARGO_MONEY:
                    // Money cargo never crashes with a carrier, and a free piece (no parent) never
                    // crashes with anything.
                    if (p2.m_pType.cast == PlaneCast.CAST_CARRIER)
                    {
                        return false;
                    }
                    return m_rParent.isSet();
                case PlaneCast.CAST_CARGO_MISSILES:
                    if (!m_rParent.isValid())
                    {
                        return false;
                    }
                    // Walks up the missile cargo's chain of parents; touching any plane in its own
                    // chain is not a crash.
                    for (PlaneRef rChain = m_rParent; rChain.isSet(); rChain = rChain.getRef().m_rParent)
                    {
                        if (rChain == p2)
                        {
                            return false;
                        }
                    }
                    // This query also re-links: missile cargo that meets a snake segment sharing
                    // its parent attaches itself to that segment.
                    if (p2.m_pType.cast == PlaneCast.CAST_PLANE_SNAKE && p2.m_rParent == m_rParent)
                    {
                        m_rParent = (PlaneRef)p2;
                        return false;
                    }
                    break;
                case PlaneCast.CAST_MISSILE_PLAYER:
                    return false;
                case PlaneCast.CAST_MISSILE_BOSS:
                case PlaneCast.CAST_PLANE_ASTEROID:
                case PlaneCast.CAST_PLANE_STARDUST:
                    // Boss missiles, asteroids and stardust pass through others of the same cast
                    // and through parasites.
                    if (p2.m_pType.cast == m_pType.cast || p2.m_pType.cast == PlaneCast.CAST_PLANE_PARASITE)
                    {
                        return false;
                    }
                    break;
                case PlaneCast.CAST_WAR_BULLET:
                case PlaneCast.CAST_WAR_MISSILE:
                case PlaneCast.CAST_WAR_SHIP_MISSILE:
                    // War projectiles only hit planes that `validTarget` accepts, which are
                    // satellites.
                    if (!validTarget(p2))
                    {
                        return false;
                    }
                    break;
                case PlaneCast.CAST_WAR_MINE:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Decides whether a collision warning should be shown between this plane and the other
        /// plane. It uses the same parent and group exclusions as `canCrash` and also skips planes
        /// this one spawned.
        /// </summary>
        public bool warnCrash(Plane p2)
        {
            if (p2.m_rParent == this)
            {
                return false;
            }
            if (p2.m_rSpawner == this)
            {
                return false;
            }
            if (p2.nGroup == nGroup)
            {
                return false;
            }
            if (m_pType == null)
            {
                return false;
            }
            switch (m_pType.cast)
            {
                case PlaneCast.CAST_ADRIFT_PERSON:
                    // For an attached person, there is no warning with planes sharing its parent
                    // or with any plane whose top-most parent is the same, so a chain of rescued
                    // persons does not warn about itself.
                    if (m_rParent.isSet())
                    {
                        if (p2.m_rParent == m_rParent)
                        {
                            return false;
                        }
                        Plane pRoot = this;
                        while (pRoot.m_rParent.isSet())
                        {
                            pRoot = pRoot.m_rParent.getPtr();
                        }
                        Plane pOtherRoot = p2;
                        while (pOtherRoot.m_rParent.isSet())
                        {
                            pOtherRoot = pOtherRoot.m_rParent.getPtr();
                        }
                        return !ReferenceEquals(pRoot, pOtherRoot);
                    }
                    // A free person is never warned about other persons, nor about a plane whose
                    // runway tag matches its own, since that contact is a pickup.
                    if (m_pType.cast == p2.m_pType.cast)
                    {
                        return false;
                    }
                    return !(m_nCastValue == (int)p2.m_pType.nRunwayTag);
                case PlaneCast.CAST_PLANE_STARDUST:
                    return false;
                case PlaneCast.CAST_PLANE_PARASITE:
                    // An attached parasite always warns. A free one warns only about planes it
                    // cannot attach to.
                    if (m_rParent.isSet() || !p2.m_pType.bCanBeAttached)
                    {
                        return true;
                    }
                    return false;
                case PlaneCast.CAST_WAR_PLANE_SATELLITE:
                    return p2.m_pType.cast != PlaneCast.CAST_WAR_PLANE_SATELLITE;
                case PlaneCast.CAST_WAR_BULLET:
                case PlaneCast.CAST_WAR_MISSILE:
                case PlaneCast.CAST_WAR_SHIP_MISSILE:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Settles a contact between planes that `canCrash` allowed. It returns true to leave an
        /// ordinary crash to the caller; every branch that settles the contact itself (destroying,
        /// bouncing, attaching or scoring) returns false.
        /// </summary>
        public bool didCrash(Plane p2)
        {
            if (p2.m_rParent == this)
            {
                return false;
            }
            // Touching its own spawner restarts the other plane's time at 0, which keeps its
            // collision grace from expiring while the two overlap.
            if (p2.m_rSpawner == this)
            {
                p2.m_nTime = 0;
                return false;
            }
            if (p2.nGroup == nGroup)
            {
                return false;
            }
            if (m_pType == null)
            {
                return true;
            }
            // In war mode, contact with a satellite or boss missile destroys that plane and costs
            // this plane one hit. From 3 health it bounces off at 2, 1 and 0, and the fourth hit
            // (health -1) crashes it and costs a life. Missile cargo is exempt from this rule.
            if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR && m_pType.cast != PlaneCast.CAST_CARGO_MISSILES)
            {
                if (p2.m_pType.cast == PlaneCast.CAST_WAR_PLANE_SATELLITE || p2.m_pType.cast == PlaneCast.CAST_MISSILE_BOSS)
                {
                    if (p2.m_pType.cast == PlaneCast.CAST_WAR_PLANE_SATELLITE || p2.m_pType.cast == PlaneCast.CAST_MISSILE_BOSS)
                    {
                        p2.hitPlane(m_pType.cast);
                    }
                    m_nHealth--;
                    if (m_nHealth >= 0)
                    {
                        bounceOff(p2, 5f);
                        GlobalMembers.mgrSound.playOnce(6, false);
                    }
                    else
                    {
                        m_State = PlaneState.STATE_COLLIDING;
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "");
                        s_pGame.loseLife(false);
                        GlobalMembers.mgrSound.playOnce(13, false);
                        GlobalMembers.g_pProfile.crashPlane(m_pType.cast);
                    }
                    return false;
                }
            }
            switch (m_pType.cast)
            {
                case PlaneCast.CAST_PLANE_BOMB:
                    // Two bombs meeting destroy the other bomb only, without a crash.
                    if (p2.m_pType.cast == PlaneCast.CAST_PLANE_BOMB)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, p2.m_vPos, "");
                        p2.m_State = PlaneState.STATE_INVALID;
                        return false;
                    }
                    // A bomb destroys cargo, boss missiles and satellites it touches. It is
                    // destroyed too only if it has not exploded yet (cast state 0). Any other
                    // plane is a normal crash.
                    if (p2.m_pType.cast != PlaneCast.CAST_CARGO_MONEY && p2.m_pType.cast != PlaneCast.CAST_MISSILE_BOSS && p2.m_pType.cast != PlaneCast.CAST_CARGO_MISSILES && p2.m_pType.cast != PlaneCast.CAST_WAR_PLANE_SATELLITE)
                    {
                        return true;
                    }
                    s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, p2.m_vPos, "");
                    p2.m_State = PlaneState.STATE_INVALID;
                    if (m_nCastState == 0)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "");
                        m_State = PlaneState.STATE_INVALID;
                    }
                    return false;
                case PlaneCast.CAST_CARGO_MONEY:
                    // Money cargo meeting another hazard or cargo destroys both pieces. Against
                    // anything else, only the money is lost.
                    if (p2.m_pType.cast == PlaneCast.CAST_MISSILE_BOSS || p2.m_pType.cast == PlaneCast.CAST_PLANE_ASTEROID || p2.m_pType.cast == PlaneCast.CAST_CARGO_MONEY || p2.m_pType.cast == PlaneCast.CAST_CARGO_MISSILES)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "");
                        m_State = PlaneState.STATE_INVALID;
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, p2.m_vPos, "");
                        p2.m_State = PlaneState.STATE_INVALID;
                        return false;
                    }
                    GlobalMembers.mgrSound.playOnce(13, false);
                    s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "");
                    m_State = PlaneState.STATE_INVALID;
                    return false;
                case PlaneCast.CAST_CARGO_MISSILES:
                    // In war mode missile cargo always blows up on contact, taking the other plane
                    // with it if that plane does not count (`bCountMe` false) or is missile cargo
                    // too.
                    if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "");
                        m_State = PlaneState.STATE_INVALID;
                        if (!p2.m_pType.bCountMe || p2.m_pType.cast == PlaneCast.CAST_CARGO_MISSILES)
                        {
                            s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, p2.m_vPos, "");
                            p2.m_State = PlaneState.STATE_INVALID;
                        }
                        GlobalMembers.mgrSound.play(14, false);
                        return false;
                    }
                    if (p2.m_pType.cast != PlaneCast.CAST_MISSILE_BOSS && p2.m_pType.cast != PlaneCast.CAST_CARGO_MONEY && p2.m_pType.cast != PlaneCast.CAST_CARGO_MISSILES && p2.m_pType.cast != PlaneCast.CAST_WAR_PLANE_SATELLITE)
                    {
                        return true;
                    }
                    s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "");
                    m_State = PlaneState.STATE_INVALID;
                    s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, p2.m_vPos, "");
                    p2.m_State = PlaneState.STATE_INVALID;
                    GlobalMembers.mgrSound.play(14, false);
                    return false;
                case PlaneCast.CAST_ADRIFT_PERSON:
                    {
                        if (m_rParent.isSet())
                        {
                            if (p2.m_rParent == m_rParent)
                            {
                                m_rParent = (PlaneRef)p2;
                                return false;
                            }
                            Plane pRoot = this;
                            while (pRoot.m_rParent.isSet())
                            {
                                pRoot = pRoot.m_rParent.getPtr();
                            }
                            Plane pOtherRoot = p2;
                            while (pOtherRoot.m_rParent.isSet())
                            {
                                pOtherRoot = pOtherRoot.m_rParent.getPtr();
                            }
                            return !ReferenceEquals(pRoot, pOtherRoot);
                        }
                        // Two free persons push apart: this one turns to head directly away from
                        // the other.
                        if (m_pType.cast == p2.m_pType.cast)
                        {
                            Vec2D vAway = m_vPos - p2.m_vPos;
                            angle = (float)Math.Atan2(vAway[1], vAway[0]);
                            return false;
                        }
                        // On a matching runway tag the person attaches to the end of that plane's
                        // line. For example, with persons A following dropper D and B following A,
                        // a new person C first links to D. The scan finds A, linked to D, and
                        // moves C onto A; `i = -1` restarts the scan, which finds B on A and moves
                        // C onto B. A last pass finds nothing, so C follows B.
                        if (m_nCastValue == (int)p2.m_pType.nRunwayTag)
                        {
                            m_rParent = (PlaneRef)p2;
                            for (int i = 0; i < 32; i++)
                            {
                                Plane pOther = s_pGame.m_Planes[i];
                                if (pOther.m_State == PlaneState.STATE_FLYING && pOther.m_pType.cast == PlaneCast.CAST_ADRIFT_PERSON && pOther.m_rParent == m_rParent && !ReferenceEquals(pOther, this))
                                {
                                    m_rParent = (PlaneRef)pOther;
                                    i = -1;
                                }
                            }
                            GlobalMembers.mgrSound.play(15, false);
                            // A dropper that picks up a person has its drop count set to 100,
                            // above its limit of 5, so it drops nothing more.
                            if (p2.m_pType.cast == PlaneCast.CAST_PLANE_DROPPER)
                            {
                                p2.m_nCastValue2 = 100;
                            }
                            return false;
                        }
                        // A non-matching contact bounces the person away. A free plane is also
                        // sent the opposite way and loses its path.
                        Vec2D vBounce = m_vPos - p2.m_vPos;
                        angle = (float)Math.Atan2(vBounce[1], vBounce[0]);
                        if (!p2.m_rParent.isSet())
                        {
                            p2.angle = angle + 3.1415927f;
                            p2.clearPath();
                        }
                        return false;
                    }
                case PlaneCast.CAST_PLANE_STARDUST:
                    // Stardust adds the other plane's type score times its own type score to that
                    // plane's running score, then is scored at that total and removed. For
                    // example, a type score of 10 and a stardust score of 3 add 30. The other
                    // plane stops colliding afterwards.
                    s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                    p2.nScore += p2.m_pType.nScore * m_pType.nScore;
                    nScore = p2.nScore;
                    s_pGame.scorePlane(this);
                    m_State = PlaneState.STATE_INVALID;
                    p2.bCollide = false;
                    return false;
                case PlaneCast.CAST_PLANE_PARASITE:
                    {
                        // A parasite that is already attached, or meets something it cannot attach
                        // to, crashes normally. It also ignores free parasites and free money
                        // cargo.
                        if (m_nCastState != 0 || !p2.m_pType.bCanBeAttached)
                        {
                            return true;
                        }
                        if (p2.m_pType.cast == PlaneCast.CAST_PLANE_PARASITE && p2.m_nCastState == 0)
                        {
                            return false;
                        }
                        if (p2.m_pType.cast == PlaneCast.CAST_CARGO_MONEY && !p2.m_rParent.isSet())
                        {
                            return false;
                        }
                        // On attaching, the parasite hands its score to the host, joins the host's
                        // group and freezes its animation. It stores the vector to the host,
                        // turned into the host's unrotated frame by `-renderAngle`, so `update`
                        // can keep it in place as the host turns.
                        Vec2D vImpact = (m_vPos + p2.m_vPos) * 0.5f;
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_IMP, vImpact, "");
                        p2.nScore += nScore;
                        m_rParent = (PlaneRef)p2;
                        nGroup = p2.nGroup;
                        planeSprite.setAnim(0, -1, SpriteMode.SPRITE_MODE_FRAME, 200, 1);
                        planeSpriteGlow.setAnim(0, -1, SpriteMode.SPRITE_MODE_FRAME, 200, 1);
                        m_vOffset = p2.m_vPos - m_vPos;
                        m_vOffset.rotate(-MathHelpers.degrees(p2.renderAngle));
                        return false;
                    }
                case PlaneCast.CAST_WAR_PLANE_SATELLITE:
                    if (p2.m_pType.cast != PlaneCast.CAST_WAR_PLANE_SATELLITE)
                    {
                        return true;
                    }
                    // Two satellites merge: the one with the larger or equal size level absorbs
                    // the other and grows one level, up to 3. The scale is 1 + 0.3 per level, so
                    // level 3 draws at 1.9 times the type size.
                    if (m_State != PlaneState.STATE_INVALID && m_nCastValue2 >= p2.m_nCastValue2)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, p2.m_vPos, "");
                        p2.m_State = PlaneState.STATE_INVALID;
                        if (m_nCastValue2 < 3)
                        {
                            m_nCastValue2++;
                            fScale = 1f + m_nCastValue2 * 0.3f;
                            fSize = m_pType.nSize * fScale;
                        }
                    }
                    return false;
                case PlaneCast.CAST_WAR_BULLET:
                // A bullet or missile destroys its target and itself, credits the hit to the
                // shooter linked in `m_rCastRef`, and promotes that shooter if it still exists.
                case PlaneCast.CAST_WAR_MISSILE:
                    {
                        p2.hitPlane(m_pType.cast);
                        m_State = PlaneState.STATE_INVALID;
                        Plane pShooter = m_rCastRef.getValidPtr();
                        s_pGame.scoreHit(p2, pShooter);
                        if (pShooter != null)
                        {
                            pShooter.promoteRank();
                        }
                        return false;
                    }
                case PlaneCast.CAST_WAR_SHIP_MISSILE:
                    p2.hitPlane(m_pType.cast);
                    s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                    m_State = PlaneState.STATE_INVALID;
                    s_pGame.scoreHit(p2, null);
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Says whether this plane should be tested against the boss, for a laser sweep (`bLaser`
        /// true) or a body contact. Player missiles are tested only without the laser, ship
        /// missiles only with it, and untyped planes always.
        /// </summary>
        public bool checkBoss(bool bLaser)
        {
            if (m_pType == null)
            {
                return true;
            }
            switch (m_pType.cast)
            {
                case PlaneCast.CAST_MISSILE_PLAYER:
                    return !bLaser;
                case PlaneCast.CAST_MISSILE_BOSS:
                case PlaneCast.CAST_WAR_PLANE_SATELLITE:
                    return false;
                case PlaneCast.CAST_WAR_BULLET:
                case PlaneCast.CAST_WAR_MISSILE:
                case PlaneCast.CAST_WAR_MINE:
                    return false;
                case PlaneCast.CAST_WAR_SHIP_MISSILE:
                    return bLaser;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Settles a boss hit and returns true when the caller should treat it as an ordinary
        /// crash. Counted planes in war mode lose one health and are knocked straight back while
        /// health stays at 0 or more; below that they crash with a lost life.
        /// </summary>
        public bool collideBoss(bool bLaser, Vec2D vCol)
        {
            if (m_pType == null)
            {
                return true;
            }
            if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR && m_pType.bCountMe)
            {
                m_nHealth--;
                if (m_nHealth >= 0)
                {
                    bounceOff(null, 5f);
                }
                else
                {
                    m_State = bLaser ? PlaneState.STATE_LASERED : PlaneState.STATE_COLLIDING;
                    s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "");
                    s_pGame.loseLife(false);
                }
                return false;
            }
            switch (m_pType.cast)
            {
                case PlaneCast.CAST_PLANE_BOMB:
                case PlaneCast.CAST_CARGO_MONEY:
                case PlaneCast.CAST_CARGO_MISSILES:
                case PlaneCast.CAST_MISSILE_PLAYER:
                case PlaneCast.CAST_WAR_SHIP_MISSILE:
                    // These casts are destroyed by the boss without a crash. A laser leaves them
                    // in `STATE_LASERED`, which `update` times out like a collision; a body hit
                    // removes them at once and scores them.
                    if (bLaser)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, vCol, "");
                        m_State = PlaneState.STATE_LASERED;
                        GlobalMembers.mgrSound.play(14, false);
                    }
                    else
                    {
                        GlobalMembers.mgrSound.play(14, false);
                        m_State = PlaneState.STATE_INVALID;
                        s_pGame.scorePlane(this);
                    }
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// A plane can be picked up as cargo only if it has a type, that type is attachable, and it
        /// is not itself a parasite.
        /// </summary>
        public bool pickupCargo()
        {
            if (m_pType == null)
            {
                return false;
            }
            if (!m_pType.bCanBeAttached)
            {
                return false;
            }
            if (m_pType.cast == PlaneCast.CAST_PLANE_PARASITE)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts the landing and pays out. The early return stops a second call from paying twice,
        /// which matters because both `touchPlane` and `update` can call it.
        /// </summary>
        public void LandPlane()
        {
            if (m_State == PlaneState.STATE_LANDING)
            {
                return;
            }
            bool bPlayLandSound = true;
            m_State = PlaneState.STATE_LANDING;
            nLastStateTime = m_nTime;
            if (m_pType.cast == PlaneCast.CAST_CARGO_MONEY)
            {
                // Money cargo pays its coin value after any bot adjustment in `calcCoins`, and in
                // the trial build it is capped so the coins held plus coins earned this game never
                // pass 1500. For example, with 1400 held, 60 earned and 70 landing, the total of
                // 1530 reaches the cap, so only 40 are paid and coin gain is switched off.
                int nCoins = m_nCastValue2;
                nCoins = (int)calcCoins(nCoins);
                if (GlobalMembers.USE_TRIAL_VERSION)
                {
                    if (GlobalMembers.g_pProfile.isEnabledGainCoin())
                    {
                        if (nCoins + (int)GlobalMembers.g_pProfile.getCoins() + (int)GlobalMembers.g_GameState.nCoinsEarnt >= 1500)
                        {
                            nCoins = Math.Max(0, 1500 - (int)GlobalMembers.g_pProfile.getCoins() - (int)GlobalMembers.g_GameState.nCoinsEarnt);
                            GlobalMembers.g_pProfile.enableGainCoin(false);
                            s_pGame.needRaiseBuyPromotion();
                        }
                    }
                    else
                    {
                        nCoins = 0;
                    }
                }
                GlobalMembers.g_pProfile.gainCoins(nCoins, true);
                string strCoins = nCoins.ToString();
                s_pGame.m_Particles.addParticle(ParticleType.PTCL_MONEY, m_vPos + new Vec2D(0f, 10f), strCoins, null, nCoins);
                s_pGame.m_Particles.addParticle(ParticleType.PTCL_COIN_SPARK_1, m_vPos, "");
                s_pGame.m_Particles.addParticle(ParticleType.PTCL_COIN_SPARK_2, m_vPos, "");
                s_pGame.m_Particles.addParticle(ParticleType.PTCL_COIN_SPARK_3, m_vPos, "");
                s_pGame.m_nCoinsScale = 0.5f;
                GlobalMembers.mgrSound.play(18, false);
                bPlayLandSound = false;
                m_pType.pRunway.nLastLandTime = GlobalMembers.g_GameState.nTime;
            }
            else if (m_pType.cast == PlaneCast.CAST_CARGO_MISSILES)
            {
                // Missile cargo fires missiles from the runway whose tag `followParent` stored in
                // `m_nCastValue`; the effect is drawn at this type's own runway start.
                Runway pRunway = s_pGame.getRunway((RunwayTag)m_nCastValue, 0);
                s_pGame.shootMissiles(pRunway);
                s_pGame.m_Particles.addParticle(ParticleType.PTCL_IMP_CARGO, m_pType.pRunway.vStart, "");
                GlobalMembers.mgrSound.playOnce(24, false);
            }
            else
            {
                s_pGame.scorePlane(this);
                // Each landing raises the arrow count for that runway and cast, up to 8. It is
                // only counted for runway tags of 1 or more and cast indexes 0 to 27, the bounds
                // of `runwayArrowCount`.
                if ((int)m_pType.nRunwayTag > 0)
                {
                    int nRunway = (int)m_pType.nRunwayTag - 1;
                    if ((int)m_pType.cast >= 0 && (int)m_pType.cast < 28 && s_pGame.runwayArrowCount[nRunway, (int)m_pType.cast] < 8)
                    {
                        s_pGame.runwayArrowCount[nRunway, (int)m_pType.cast]++;
                    }
                }
            }
            if (bPlayLandSound)
            {
                GlobalMembers.mgrSound.play(10, false);
            }
        }

        /// <summary>
        /// Builds an automatic path from the current path end (or the plane's position when there
        /// is none) to the type's runway. It returns false, and invalidates the plane, when no path
        /// can be made.
        /// </summary>
        public bool generatePath()
        {
            Runway pRunway = m_pType.pRunway;
            if (pRunway == null)
            {
                return false;
            }
            int nPoints = 2;
            // The route is built backward, from the runway out toward the target, and reversed
            // when copied into the path.
            Vec2D[] avPoints = new Vec2D[128];
            Vec2D vTarget = new Vec2D(m_vPos);
            if (path.nPathPoints > 0)
            {
                vTarget = path.pathPoints[path.nPathPoints - 1].vPos;
            }
            Vec2D vCurrent;
            Vec2D vRunwayDir = pRunway.vEnd - pRunway.vStart;
            // When `nTollerance` exceeds 180, the approach is lined up from the plane's position
            // instead of along the runway axis.
            if (pRunway.nTollerance > 180f)
            {
                vRunwayDir = pRunway.vStart - m_vPos;
            }
            vRunwayDir.normalise(1f);
            // Point 0 is the runway start and point 1 lies 20 units back along the approach, so
            // the route ends with a straight run onto the runway.
            vCurrent = pRunway.vStart;
            avPoints[0] = vCurrent;
            vCurrent -= vRunwayDir * 20f;
            avPoints[1] = vCurrent;
            Vec2D vToTarget = vTarget - vCurrent;
            float fTargetAngle = (float)Math.Atan2(vToTarget[1], vToTarget[0]);
            Vec2D vHeading = avPoints[1] - avPoints[0];
            float fHeading = (float)Math.Atan2(vHeading[1], vHeading[0]);
            // Each step moves 10 units and turns 35% of the remaining angle toward the target. It
            // stops once the heading is within 20 degrees of the target direction, within 40 units
            // of the target (1600 squared), or at 123 points, so `avPoints` cannot overflow.
            while (Math.Abs(MathHelpers.diffRadians(fHeading, fTargetAngle)) > MathHelpers.radians(20f))
            {
                Vec2D vToEnd = vTarget - avPoints[nPoints - 1];
                fTargetAngle = (float)Math.Atan2(vToEnd[1], vToEnd[0]);
                Vec2D vLastStep = avPoints[nPoints - 1] - avPoints[nPoints - 2];
                fHeading = (float)Math.Atan2(vLastStep[1], vLastStep[0]);
                fTargetAngle = FCHelpers.normalizeRadianAngle(fTargetAngle);
                fHeading = FCHelpers.normalizeRadianAngle(fHeading);
                float fTurn = FCHelpers.normalizeRadianAngle(fTargetAngle - fHeading);
                fHeading += fTurn * 0.35f;
                Vec2D vStep = new Vec2D((float)Math.Cos(fHeading), (float)Math.Sin(fHeading));
                vStep.normalise(1f);
                vCurrent += vStep * 10f;
                avPoints[nPoints] = vCurrent;
                nPoints++;
                if ((vCurrent - vTarget).magSqr() < 1600f || nPoints >= 123)
                {
                    break;
                }
            }
            // With no existing path, the target is the plane's own position. Adding it makes the
            // reversed path start where the plane is.
            if (path.nPathPoints == 0)
            {
                avPoints[nPoints++] = vTarget;
            }
            if (nPoints > 128)
            {
                helper.showError("auto path fail ... sorry!");
                m_State = PlaneState.STATE_INVALID;
                return false;
            }
            // The points are copied in reverse after the existing path. For example, with 5
            // existing points and 4 new ones, `avPoints[0]` (the runway start) lands at index 8
            // and `avPoints[3]` at index 5.
            for (int i = 0; i < nPoints; i++)
            {
                path.pathPoints[path.nPathPoints + nPoints - i - 1].vPos[0] = avPoints[i][0];
                path.pathPoints[path.nPathPoints + nPoints - i - 1].vPos[1] = avPoints[i][1];
            }
            path.nPathPoints += nPoints;
            if (nChasingPathPoint < 0)
            {
                nChasingPathPoint = 0;
            }
            // Resetting the resample and smooth markers makes the whole path be processed again,
            // not only the newly added part.
            path.nLastResample = 0;
            path.nLastSmoothed = 0;
            path.resample(false, true);
            path.smooth(false, true);
            // The path counts as usable only if `snapPlane` accepts it; the path is then resampled
            // and smoothed again with the other flags.
            if (s_pGame.snapPlane(this))
            {
                path.resample(true, true);
                path.smooth(true, true);
                return true;
            }
            helper.dlog("Failed to autoPath plane");
            m_State = PlaneState.STATE_INVALID;
            return false;
        }

        /// <summary>
        /// Replaces the last few points of a drawn path with a short approach into `pRunway` and
        /// returns the index nearest the touchdown point, for use as the landing point.
        /// </summary>
        public int completePathToRunway(Runway pRunway)
        {
            int nPoints = 2;
            Vec2D[] avPoints = new Vec2D[10];
            Vec2D vJoin = new Vec2D(0f, 0f);
            // Paths of 4 or more points lose their last 3 points and the approach joins at the new
            // end. Shorter paths are cut back to their first point.
            if (path.nPathPoints < 4)
            {
                vJoin = path.pathPoints[0].vPos;
                path.nPathPoints = 1;
            }
            else
            {
                vJoin = path.pathPoints[path.nPathPoints - 3].vPos;
                path.nPathPoints -= 3;
            }
            Vec2D vTouchdown, vCurrent;
            // When `nTollerance` exceeds 180, the approach comes straight from the join point and
            // touches down 20 units out from the start.
            if (pRunway.nTollerance > 180f)
            {
                Vec2D vApproach = vJoin - pRunway.vStart;
                vApproach.normalise(1f);
                avPoints[0] = pRunway.vStart;
                avPoints[1] = pRunway.vStart + vApproach * 20f;
                vTouchdown = avPoints[1];
                vCurrent = avPoints[1];
            }
            else
            {
                // For a runway with a direction, `vRunwayDir` points out from the start away from
                // the end. The path ends 35 units inside the runway, touches down 5 units inside,
                // and approaches from 10 units outside.
                Vec2D vRunwayDir = pRunway.vStart - pRunway.vEnd;
                vRunwayDir.normalise(1f);
                avPoints[0] = pRunway.vStart - vRunwayDir * 35f;
                vTouchdown = pRunway.vStart - vRunwayDir * 5f;
                avPoints[1] = pRunway.vStart + vRunwayDir * 10f;
                vCurrent = avPoints[1];
            }
            Vec2D vToJoin = vJoin - vCurrent;
            float fTargetAngle = (float)Math.Atan2(vToJoin.y, vToJoin.x);
            Vec2D vHeading = avPoints[1] - avPoints[0];
            float fHeading = (float)Math.Atan2(vHeading.y, vHeading.x);
            // The same backward walk as in `generatePath`, but it turns 85% of the angle per step
            // and stops within 20 units of the join point (400 squared) or at 7 points, keeping
            // within the 10-slot array.
            while (Math.Abs(MathHelpers.diffRadians(fHeading, fTargetAngle)) > MathHelpers.radians(20f))
            {
                Vec2D vToEnd = vJoin - avPoints[nPoints - 1];
                fTargetAngle = (float)Math.Atan2(vToEnd.y, vToEnd.x);
                Vec2D vLastStep = avPoints[nPoints - 1] - avPoints[nPoints - 2];
                fHeading = (float)Math.Atan2(vLastStep.y, vLastStep.x);
                fTargetAngle = FCHelpers.normalizeRadianAngle(fTargetAngle);
                fHeading = FCHelpers.normalizeRadianAngle(fHeading);
                float fTurn = FCHelpers.normalizeRadianAngle(fTargetAngle - fHeading);
                fHeading += fTurn * 0.85f;
                Vec2D vStep = new Vec2D((float)Math.Cos(fHeading), (float)Math.Sin(fHeading));
                vStep.normalise(1f);
                vCurrent += vStep * 10f;
                avPoints[nPoints] = vCurrent;
                nPoints++;
                Vec2D vRemaining = vCurrent - vJoin;
                if (vRemaining.magSqr() < 400f || nPoints >= 7)
                {
                    break;
                }
            }
            if (path.nPathPoints == 0)
            {
                avPoints[nPoints++] = vJoin;
            }
            for (int i = 0; i < nPoints; i++)
            {
                path.pathPoints[path.nPathPoints + nPoints - i - 1].vPos = avPoints[i];
            }
            path.nPathPoints += nPoints;
            path.nLastResample = 0;
            path.nLastSmoothed = 0;
            path.resample(false, true);
            path.smooth(false, true);
            path.resample(true, true);
            path.smooth(true, true);
            // Searches backward from the path end, keeping the point closest to the touchdown
            // point, and stops as soon as distances start growing again; this finds the nearest
            // point on the final approach, not on earlier loops.
            int nLandingPoint = path.nPathPoints - 1;
            float fBestDist = -1f;
            for (int i = path.nPathPoints - 1; i >= 0; i--)
            {
                float fDist = (path.pathPoints[i].vPos - vTouchdown).magSqr();
                if (fBestDist >= 0f && fDist > fBestDist)
                {
                    break;
                }
                fBestDist = fDist;
                nLandingPoint = i;
            }
            if (nChasingPathPoint < 0)
            {
                nChasingPathPoint = 0;
            }
            return nLandingPoint;
        }

        /// <summary>
        /// Forgets the path; `nLandingPathPoint` goes back to the never-reached sentinel and the
        /// plane is no longer on target.
        /// </summary>
        public void clearPath()
        {
            path.nPathPoints = 0;
            path.bPathSnapped = false;
            nChasingPathPoint = 0;
            nLandingPathPoint = 1000000;
            bPlaneOnTarget = false;
        }

        /// <summary>
        /// Makes this plane follow the path of another plane (`pFrom`), joining it 3 points further
        /// along.
        /// </summary>
        public void copyPath(Plane pFrom, bool bWithLanding = true)
        {
            // If the other plane has no valid point being chased, this plane gets no path and is
            // placed just ahead of it, the two sizes apart along its heading.
            if (pFrom.nChasingPathPoint < 0 || pFrom.nChasingPathPoint >= pFrom.path.nPathPoints)
            {
                clearPath();
                angle = pFrom.angle;
                renderAngle = pFrom.renderAngle;
                Vec2D vForward = new Vec2D((float)Math.Cos(angle), (float)Math.Sin(angle));
                m_vPos = pFrom.m_vPos + vForward * (fSize + pFrom.fSize);
                return;
            }
            nChasingPathPoint = pFrom.nChasingPathPoint + 3;
            if (bWithLanding)
            {
                nLandingPathPoint = pFrom.nLandingPathPoint;
                bPlaneOnTarget = pFrom.bPlaneOnTarget;
            }
            renderAngle = pFrom.renderAngle;
            angle = pFrom.angle;
            path.nPathPoints = pFrom.path.nPathPoints;
            path.nLastResample = pFrom.path.nLastResample;
            path.nLastSmoothed = pFrom.path.nLastSmoothed;
            // Only points from the joining index on are copied; earlier entries keep whatever this
            // path held, and the plane never goes back to them.
            for (int i = nChasingPathPoint; i < path.nPathPoints; i++)
            {
                path.pathPoints[i] = pFrom.path.pathPoints[i];
            }
            m_vPos = path.pathPoints[nChasingPathPoint].vPos;
            // The plane starts halfway between the other plane and the joining point, then heads
            // toward the next point.
            m_vPos = (pFrom.m_vPos + m_vPos) * 0.5f;
            if (nChasingPathPoint + 1 < path.nPathPoints)
            {
                Vec2D vToNext = path.pathPoints[nChasingPathPoint + 1].vPos - m_vPos;
                renderAngle = angle = (float)Math.Atan2(vToNext[1], vToNext[0]);
            }
        }

        /// <summary>
        /// When bot 6 reports 1, the plane is given an automatic path to its runway and stops
        /// colliding; it returns true if so.
        /// </summary>
        public bool autoland()
        {
            int nValue = 0;
            if (GlobalMembers.g_pBots[6].applyValueI(ref nValue) == 1)
            {
                generatePath();
                bCollide = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bounces this plane off another plane, or straight back when there is none. It drops the
        /// path and moves `fOffset` units along the new heading.
        /// </summary>
        public void bounceOff(Plane pOther, float fOffset = 0f)
        {
            if (pOther != null)
            {
                Vec2D vDir = new Vec2D((float)Math.Cos(angle), (float)Math.Sin(angle));
                Vec2D vToOther = pOther.m_vPos - m_vPos;
                // The heading changes only when moving toward the other plane. It is mirrored
                // across the line at right angles to the direction to that plane, which reverses
                // the approach part. For example, heading (1,0) with the other plane due east
                // gives (-1,0); moving away leaves the heading as it is.
                if (vDir.dot(vToOther) >= 0f)
                {
                    vToOther.set(-vToOther[1], vToOther[0]);
                    vToOther.normalise(1f);
                    vDir = vToOther * vDir.dot(vToOther) * 2f - vDir;
                }
                clearPath();
                angle = (float)Math.Atan2(vDir[1], vDir[0]);
                m_vPos += vDir * fOffset;
                return;
            }
            Vec2D vBack = new Vec2D((float)Math.Cos(angle), (float)Math.Sin(angle));
            vBack *= -1f;
            clearPath();
            angle = (float)Math.Atan2(vBack[1], vBack[0]);
            m_vPos += vBack * fOffset;
        }

        /// <summary>
        /// Measures the distance left along the path: from the position to the point being chased
        /// (only when that index is above 0), plus each segment from that point up to point `nLast
        /// - 1`.
        /// </summary>
        public float measurePath(bool bExcludeLanding = false)
        {
            float fLength = 0f;
            if (nChasingPathPoint > 0)
            {
                Vec2D vToPoint = path.pathPoints[nChasingPathPoint].vPos - m_vPos;
                fLength += vToPoint.mag();
            }
            int nLast = path.nPathPoints - 1;
            // With `bExcludeLanding`, the sum stops at the landing index, clamped into the path.
            // For example, 5 points chased from 0 with no exclusion add segments 0-1, 1-2 and 2-3.
            if (bExcludeLanding && nLandingPathPoint > 0)
            {
                nLast = nLandingPathPoint;
                MathHelpers.clampVal(ref nLast, 0, path.nPathPoints - 1);
            }
            int nFirst = nChasingPathPoint > 0 ? nChasingPathPoint : 0;
            for (int i = nFirst; i < nLast - 1; i++)
            {
                Vec2D vSegment = path.pathPoints[i + 1].vPos - path.pathPoints[i].vPos;
                fLength += vSegment.mag();
            }
            return fLength;
        }

        /// <summary>
        /// Moves cargo and persons behind their parent. It writes the step speed into `nTmpSpeed`
        /// and returns false when the plane has neither a path nor a valid parent.
        /// </summary>
        public bool followParent(ref float nTmpSpeed, int nDT)
        {
            bool bFollowing = false;
            // A follower stops colliding once its parent does.
            if (m_rParent.isSet() && !m_rParent.getRef().bCollide)
            {
                bCollide = false;
            }
            if (path.nPathPoints > 0)
            {
                // On its own path the follower shrinks and speeds up as the remaining distance
                // falls. Closeness is `1 - length/100`, clamped and cubed: at 50 units left it is
                // 0.125, so a scale of 1 moves an eighth of the way to its 0.5 target that update.
                float fCloseness = 1f - measurePath(false) * 0.01f;
                MathHelpers.clampVal(ref fCloseness, 0f, 1f);
                fCloseness *= fCloseness * fCloseness;
                float fTargetScale = fScale * 0.5f;
                MathHelpers.clampVal(ref fTargetScale, 0.2f, 1f);
                float fScaleStep = fCloseness * Math.Abs(fTargetScale - fScale);
                MathHelpers.match(ref fScale, fTargetScale, fScaleStep);
                float fTargetSpeed = m_pType.nSpeed * 6f;
                float fSpeedStep = fCloseness * Math.Abs(fTargetSpeed - fSpeed);
                MathHelpers.match(ref fSpeed, fTargetSpeed, fSpeedStep);
                // A money cargo on its way to a runway has its lifetime counter reset, so it
                // cannot time out.
                if (m_pType.cast == PlaneCast.CAST_CARGO_MONEY)
                {
                    m_nCastValue = 0;
                }
                bFollowing = true;
            }
            else if (!m_rParent.isValid())
            {
                bFollowing = false;
            }
            else
            {
                Plane pParent = m_rParent.getPtr();
                // When the parent lands, or is of the same cast and already has a path, the
                // follower gets its own automatic path to its runway, triples its speed and
                // detaches. Missile cargo first records the parent's runway tag in `m_nCastValue`
                // for `LandPlane`.
                if (pParent.m_State == PlaneState.STATE_LANDING || pParent.m_pType.cast == m_pType.cast && pParent.path.nPathPoints > 0)
                {
                    if (!generatePath())
                    {
                        m_State = PlaneState.STATE_INVALID;
                        return false;
                    }
                    fSpeed *= 3f;
                    if (m_pType.cast == PlaneCast.CAST_CARGO_MISSILES)
                    {
                        m_nCastValue = (int)pParent.m_pType.nRunwayTag;
                    }
                    m_rParent.setNull();
                    bCollide = false;
                    bFollowing = true;
                }
                else
                {
                    // The trailing point is the average of two points: one `nSnakeGap` from the
                    // parent along the line back to this plane, and one `nSnakeGap` times `fScale`
                    // directly behind the parent's drawn heading.
                    path.nPathPoints = 0;
                    nTmpSpeed = 0f;
                    Vec2D vGap = m_vPos - pParent.m_vPos;
                    vGap.normalise(GlobalMembers.g_pVal.nSnakeGap);
                    vGap = pParent.m_vPos + vGap;
                    Vec2D vBehind = new Vec2D(pParent.m_vPos[0] - (float)Math.Cos(pParent.renderAngle) * GlobalMembers.g_pVal.nSnakeGap * fScale, pParent.m_vPos[1] - (float)Math.Sin(pParent.renderAngle) * GlobalMembers.g_pVal.nSnakeGap * fScale);
                    vGap = (vGap + vBehind) * 0.5f;
                    vGap -= m_vPos;
                    // A follower whose parent is stopped and that sits within 3 units of its spot
                    // stays at speed 0 with its heading kept, so it does not jitter. Otherwise it
                    // steers there at 0.9 times the parent's last speed plus the gap.
                    if (pParent.fLastSpeed > 0f || vGap.mag() > 3f)
                    {
                        angle = (float)Math.Atan2(vGap[1], vGap[0]);
                        nTmpSpeed = (pParent.fLastSpeed + vGap.mag()) * 0.9f;
                    }
                    bFollowing = true;
                }
            }
            return bFollowing;
        }

        /// <summary>
        /// Advances the plane by `nDT` time units. In order, it handles the spawner grace, timers,
        /// pause and the collision countdown, chooses a base speed, runs the cast behaviour,
        /// follows a parent, path or free heading, and then integrates position and eases
        /// `renderAngle`.
        /// </summary>
        public void update(int nDT)
        {
            if (m_State == PlaneState.STATE_INVALID)
            {
                return;
            }
            if (m_pType == null)
            {
                helper.showError("Plane has no type?  weird!!!");
                m_State = PlaneState.STATE_INVALID;
                return;
            }
            // While spawned from another plane, the entry-time rule is turned off so `checkPlane`
            // uses `m_nTime`. The time is held at 0 while the spawner cannot collide, and the link
            // is released once both planes can.
            if (m_rSpawner.isSet())
            {
                m_nEnterTime = -10000;
                Plane pSpawner = m_rSpawner.getPtr();
                if (!pSpawner.checkPlane())
                {
                    m_nTime = 0;
                }
                else if (checkPlane())
                {
                    m_rSpawner.reset();
                }
            }
            planeSprite.update(nDT);
            planeSpriteGlow.update(nDT);
            updateWarningRings(nDT);
            if (nPathHighlight > 0)
            {
                nPathHighlight -= nDT;
            }
            if (m_nHighlightTimer > 0)
            {
                m_nHighlightTimer -= nDT;
            }
            if (m_nRankTimer > 0)
            {
                m_nRankTimer -= nDT;
            }
            // A target that is no longer valid is cleared here, so the war-cast code below sees an
            // unset reference.
            if (!m_rTarget.isValid())
            {
                m_rTarget.setNull();
            }
            if (m_nPauseTime > 0)
            {
                // An attached plane takes its parent's pause time and stays paused along with it;
                // a free plane counts its own pause down.
                if (m_rParent.isSet())
                {
                    if (m_rParent.getRef().m_State != PlaneState.STATE_INVALID)
                    {
                        m_nPauseTime = m_rParent.getRef().m_nPauseTime;
                        return;
                    }
                }
                else
                {
                    m_nPauseTime -= nDT;
                    return;
                }
            }
            else
            {
                // A crashing or lasered plane starts a countdown from 0. It is removed once the
                // time falls below -3000, or at once in the bonus game state.
                if (m_State == PlaneState.STATE_COLLIDING || m_State == PlaneState.STATE_LASERED)
                {
                    if (m_nTime > 0)
                    {
                        m_nTime = 0;
                    }
                    m_nTime -= nDT;
                    if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_BONUS || m_nTime < -3000)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                        m_State = PlaneState.STATE_INVALID;
                    }
                    return;
                }
                m_nTime += nDT;
                float fTmpSpeed = fSpeed;
                // Auto-landing fixes the step speed at 40 and landing at 30; otherwise the type
                // speed applies, boosted while on target.
                if (s_pGame.m_bAutoLand)
                {
                    fTmpSpeed = 40f;
                }
                else if (m_State == PlaneState.STATE_LANDING)
                {
                    fTmpSpeed = 30f;
                }
                else if (!s_pGame.m_bAutoLand)
                {
                    if (bPlaneOnTarget)
                    {
                        fTmpSpeed *= m_nBoostMultiplier;
                    }
                    else if (fMaxSpeed > fSpeed)
                    {
                        fMaxSpeed = fTmpSpeed * m_nBoostMultiplier;
                    }
                    // For types that can slow down, the speed cap rises by 0.1 per time unit while
                    // the limit exceeds 1.5 times `fSpeed`, and by 0.01 otherwise. For example,
                    // `nDT` 16 raises it by 1.6; the step speed never exceeds the cap.
                    if (m_pType.bCanSlowDown)
                    {
                        if (fSpeedLimit > fSpeed * 1.5f)
                        {
                            fMaxSpeed += nDT * 0.1f;
                        }
                        else
                        {
                            fMaxSpeed += nDT * 0.01f;
                        }
                        if (fMaxSpeed > fSpeedLimit)
                        {
                            fMaxSpeed = fSpeedLimit;
                        }
                        if (fTmpSpeed > fMaxSpeed)
                        {
                            fTmpSpeed = fMaxSpeed;
                        }
                    }
                }

                switch (m_pType.cast)
                {
                    case PlaneCast.CAST_PLANE_BOMB:
                        // The bomb's blast ring grows over the last 12 path points: `1 -
                        // (remaining - 2)/10`, capped at 1, times 5.8 `fSize`. With 7 points left
                        // it is 0.5, and with 12 or more the ring is hidden (-1).
                        if (m_nCastState == 0)
                        {
                            float fRemaining = path.nPathPoints - nChasingPathPoint;
                            if (fRemaining < 12f)
                            {
                                float fGrow = 1f - (fRemaining - 2f) / 10f;
                                if (fGrow > 1f)
                                {
                                    fGrow = 1f;
                                }
                                m_fCastValue = fSize * fGrow * 5.8f;
                            }
                            else
                            {
                                m_fCastValue = -1f;
                            }
                            // Reaching the end of the path sets off the blast. The bomb then
                            // counts updates, and after five more it is scored and removed.
                            if (nChasingPathPoint >= path.nPathPoints)
                            {
                                m_nCastState++;
                                s_pParticles.addParticle(ParticleType.PTCL_EXP, m_vPos, "", new PColour(1f, 1f, 1f, 1f), 0);
                                GlobalMembers.mgrSound.play(14, false);
                            }
                        }
                        else
                        {
                            m_nCastState++;
                            if (m_nCastState > 5)
                            {
                                s_pGame.scorePlane(this);
                                m_State = PlaneState.STATE_INVALID;
                                return;
                            }
                        }
                        break;
                    case PlaneCast.CAST_PLANE_SNAKE:
                        // A snake segment follows its head. It detaches when the head is gone and
                        // explodes off when the head crashes.
                        if (m_rParent.isSet())
                        {
                            Plane pHead = m_rParent.getPtr();
                            if (!m_rParent.isValid())
                            {
                                bPlaneOnTarget = false;
                                m_rParent.setNull();
                            }
                            else if (pHead.m_State == PlaneState.STATE_COLLIDING)
                            {
                                s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "");
                                bPlaneOnTarget = false;
                                m_rParent.setNull();
                            }
                            else if (pHead.m_State == PlaneState.STATE_LANDING)
                            {
                                // When the head lands, the segment copies the head's path from 1
                                // to 3 points behind the head's position, so it lands too, and
                                // then detaches.
                                nChasingPathPoint = pHead.nChasingPathPoint;
                                nLandingPathPoint = pHead.nLandingPathPoint;
                                bPlaneOnTarget = pHead.bPlaneOnTarget;
                                nPathTime = pHead.nPathTime;
                                if (nChasingPathPoint > 2)
                                {
                                    nChasingPathPoint -= 3;
                                }
                                else if (nChasingPathPoint > 1)
                                {
                                    nChasingPathPoint -= 2;
                                }
                                else if (nChasingPathPoint > 0)
                                {
                                    nChasingPathPoint--;
                                }
                                path.nPathPoints = pHead.path.nPathPoints;
                                path.nLastResample = pHead.path.nLastResample;
                                path.nLastSmoothed = pHead.path.nLastSmoothed;
                                for (int i = nChasingPathPoint; i < path.nPathPoints; i++)
                                {
                                    path.pathPoints[i] = pHead.path.pathPoints[i];
                                }
                                m_rParent.setNull();
                            }
                            else
                            {
                                // Same trailing point as in `followParent`, without the scale
                                // factor, at 0.8 times the head's speed plus the gap; the segment
                                // also copies the head's on-target and collision flags.
                                Vec2D vGap = m_vPos - pHead.m_vPos;
                                vGap.normalise(GlobalMembers.g_pVal.nSnakeGap);
                                vGap = pHead.m_vPos + vGap;
                                Vec2D vBehind = new Vec2D(pHead.m_vPos[0] - (float)Math.Cos(pHead.renderAngle) * GlobalMembers.g_pVal.nSnakeGap, pHead.m_vPos[1] - (float)Math.Sin(pHead.renderAngle) * GlobalMembers.g_pVal.nSnakeGap);
                                vGap = (vGap + vBehind) * 0.5f;
                                vGap -= m_vPos;
                                angle = (float)Math.Atan2(vGap[1], vGap[0]);
                                fTmpSpeed = (pHead.fLastSpeed + vGap.mag()) * 0.8f;
                                bPlaneOnTarget = pHead.bPlaneOnTarget;
                                bCollide = pHead.bCollide;
                            }
                        }
                        break;
                    case PlaneCast.CAST_PLANE_SPLITTER:
                        // Phase 1 lasts only one update, which is the window in which
                        // `interactPlane` ignores a freshly split plane.
                        if (m_nCastState == 1)
                        {
                            m_nCastState = 2;
                        }
                        break;
                    case PlaneCast.CAST_PLANE_SHOOTER:
                        {
                            // The fire timer runs only while at least 5 path points lie ahead;
                            // otherwise it is held at -500, which delays the next shot by 500
                            // units once a path appears.
                            if (nChasingPathPoint >= 0 && nChasingPathPoint + 5 < path.nPathPoints)
                            {
                                m_nCastValue += nDT;
                            }
                            else
                            {
                                m_nCastValue = -500;
                            }
                            // A shot needs 2500 units of timer. There are at most 15 shots, none
                            // within 5 points of the landing point, and with bot 15 in use an
                            // off-target shooter keeps its timer held at -500.
                            bool bFire = m_nCastValue >= 2500;
                            if (m_nCastValue2 >= 15)
                            {
                                bFire = false;
                            }
                            else if (bPlaneOnTarget)
                            {
                                if (nChasingPathPoint + 5 >= nLandingPathPoint)
                                {
                                    bFire = false;
                                }
                            }
                            else if (GlobalMembers.g_GameState.usingBot(15))
                            {
                                m_nCastValue = -500;
                            }
                            if (bFire && s_pGame.canSpawn())
                            {
                                m_nCastValue = 0;
                                Plane pShot = s_pGame.spawn(6, 1, false);
                                if (pShot != null)
                                {
                                    // The shot takes over the shooter's path 3 points ahead, and
                                    // its spawner link holds back its collisions while the two
                                    // overlap.
                                    pShot.copyPath(this, true);
                                    pShot.bCollide = bCollide;
                                    pShot.m_rSpawner = (PlaneRef)this;
                                    GlobalMembers.mgrSound.play(9, false);
                                    m_nCastValue2++;
                                }
                            }
                            break;
                        }
                    case PlaneCast.CAST_PLANE_DROPPER:
                        {
                            if (nChasingPathPoint >= 0 && nChasingPathPoint + 5 < path.nPathPoints)
                            {
                                m_nCastValue += nDT;
                            }
                            else
                            {
                                m_nCastValue = -500;
                            }
                            // The same rules as the shooter, with a 3500 timer and at most 5
                            // drops. With bot 11 a report of 1 switches the dropped type from 16
                            // to 36.
                            bool bDrop = m_nCastValue >= 3500;
                            if (m_nCastValue2 >= 5)
                            {
                                bDrop = false;
                            }
                            else if (bPlaneOnTarget && nChasingPathPoint + 5 >= nLandingPathPoint)
                            {
                                bDrop = false;
                            }
                            if (bDrop && s_pGame.canSpawn())
                            {
                                m_nCastValue = 0;
                                int nDropType = 16;
                                if (GlobalMembers.g_GameState.usingBot(11))
                                {
                                    int nBotValue = 0;
                                    if (GlobalMembers.g_pBots[11].applyValueI(ref nBotValue) == 1)
                                    {
                                        nDropType = 36;
                                    }
                                }
                                Plane pDrop = s_pGame.spawn(nDropType, 1, false);
                                if (pDrop != null)
                                {
                                    pDrop.angle = angle;
                                    pDrop.renderAngle = renderAngle;
                                    pDrop.m_rSpawner = (PlaneRef)this;
                                    pDrop.m_vPos = m_vPos;
                                    // A drop copies the dropper's path only while the dropper is
                                    // not colliding and is on target; otherwise it flies straight
                                    // on from the dropper's heading.
                                    if (!bCollide && bPlaneOnTarget)
                                    {
                                        pDrop.copyPath(this, true);
                                    }
                                    pDrop.bCollide = bCollide;
                                    GlobalMembers.mgrSound.play(9, false);
                                    m_nCastValue2++;
                                }
                            }
                            break;
                        }
                    case PlaneCast.CAST_CARGO_MONEY:
                        // In war mode a money cargo that has flown 1200 units without a runway
                        // path is sent to its runway automatically at four times its speed and
                        // stops colliding.
                        if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR && m_nTime >= 1200 && !bPlaneOnTarget)
                        {
                            if (!generatePath())
                            {
                                m_State = PlaneState.STATE_INVALID;
                                return;
                            }
                            fSpeed *= 4f;
                            bCollide = false;
                        }
                        // Without a parent or path, an attached cargo whose parent is gone goes up
                        // in smoke, while a free money cargo counts its lifetime up to
                        // `m_nCargoLifetime` and then disappears.
                        if (!followParent(ref fTmpSpeed, nDT))
                        {
                            if (m_rParent.isSet())
                            {
                                s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                                m_State = PlaneState.STATE_INVALID;
                            }
                            else if (m_pType.cast == PlaneCast.CAST_CARGO_MONEY)
                            {
                                m_nCastValue += nDT;
                                if (m_nCastValue > s_pGame.m_nCargoLifetime)
                                {
                                    m_State = PlaneState.STATE_INVALID;
                                }
                            }
                        }
                        break;
                    case PlaneCast.CAST_CARGO_MISSILES:
                        if (!followParent(ref fTmpSpeed, nDT))
                        {
                            s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                            m_State = PlaneState.STATE_INVALID;
                        }
                        break;
                    case PlaneCast.CAST_CARRIER:
                        // While cargo remains, the carrier turns 5% per update toward the dock
                        // (320,80). Within 50 units its speed scales by `distance/50 + 0.1`, so at
                        // 25 units it runs at 0.6 of its speed, and the hull eases to angle 0
                        // faster the closer it gets.
                        if (m_nCastState > 0)
                        {
                            Vec2D vDock = new Vec2D(320f, 80f);
                            Vec2D vToDock = vDock - m_vPos;
                            MathHelpers.matchAngleScale(ref angle, MathHelpers.radians(vToDock.get2DAngle()), 0.05f);
                            float fDockDist = vToDock.magFast();
                            if (fDockDist < 50f)
                            {
                                fTmpSpeed *= fDockDist / 50f + 0.1f;
                                MathHelpers.matchAngleScale(ref m_fCastValue, 0f, 0.05f * ((50f - fDockDist) / 50f));
                            }
                            else
                            {
                                MathHelpers.matchAngleScale(ref m_fCastValue, angle, 0.5f);
                            }
                        }
                        else
                        {
                            // An empty carrier steers and turns its hull toward (960,640), well
                            // outside the screen, and speeds up by `nDT/10` each update.
                            Vec2D vExit = new Vec2D(960f, 640f);
                            Vec2D vToExit = vExit - m_vPos;
                            MathHelpers.matchAngleScale(ref angle, MathHelpers.radians(vToExit.get2DAngle()), 0.05f);
                            MathHelpers.matchAngleScale(ref m_fCastValue, MathHelpers.radians(vToExit.get2DAngle()), 0.05f);
                            fSpeed += nDT / 10f;
                        }
                        break;
                    case PlaneCast.CAST_ADRIFT_PERSON:
                        // A rescued person that loses its parent becomes free again: off target
                        // and collidable.
                        if (m_rParent.isSet() && !followParent(ref fTmpSpeed, nDT))
                        {
                            m_rParent.reset();
                            bPlaneOnTarget = false;
                            bCollide = true;
                        }
                        break;
                    case PlaneCast.CAST_MISSILE_PLAYER:
                        // A player missile curves toward angle 0 at 0.001 radians per time unit
                        // until a path is drawn for it.
                        if (m_nCastState == 0)
                        {
                            if (path.nPathPoints > 0)
                            {
                                m_nCastState = 1;
                            }
                            MathHelpers.matchAngle(ref angle, 0f, nDT * 0.001f);
                        }
                        break;
                    case PlaneCast.CAST_MISSILE_BOSS:
                        // In phase 1 the boss missile turns by `(1 - cos(2π t/16000)) * nDT *
                        // 0.00037` for `t` below 16000, which is 0 at the start, peaks at `t` 8000
                        // and fades again. `m_nCastValue` picks the direction.
                        if (m_nCastState == 1 && m_nTime < 16000)
                        {
                            float fCurve = 2f - (1f + (float)Math.Cos(6.2831855f * m_nTime / 16000f));
                            fCurve *= nDT * 0.00037f;
                            if (m_nCastValue == 0)
                            {
                                angle += fCurve;
                            }
                            else
                            {
                                angle -= fCurve;
                            }
                        }
                        break;
                    case PlaneCast.CAST_PLANE_ASTEROID:
                        // All asteroids share one drift heading from the game state, plus a small
                        // wobble over time.
                        angle = GlobalMembers.g_GameState.nAsteroidAngle;
                        if (m_nCastValue > 0)
                        {
                            m_nCastValue -= nDT;
                            // An asteroid hit three times is removed once its last 1000-unit touch
                            // cooldown runs out.
                            if (m_nCastValue <= 0 && m_nCastState >= 3)
                            {
                                m_State = PlaneState.STATE_INVALID;
                                s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                            }
                        }
                        angle += (float)Math.Sin(m_nTime * 0.005f) * 0.05f;
                        break;
                    case PlaneCast.CAST_PLANE_STARDUST:
                        angle += (float)Math.Sin(m_nTime * 0.005f) * 0.05f;
                        break;
                    case PlaneCast.CAST_PLANE_PARASITE:
                        if (m_rParent.isSet())
                        {
                            // An attached parasite whose host is gone dies with it.
                            if (!m_rParent.isValid())
                            {
                                m_rParent.setNull();
                                m_State = PlaneState.STATE_INVALID;
                            }
                            else
                            {
                                Plane pHost = m_rParent.getPtr();
                                // An attached parasite lands with its host. Each update it is
                                // placed by turning the stored offset with the host (adding 180
                                // degrees flips host-minus-parasite into parasite-minus-host),
                                // drawn in by a quarter while landing, and faces the host.
                                if (pHost.m_State == PlaneState.STATE_LANDING)
                                {
                                    LandPlane();
                                }
                                path.nPathPoints = 0;
                                bPlaneOnTarget = true;
                                m_nCastState = 1;
                                fTmpSpeed = 0f;
                                m_vPos = m_vOffset;
                                if (m_State == PlaneState.STATE_LANDING)
                                {
                                    m_vPos *= 0.75f;
                                }
                                m_vPos.rotate(180f + MathHelpers.degrees(pHost.renderAngle));
                                angle = renderAngle = MathHelpers.radians(180f + m_vPos.get2DAngle());
                                m_vPos += pHost.m_vPos;
                            }
                        }
                        break;
                    case PlaneCast.CAST_WAR_PLANE_SATELLITE:
                        // Satellites skip the spawn grace so they can collide at once.
                        if (m_nTime <= 1200)
                        {
                            m_nTime = 1201;
                        }
                        switch ((SatelliteCastState)m_nCastState)
                        {
                            case SatelliteCastState.SATELLITE_STATE_TURNING:
                                {
                                    // While turning, the satellite homes on the nearest satellite
                                    // target and matches its speed times 1.1 times `1 + 0.2` per
                                    // size level; at level 3 that is 1.76 times the target's
                                    // speed.
                                    Plane pTarget = acquireTarget(new Vec2D((float)Math.Cos(renderAngle), (float)Math.Sin(renderAngle)), -1f, -1f, true, false);
                                    if (pTarget != null)
                                    {
                                        Vec2D vDir = new Vec2D((float)Math.Cos(angle), (float)Math.Sin(angle));
                                        Vec2D vToTarget = pTarget.m_vPos - m_vPos;
                                        FCHelpers.matchDir(ref vDir, vToTarget, 25f * (nDT / 1000f));
                                        angle = (float)Math.Atan2(vDir[1], vDir[0]);
                                        float fSizeBoost = 1f + m_nCastValue2 * 0.2f;
                                        MathHelpers.match(ref fSpeed, pTarget.fSpeed * 1.1f * fSizeBoost, 40f * (nDT / 1000f));
                                        fTmpSpeed = fSpeed;
                                    }
                                    break;
                                }
                            case SatelliteCastState.SATELLITE_STATE_PRECHARGE:
                                // Pre-charge counts `m_nCastValue` down and returns early, so the
                                // satellite does not move during it.
                                m_nCastValue -= nDT;
                                if (m_nCastValue <= 0)
                                {
                                    m_nCastState = 2;
                                }
                                return;
                            case SatelliteCastState.SATELLITE_STATE_CHARGING:
                                // The charge runs at a fixed speed of 80 and spends `m_fCastValue`
                                // as a distance budget; when the budget is gone the satellite
                                // moves to post-charge and skips this update's move.
                                fTmpSpeed = fSpeed = 80f;
                                m_fCastValue -= fSpeed * (nDT / 1000f);
                                if (m_fCastValue < 0f)
                                {
                                    m_nCastState = 3;
                                    return;
                                }
                                break;
                            case SatelliteCastState.SATELLITE_STATE_POSTCHARGE:
                                // Post-charge eases the speed back to the type speed by 40 per
                                // second and returns to turning once within 1.
                                MathHelpers.match(ref fSpeed, m_pType.nSpeed, 40f * (nDT / 1000f));
                                if (Math.Abs(fSpeed - m_pType.nSpeed) < 1f)
                                {
                                    m_nCastState = 0;
                                    return;
                                }
                                break;
                        }
                        break;
                    case PlaneCast.CAST_WAR_PLANE_SHOOTER:
                        switch ((ShooterCastState)m_nCastState)
                        {
                            case ShooterCastState.SHOOTER_STATE_READY:
                                // Ready: it looks for a target within an angle of 45 and 225 units
                                // of its drawn heading.
                                if (m_State == PlaneState.STATE_FLYING)
                                {
                                    Vec2D vDir = new Vec2D((float)Math.Cos(renderAngle), (float)Math.Sin(renderAngle));
                                    m_rTarget = (PlaneRef)acquireTarget(vDir, 45f, 225f, true, false);
                                    if (m_rTarget.isValid())
                                    {
                                        m_nCastState = 1;
                                        m_nCastValue = 1000;
                                    }
                                }
                                break;
                            case ShooterCastState.SHOOTER_STATE_AIMING:
                                {
                                    Vec2D vDir = new Vec2D((float)Math.Cos(renderAngle), (float)Math.Sin(renderAngle));
                                    // Aiming needs the target to stay in that cone for 1000 units,
                                    // or it gives up; then it starts a barrage.
                                    if (confirmTarget(m_rTarget.getValidPtr(), vDir, 45f, 225f))
                                    {
                                        m_nCastValue -= nDT;
                                        if (m_nCastValue <= 0)
                                        {
                                            m_nCastState = 2;
                                            m_nCastValue = 0;
                                            m_nCastValue2 = 0;
                                        }
                                    }
                                    else
                                    {
                                        m_nCastState = 0;
                                        m_rTarget.setNull();
                                    }
                                    break;
                                }
                            case ShooterCastState.SHOOTER_STATE_BARRAGE:
                                if (m_nCastValue > 0)
                                {
                                    m_nCastValue -= nDT;
                                }
                                // The barrage fires 5 bullets 250 units apart, each starting past
                                // the time grace and credited to this plane, then cools down for
                                // 1000 units.
                                if (m_State == PlaneState.STATE_FLYING && m_nCastValue <= 0)
                                {
                                    Plane pBullet = s_pGame.spawn(30, 1, false);
                                    if (pBullet != null)
                                    {
                                        Vec2D vDir = new Vec2D((float)Math.Cos(renderAngle), (float)Math.Sin(renderAngle));
                                        pBullet.angle = pBullet.renderAngle = (float)Math.Atan2(vDir[1], vDir[0]);
                                        pBullet.m_vPos = m_vPos + vDir * fSize;
                                        pBullet.m_nTime = 1201;
                                        pBullet.m_rCastRef = (PlaneRef)this;
                                        m_nCastValue2++;
                                        if (m_nCastValue2 == 5)
                                        {
                                            m_nCastState = 3;
                                            m_nCastValue = 1000;
                                            m_nCastValue2 = 0;
                                        }
                                        else
                                        {
                                            m_nCastValue = 250;
                                        }
                                        GlobalMembers.mgrSound.play(19, false);
                                    }
                                }
                                break;
                            case ShooterCastState.SHOOTER_STATE_COOLDOWN:
                                m_nCastValue -= nDT;
                                if (m_nCastValue <= 0)
                                {
                                    m_nCastState = 0;
                                }
                                break;
                        }
                        break;
                    case PlaneCast.CAST_WAR_PLANE_LASERER:
                        switch ((LasererCastState)m_nCastState)
                        {
                            case LasererCastState.LASERER_STATE_READY:
                                if (m_State == PlaneState.STATE_FLYING)
                                {
                                    Vec2D vDir = new Vec2D((float)Math.Cos(renderAngle), (float)Math.Sin(renderAngle));
                                    // Ready and aiming work as for the war shooter, with an angle
                                    // of 60 and a range of 150; aiming also tracks `m_vLaserDir`
                                    // toward the target.
                                    m_rTarget = (PlaneRef)acquireTarget(vDir, 60f, 150f, true, false);
                                    if (m_rTarget.isValid())
                                    {
                                        m_nCastState = 1;
                                        m_nCastValue = 1000;
                                    }
                                }
                                break;
                            case LasererCastState.LASERER_STATE_AIMING:
                                {
                                    if (m_State != PlaneState.STATE_FLYING)
                                    {
                                        m_nCastState = 0;
                                    }
                                    Vec2D vDir = new Vec2D((float)Math.Cos(renderAngle), (float)Math.Sin(renderAngle));
                                    if (confirmTarget(m_rTarget.getValidPtr(), vDir, 60f, 150f))
                                    {
                                        m_vLaserDir = m_rTarget.getRef().m_vPos - m_vPos;
                                        m_vLaserDir.normalise(1f);
                                        m_nCastValue -= nDT;
                                        if (m_nCastValue <= 0)
                                        {
                                            m_nCastState = 2;
                                            m_nCastValue = 1500;
                                            GlobalMembers.mgrSound.play(21, false);
                                        }
                                    }
                                    else
                                    {
                                        m_nCastState = 0;
                                        m_rTarget.setNull();
                                    }
                                    break;
                                }
                            case LasererCastState.LASERER_STATE_SHOOTING:
                                if (m_State != PlaneState.STATE_FLYING)
                                {
                                    m_nCastState = 0;
                                }
                                // For 1500 units the beam hits, every update, each valid target
                                // whose circle of 0.8 `fSize` crosses the 150-unit beam, crediting
                                // and promoting this plane per hit. A 1500-unit cooldown follows.
                                for (int i = 0; i < 32; i++)
                                {
                                    Plane pVictim = s_pGame.m_Planes[i];
                                    if (validTarget(pVictim))
                                    {
                                        Vec2D vHit = new Vec2D(0f);
                                        int nHit = LineFunctions.CircleSegmentIntersect(pVictim.m_vPos, pVictim.fSize * 0.8f, m_vPos, m_vPos + m_vLaserDir * 150f, ref vHit);
                                        if (nHit != 0)
                                        {
                                            pVictim.hitPlane(m_pType.cast);
                                            s_pGame.scoreHit(pVictim, this);
                                            promoteRank();
                                        }
                                    }
                                }
                                m_nCastValue -= nDT;
                                if (m_nCastValue <= 0)
                                {
                                    m_nCastState = 3;
                                    m_nCastValue = 1500;
                                }
                                break;
                            case LasererCastState.LASERER_STATE_COOLDOWN:
                                m_nCastValue -= nDT;
                                if (m_nCastValue <= 0)
                                {
                                    m_nCastState = 0;
                                }
                                break;
                        }
                        break;
                    case PlaneCast.CAST_WAR_PLANE_LAUNCHER:
                        switch ((LauncherCastState)m_nCastState)
                        {
                            case LauncherCastState.LAUNCHER_STATE_READY:
                                // The launcher waits for a target given from outside through
                                // `assignTarget`, since it never searches on its own.
                                if (m_State == PlaneState.STATE_FLYING && m_rTarget.isValid())
                                {
                                    m_nCastState = 1;
                                    m_nCastValue = 1500;
                                }
                                break;
                            case LauncherCastState.LAUNCHER_STATE_AIMING:
                                if (m_rTarget.isValid())
                                {
                                    // After 1500 units of aiming it launches a missile slightly
                                    // ahead along its heading. The launcher and missile link to
                                    // each other through `m_rCastRef` so the launcher can keep
                                    // guiding it.
                                    m_nCastValue -= nDT;
                                    if (m_nCastValue <= 0)
                                    {
                                        Plane pMissile = s_pGame.spawn(31, 1, false);
                                        if (pMissile != null)
                                        {
                                            Vec2D vDir = new Vec2D((float)Math.Cos(angle), (float)Math.Sin(angle));
                                            pMissile.m_vPos = m_vPos + vDir * 1.5f;
                                            pMissile.renderAngle = pMissile.angle = angle;
                                            pMissile.m_nTime = 1201;
                                            pMissile.m_rCastRef = (PlaneRef)this;
                                            m_rCastRef = (PlaneRef)pMissile;
                                            m_nCastState = 2;
                                            GlobalMembers.mgrSound.play(20, false);
                                        }
                                    }
                                }
                                else
                                {
                                    m_nCastState = 0;
                                    m_nCastValue = 0;
                                    m_rTarget.setNull();
                                }
                                break;
                            case LauncherCastState.LAUNCHER_STATE_SHOOTING:
                                {
                                    Plane pTarget = m_rTarget.getValidPtr();
                                    Plane pMissile = m_rCastRef.getValidPtr();
                                    if (pTarget != null && pMissile != null)
                                    {
                                        // Guidance adds the unit direction to the target, weighted
                                        // by `nDT * 0.3 / distance`, to the missile's heading, so
                                        // it turns harder when close. At 100 units with `nDT` 16
                                        // the added part is 0.048.
                                        Vec2D vMissileDir = new Vec2D((float)Math.Cos(pMissile.angle), (float)Math.Sin(pMissile.angle));
                                        Vec2D vToTarget = pTarget.m_vPos - pMissile.m_vPos;
                                        float fDist = vToTarget.mag();
                                        vToTarget.normalise(1f);
                                        vMissileDir += vToTarget * (float)nDT * (1f / fDist) * 0.3f;
                                        pMissile.angle = (float)Math.Atan2(vMissileDir[1], vMissileDir[0]);
                                    }
                                    else
                                    {
                                        m_nCastState = 0;
                                        m_nCastValue = 0;
                                        m_rTarget.setNull();
                                        m_rCastRef.setNull();
                                    }
                                    break;
                                }
                        }
                        break;
                    case PlaneCast.CAST_WAR_PLANE_DROPPER:
                        // Every 5000 units, if any valid target is within 60 units, a mine is laid
                        // one `fSize` behind the plane.
                        if (m_nCastValue > 0)
                        {
                            m_nCastValue -= nDT;
                        }
                        if (m_State == PlaneState.STATE_FLYING && m_nCastValue <= 0)
                        {
                            Plane pNearby = acquireTarget(new Vec2D(0f, 0f), -1f, 60f, false, false);
                            if (pNearby != null)
                            {
                                Plane pMine = s_pGame.spawn(32, 1, false);
                                if (pMine != null)
                                {
                                    Vec2D vBack = new Vec2D(-(float)Math.Cos(renderAngle), -(float)Math.Sin(renderAngle));
                                    pMine.m_vPos = m_vPos + vBack * fSize;
                                    pMine.m_nTime = 1201;
                                    pMine.m_rCastRef = (PlaneRef)this;
                                    m_nCastValue = 5000;
                                    GlobalMembers.mgrSound.play(9, false);
                                }
                            }
                        }
                        break;
                    case PlaneCast.CAST_WAR_PLANE_TURRET:
                        // A turret moves only in its moving phase; it is otherwise stationary.
                        fTmpSpeed = 0f;
                        switch ((TurretCastState)m_nCastState)
                        {
                            case TurretCastState.TURRET_STATE_MOVING:
                                // Reaching the end of a path of more than one point starts 1000
                                // units of sieging before shooting. A new path ends shooting with
                                // 1000 units of unsieging before moving again.
                                if (path.nPathPoints > 1 && nChasingPathPoint >= path.nPathPoints)
                                {
                                    m_nCastState = 1;
                                    m_nCastValue = 0;
                                }
                                else
                                {
                                    fTmpSpeed = fSpeed;
                                }
                                break;
                            case TurretCastState.TURRET_STATE_SIEGING:
                                m_nCastValue += nDT;
                                if (m_nCastValue >= 1000)
                                {
                                    m_nCastState = 2;
                                    m_nCastValue = 0;
                                }
                                break;
                            case TurretCastState.TURRET_STATE_SHOOTING:
                                if (nChasingPathPoint < path.nPathPoints)
                                {
                                    m_nCastState = 3;
                                    m_nCastValue = 0;
                                }
                                else
                                {
                                    if (m_nCastValue > 0)
                                    {
                                        m_nCastValue -= nDT;
                                    }
                                    Vec2D vAim = new Vec2D((float)Math.Cos(angle), (float)Math.Sin(angle));
                                    // While deployed, it turns toward the target nearest in angle
                                    // within 150 units, at 100 per second, and fires when its
                                    // drawn heading is within 5 of the target, at most once per
                                    // 2000 units.
                                    Plane pTarget = acquireTarget(vAim, 360f, 150f, true, true);
                                    if (pTarget != null)
                                    {
                                        Vec2D vToTarget = pTarget.m_vPos - m_vPos;
                                        FCHelpers.matchDir(ref vAim, vToTarget, 100f * (nDT / 1000f));
                                        angle = (float)Math.Atan2(vAim[1], vAim[0]);
                                        vAim.set((float)Math.Cos(renderAngle), (float)Math.Sin(renderAngle));
                                        float fAimError = vAim.getAngleBetween(vToTarget);
                                        if (fAimError < 5f && m_nCastValue <= 0)
                                        {
                                            Plane pBullet = s_pGame.spawn(30, 1, false);
                                            if (pBullet != null)
                                            {
                                                vToTarget.normalise(1f);
                                                pBullet.m_vPos = m_vPos + vToTarget * fSize;
                                                pBullet.renderAngle = pBullet.angle = (float)Math.Atan2(vToTarget[1], vToTarget[0]);
                                                pBullet.m_nTime = 1201;
                                                pBullet.m_rCastRef = (PlaneRef)this;
                                                m_nCastValue = 2000;
                                                GlobalMembers.mgrSound.play(9, false);
                                            }
                                        }
                                    }
                                }
                                break;
                            case TurretCastState.TURRET_STATE_UNSIEGING:
                                m_nCastValue += nDT;
                                if (m_nCastValue >= 1000)
                                {
                                    m_nCastState = 0;
                                    m_nCastValue = 0;
                                }
                                break;
                        }
                        break;
                    case PlaneCast.CAST_WAR_BULLET:
                        // A bullet spawned at time 1201 is removed once it has flown for
                        // `150/fSpeed` seconds, so its range is about 150 units. At speed 300 that
                        // is 0.5 seconds, or 500 time units.
                        if ((m_nTime - 1200) / 1000f > 150f / fSpeed)
                        {
                            s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                            m_State = PlaneState.STATE_INVALID;
                        }
                        break;
                    case PlaneCast.CAST_WAR_MINE:
                        switch ((MineCastState)m_nCastState)
                        {
                            case MineCastState.MINE_STATE_ARMING:
                                // A mine arms for 1000 units. It then waits up to 4000 units and
                                // is removed at that point, and within 45 units of any valid
                                // target it goes on alert.
                                m_nCastValue += nDT;
                                if (m_nCastValue >= 1000)
                                {
                                    m_nCastState = 1;
                                    m_nCastValue = 0;
                                }
                                break;
                            case MineCastState.MINE_STATE_READY:
                                {
                                    m_nCastValue += nDT;
                                    if (m_nCastValue >= 4000)
                                    {
                                        m_State = PlaneState.STATE_INVALID;
                                    }
                                    Plane pNearby = acquireTarget(new Vec2D(0f, 0f), -1f, 45f, false, false);
                                    if (pNearby != null)
                                    {
                                        m_nCastState = 2;
                                        m_nCastValue = 0;
                                    }
                                    break;
                                }
                            case MineCastState.MINE_STATE_ALERT:
                                m_nCastValue += nDT;
                                // After 1000 units of alert it blows up, hitting every valid
                                // target within 35 units plus the target's size, credits the
                                // mine's owner for each hit, and promotes the owner once if
                                // anything was hit.
                                if (m_nCastValue >= 1000)
                                {
                                    Plane pOwner = m_rCastRef.getValidPtr();
                                    int nHits = 0;
                                    for (int i = 0; i < 32; i++)
                                    {
                                        Plane pVictim = s_pGame.m_Planes[i];
                                        if (validTarget(pVictim))
                                        {
                                            Vec2D vToVictim = pVictim.m_vPos - m_vPos;
                                            if (!(vToVictim.mag() > 35f + pVictim.fSize))
                                            {
                                                pVictim.hitPlane(m_pType.cast);
                                                nHits++;
                                                s_pGame.scoreHit(pVictim, pOwner);
                                            }
                                        }
                                    }
                                    s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "");
                                    m_State = PlaneState.STATE_INVALID;
                                    GlobalMembers.mgrSound.play(14, false);
                                    if (nHits > 0 && pOwner != null)
                                    {
                                        pOwner.promoteRank();
                                    }
                                }
                                break;
                        }
                        break;
                    case PlaneCast.CAST_WAR_SHIP_MISSILE:
                        {
                            // Ship missiles skip the time grace and home on the nearest target in
                            // the same way as launcher missiles.
                            if (m_nTime <= 1200)
                            {
                                m_nTime = 1201;
                            }
                            Vec2D vDir = new Vec2D((float)Math.Cos(angle), (float)Math.Sin(angle));
                            Plane pTarget = acquireTarget(vDir, -1f, -1f, true, false);
                            if (pTarget != null)
                            {
                                Vec2D vToTarget = pTarget.m_vPos - m_vPos;
                                float fDist = vToTarget.mag();
                                vToTarget.normalise(1f);
                                vDir += vToTarget * (float)nDT * (1f / fDist) * 0.3f;
                                angle = (float)Math.Atan2(vDir[1], vDir[0]);
                            }
                            break;
                        }
                }

                // An attached plane does not follow a path here; it only drops the link and the
                // on-target flag once its parent turns invalid.
                if (m_rParent.isSet())
                {
                    if (m_rParent.getRef().m_State == PlaneState.STATE_INVALID)
                    {
                        bPlaneOnTarget = false;
                        m_rParent.setNull();
                    }
                }
                else if (nChasingPathPoint >= 0 && nChasingPathPoint < path.nPathPoints)
                {
                    Vec2D vToPoint = path.pathPoints[nChasingPathPoint].vPos - m_vPos;
                    float fStepDist = fTmpSpeed * nDT * 0.001f;
                    // Path points closer than this update's step distance are skipped. For
                    // example, at speed 60 with `nDT` 16 the step is 0.96 units, so points within
                    // that radius are passed.
                    while (vToPoint.magSqr() < fStepDist * fStepDist)
                    {
                        nChasingPathPoint++;
                        if (nChasingPathPoint >= path.nPathPoints)
                        {
                            break;
                        }
                        vToPoint = path.pathPoints[nChasingPathPoint].vPos - m_vPos;
                    }
                    if (nChasingPathPoint < path.nPathPoints)
                    {
                        angle = (float)Math.Atan2(vToPoint[1], vToPoint[0]);
                        // Passing beyond the landing index starts the landing, while running off
                        // the end of the path while on target lands and removes the plane.
                        if (nChasingPathPoint > nLandingPathPoint)
                        {
                            LandPlane();
                        }
                    }
                    else if (bPlaneOnTarget)
                    {
                        LandPlane();
                        m_State = PlaneState.STATE_INVALID;
                    }
                }
                else if (m_pType != null && m_pType.cast == PlaneCast.CAST_MISSILE_BOSS)
                {
                    // Without a path, a boss missile is removed within 35 units of the top or
                    // bottom, within 70 of the left side, or beyond x 480.
                    float fMargin = 35f;
                    if (m_vPos[1] < fMargin)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                        m_State = PlaneState.STATE_INVALID;
                    }
                    if (m_vPos[1] > 320f - fMargin)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                        m_State = PlaneState.STATE_INVALID;
                    }
                    fMargin *= 2f;
                    if (m_vPos[0] < fMargin)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                        m_State = PlaneState.STATE_INVALID;
                    }
                    if (m_vPos[0] > 480f)
                    {
                        s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
                        m_State = PlaneState.STATE_INVALID;
                    }
                }
                else if (m_pType != null && m_pType.bCanLeaveScreen)
                {
                    // Types allowed to leave the screen are removed once they are more than their
                    // size plus 5 units outside, but only after 5000 units of life, so they can
                    // first fly in.
                    if (m_nTime > 5000)
                    {
                        float fMargin = fSize + 5f;
                        if (m_vPos[1] < -fMargin)
                        {
                            m_State = PlaneState.STATE_INVALID;
                        }
                        if (m_vPos[1] > 320f + fMargin)
                        {
                            m_State = PlaneState.STATE_INVALID;
                        }
                        if (m_vPos[0] < -fMargin)
                        {
                            m_State = PlaneState.STATE_INVALID;
                        }
                        if (m_vPos[0] > 480f + fMargin)
                        {
                            m_State = PlaneState.STATE_INVALID;
                        }
                    }
                }
                else
                {
                    bool bAtEdge = false;
                    bool bBounced = false;
                    // Within 16 units of an edge, a plane heading into that wall is mirrored off
                    // it: `wall + π + (wall - angle)`. For example, at the top wall (-π/2), a
                    // heading of -π/4 becomes π/4.
                    if (m_vPos[1] < 16f)
                    {
                        float fWall = -1.5707964f;
                        if (DefineConstants.ABS(FCHelpers.normalizeRadianAngle(angle - fWall)) < 1.5707964f)
                        {
                            angle = fWall + 3.1415927f + (fWall - angle);
                            bBounced = true;
                        }
                        bAtEdge = true;
                    }
                    if (m_vPos[1] > 304f)
                    {
                        float fWall = 1.5707964f;
                        if (DefineConstants.ABS(FCHelpers.normalizeRadianAngle(angle - fWall)) < 1.5707964f)
                        {
                            angle = fWall + 3.1415927f + (fWall - angle);
                            bBounced = true;
                        }
                        bAtEdge = true;
                    }
                    if (m_vPos[0] < 16f)
                    {
                        float fWall = 3.1415927f;
                        if (DefineConstants.ABS(FCHelpers.normalizeRadianAngle(angle - fWall)) < 1.5707964f)
                        {
                            angle = fWall + 3.1415927f + (fWall - angle);
                            bBounced = true;
                        }
                        bAtEdge = true;
                    }
                    if (m_vPos[0] > 464f)
                    {
                        float fWall = 0f;
                        if (DefineConstants.ABS(FCHelpers.normalizeRadianAngle(angle - fWall)) < 1.5707964f)
                        {
                            angle = fWall + 3.1415927f + (fWall - angle);
                            bBounced = true;
                        }
                        bAtEdge = true;
                    }
                    if (bAtEdge)
                    {
                        // A satellite that bounces off an edge explodes instead.
                        if (m_pType != null && m_pType.cast == PlaneCast.CAST_WAR_PLANE_SATELLITE)
                        {
                            if (bBounced)
                            {
                                s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP, m_vPos, "");
                                m_State = PlaneState.STATE_INVALID;
                                GlobalMembers.mgrSound.play(14, false);
                                return;
                            }
                        }
                        // Near an edge, every other plane also turns 2.5% toward the centre
                        // (240,160), so it drifts back into play.
                        Vec2D vToCentre = new Vec2D(240f, 160f);
                        vToCentre -= m_vPos;
                        float fCentreAngle = MathHelpers.radians(vToCentre.get2DAngle());
                        MathHelpers.matchAngleScale(ref angle, fCentreAngle, 0.025f);
                    }
                    path.planeAngle = angle;
                    // Types that can stop stand still when they have no path.
                    if (m_pType.bCanStop)
                    {
                        fTmpSpeed = 0f;
                    }
                }
                float fSeconds = nDT * 0.001f;
                // `angle` and `fTmpSpeed` turn into the step `xDir`/`yDir`, with `nDT` converted
                // to seconds.
                xDir = (float)Math.Cos(angle) * fTmpSpeed * fSeconds;
                yDir = (float)Math.Sin(angle) * fTmpSpeed * fSeconds;
                m_vPos[0] += xDir;
                m_vPos[1] += yDir;
                fLastSpeed = fTmpSpeed;
                angle = FCHelpers.normalizeRadianAngle(angle);
                renderAngle = FCHelpers.normalizeRadianAngle(renderAngle);
                // `renderAngle` closes `nDT * 0.005` of the remaining turn each update, so at
                // `nDT` 16 it closes 8%.
                float fTurn = FCHelpers.normalizeRadianAngle(angle - renderAngle);
                renderAngle += fTurn * nDT * 0.005f;
                if (path.nPathPoints > 1)
                {
                    if (nPathTime == 0)
                    {
                        renderAngle = angle;
                    }
                    nPathTime += nDT;
                }
            }
        }

        public void updateCast(int nDt)
        {
        }

        /// <summary>
        /// Draws the edge marker showing where a plane enters the screen, while the plane is
        /// outside and for 500 time units after it comes in.
        /// </summary>
        public void renderOutsideMarker()
        {
            if (m_State != PlaneState.STATE_FLYING)
            {
                return;
            }
            if (m_rParent.isSet())
            {
                return;
            }
            // Once a recorded entry is more than 500 units old, the marker is finished for good.
            if (m_nEnterTime > 0 && m_nTime - m_nEnterTime > 500)
            {
                return;
            }
            float fX = m_vPos[0];
            float fY = m_vPos[1];
            bool bOutside = false;
            float fEdgeX = fX;
            float fEdgeY = fY;
            float fEdgeAngle = 1.5707964f;
            // The marker point is where the line along the current heading meets that edge. For
            // the top edge `x` moves by `-y / tan(angle)`; the vertical edges use `tan` directly.
            if (fEdgeY < -0.1f)
            {
                bOutside = true;
                fEdgeX = fX + (0f - fEdgeY) / (float)Math.Tan(angle);
                fEdgeY = 0f;
                fEdgeAngle = -1.5707964f;
            }
            else if (fEdgeY > 320.1f)
            {
                bOutside = true;
                fEdgeX = fX + (320f - fEdgeY) / (float)Math.Tan(angle);
                fEdgeY = 320f;
                fEdgeAngle = 1.5707964f;
            }
            else if (fEdgeX < -0.1f)
            {
                bOutside = true;
                fEdgeY = fY + (0f - fEdgeX) * (float)Math.Tan(angle);
                fEdgeX = 0f;
                fEdgeAngle = 3.1415927f;
            }
            else if (fEdgeX > 480.1f)
            {
                bOutside = true;
                fEdgeY = fY + (480f - fEdgeX) * (float)Math.Tan(angle);
                fEdgeX = 480f;
                fEdgeAngle = 0f;
            }
            // While outside, the entry time is refreshed every update, so the 500-unit fade starts
            // when the plane actually crosses in.
            if (bOutside)
            {
                inx = fEdgeX;
                iny = fEdgeY;
                m_fEnterAngle = fEdgeAngle;
                m_nEnterTime = m_nTime;
            }
            // A plane that never went outside keeps the -10000 enter time, which puts this
            // difference above 10000 and hides the marker.
            if (m_nTime > 0 && m_nTime - m_nEnterTime < 500)
            {
                int nMarker = 0;
                // The marker colour comes from the carrier (4), a person's runway tag minus one,
                // or runway tags 1 to 4 mapped to 0 to 3; other planes get no marker.
                if (m_pType.cast == PlaneCast.CAST_CARRIER)
                {
                    nMarker = 4;
                }
                else if (m_pType.cast == PlaneCast.CAST_ADRIFT_PERSON)
                {
                    nMarker = m_nCastValue - 1;
                }
                else if ((int)m_pType.nRunwayTag >= 1 && (int)m_pType.nRunwayTag <= 4)
                {
                    nMarker = (int)m_pType.nRunwayTag - 1;
                }
                else
                {
                    return;
                }
                int nImgMarker = s_nImgMarker[nMarker];
                int nImgArrow = s_nImgMarkerArrow[nMarker];
                // The size pulses between 0.8 and 1.0, about every 667 time units, and shrinks
                // linearly to 0 over the 500 units after entry.
                float fPulse = 0.8f + 0.2f * (0.5f * (float)Math.Cos(6.2831855f * m_nTime * 0.0015f) + 0.5f);
                fPulse *= 1f - (m_nTime - m_nEnterTime) / 500f;
                Vec2D vEdgeDir = new Vec2D((float)Math.Cos(m_fEnterAngle), (float)Math.Sin(m_fEnterAngle));
                Vec2D vMarkerSize = GlobalMembers.mgrTexture.getImgSize(nImgMarker, true) * GlobalMembers.g_GameState.nGameScaleInv * fPulse;
                Vec2D vArrowSize = GlobalMembers.mgrTexture.getImgSize(nImgArrow, true) * GlobalMembers.g_GameState.nGameScaleInv * fPulse;
                vArrowSize.rotate(MathHelpers.degrees(m_fEnterAngle + 1.5707964f));
                vArrowSize.set(Math.Abs(vArrowSize[0]), Math.Abs(vArrowSize[1]));
                WPGL.glColor4f(1f, 1f, 1f, 1f);
                // `vEdgeDir` points outward, so subtracting it pulls the marker inside the screen:
                // half the marker size plus 0.6 of the arrow size from the edge point.
                Vec2D vDrawPos = new Vec2D(inx, iny) - vEdgeDir * vMarkerSize * 0.5f - vEdgeDir * vArrowSize * 0.6f;
                helper.drawImage(nImgMarker, vDrawPos, true, GlobalMembers.g_GameState.nGameScaleInv * fPulse);
                WPGL.glPushMatrix();
                vDrawPos = new Vec2D(inx, iny) - vEdgeDir * vArrowSize * 0.5f;
                WPGL.glTranslatef(vDrawPos[0], vDrawPos[1], 0f);
                WPGL.glRotatef(MathHelpers.degrees(m_fEnterAngle + 1.5707964f), 0f, 0f, 1f);
                helper.drawImage(nImgArrow, Vec2D.vZERO, true, GlobalMembers.g_GameState.nSpriteScaleInv * fPulse);
                WPGL.glPopMatrix();
            }
        }

        /// <summary>
        /// Draws the plane and its cast overlays, either directly or through `pBatch` when one is
        /// given.
        /// </summary>
        public void render(FCSpriteBatch pBatch = null)
        {
            if (m_State == PlaneState.STATE_INVALID)
            {
                return;
            }
            float fDrawScale = fScale;
            PColour colour = new PColour(1f, 1f, 1f, 1f);
            switch (m_pType.cast)
            {
                case PlaneCast.CAST_CARRIER:
                    {
                        // The carrier's flame flickers around 15 units long, varying by up to
                        // about 3.75. The drawn heading is set from the hull angle in
                        // `m_fCastValue`, so the carrier turns in `render` rather than in
                        // `update`.
                        float fFlame = 15f + 1.5f * (1.5f * (float)Math.Sin(m_nTime / 50f) + (float)Math.Sin(m_nTime / 40f));
                        renderAngle = m_fCastValue;
                        WPGL.glPushMatrix();
                        WPGL.glTranslatef(m_vPos[0], m_vPos[1], 0f);
                        WPGL.glRotatef(MathHelpers.degrees(renderAngle), 0f, 0f, 1f);
                        WPGL.glColor4f(1f, 1f, 1f, 1f);
                        GlobalMembers.mgrTexture.apply(s_pGame.m_pBaseImages[3], false);
                        helper.fillRect(-fSize * 0.9f - fFlame, -6f, fFlame, 12f, 0f);
                        WPGL.glPopMatrix();
                        break;
                    }
                case PlaneCast.CAST_ADRIFT_PERSON:
                    colour.set(255, 255, 255, 255);
                    // A rescued person is darkened 30% toward black; a free person without a path
                    // spins slowly.
                    if (m_rParent.isValid())
                    {
                        colour.interpPerc(new PColour(0, 0, 0, 255), 0.3f);
                    }
                    else if (path.nPathPoints <= 0)
                    {
                        renderAngle = m_nTime * 0.001f;
                    }
                    break;
                case PlaneCast.CAST_WAR_PLANE_SHOOTER:
                    if (m_nCastState == 1)
                    {
                        // The muzzle glow fades in over the 1000-unit aim and flickers to half
                        // strength at random.
                        float fCharge = 1f - m_nCastValue / 1000f;
                        float fAlpha = fCharge;
                        if ((GlobalMembers.g_Random.Next(65536) & 1) != 0)
                        {
                            fAlpha *= 0.5f;
                        }
                        WPGL.glColor4f(1f, 1f, 1f, fAlpha);
                        Vec2D vForward = new Vec2D((float)Math.Cos(renderAngle), (float)Math.Sin(renderAngle));
                        Vec2D vMuzzle = m_vPos + vForward * fSize * 1f;
                        plasmaSprite.draw(vMuzzle, MathHelpers.degrees(renderAngle) + 180f, 0.8f * GlobalMembers.g_GameState.nSpriteScaleInv);
                    }
                    break;
                case PlaneCast.CAST_WAR_PLANE_LASERER:
                    if (m_nCastState == 1 || m_nCastState == 2)
                    {
                        float fAlpha = 1f;
                        // While aiming, the beam shows at up to 0.3 alpha, rising as the aim
                        // completes; while shooting it is full and flickers an additive highlight
                        // at random.
                        if (m_nCastState == 1)
                        {
                            fAlpha = 1f - m_nCastValue / 1000f;
                            fAlpha *= 0.3f;
                        }
                        WPGL.glColor4f(1f, 1f, 1f, fAlpha);
                        GlobalMembers.mgrTexture.apply(s_nImgLaser, false);
                        helper.fillLine(new Vec3D(m_vPos + m_vLaserDir * fSize), new Vec3D(m_vPos + m_vLaserDir * 150f), 5f);
                        if (m_nCastState == 2 && (GlobalMembers.g_Random.Next(65536) & 1) != 0)
                        {
                            helper.setBlend(helper.BlendMode.BLEND_ADD, false);
                            WPGL.glColor4f(1f, 1f, 1f, 1f);
                            GlobalMembers.mgrTexture.apply(s_nImgLaserHighlight, false);
                            helper.fillLine(new Vec3D(m_vPos + m_vLaserDir * fSize), new Vec3D(m_vPos + m_vLaserDir * 150f), 10f);
                            helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);
                        }
                    }
                    break;
                case PlaneCast.CAST_WAR_PLANE_TURRET:
                    {
                        float fLegIn = fSize * 0.5f;
                        float fLegOut = fSize * 1.3f;
                        Vec2D vLegSize = new Vec2D(5f, 5f);
                        float fExtend = 0f;
                        // Four legs at 45-degree diagonals slide from 0.5 to 1.3 `fSize` out while
                        // sieging and back while unsieging. In the moving phase none are drawn.
                        if (m_nCastState == 1)
                        {
                            fExtend = m_nCastValue / 1000f;
                        }
                        else if (m_nCastState == 3)
                        {
                            fExtend = 1f - m_nCastValue / 1000f;
                        }
                        else if (m_nCastState == 2)
                        {
                            fExtend = 1f;
                        }
                        else
                        {
                            break;
                        }
                        WPGL.glColor4f(1f, 1f, 1f, 1f);
                        GlobalMembers.mgrTexture.apply(s_nImgTurretLeg, false);
                        for (int i = 0; i < 4; i++)
                        {
                            WPGL.glPushMatrix();
                            WPGL.glTranslatef(m_vPos[0], m_vPos[1], 0f);
                            WPGL.glRotatef(45f + i * 90f, 0f, 0f, 1f);
                            WPGL.glTranslatef((1f - fExtend) * fLegIn + fExtend * fLegOut, 0f, 0f);
                            helper.fillRect(vLegSize * -0.5f, vLegSize, 0f);
                            WPGL.glPopMatrix();
                        }
                        break;
                    }
                case PlaneCast.CAST_WAR_PLANE_LAUNCHER:
                    if (m_rTarget.isValid())
                    {
                        // The crosshair is 3 times the target's size. It spins while aiming,
                        // flashes red every 128 time units while shooting, and is joined to the
                        // launcher by a line ending at its rim.
                        float fAlpha = 0.8f;
                        float fSpin = 0f;
                        PColour crosshairColour = new PColour(1f, 1f, 1f, 1f);
                        if (m_nCastState == 1)
                        {
                            fAlpha = 1f - m_nCastValue / 1500f;
                            fAlpha = 0.3f + fAlpha * 0.7f;
                            fSpin = m_nTime % 3000 / 3000f;
                        }
                        else if (m_nCastState == 2)
                        {
                            crosshairColour.set(1f, 0f, 0f, 1f);
                            if ((m_nTime & 128) != 0)
                            {
                                fAlpha = 0.3f;
                            }
                        }
                        crosshairColour.apply(fAlpha);
                        GlobalMembers.mgrTexture.apply(s_nImgCrosshair, false);
                        WPGL.glPushMatrix();
                        WPGL.glTranslatef(m_rTarget.getRef().m_vPos[0], m_rTarget.getRef().m_vPos[1], 0f);
                        WPGL.glRotatef(fSpin * 360f, 0f, 0f, 1f);
                        Vec2D vCrosshairSize = new Vec2D(m_rTarget.getRef().fSize, m_rTarget.getRef().fSize) * 2f * 1.5f;
                        helper.fillRect(vCrosshairSize * -0.5f, vCrosshairSize, 0f);
                        WPGL.glPopMatrix();
                        Vec2D vToTarget = m_rTarget.getRef().m_vPos - m_vPos;
                        vToTarget.normalise(1f);
                        GlobalMembers.mgrTexture.remove(false);
                        helper.drawLine(new Vec3D(m_vPos), new Vec3D(m_rTarget.getRef().m_vPos - vToTarget * vCrosshairSize[0] * 0.5f));
                    }
                    break;
                case PlaneCast.CAST_WAR_PLANE_DROPPER:
                    break;
                case PlaneCast.CAST_WAR_PLANE_BOMB:
                    break;
            }
            // The rank badge, `s_nImgRank[m_nRank - 1]`, sits 1.5 sizes below the plane and
            // flashes larger for the 500 units after a promotion.
            if (m_nRank > 0)
            {
                Vec2D vRankPos = m_vPos;
                vRankPos[1] += fSize * 1.5f;
                Vec2D vRankSize = GlobalMembers.mgrTexture.getImgSize(s_nImgRank[m_nRank - 1], true) * GlobalMembers.g_GameState.nGameScaleInv;
                WPGL.glColor4f(1f, 1f, 0f, 1f);
                GlobalMembers.mgrTexture.apply(s_nImgRank[m_nRank - 1], false);
                helper.fillRect(vRankPos + vRankSize * -0.5f, vRankSize, 0f);
                if (m_nRankTimer > 0)
                {
                    float fFlash = 1f - m_nRankTimer / 500f;
                    vRankSize *= 1f + fFlash * 2f;
                    WPGL.glColor4f(1f, 1f, 1f, 1f - fFlash);
                    helper.fillRect(vRankPos + vRankSize * -0.5f, vRankSize, 0f);
                }
            }
            if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR && m_pType.bCountMe && m_pType.cast != PlaneCast.CAST_CARGO_MISSILES)
            {
                float fDotRadius = 2f;
                // Health dots are centred 8 units apart. For example, 3 health puts dots at -8, 0
                // and +8 from the plane's x.
                float fBarWidth = (m_nHealth - 1) * 4 * fDotRadius;
                Vec2D vDotPos = m_vPos - new Vec2D(fBarWidth * 0.5f, fSize * 1f);
                GlobalMembers.mgrTexture.remove(false);
                WPGL.glColor4f(1f, 0f, 0f, 1f);
                for (int i = 0; i < m_nHealth; i++)
                {
                    helper.fillCircle(new Vec3D(vDotPos), fDotRadius);
                    vDotPos[0] += 4f * fDotRadius;
                }
            }
            if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR && m_pType.bCountMe)
            {
                // Counted war planes are tinted redder as they lose health: green and blue are
                // `health/3`.
                float fHealthTint = m_nHealth / 3f;
                colour.set(1f, fHealthTint, fHealthTint, 1f);
            }
            switch (m_State)
            {
                case PlaneState.STATE_COLLIDING:
                    {
                        float fBlink = 1f;
                        // A crashing plane blinks, hidden for half of every 256 scene-time units.
                        if ((s_pGame.m_nSceneTime & 255) < 128)
                        {
                            fBlink = 0f;
                        }
                        colour.apply(fBlink);
                        break;
                    }
                case PlaneState.STATE_LASERED:
                case PlaneState.STATE_FLYING:
                    if (!bCollide)
                    {
                        colour[3] = 0.5f;
                    }
                    else if (m_pType.cast == PlaneCast.CAST_CARGO_MONEY)
                    {
                        // A free money cargo flashes faint during the last 3000 units of its
                        // lifetime.
                        if (m_nCastValue > s_pGame.m_nCargoLifetime - 3000 && !m_rParent.isSet() && m_nTime % 300 > 150)
                        {
                            colour.set(1f, 1f, 1f, 0.2f);
                        }
                    }
                    else if (m_pType.cast == PlaneCast.CAST_WAR_PLANE_SATELLITE)
                    {
                        if (m_nCastState == 1 && (m_nTime & 256) != 0)
                        {
                            colour.set(1f, 0f, 0f, 1f);
                        }
                    }
                    else if (m_pType.cast == PlaneCast.CAST_WAR_MINE && m_nCastState == 2 && (m_nTime & 128) != 0)
                    {
                        colour.set(1f, 0f, 0f, 1f);
                    }
                    break;
                case PlaneState.STATE_LANDING:
                    fDrawScale *= 0.75f;
                    colour.set(1f, 1f, 1f, 0.5f);
                    break;
            }
            fDrawScale *= GlobalMembers.g_GameState.nSpriteScaleInv;
            colour.apply();
            // Planes on target use the plain sprite. When the chain's root has a path highlight
            // above 400, it is drawn additively with a glow that pulses twice over the 300-unit
            // window.
            if (bPlaneOnTarget)
            {
                Plane pRoot = this;
                while (pRoot.m_rParent.isValid())
                {
                    pRoot = pRoot.m_rParent.getPtr();
                }
                if (pRoot.nPathHighlight > 400)
                {
                    float fGlow = (pRoot.nPathHighlight - 400) / 300f;
                    fGlow = 1f - ((float)Math.Cos(fGlow * 2f * 6.2831855f) + 1f) * 0.5f;
                    FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_BLEND, fGlow, false);
                    WPGL.glColor4f(1f, 1f, 1f, fGlow);
                    helper.BlendMode lastMode = GlobalMembers.s_nLastMode;
                    helper.setBlend(helper.BlendMode.BLEND_ADD, false);
                    planeSprite.draw(m_vPos, 180f + MathHelpers.degrees(renderAngle), fDrawScale);
                    helper.setBlend(lastMode, false);
                    FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE, 1f, false);
                }
                else if (pBatch != null)
                {
                    pBatch.addSprite(planeSprite, m_vPos, 180f + MathHelpers.degrees(renderAngle), fDrawScale);
                }
                else
                {
                    planeSprite.draw(m_vPos, 180f + MathHelpers.degrees(renderAngle), fDrawScale);
                }
            }
            else if (pBatch != null)
            {
                pBatch.addSprite(planeSpriteGlow, m_vPos, 180f + MathHelpers.degrees(renderAngle), fDrawScale, colour);
            }
            else
            {
                planeSpriteGlow.draw(m_vPos, 180f + MathHelpers.degrees(renderAngle), fDrawScale);
            }
            if (m_nHighlightTimer > 0)
            {
                WPGL.glColor4f(1f, 1f, 1f, m_nHighlightTimer / 500f * 0.5f);
                GlobalMembers.mgrTexture.apply(s_nImgShipHighlight, false);
                Vec2D vHighlightSize = GlobalMembers.mgrTexture.getImgSize(s_nImgShipHighlight, true);
                helper.fillRect(m_vPos - vHighlightSize * 0.5f, vHighlightSize, 0f);
            }
            switch (m_pType.cast)
            {
                case PlaneCast.CAST_WAR_MINE:
                    {
                        float fRadiusScale = 35f / (bombRadiusSprite.m_vSize[0] * 0.5f);
                        // The radius ring is scaled to a 35-unit radius, matching the mine's blast
                        // reach. While arming it grows in four steps without spinning, it flickers
                        // in the last 1000 units before the 4000 timeout, and it flashes red on
                        // alert.
                        float fSpin = -m_nTime >> 4;
                        if (m_nCastState == 0)
                        {
                            float fArming = m_nCastValue / 1000f;
                            fRadiusScale *= (1f + (int)(fArming * 3f)) / 4f;
                            fSpin = 0f;
                            WPGL.glColor4f(1f, 1f, 1f, 1f);
                        }
                        else if (m_nCastState == 1)
                        {
                            if (m_nCastValue > 3000)
                            {
                                float fAlpha = (m_nTime & 128) != 0 ? 0.3f : 1f;
                                WPGL.glColor4f(1f, 1f, 1f, fAlpha);
                            }
                        }
                        else if (m_nCastState == 2)
                        {
                            if ((m_nTime & 128) != 0)
                            {
                                WPGL.glColor4f(1f, 0f, 0f, 1f);
                            }
                            else
                            {
                                WPGL.glColor4f(1f, 1f, 1f, 0f);
                            }
                        }
                        bombRadiusSprite.draw(m_vPos, fSpin, fRadiusScale);
                        break;
                    }
                case PlaneCast.CAST_PLANE_BOMB:
                    // The bomb's ring is drawn slightly larger than the computed blast radius,
                    // pulsing in alpha, and only while that radius is positive.
                    if (m_nCastState == 0 && m_fCastValue > 0f)
                    {
                        float fAlpha = 0.6f + (float)Math.Sin(m_nTime * 0.01f) * 0.25f;
                        WPGL.glColor4f(1f, 1f, 1f, fAlpha);
                        float fRadiusScale = m_fCastValue * 1.03f / (bombRadiusSprite.m_vSize[0] * 0.5f);
                        bombRadiusSprite.draw(m_vPos, -m_nTime >> 4, fRadiusScale);
                    }
                    break;
                case PlaneCast.CAST_PLANE_SPLITTER:
                    // An unsplit splitter draws a second copy 6 units behind itself.
                    if (m_nCastState == 0)
                    {
                        float fOffX = (float)Math.Cos(renderAngle + MathHelpers.radians(180f)) * 6f;
                        float fOffY = (float)Math.Sin(renderAngle + MathHelpers.radians(180f)) * 6f;
                        Vec2D vTwinPos = m_vPos;
                        vTwinPos[0] += fOffX;
                        vTwinPos[1] += fOffY;
                        Sprite twinSprite = bPlaneOnTarget ? planeSprite : planeSpriteGlow;
                        if (pBatch != null)
                        {
                            pBatch.addSprite(twinSprite, vTwinPos, 180f + MathHelpers.degrees(renderAngle), fDrawScale, colour);
                        }
                        else
                        {
                            twinSprite.draw(vTwinPos, 180f + MathHelpers.degrees(renderAngle), fDrawScale);
                        }
                    }
                    break;
                case PlaneCast.CAST_CARRIER:
                    {
                        Vec2D vStep = new Vec2D((float)Math.Cos(renderAngle + MathHelpers.radians(180f)) * 6f, (float)Math.Sin(renderAngle + MathHelpers.radians(180f)) * 6f);
                        // Cargo is drawn from 5 steps behind the centre, moving forward one step
                        // each. The last piece is larger and one extra step forward, matching the
                        // release point in `touchPlane`.
                        Vec2D vCargoPos = m_vPos;
                        vCargoPos += vStep * 5f;
                        PlaneType cargoType = s_pGame.getPlaneType(m_nCastValue2);
                        for (int i = 0; i < m_nCastState; i++)
                        {
                            float fCargoScale = 0.5f;
                            if (i == m_nCastState - 1)
                            {
                                fCargoScale = 0.8f;
                                vCargoPos -= vStep;
                            }
                            if (pBatch != null)
                            {
                                pBatch.addSprite(cargoType.m_SpriteColour, vCargoPos, 180f + MathHelpers.degrees(renderAngle), GlobalMembers.g_GameState.nGameScaleInv * fCargoScale, colour);
                            }
                            else
                            {
                                cargoType.m_SpriteColour.draw(vCargoPos, 180f + MathHelpers.degrees(renderAngle), GlobalMembers.g_GameState.nGameScaleInv * fCargoScale);
                            }
                            vCargoPos -= vStep;
                        }
                        break;
                    }
            }
            // The debug overlay shows the collision circle, the type's outline turned with the
            // sprite, and the rounded position.
            if (GlobalMembers.g_pVal.bDrawDebug)
            {
                GlobalMembers.mgrTexture.remove(false);
                WPGL.glColor4f(0.9f, 0.9f, 0.9f, 0.5f);
                helper.fillCircle(new Vec3D(m_vPos), fSize);
                for (int i = 0; i < m_pType.m_vSpline.Count; i++)
                {
                    int nNext = (i + 1) % m_pType.m_vSpline.Count;
                    Vec2D vFrom = new Vec2D(m_pType.m_vSpline[i] * fScale);
                    Vec2D vTo = new Vec2D(m_pType.m_vSpline[nNext] * fScale);
                    vFrom.rotate(180f + MathHelpers.degrees(renderAngle));
                    vTo.rotate(180f + MathHelpers.degrees(renderAngle));
                    WPGL.glColor4f(0f, 0f, 0f, 1f);
                    helper.drawLine(new Vec3D(m_vPos + vFrom), new Vec3D(m_vPos + vTo));
                }
                WPGL.glColor4f(1f, 1f, 1f, 1f);
                string strPos = string.Format("{0}, {1}", (int)m_vPos[0], (int)m_vPos[1]);
                GlobalMembers.mgrFont.renderStr(0, strPos, m_vPos[0], m_vPos[1] - 15f, 2, GlobalMembers.g_GameState.nGameScaleInv);
            }
        }

        /// <summary>
        /// Blinks the collision warning over the plane: every 256 units while crashing, every 128
        /// while `bWarning` is set. Large planes (drawn size above 40) use the bigger image, scaled
        /// to twice the size.
        /// </summary>
        public void renderWarning()
        {
            if (m_State == PlaneState.STATE_INVALID || m_pType == null)
            {
                return;
            }
            bool bShow = false;
            if (m_State == PlaneState.STATE_COLLIDING)
            {
                if ((m_nTime & 256) != 0)
                {
                    bShow = true;
                }
            }
            else if (bWarning && (m_nTime & 128) != 0)
            {
                bShow = true;
            }
            if (bShow)
            {
                Sprite warningSprite = planeWarningSprite;
                if (fScale * m_pType.nSize > 40f)
                {
                    warningSprite = planeWarningSpriteBig;
                }
                WPGL.glColor4f(1f, 1f, 1f, 1f);
                Vec2D vImgSize = GlobalMembers.mgrTexture.getImgSize(warningSprite.getImage(), true);
                warningSprite.draw(m_vPos, 0f, fScale * m_pType.nSize * 2f / vImgSize[0]);
            }
        }

        public void renderPath()
        {
            // No path is drawn for landing or free planes, nor for cargo, asteroids, stardust or
            // persons.
            if (m_State == PlaneState.STATE_LANDING || m_State == PlaneState.STATE_INVALID || m_pType == null)
            {
                return;
            }
            if (m_pType.cast == PlaneCast.CAST_CARGO_MONEY || m_pType.cast == PlaneCast.CAST_PLANE_ASTEROID || m_pType.cast == PlaneCast.CAST_PLANE_STARDUST || m_pType.cast == PlaneCast.CAST_CARGO_MISSILES || m_pType.cast == PlaneCast.CAST_ADRIFT_PERSON)
            {
                return;
            }
            PColour pathColour = new PColour(1f, 1f, 1f, 0.8f);
            float fHighlight = 0f;
            // A highlight above 400 pulses the path width from 1 to 1.6. Below that the width and
            // strength fade out; at 210 the highlight strength is 0.4.
            if (nPathHighlight > 0)
            {
                float fWidth = 1f;
                fHighlight = 1f;
                if (nPathHighlight > 400)
                {
                    float fPulse = (nPathHighlight - 400) / 300f;
                    fPulse = 1f - ((float)Math.Cos(fPulse * 2f * 6.2831855f) + 1f) * 0.5f;
                    fWidth = 1f + fPulse * 0.6f;
                }
                else
                {
                    fWidth = 1f * nPathHighlight / 400f;
                    fHighlight = nPathHighlight / 525f;
                    MathHelpers.clampVal(ref fHighlight, 0f, 1f);
                }
                pathColour.apply(fHighlight);
                path.renderTexture(s_nPathTex, nChasingPathPoint, fWidth);
                WPGL.glColor4f(1f, 1f, 1f, 1f);
            }
            if (m_pType.cast == PlaneCast.CAST_PLANE_BOMB)
            {
                pathColour.set(0.9f, 0.2f, 0.3f, 0.5f);
            }
            // The plain path fades as the highlight strengthens, so at full highlight only the
            // textured path shows.
            pathColour[3] *= 1f - fHighlight;
            GlobalMembers.g_PathRenderer.setColour(pathColour);
            GlobalMembers.mgrTexture.remove(false);
            path.render(m_vPos[0], m_vPos[1], nChasingPathPoint, 0);
            // A dot marks the path end while the plane is not yet on target.
            if (path.nPathPoints > 2 && !bPlaneOnTarget && nChasingPathPoint < path.nPathPoints)
            {
                pathColour.apply();
                WPGL.glColor4f(1f, 1f, 1f, 1f);
                GlobalMembers.mgrTexture.apply(s_nPathDot, false);
                Vec2D vDotHalf = new Vec2D(3f);
                helper.fillRect(path.pathPoints[path.nPathPoints - 1].vPos - vDotHalf, vDotHalf * 2f, 0f);
            }
        }

        /// <summary>
        /// Saves or loads the plane through one call order shared by both modes. Any field added
        /// must be placed at the same point for reading and writing. An invalid plane stores only
        /// its state.
        /// </summary>
        public void transferData(PFile f)
        {
            path.pPlane = this;
            int nState = (int)m_State;
            f.useInt(ref nState);
            m_State = (PlaneState)nState;
            if (m_State == PlaneState.STATE_INVALID)
            {
                return;
            }
            // The type is stored as its index, with -1 meaning none. On load the sprites get their
            // image from the type before their own data is read.
            int nTypeIndex = -1;
            if (m_pType != null)
            {
                nTypeIndex = m_pType.nIndex;
            }
            f.useInt(ref nTypeIndex);
            if (nTypeIndex < 0)
            {
                m_pType = null;
            }
            else
            {
                m_pType = s_pGame.m_pPlaneTypes[nTypeIndex];
            }
            if (f.getMode() == PFileMode.PMODE_READ && m_pType != null)
            {
                planeSprite.setImage(m_pType.m_nTexture, m_pType.m_nFrameSize);
                planeSpriteGlow.setImage(m_pType.m_nTextureGlow, m_pType.m_nFrameSize);
            }
            planeSprite.transferData(f);
            planeSpriteGlow.transferData(f);
            path.transferData(f);
            f.useInt(ref m_nIndex);
            f.useInt(ref m_nUID);
            // Links are stored as UIDs only; `m_rSpawner` and `fSpeedLimit` are not stored.
            f.useInt(ref m_rParent.nUID);
            f.useInt(ref nGroup);
            f.useInt(ref m_nCastState);
            f.useInt(ref m_nCastValue);
            f.useFloat(ref m_fCastValue);
            f.useInt(ref m_rCastRef.nUID);
            f.useVec2D(ref m_vPos);
            f.useVec2D(ref m_vOffset);
            f.useBool(ref bCollide);
            f.useFloat(ref fSize);
            f.useFloat(ref fScale);
            f.useInt(ref nScore);
            f.useFloat(ref angle);
            f.useFloat(ref renderAngle);
            f.useInt(ref nChasingPathPoint);
            f.useFloat(ref xDir);
            f.useFloat(ref yDir);
            f.useInt(ref nLastStateTime);
            f.useInt(ref nFrame);
            f.useBool(ref bWarning);
            f.useFloat(ref fSpeed);
            f.useFloat(ref m_nBoostMultiplier);
            f.useFloat(ref fLastSpeed);
            f.useFloat(ref fMaxSpeed);
            f.useInt(ref nPathTime);
            f.useInt(ref planeHighlightCount);
            f.useBool(ref bPlaneOnTarget);
            f.useInt(ref nWarningTime);
            f.useInt(ref nLandingPathPoint);
            f.useFloat(ref inx);
            f.useFloat(ref iny);
            f.useFloat(ref m_fEnterAngle);
            f.useInt(ref m_nEnterTime);
            f.useInt(ref m_nTime);
            f.useInt(ref m_nPauseTime);
            f.useInt(ref m_nHealth);
            f.useInt(ref m_nRank);
            f.useInt(ref m_nCastValue2);
            f.useVec2D(ref m_vLaserDir);
            f.useInt(ref m_rTarget.nUID);
        }

        /// <summary>
        /// Raises the rank by one, up to 8, starts the badge flash and adds the type score times
        /// the new rank. For example, a type score of 10 going to rank 2 adds 20.
        /// </summary>
        public void promoteRank()
        {
            if (m_nRank >= 8)
            {
                return;
            }
            m_nRank++;
            m_nRankTimer = 500;
            nScore += m_pType.nScore * m_nRank;
        }

        public void clearTarget()
        {
            m_rTarget.setNull();
        }

        /// <summary>
        /// Scans all 32 plane slots for targets that `validTarget` accepts, within `fMaxDistance`
        /// and `fMaxAngle` of `vDir`; a non-positive limit means no limit. It returns the closest
        /// by distance, or by angle with `bByAngle`, or the first match when `bClosest` is false.
        /// </summary>
        public Plane acquireTarget(Vec2D vDir, float fMaxAngle = -1f, float fMaxDistance = -1f, bool bClosest = true, bool bByAngle = false)
        {
            float fBestDist = 0f;
            float fBestAngle = 0f;
            Plane pBest = null;
            for (int i = 0; i < 32; i++)
            {
                Plane pCandidate = s_pGame.m_Planes[i];
                if (!validTarget(pCandidate))
                {
                    continue;
                }
                Vec2D vToCandidate = pCandidate.m_vPos - m_vPos;
                float fDist = vToCandidate.mag();
                if (fMaxDistance > 0f && fDist > fMaxDistance)
                {
                    continue;
                }
                float fAngle = vDir.getAngleBetween(vToCandidate);
                if (fMaxAngle > 0f && fAngle > fMaxAngle)
                {
                    continue;
                }
                if (bClosest)
                {
                    bool bBetter = false;
                    if (bByAngle)
                    {
                        bBetter = fAngle < fBestAngle;
                    }
                    else
                    {
                        bBetter = fDist < fBestDist;
                    }
                    // The first accepted candidate is always taken, so the zero starting values
                    // never block a result.
                    if (pBest == null || bBetter)
                    {
                        fBestDist = fDist;
                        fBestAngle = fAngle;
                        pBest = pCandidate;
                    }
                }
                else
                {
                    pBest = pCandidate;
                    break;
                }
            }
            return pBest;
        }

        /// <summary>
        /// Checks that a held target still exists and is valid and lies inside the same cone and
        /// range used to acquire it.
        /// </summary>
        public bool confirmTarget(Plane pOther, Vec2D vDir, float fMaxAngle = -1f, float fMaxDistance = -1f)
        {
            if (pOther == null)
            {
                return false;
            }
            if (!validTarget(pOther))
            {
                return false;
            }
            Vec2D vToOther = pOther.m_vPos - m_vPos;
            float fDist = vToOther.mag();
            if (fMaxDistance > 0f && fDist > fMaxDistance)
            {
                return false;
            }
            float fAngle = vDir.getAngleBetween(vToOther);
            if (fMaxAngle > 0f && fAngle > fMaxAngle)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only war casts have targets, and only flying ones: a satellite targets planes marked
        /// `bCanBeEaten`, and every war weapon targets satellites.
        /// </summary>
        public bool validTarget(Plane pOther)
        {
            if (pOther.m_State != PlaneState.STATE_FLYING)
            {
                return false;
            }
            switch (m_pType.cast)
            {
                case PlaneCast.CAST_WAR_PLANE_SATELLITE:
                    return pOther.m_pType.bCanBeEaten;
                case PlaneCast.CAST_WAR_PLANE_SHOOTER:
                case PlaneCast.CAST_WAR_PLANE_LASERER:
                case PlaneCast.CAST_WAR_PLANE_LAUNCHER:
                case PlaneCast.CAST_WAR_PLANE_DROPPER:
                case PlaneCast.CAST_WAR_PLANE_TURRET:
                case PlaneCast.CAST_WAR_BULLET:
                case PlaneCast.CAST_WAR_MISSILE:
                case PlaneCast.CAST_WAR_MINE:
                case PlaneCast.CAST_WAR_SHIP_MISSILE:
                    return pOther.m_pType.cast == PlaneCast.CAST_WAR_PLANE_SATELLITE;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets the target from outside, for example for the launcher, only while this plane is
        /// flying and the target is valid.
        /// </summary>
        public bool assignTarget(Plane pOther)
        {
            if (m_State != PlaneState.STATE_FLYING)
            {
                return false;
            }
            if (!validTarget(pOther))
            {
                return false;
            }
            m_rTarget = (PlaneRef)pOther;
            return true;
        }

        /// <summary>
        /// A hit from any source destroys the plane outright with smoke.
        /// </summary>
        public void hitPlane(PlaneCast source)
        {
            s_pGame.m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, m_vPos, "");
            m_State = PlaneState.STATE_INVALID;
        }

        /// <summary>
        /// Loads the images shared by all planes. Rank badges load only in war mode, so
        /// `clearSprites` must run under the same mode to unload them.
        /// </summary>
        public static void setupSprites()
        {
            warningRingSprite.setImage("level/collision_ring.png", -1f, false);
            planeWarningSprite.setImage("planes/collision_warning.png", -1f, false);
            planeWarningSpriteBig.setImage("planes/collision_carrier.png", -1f, false);
            s_nImgShipHighlight = GlobalMembers.mgrTexture.load("ship_highlight.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR)
            {
                for (int i = 0; i < 8; i++)
                {
                    s_nImgRank[i] = GlobalMembers.mgrTexture.load(string.Format("war/rank_{0}.png", i + 1), PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
                }
            }
            s_nPathTex = GlobalMembers.mgrTexture.load("line.png", PtoImgFormat.IMG_FORMAT_RGBA_88, false, false, -1);
            s_nPathDot = GlobalMembers.mgrTexture.load("dot.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            s_nImgMarker[0] = GlobalMembers.mgrTexture.load("level/warning_green.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            s_nImgMarker[1] = GlobalMembers.mgrTexture.load("level/warning_yellow.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            s_nImgMarker[2] = GlobalMembers.mgrTexture.load("level/warning_red.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            s_nImgMarker[3] = GlobalMembers.mgrTexture.load("level/warning_bonus.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            s_nImgMarker[4] = GlobalMembers.mgrTexture.load("level/warning_carrier.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            s_nImgMarkerArrow[0] = GlobalMembers.mgrTexture.load("level/warning_green_arrow.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            s_nImgMarkerArrow[1] = GlobalMembers.mgrTexture.load("level/warning_yellow_arrow.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            s_nImgMarkerArrow[2] = GlobalMembers.mgrTexture.load("level/warning_red_arrow.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            s_nImgMarkerArrow[3] = GlobalMembers.mgrTexture.load("level/warning_bonus_arrow.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            s_nImgMarkerArrow[4] = GlobalMembers.mgrTexture.load("level/warning_carrier_arrow.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
        }

        public static void clearSprites()
        {
            warningRingSprite.clear();
            planeWarningSprite.clear();
            planeWarningSpriteBig.clear();
            bombRadiusSprite.clear();
            plasmaSprite.clear();
            GlobalMembers.mgrTexture.unload(ref s_nImgShipHighlight);
            if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_WAR)
            {
                for (int i = 0; i < 8; i++)
                {
                    GlobalMembers.mgrTexture.unload(ref s_nImgRank[i]);
                }
            }
            GlobalMembers.mgrTexture.unload(ref s_nImgLaser);
            GlobalMembers.mgrTexture.unload(ref s_nImgLaserHighlight);
            GlobalMembers.mgrTexture.unload(ref s_nImgCrosshair);
            GlobalMembers.mgrTexture.unload(ref s_nImgTurretLeg);
            GlobalMembers.mgrTexture.unload(ref s_nPathTex);
            GlobalMembers.mgrTexture.unload(ref s_nPathDot);
            for (int i = 0; i < 5; i++)
            {
                GlobalMembers.mgrTexture.unload(ref s_nImgMarker[i]);
                GlobalMembers.mgrTexture.unload(ref s_nImgMarkerArrow[i]);
            }
        }

        /// <summary>
        /// Bot 2, when in use, may adjust the coin value before it is paid.
        /// </summary>
        private float calcCoins(int nCoins)
        {
            if (GlobalMembers.g_GameState.usingBot(2))
            {
                GlobalMembers.g_pBots[2].applyValueI(ref nCoins);
            }
            return nCoins;
        }

        /// <summary>
        /// Static sprites and image handles shared by every plane, filled by `setupSprites` and
        /// released by `clearSprites`.
        /// </summary>
        public static Sprite warningRingSprite = new Sprite();
        public static Sprite planeWarningSprite = new Sprite();
        public static Sprite planeWarningSpriteBig = new Sprite();
        public static Sprite bombRadiusSprite = new Sprite();
        public static Sprite plasmaSprite = new Sprite();
        public static int s_nImgShipHighlight = -1;
        public static int[] s_nImgRank = new int[8];
        public static int s_nImgLaser = -1;
        public static int s_nImgLaserHighlight = -1;
        public static int s_nImgCrosshair = -1;
        public static int s_nImgTurretLeg = -1;
        public static int[] s_nImgMarker = new int[] { -1, -1, -1, -1, -1 };
        public static int[] s_nImgMarkerArrow = new int[] { -1, -1, -1, -1, -1 };
        public static int s_nPathTex = -1;
        public static int s_nPathDot = -1;
        /// <summary>
        /// `s_pParticles` is used for the bomb blast; every other effect and all game calls go
        /// through `s_pGame`, which must be set before any plane updates or renders.
        /// </summary>
        public static Particles s_pParticles = null;
        public static SceneGame s_pGame = null;
    }
}
