/*
 * Per-frame simulation and background and overlay drawing for the gameplay scene. update is the
 * tick driver: it turns a pending back-button request into a pause click, eases the HUD labels,
 * runs the tip, death, life and pause timers, hands off to the bar, warning, bot, path, plane,
 * timer, scrolling and message updates, fires the mothership turrets, and ends by checking whether
 * the player has run out of lives. updateScrolling moves the parallax image slots, and
 * renderScrolling draws those same slots: 0–1 pinned to the top or bottom edge, 2–3 midground, 4
 * additive, 5–14 scaled layers and 15–24 speed lines. The timers kept in member fields (pause,
 * life, death, turret and warning times) are written by the update methods and read by the render
 * methods, so each render shows the state left by the last update.
 */
using System;
namespace FCArcade
{
    public partial class SceneGame : Scene
    {
        /// <summary>
        /// Order matters: the lose-all-lives check returns early, so on that frame the global plane
        /// publish and the index sort at the end are skipped.
        /// </summary>
        public override void update(int nDT)
        {
            // The flag is cleared before the event is raised, so one back press produces exactly
            // one pause-button click through the normal GUI event path.
            if(GlobalMembers.g_bHandleBackButton)	
            {
                GlobalMembers.g_bHandleBackButton = false;
                guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_PAUSE, 0));
            }
            
            m_pLblScore.setTarget(GlobalMembers.g_GameState.nScoreL, 0.1f);
            // The cash label counts toward the profile's stored coins plus the coins earned this
            // run, so the two always show as one total.
            m_pLblCash.setTarget(GlobalMembers.g_pProfile.getCoins() + GlobalMembers.g_GameState.nCoinsEarnt, 0.1f);
            // Eases the cash label scale back toward 1.0 using a step of nDT * 0.002, which is
            // 0.032 for a 16 ms frame, undoing the pulse set below.
            MathHelpers.match(ref m_pLblCash.m_nScale, (float)(1.0), (float)(nDT * 0.002));

            // A positive m_nCoinsScale marks a pending coin pulse. It fires only once the count-up
            // animation has finished, and it is then set to -0.5 so it cannot fire again. The buy
            // promotion is raised only at that moment.
            if(!m_pLblCash.isAnimating() && m_nCoinsScale > 0.0f) 
            {
                m_pLblCash.m_nScale = (float)(1.0 + m_nCoinsScale);
                m_nCoinsScale = -0.5f;

                if(m_bShouldShowBuyPopup) 
                {
                    raiseBuyPromotion();
                    m_bShouldShowBuyPopup = false;
                }
            }
            
            // A negative m_nTipTime means no tip is showing. For the first 2000 ms the tip stays
            // hidden.
            if(m_nTipTime >= 0) 
            {
                m_nTipTime += nDT;
                if(m_nTipTime > 2000) 
                {
                    // The tip slides in toward offset 1 while its plane is still valid, or until
                    // 6000 ms have passed. After that it slides out at 0.001 per ms, which takes
                    // about one second from full. Once the offset goes below zero, the tip is
                    // cleared.
                    if(m_rTipPlane.isValid() || m_nTipTime<6000) 
                    {
                        MathHelpers.match(ref m_fTipOffset, (float)(1.0), (float)(nDT * 0.001));
                    }
                    else 
                    {
                        m_fTipOffset -= (float)(nDT * 0.001);
                        if(m_fTipOffset < 0.0f) 
                        {
                            m_nTipTime = -1;
                            m_rTipPlane.reset();
                        }
                    }
                }
            }

            updateBars(nDT);
            updateWarnings(nDT);
            updateBots(nDT);
    
            base.update(nDT);

            // Play time only accrues while this scene is on top, so the pause or continue scenes
            // stop the clock.
            if(GlobalMembers.g_pEng.getTopScene() == this) 
            {
                GlobalMembers.g_GameState.nTime += nDT;
                GlobalMembers.g_GameState.nTotalGameplayTime += nDT;
            }

            updatePaths(nDT);

            if(GlobalMembers.g_pVal.bAutoPlay)
                updateAutoPlay(nDT);

            if(m_nBasePulseTime > 0) 
            {
                m_nBasePulseTime -= nDT;
            }
            

            if(m_nDeathEaseInTime > 0) 
            {
                m_nDeathEaseInTime -= nDT;
            }
            
            // The death countdown takes precedence. The resurrection life timer only advances
            // after the death timer has run out.
            if(m_nDeathTimer > 0) 
            {
                m_nDeathTimer -= nDT;
            }
            else if(m_nLifeTimer > 0) 
            {
                // m_nLifeTimer is set to exactly 2000 by the resurrection branch below. This
                // equality therefore holds only on the first frame it is processed, so the message
                // and activateBot(10) run once before the decrement breaks it.
                if(m_nLifeTimer == 2000) 
                {
                    scrollMessage(DefineConstants.TEXT_BOT_RESURECTION_USE, true);
                    activateBot(10);
                }

                m_nLifeTimer -= nDT;
            }

            updatePlanes(nDT);
            updateTimer(nDT, false);

            if(GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_NORMAL) 
            {
                // The step is proportional to the remaining gap, so the speed approaches its
                // target ever more slowly. For example, a gap of 0.4 at nDT 16 gives a step of 0.4
                // * 16 * 0.00005 = 0.00032. The speed is only adjusted in the normal game state.
                MathHelpers.match(ref m_nScrollSpeed, m_nTargetScrollSpeed, (float)(System.Math.Abs(m_nScrollSpeed - m_nTargetScrollSpeed) * nDT * 0.00005));
            }

            // The background freezes while the resurrection or pause countdown is running.
            if(m_nPauseTime <= 0)
                updateScrolling(nDT, m_nScrollSpeed);

            updateMessage(nDT);

            // Each turret with bShoot set accumulates time. At 400 ms it plays its closing bounce
            // animation once, guarded by bOpen. At 1500 ms it fires. Once bShoot is cleared, nTime
            // decays back to 0, and renderMothership uses that decay to shrink the muzzle sprite.
            for(int i=0; i<m_nTurretPoints; i++) 
            {
                m_pTurretPoints[i].sprite.update(nDT);

                if(m_pTurretPoints[i].bShoot) 
                {
                    m_pTurretPoints[i].nTime += nDT;

                    if(m_pTurretPoints[i].nTime > 400 && m_pTurretPoints[i].bOpen) 
                    {
                        m_pTurretPoints[i].bOpen = false;
                        m_pTurretPoints[i].sprite.setAnim(1, m_pTurretPoints[i].sprite.m_nFrames-1, SpriteMode.SPRITE_MODE_ANIM_BOUNCE, 500, 1);
                    }

                    if(m_pTurretPoints[i].nTime > 1500) 
                    {
                        // bShoot is cleared before the spawn, so a null spawn just skips the shot
                        // rather than retrying next frame.
                        m_pTurretPoints[i].bShoot = false;
                        Plane pPlane = spawn(61, 1, false);
                        if (pPlane != null)
                        {
                            GlobalMembers.mgrSound.play((int)SoundConstant.SND_SHOOT_PLAYER, false);
                            pPlane.m_vPos = m_pTurretPoints[i].vPos;

                            m_Particles.addParticle(ParticleType.PTCL_EXP_SMOKE, pPlane.m_vPos, "");

                            float trueAngle = 0.0f;
                            // The headings are in degrees and are converted to radians below. A
                            // turret index above 11 keeps 0.
                            switch (i) 
                            {
                                case 0: trueAngle = 102.0f; break;
                                case 1: trueAngle = 90.0f;  break;
                                case 2: trueAngle = 92.0f;  break;
                                case 3: trueAngle = 95.0f;  break;
                                case 4: case 5:  trueAngle = 312.0f; break;
                                case 6: case 7:  trueAngle = 270.0f; break;
                                case 8: case 9:  trueAngle = 92.0f;  break;
                                case 10: case 11: trueAngle = 245.0f; break;
                            }

                            pPlane.angle = pPlane.renderAngle = MathHelpers.radians(trueAngle);
                        }
                    }
                }
                else if(m_pTurretPoints[i].nTime > 0) 
                {
                    m_pTurretPoints[i].nTime -= nDT;
                }
            }
            
            if(m_pMothership != null)
                m_pMothership.update(nDT);
            

            m_Particles.update(nDT);

            if(GlobalMembers.g_pEng.getTopScene() == this) 
            {
                // In god mode, lives are refilled to 3 whenever they run out, so the loss branch
                // is never reached.
                if(GlobalMembers.g_pVal.bGodMode) 
                {
                    if(GlobalMembers.g_GameState.nLives <= 0) 
                    {
                        GlobalMembers.g_GameState.nLives = 3;
                    }
                }
                else if(GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_BLITZ 
                        && GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_SCHOOL 
                        && GlobalMembers.g_GameState.nLives <= 0 
                        && GlobalMembers.g_GameState.nState != GameStateEnum.GAME_STATE_OVER) 
                {
                    int tmp_int = 0; 
	                // Resurrection needs bot 10 in use, not yet spent this game, and a non-zero
	                // result from applyValueI. tmp_int is only passed by reference, and its value
	                // is not read afterward.
	                if(GlobalMembers.g_GameState.usingBot(10) && !GlobalMembers.g_GameState.m_bResurrectionUsed && (GlobalMembers.g_pBots[10].applyValueI(ref tmp_int))!=0) 
                    {
                        GlobalMembers.g_GameState.m_bResurrectionUsed = true;

                        // Restores one life and starts the 2000 ms pause and life timers. The life
                        // timer drives the one-off message and bot activation above on the next
                        // update.
                        GlobalMembers.g_GameState.nLives = 1;
                        m_nPauseTime = 2000;
                        m_nLifeTimer = 2000;
                    }
                    else 
                    {
                        // Without resurrection, the continue scene is pushed on top. This also
                        // stops the top-scene-only checks here from running again.
                        GlobalMembers.g_pEng.pushScene("continue", null, false);
                    }
                    return;
                }
            }

            GlobalMembers.g_Planes = m_Planes;
            // Sorts the first 32 entries of m_nSortedPlanes with PlaneComparer after the planes
            // have moved this frame.
            Array.Sort(m_nSortedPlanes, 0, 32, PlaneComparer.Singleton);
        }

        public void updateScrolling(int nDT, float nSpeed) 
        {
            // In infinite mode, once m_nHueTime passes 5000, a hue phase advances with nDT * speed
            // * 0.001. Each time the phase passes 1 it resets, the current variant becomes the
            // previous one, and a new variant in 0–3 is picked. All three stage colours are then
            // re-read every frame.
            if(GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_INFINITE && m_nHueTime > 5000) 
            {
                m_fHueVariantTime += nDT * nSpeed * 0.001f;
                if(m_fHueVariantTime > 1.0f) 
                {
                    m_fHueVariantTime = 0.0f;
                    m_nHueVariantPrev = m_nHueVariantNext;
                    m_nHueVariantNext = GlobalMembers.g_Random.Next(65536) % 4;
                }

                m_Colours[0] = getStageBgColour((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage);
                m_Colours[1] = getStageEdgeColour((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage);
                m_Colours[2] = getStageThemeColour((int)GlobalMembers.g_GameState.nMode, GlobalMembers.g_GameState.nCurStage);
            }
            
            // m_nScrollX wraps to 0 past 480. renderBG divides it by 480, so the texture offset
            // stays in the 0..1 range.
            m_nScrollX += nDT * nSpeed * 0.05f;
            if(m_nScrollX > 480.0f) 
            {
                m_nScrollX = 0.0f;
            }

            // Slot 4 gets an extra shift of nSpeed * nDT * 2 on top of the shift it receives in
            // the loop below.
            m_ScrollImgs[4].m_vPos[0] -= (float)(nSpeed * nDT * 2);

            for(int i=0; i<25; i++) 
            {
                // Slots 0–14 move at speed * nDT * (i+5) * 0.01, so higher slots move faster: slot
                // 0 moves 0.05 * speed per ms and slot 14 moves 0.19 * speed per ms. The speed
                // lines in slots 15–24 move at (0.5 + speed) per ms, so they keep moving even at
                // zero speed.
                if(i < 15)
                    m_ScrollImgs[i].m_vPos[0] -= (float)(nSpeed * (nDT * (i+5)) * 0.01);
                else
                    m_ScrollImgs[i].m_vPos[0] -= (0.5f + nSpeed) * nDT;

                Vec2D vSize = m_ScrollImgs[i].m_vSize;

                // Once a slot is fully past the left edge, it respawns at a random x in 480..959
                // and a random y in 0..(319 − height), with fresh random flips and alpha.
                if(m_ScrollImgs[i].m_vPos[0] < -vSize[0]) 
                {
                    m_ScrollImgs[i].fAlpha = (float)GlobalMembers.g_Random.NextDouble();

                    m_ScrollImgs[i].m_vPos[0] = (480 + GlobalMembers.g_Random.Next(65536) % 480);
                    m_ScrollImgs[i].m_vPos[1] = (GlobalMembers.g_Random.Next(65536) % (320 - (int)vSize[1]));
    
                    m_ScrollImgs[i].bFlip[0] = !((GlobalMembers.g_Random.Next(65536) & 1)==0);
                    m_ScrollImgs[i].bFlip[1] = !((GlobalMembers.g_Random.Next(65536) & 1)==0);

                    // The two edge slots share an edge when their vertical flip matches. In that
                    // case the respawning one is pushed right to start at least 1.5 of the other's
                    // widths past the other's x, so they do not overlap.
                    if(i < 2) 
                    {
                        for(int j=0; j<2; j++) 
                        {
                            if(j != i && m_ScrollImgs[i].bFlip[1] == m_ScrollImgs[j].bFlip[1]) 
                            {
                                m_ScrollImgs[i].m_vPos[0] = Math.Max(m_ScrollImgs[i].m_vPos[0], m_ScrollImgs[j].m_vPos[0] + m_ScrollImgs[j].m_vSize[0] * 1.5f);
                            }
                        }
                    }
                    else 
                    {
                        // The other slots are nudged 10 units away from the top and bottom 10-unit
                        // margins.
                        if(m_ScrollImgs[i].m_vPos[1] < 10.0f) 
                        {
                            m_ScrollImgs[i].m_vPos[1] += 10;
                        }
                        else if(m_ScrollImgs[i].m_vPos[1] + vSize[1] > (320-10)) 
                        {
                            m_ScrollImgs[i].m_vPos[1] -= 10;
                        }
                    }

                    // Slots 0–3 are paired by i ^ 1 (0 with 1, 2 with 3). On vertical overlap with
                    // its partner, the new y is set either 1.5 partner heights below the partner's
                    // top, when the partner's centre is above y 160, or 1.5 own heights above the
                    // partner otherwise. The partner's size is scaled by nGameScale, but this
                    // slot's own size is not.
                    if(i < 4) 
                    {
                        int j = i ^ 1;
                        Vec2D vPos = m_ScrollImgs[i].m_vPos;
                        Vec2D ovPos = m_ScrollImgs[j].m_vPos;

                        Vec2D vSize2 = vSize;
                        Vec2D ovSize = (Vec2D)(m_ScrollImgs[j].m_vSize) * GlobalMembers.g_GameState.nGameScale;

                        if(vPos[1] + vSize2[1] > ovPos[1] && vPos[1] < (ovPos[1] + ovSize[1])) 
                        {
                            if((ovPos[1] + ovSize[1]*0.5) < 320/2) 
                            {
                                vPos[1] = (float)(ovPos[1] + ovSize[1]*1.5);
                            }
                            else 
                            {
                                vPos[1] = (float)(ovPos[1] - vSize2[1]* 1.5);
                            }
                        }
                    }
                }
            }
        }
        
        public void updateMessage(int nDT) 
        {
            // In school mode, the scrolling message stays frozen until step 5.
            if(GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_SCHOOL && m_nSchoolStep < 5) 
            {
                return;
            }
            
            if(m_pMessage != "") 
            {
                float dist2 = 480.0f - m_vMessagePos[0];
                // The speed factor is 1.075 − sin(π·dist/480). At x 480 it is 1.075, at x 240 it
                // falls to 0.075 so the text lingers at centre, and at x −240 (dist 720) it rises
                // to 2.075.
                float scale = (float)(1.075 - System.Math.Sin(dist2 / 480.0f * System.Math.PI));

                m_vMessagePos[0] -= scale * nDT * 0.500f;

                // The message is cleared once it has travelled 240 units past the left edge.
                if (m_vMessagePos[0] < -240) 
                {
                    m_pMessage = "";
                }
            }
        }

        protected void renderBG()
        {
            // The plain background is skipped once the rainbow background is fully opaque.
            // renderRainbowBG applies the mirror-image test.
            if(m_nRainbowBgAlpha > 0.99999f)
            {
                return;
            }

            GlobalMembers.mgrTexture.apply(m_nImgBackground, true);

            helper.setBlend(helper.BlendMode.BLEND_ADD, false);
            FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_ADD, 1.0f, false);
            
            WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_TEXTURE);
            WPGL.glPushMatrix();

            // The texture matrix scrolls the background by m_nScrollX/480 and stretches u by the
            // screen's width/height ratio. The push and pop keep these changes out of later draws.
            WPGL.glTranslatef(m_nScrollX / 480, 0, 0);
            WPGL.glScalef((float)GlobalMembers.g_pEng.getScreenWidth(false) / GlobalMembers.g_pEng.getScreenHeight(false), 1, 1);

            m_Colours[0].apply(1.0f);
            helper.fillRect(0, 0, GlobalMembers.g_pEng.getScreenWidth(false), GlobalMembers.g_pEng.getScreenHeight(false), 0.0f);

            WPGL.glPopMatrix();
            WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_MODELVIEW);

            // The wrap mode is set to GL_REPEAT after the draw, so it affects later use of the
            // bound texture rather than this fill.
            WPGL.glTexParameteri(WPGL.GLFUNC.GL_TEXTURE_2D, WPGL.TextureParameter.GL_TEXTURE_WRAP, WPGL.GL_REPEAT);

            GlobalMembers.mgrTexture.remove(false);
            helper.fillRect(0, 0, GlobalMembers.g_pEng.getScreenWidth(false), GlobalMembers.g_pEng.getScreenHeight(false), 0.0f);
            helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);
            
            FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE, 1.0f, false);

            // The vignette is drawn with the edge colour and modulate mode, after blend and
            // texture mode have been reset to normal.
            m_Colours[1].apply();
            FCHelpers.drawVignette(m_nImgVignette, 0.0f);
        }

        protected void renderRainbowBG() 
        {
            // This is skipped when the rainbow alpha is effectively zero. Otherwise the rainbow is
            // drawn over the whole screen with that alpha.
            if( m_nRainbowBgAlpha < (float)(0.00001) )
            {
                return;
            }
            
            GlobalMembers.mgrTexture.apply(m_nImgRainbowBackground, true);

            FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE, 1.0f, false);
            helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);
            new PColour(1.0f, 1.0f, 1.0f, m_nRainbowBgAlpha).apply();

            WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_TEXTURE);
            WPGL.glPushMatrix();

            // The texture matrix scales u by 0.75 and scrolls it by −m_nScrollRainbow.
            WPGL.glScalef(0.75f, 1, 1);
            WPGL.glTranslatef(-m_nScrollRainbow, 0, 0);

            Vec2D vSize = new Vec2D((float)GlobalMembers.g_pEng.getScreenWidth(false), (float)GlobalMembers.g_pEng.getScreenHeight(false));
            helper.fillRect(new Vec2D(0.0f), vSize, 0.0f);

            WPGL.glPopMatrix();
            WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_MODELVIEW);

            WPGL.glTexParameteri(WPGL.GLFUNC.GL_TEXTURE_2D, WPGL.TextureParameter.GL_TEXTURE_WRAP, WPGL.GL_REPEAT);
        }

        protected void renderScrolling()
        {
            WPGL.glPushMatrix();

            // Everything below is drawn in game space (offset plus scale). The inner push near the
            // end undoes the scale for the screen-sized countdown text.
            WPGL.glTranslatef(GlobalMembers.g_GameState.vGameOffset[0], GlobalMembers.g_GameState.vGameOffset[1], 0);
            WPGL.glScalef(GlobalMembers.g_GameState.nGameScale, GlobalMembers.g_GameState.nGameScale, 1);

            int i=0;

            // Theme images fade out as the rainbow background fades in, because the rainbow alpha
            // is subtracted from the theme alpha.
            m_Colours[2].apply(m_fThemeAlpha - m_nRainbowBgAlpha);

            helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);

            for(; i<2; i++) 
            {
                GlobalMembers.mgrTexture.apply(m_Themes[getTheme()].nImgs[m_ScrollImgs[i].nThemeImg], false);

                // barsOffset pushes the edge slots into the letterbox area as the bars slide away.
                // The extra 1 unit applies whenever there is a vertical offset.
                float barsOffset = GlobalMembers.g_GameState.vGameOffset[1] * ((float)1.0f - m_fBarsOffset) * GlobalMembers.g_GameState.nGameScaleInv;
                if(GlobalMembers.g_GameState.vGameOffset[1] > 0.001f) 
                {
                    barsOffset += 1.0f;
                }
                // A set vertical flip pins the slot to the bottom edge (y = 320 − height +
                // barsOffset). Otherwise it hangs from the top edge at −barsOffset.
                if(m_ScrollImgs[i].bFlip[1]) 
                {
                    helper.fillRectFlip(new Vec2D(m_ScrollImgs[i].m_vPos[0], (float)(320 - m_ScrollImgs[i].m_vSize[1] + barsOffset)), m_ScrollImgs[i].m_vSize, m_ScrollImgs[i].bFlip[0], true);
                }
                else 
                {
                    helper.fillRectFlip(new Vec2D(m_ScrollImgs[i].m_vPos[0], 0.0f-barsOffset), m_ScrollImgs[i].m_vSize, m_ScrollImgs[i].bFlip[0], false);
                }
            }

            for(; i<4; i++) 
            {
                // Midground slots use their random fAlpha to pick 0.5–1.0 of the theme colour's
                // own alpha, further reduced by the rainbow fade.
                float colourlerp = MathHelpers.lerp( (float)(0.5), (float)(1.0), m_ScrollImgs[i].fAlpha, false);
                m_Colours[2].apply( colourlerp * m_Colours[2][3] * (m_fThemeAlpha - m_nRainbowBgAlpha));
                GlobalMembers.mgrTexture.apply(m_Themes[getTheme()].nImgs[m_ScrollImgs[i].nThemeImg], false);
                helper.fillRectFlip(m_ScrollImgs[i].m_vPos, m_ScrollImgs[i].m_vSize, m_ScrollImgs[i].bFlip[0], m_ScrollImgs[i].bFlip[1]);
            }
            
            m_Colours[1].apply();
            helper.setBlend(helper.BlendMode.BLEND_ADD, false);
            
            for(; i<5; i++) 
            {
                // Slot 4 is drawn additively, with alpha from 0.05 to 0.5 depending on its random
                // fAlpha.
                float alphascaler = MathHelpers.lerp((float)(0.05f), (float)(0.5f), m_ScrollImgs[i].fAlpha, false);
                GlobalMembers.mgrTexture.apply(m_Themes[getTheme()].nImgs[m_ScrollImgs[i].nThemeImg], false);
                WPGL.glColor4f(1, 1, 1, alphascaler);
                helper.fillRectFlip(m_ScrollImgs[i].m_vPos, m_ScrollImgs[i].m_vSize, m_ScrollImgs[i].bFlip[0], m_ScrollImgs[i].bFlip[1]);
            }

            for(; i<15; i++) 
            {
                // Slots 5–14 get alpha rising from 0.1 at slot 5 to 0.46 at slot 14, and size
                // factor (2+i)*0.05, from 0.35 up to 0.8.
                float alphascaler = MathHelpers.lerp((float)(0.1), (float)(0.5), (i - 5) / 10.0f, false);
                GlobalMembers.mgrTexture.apply(m_Themes[getTheme()].nImgs[m_ScrollImgs[i].nThemeImg], false);
                WPGL.glColor4f(1, 1, 1, alphascaler);
                helper.fillRectFlip(m_ScrollImgs[i].m_vPos, m_ScrollImgs[i].m_vSize * ((2+i)*0.05f), m_ScrollImgs[i].bFlip[0], m_ScrollImgs[i].bFlip[1]);
            }

            int maxScrollLines = 10;
            // The number of speed lines grows with scroll speed: at speed 0.2 it is (int)(2 +
            // 0.2*2*10) = 6, capped at 10.
            int numScrollLines = Math.Min(maxScrollLines, (int)(2 + m_nScrollSpeed * 2 * maxScrollLines));

            for(i=0; i<numScrollLines; i++) 
            {
                GlobalMembers.mgrTexture.remove(false);
                WPGL.glColor4f(1, 1, 1, 0.2f);
                helper.fillRect(m_ScrollImgs[15 + i].m_vPos, new Vec2D(100, 1.5f), 0.0f);
            }

            helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);

    	    float scale = GlobalMembers.g_GameState.nGameScaleInv;
            WPGL.glPushMatrix();
            WPGL.glScalef(scale, scale, scale);


            // The countdown is hidden during a resurrection pause, when the life timer is running.
            if(m_nPauseTime > 0 && m_nLifeTimer <= 0) 
            {
                float alphascaler = MathHelpers.lerp(1.0f, 0.0f, 5000.0f, 0.0f, (float)m_nPauseTime, true);
                int n = m_nPauseTime / 1000;
                
                // A tick plays whenever the whole-second value changes, for example from 2000 to
                // 1999 ms (n from 2 to 1). Resetting the last value to 0 outside the countdown
                // means no tick plays on the first frame of a new countdown.
                if(n != renderScrolling_lastPauseSecTime && renderScrolling_lastPauseSecTime > 0) 
                {
                    GlobalMembers.mgrSound.play((int)SoundConstant.SND_COUNTDOWN, false);
                }

                renderScrolling_lastPauseSecTime = n;

                WPGL.glColor4f(1.0f, alphascaler, alphascaler, 0.5f);
                GlobalMembers.g_tmpWide.formatTime(m_nPauseTime);
                GlobalMembers.mgrFont.renderStr(5, GlobalMembers.g_tmpWide.ToString(), GlobalMembers.g_pEng.getScreenWidth(false) / 2, GlobalMembers.g_pEng.getScreenHeight(false) / 8 + 20, 34, (float)1);
            }
            else 
            {
                renderScrolling_lastPauseSecTime = 0;
            }

            WPGL.glPopMatrix();

    	    WPGL.glPopMatrix();
        }

        protected void renderMothership()
        {
            m_pMothership.render();

            helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);
            FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE, (float)1.0, false);

            for(int i=0; i<m_nTurretPoints; i++) 
            {
                // While nTime is positive, the muzzle grows with time over its first second and
                // then holds full scale. This covers the charge-up and the decay after firing.
                if(m_pTurretPoints[i].nTime > 0) 
                {
                    float scale = GlobalMembers.g_GameState.nGameScaleInv;
        		    float time = m_pTurretPoints[i].nTime / 1000.0f;

        		    if(time < 1.0f) 
                    {
        			    scale *= time;
        		    }

        		    float angle = 0.0f;
                    // These draw angles are in degrees for glRotatef and differ per index from the
                    // spawn headings in update. An index above 11 gets a random angle each frame.
                    switch (i)
                    {
                        case 0: angle = 82.0f; break;
                        case 1: angle = 90.0f; break;
                        case 2: angle = 88.0f; break;
                        case 3: angle = 85.0f; break;
                        case 4: case 5: angle = 222.0f; break;
                        case 6: case 7: angle = 270.0f; break;
                        case 8: case 9: angle = 78.0f; break;
                        case 10: angle = 290.0f; break;

                        case 11: angle = 280.0f; break;
                        default: angle = GlobalMembers.g_Random.Next(65536); break;
                    }

        		    WPGL.glPushMatrix();

        		    WPGL.glTranslatef(m_pTurretPoints[i].vPos[0], m_pTurretPoints[i].vPos[1], 0);
        		    WPGL.glRotatef(angle, 0,0,1);
        		    WPGL.glScalef(scale, scale, 1);

        		    // The sprite is offset along the rotated x axis by 3 * nGameScale.
        		    m_pTurretPoints[i].sprite.draw(new Vec2D(3.0f * GlobalMembers.g_GameState.nGameScale, 0.0f), 0.0f, 1);

        		    WPGL.glPopMatrix();
                }
	        }
        }

        void fillLineRand(Vec3D p1, Vec3D p2, float w)
        {
		    // calculate points' positions
        	
		    Vec3D normal = p2 - p1;

            // Swapping x and y and negating the new y rotates the segment by 90 degrees.
            // normalise(w) then sizes that normal so the quad's four corners sit either side of p1
            // and p2.
            float temp = normal[0];
            normal[0] = normal[1];
            normal[1] = -temp;

            normal.normalise(w);

            Vec3D v = p1 + normal;
            // The corners are written into the shared GlobalMembers.squareVertices buffer in
            // triangle-strip order: p1+n, p1−n, p2+n, p2−n.
            GlobalMembers.squareVertices[0] = v[0]; GlobalMembers.squareVertices[1] = v[1]; GlobalMembers.squareVertices[2] = v[2];

            v = p1 - normal;
            GlobalMembers.squareVertices[3] = v[0]; GlobalMembers.squareVertices[4] = v[1]; GlobalMembers.squareVertices[5] = v[2];

            v = p2 + normal;
            GlobalMembers.squareVertices[6] = v[0]; GlobalMembers.squareVertices[7] = v[1]; GlobalMembers.squareVertices[8] = v[2];

            v = p2 - normal;
            GlobalMembers.squareVertices[9] = v[0]; GlobalMembers.squareVertices[10] = v[1]; GlobalMembers.squareVertices[11] = v[2];

		    // One random bit chooses whether u runs 0→1 or 1→0 along the strip, so the texture
		    // flips at random from call to call.
		    short vRand = (short)((GlobalMembers.g_Random.Next(65536) >> 5) & 1);
		    short vNotRand = (short)(vRand ^ (short)1);

            short[] tCoords = 
            {
                vNotRand, 0, 
                vNotRand, 1,
                vRand, 0,
                vRand, 1,
            };

            WPGL.glEnableClientState((int)WPGL.GL_VERTEX_ARRAY);
            WPGL.glVertexPointer<float>(3, 2, 0, GlobalMembers.squareVertices);

            WPGL.glDisableClientState((int)WPGL.GL_COLOR_ARRAY);
            WPGL.glEnableClientState((int)WPGL.GL_TEXTURE_COORD_ARRAY);
            WPGL.glTexCoordPointer<short>(2, 1, 0, tCoords);
            WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP, 0, 4);
        }

        protected void renderTractorBeam()
        {
            bool nState = false;

            // Scans all 32 plane slots. Whenever any beam or laser is drawn, the coin runway is
            // opened, and it is closed below otherwise.
            for(int i=0; i<32; i++) 
            {
                Plane pPlane = m_Planes[i];
                if(pPlane.m_State != PlaneState.STATE_INVALID) 
                {
                    if(pPlane.m_pType.nRunwayTag == RunwayTag.RUNWAY_TAG_COINS) 
                    {
                        if(pPlane.bPlaneOnTarget && pPlane.m_State == PlaneState.STATE_FLYING) 
                        {
                            GlobalMembers.mgrTexture.apply(m_nImgBeam, false);
                            Vec2D s = pPlane.m_pType.pRunway.vStart - pPlane.m_vPos;
                            Vec2D vDir = s;
                            vDir.normalise(1);

                            float endW = (float)(20 * pPlane.fScale);
                            // Each of the five beam pieces is 1.5 times a fifth of the
                            // plane-to-runway distance, so neighbouring pieces overlap.
                            float beamLen = s.mag() / ((float)5) * 1.50f;

                            for(int j = 0; j < 5; j++) 
                            {
                                // The five pieces are spaced 200 ms apart within a repeating 1000
                                // ms cycle. Each travels from the plane (time 0) to the runway
                                // start (time 1).
                                float time = ((pPlane.m_nTime + j * ((float)1000 / 5)) % (float)1000) / ((float)1000);
                                Vec2D pos = pPlane.m_vPos + s * (float)time;
                                // Width narrows from endW at the plane to 1 at the runway.
                                float w = 1.0f + (((float)1.0f - time) * (endW - (float)1.0f));
                                float alpha = 0.0f;
                                float alpha2 = 0.0f;

                                alpha = time / 0.25f; MathHelpers.clampVal(ref alpha, 0.0f, 1.0f);
                                // Alpha fades in over the first quarter of the cycle and out over
                                // the last quarter. For example, time 0.1 gives 0.5 * 0.4 * 1 =
                                // 0.2.
                                alpha2 = ((float)1.0f-time) / 0.25f; MathHelpers.clampVal(ref alpha2, 0.0f, 1.0f);

                                WPGL.glColor4f(1.0f, 1.0f, 1.0f, 0.5f * alpha * alpha2);
                                helper.fillLine(new Vec3D(pos), new Vec3D(pos-vDir*beamLen), w);
                            }

                            pPlane.m_pType.pRunway.open(false);

                            nState = true;
                        }
                    }
                    else if(pPlane.m_pType.cast == PlaneCast.CAST_PLANE_ASTEROID && pPlane.m_nCastValue > 0) 
                    {
                        // Asteroids with a positive cast value get a jittering laser from their
                        // position to the coin runway's start.
                        WPGL.glColor4f(1, 1, 1, 1);
                        GlobalMembers.mgrTexture.apply(m_nImgLaser, false);

                        // do wriggly thing
                	    Runway pRunway = getRunway(RunwayTag.RUNWAY_TAG_COINS, 0);
                        GlobalMembers.fillLineRand(new Vec3D(pPlane.m_vPos), new Vec3D(pRunway.vStart), 10.0f);
                        pRunway.open(false);

                        nState = true;
                    }
                }
            }

            if(!nState) 
            {
                getRunway(RunwayTag.RUNWAY_TAG_COINS, 0).close(false);
            }
        }

        protected void updateWarnings(int nDT)
        {
            // Ten warning slots exist, and a negative nTime marks a slot as free.
            for(int i=0; i<10; i++) 
            {
                if(m_pWarnings[i].nTime >= 0) 
                {
                    m_pWarnings[i].nTime += nDT;

                    Plane pPlane1 = m_pWarnings[i].pPlane1;
                    Plane pPlane2 = m_pWarnings[i].pPlane2;

                    // Fading starts after 1600 ms, or sooner if either plane drops its warning
                    // flag. The slot is freed after 400 ms of fade or 2000 ms in total, whichever
                    // comes first.
                    if(m_pWarnings[i].nTime > 1600 || !pPlane1.bWarning || !pPlane2.bWarning) 
                    {
                        m_pWarnings[i].nFadeTime += nDT;
                    }
                    
                    if(m_pWarnings[i].nFadeTime >= 400) 
                    {
                        m_pWarnings[i].nTime = -1;
                    }
                    
                    if(m_pWarnings[i].nTime > 2000) 
                    {
                        m_pWarnings[i].nTime = -1;
                    }

                    // Centre and size follow the planes only while both are flying. Otherwise the
                    // last values are kept.
                    if(pPlane1.m_State == PlaneState.STATE_FLYING && pPlane2.m_State == PlaneState.STATE_FLYING)
                    {
                        Vec2D vDist = pPlane1.m_vPos - pPlane2.m_vPos;
                        m_pWarnings[i].vPos = (pPlane1.m_vPos + pPlane2.m_vPos) * (float)(0.5);
                        // The size spans the distance between the planes plus both planes' scaled
                        // sizes, so the ring encloses both.
                        m_pWarnings[i].fSize = vDist.mag() + pPlane1.fSize*pPlane1.fScale + pPlane2.fSize*pPlane2.fScale;
                    }
                }
            }        
        }
        protected void renderWarnings()
        {
            float scale = GlobalMembers.g_GameState.nGameScaleInv;
            PColour col = new PColour(255, 23, 66, 255);

            for(int i=0; i<10; i++) 
            {
                if(m_pWarnings[i].nTime >= 0) 
                {
                    // Opacity falls linearly from full to zero over the 400 ms fade.
                    float alpha = m_pWarnings[i].nFadeTime / 400.0f;
                    MathHelpers.clampVal(ref alpha, 0.0f, 1.0f);

                    col.apply(((float)1.0f - alpha));

                    // After 400 ms a ring appears, scaled so that its image width matches fSize.
                    if(m_pWarnings[i].nTime > 400) 
                    {
                        Vec2D vSize = GlobalMembers.mgrTexture.getImgSize(Plane.warningRingSprite.getImage(), true) * GlobalMembers.g_GameState.nGameScaleInv;
                        Plane.warningRingSprite.draw(m_pWarnings[i].vPos, 0.0f, m_pWarnings[i].fSize / vSize[0] * GlobalMembers.g_GameState.nGameScaleInv);
                    }

                    // Over the first 400 ms the four bracket lines slide in from 240 units out.
                    // Between 400 and 1600 ms their length shrinks from 288 to 0, minus 0.49 of
                    // the warning size, and never goes below zero.
                    float t = m_pWarnings[i].nTime / 400.0f;
                    MathHelpers.clampVal(ref t, 0.0f, 1.0f);
                    float offset = MathHelpers.lerp((float)(240), (float)(0), t, false);

                    t = (m_pWarnings[i].nTime - 400) / 1200.0f;
                    MathHelpers.clampVal(ref t, 0.0f, 1.0f);
                    float dist = MathHelpers.lerp((float)(6 * 48), (float)(0), t, false);
                    dist -= m_pWarnings[i].fSize * (float)(0.49);
                    if(dist < 0.0f) 
                    {
                        dist = 0.0f;
                    }

                    GlobalMembers.mgrTexture.remove(false);
                    WPGL.glPushMatrix();

                    WPGL.glTranslatef(m_pWarnings[i].vPos[0], m_pWarnings[i].vPos[1], 0);

                    // Each pass draws one line along x from the ring's edge and then rotates 90
                    // degrees, giving four lines around the centre.
                    for(int j=0; j<4; j++) 
                    {
                        helper.fillRect(m_pWarnings[i].fSize * (float)(0.490) + offset, 0, dist, 3 * scale, 0);
                        WPGL.glRotatef(90, 0,0,1);
                    }

                    WPGL.glPopMatrix();
                }
            }
        }
        protected void renderBars()
        {
            GlobalMembers.mgrTexture.remove(false);

            WPGL.glColor4f(0, 0, 0, 1.0f);

            // m_fBarsOffset slides the black bars in: at 0 nothing is drawn, and at 1 the bars
            // fill the full game offset. The left and top bars start off-screen and slide inward.
            Vec2D vBarsDr = GlobalMembers.g_GameState.vGameOffset * m_fBarsOffset;

            if(vBarsDr[0] > 0.0f) 
            {
                helper.fillRect(vBarsDr[0] - GlobalMembers.g_GameState.vGameOffset[0], 0, GlobalMembers.g_GameState.vGameOffset[0], GlobalMembers.g_pEng.getScreenHeight(false), 0.0f);
                helper.fillRect(GlobalMembers.g_pEng.getScreenWidth(false) - vBarsDr[0], 0, GlobalMembers.g_GameState.vGameOffset[0], GlobalMembers.g_pEng.getScreenHeight(false), 0.0f);
            }

            if(vBarsDr[1] > 0.0f) 
            {
                helper.fillRect(0, vBarsDr[1] - GlobalMembers.g_GameState.vGameOffset[1], GlobalMembers.g_pEng.getScreenWidth(false), GlobalMembers.g_GameState.vGameOffset[1], 0.0f);
                helper.fillRect(0, GlobalMembers.g_pEng.getScreenHeight(false) - vBarsDr[1], GlobalMembers.g_pEng.getScreenWidth(false), GlobalMembers.g_GameState.vGameOffset[1], 0.0f);
            }
        }
        protected void renderLives()
        {
            // Lives are hidden while the ship, stage-over or buffs sub-scene is active, and after
            // the game is over.
            if(m_pSceneShip.m_bActive || m_pStageOver.m_bActive || m_pBuffs.m_bActive) 
            {
                return;
            }
            if(GlobalMembers.g_GameState.bOver) 
            {
                return;
            }
        
            float pad = 5 * GlobalMembers.g_GameState.nSpriteScale;
        
            WPGL.glColor4f(1,1,1,(float)1);

            // Blitz and school modes have no lives, which matches the loss check in update.
            if(GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_BLITZ 
                    && GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_SCHOOL) 
            {
                Vec2D vSizeOrg = GlobalMembers.mgrTexture.getImgSize(m_nImgLife[0], true);
                float imgSize = vSizeOrg[1];
                float x = pad + GlobalMembers.g_GameState.vGameOffset[0];
                float y = (float)GlobalMembers.g_pEng.getScreenHeight(false) - 1;
                y -= pad + imgSize - 2; 

                WPGL.glColor4f(1,1,1,1);
                GlobalMembers.mgrTexture.apply(m_nImgLife[0], false);
        		
                int nLives = GlobalMembers.g_GameState.nLives;
                // During a resurrection, the restored life is left out of the row and animated
                // separately below.
                if(m_nLifeTimer > 0) 
                {
                    nLives -= 1;
                }

                int i = 0;
                for(; i < nLives; i++) 
                {
                    helper.fillRect((float)(x), (float)(y), (float)(imgSize), (float)(imgSize), 0);
                    x += imgSize + 2;
                }

                // While dying, the lost life sits just after the row. Above 1500 ms it blinks on
                // bit 256 of the scene time (every 256 ms). After that it fades out as it moves up
                // to 150 units in y.
                if(m_nDeathTimer > 0) 
                {
                    float alpha = m_nDeathTimer / 1500.0f;
                    if(alpha > 1.0f) 
                    {
                        if((m_nSceneTime & 256) == 0) 
                        {
                            helper.fillRect(x, y, imgSize, imgSize, 0.0f);
                        }
                    }
                    else 
                    {
                        WPGL.glColor4f(1, 1, 1, alpha);
                        helper.fillRect(x, y - ((1.0f - alpha) * 150.0f), imgSize, imgSize, 0.0f);
                    }
                }
                else if(m_nLifeTimer > 0) 
                {
                    // The restored life fades in as it drops from 150 units away. At 1000 ms left
                    // it is half opaque and 75 units away.
                    float t = m_nLifeTimer / (float)(2000);
                    WPGL.glColor4f(1, 1, 1, 1.0f - t);
                    helper.fillRect((float)(x), (float)(y - t * 150.0f), (float)(imgSize), (float)(imgSize), 0);
                }
            }
        }

        protected void showTip(Plane pPlane) 
        {
            string[] tip_val = GlobalMembers.VAR_INDEX(SaveVars.SV_TIP, (int)pPlane.m_pType.cast);

            // Marks this plane cast's tip as seen in the profile, using the save variable indexed
            // by cast.
            GlobalMembers.g_pProfile.setVarB(tip_val[0], tip_val[1], true);
            
            // Planes of type uid 73 still get the tip state but no scrolling message.
            if(pPlane.m_pType.uid != 73) 
            {
                scrollMessage(DefineConstants.TEXT_MANUAL_TIPS, true);
            }

            m_rTipPlane = pPlane;

            m_nTipCast = (int)pPlane.m_pType.cast;
            // Restarting the timer at 0 hands the tip over to the tip timing in update.
            m_nTipTime = 0;
            m_fTipOffset = 0.0f;
        }
    }
}
