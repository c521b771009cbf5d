/*
 * Draws the gameplay scene each frame and saves, restores and resets a game in progress. render
 * sets the viewport, draws the background layers, then chooses the draw order of the playfield
 * (renderGame), the tip banner, the light rays, the bars and the base GUI from whether the game
 * offset is non-zero. saveGame and loadGame both call transferLevelData and transferStateData,
 * whose PFile use* calls read or write according to the file's mode, so both sides must make the
 * same calls in the same order. loadMothership builds the mothership layout, looks up its two
 * parts, its runways and its pupils, and links runways per plane type; unloadMothership drops
 * those references again.
 */
using System;
using System.Linq;

namespace FCArcade
{
    public partial class SceneGame : Scene
    {
        /// <summary>
        /// Target scroll speed. transferStateData saves and restores it after the runway data.
        /// </summary>
        public float m_nTargetScrollSpeed;


        /// <summary>
        /// Draws the tip banner across the full screen width: a translucent darkened edge-colour
        /// band with a bold centred title and a wrapped description below it. m_fTipOffset slides
        /// the band vertically: at 1 it sits at the bars offset, and at 0 it is moved by one full
        /// banner height.
        /// </summary>
        protected void renderTip()
        {
	        // Nothing is drawn unless the tip timer is positive.
	        if( m_nTipTime>0 )
		    {
			    float s	= GlobalMembers.g_GameState.nSpriteScale;
			    float w	= GlobalMembers.g_pEng.getScreenWidth();
			    float h	= GlobalMembers.g_pEng.getScreenHeight();
			    String desc		= GlobalMembers.mgrStrings.getString( GlobalMembers.g_pTipInfo[m_nTipCast].nDesc );
			    // Wrap width is the screen width minus both horizontal game margins and a 40-unit
			    // margin scaled by the sprite scale.
			    float dw			= GlobalMembers.g_pEng.getScreenWidth() - GlobalMembers.g_GameState.vGameOffset[0]*2 - 40*s;
			    // Banner height is the wrapped description height plus 30 scaled units, which
			    // leaves room for the title at text_height-14*s above the description, whose top
			    // sits at text_height-24*s.
			    float text_height	= GlobalMembers.mgrFont.getWrapHeight( (int)FontTypeEnum.FONT_TEXT, desc, dw ) + 30*s;

			    PColour tip_edge = getStageEdgeColour( (int)GlobalMembers.g_GameState.nMode, (int)(GlobalMembers.g_GameState.nCurStage) );
			    // The stage edge colour is moved 30% toward black. It serves both as the band fill
			    // at 0.6 alpha and as the text shadow colour.
			    tip_edge.interpPerc( new PColour(0,0,0,255), 0.3f );

			    // The banner moves with the bars because the vertical game offset is scaled by
			    // m_fBarsOffset.
			    float offset = GlobalMembers.g_GameState.vGameOffset[1]*m_fBarsOffset;

			    WPGL.glPushMatrix();
			    WPGL.glTranslatef( 0, offset + ((m_fTipOffset - 1.0f) * text_height), 0 );

			    tip_edge.apply( 0.6f );
			    // Any bound texture is removed so that fillRect draws a plain coloured band.
			    GlobalMembers.mgrTexture.remove();
			    helper.fillRect( 0, 0, GlobalMembers.g_pEng.getScreenWidth(), text_height, 0 );

			    WPGL.glColor4f( 1.0f, 1.0f, 1.0f, 1.0f );
			    GlobalMembers.mgrFont.setShadow( true, new Vec2D( 0, -1*s ), tip_edge );
			    GlobalMembers.mgrFont.renderStr( (int)FontTypeEnum.FONT_BOLD, GlobalMembers.mgrStrings.getString( GlobalMembers.g_pTipInfo[m_nTipCast].nTitle ), w*0.5f, text_height - 14*s, (int)TextAllignment.TEXT_HCENTER, 1.0f );
			    
			    GlobalMembers.mgrFont.renderStrWrap( (int)FontTypeEnum.FONT_TEXT, desc, GlobalMembers.g_pEng.getScreenWidth()*0.5f, text_height - 24*s, dw, (int)(TextAllignment.TEXT_HCENTER | TextAllignment.TEXT_VTOP) );
			    // The shadow is switched off again so that text drawn later does not inherit it.
			    GlobalMembers.mgrFont.setShadow( false );

			    WPGL.glPopMatrix();
		    }
        }


        /// <summary>
        /// Draws the playfield inside a transform of the game offset and nGameScale. The order is:
        /// mothership and beam, stage countdown, message, bots, first particle pass, plane paths,
        /// warnings, tutorial glow, planes, debug lines, second particle pass. When the stage-over
        /// or ship scene is active, the method stops after the countdown.
        /// </summary>
        protected void renderGame()
        {
	        WPGL.glPushMatrix();
	        WPGL.glTranslatef( GlobalMembers.g_GameState.vGameOffset[0], GlobalMembers.g_GameState.vGameOffset[1], 0 );
	        WPGL.glScalef( GlobalMembers.g_GameState.nGameScale, GlobalMembers.g_GameState.nGameScale, 1 );

	        // The mothership and the tractor beam are drawn only while the main part exists and is
	        // not animated out.
	        if( m_pMainPart!=null && !m_pMainPart.isOut() )
	        {
		        renderMothership();
                renderTractorBeam();
	        }

            // The countdown runs only in multi-stage modes, outside game over, and while the
            // continue prompt is inactive.
            if (GlobalMembers.g_GameState.nState != GameStateEnum.GAME_STATE_OVER && !GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].bOneStage && !m_pContinue.m_bActive)
            {
                // n is how far the stage timer is from the spawn stage length. Only the last 5000
                // timer units show a digit. Example: n=3400 gives digit a=ceil(3.4)=4 and
                // perc=min(1, 0.4*2)=0.8, so the digit is drawn at alpha 0.8 and 4 units lower
                // than rest.
                int n = getSpawnStageLength() - GlobalMembers.g_GameState.nStageTimer;
                if (n > 0 && n <= 5000)
                {
                    // Within each 1000-unit step, perc stays at 1 for the upper half and falls to
                    // 0 as n nears the next multiple of 1000. Over that half the digit fades out
                    // and drops by up to 20 units.
                    float perc = (n % 1000) / 1000.0f;
                    perc = Math.Min(1.0f, perc * 2.0f);

                    float y = 60.0f;
                    // At game scales above 1.5 the digit sits 40 units below 320 instead of 60.
                    if (GlobalMembers.g_GameState.nGameScale > 1.5)
                        y = 40;

                    WPGL.glColor4f(1.0f, 1.0f, 1.0f, perc);
                    int a = (int)Math.Ceiling(n / 1000.0f);
                    m_phaseCountdown.setAnim(a, a, SpriteMode.SPRITE_MODE_FRAME, 200, 1);
                    m_phaseCountdown.draw(new Vec2D(240, 320 - y - (1 - perc) * 20), 0, GlobalMembers.g_GameState.nGameScaleInv);

                    // The countdown sound plays once per digit change. The reset to -1 outside the
                    // window makes the first digit of the next countdown play the sound too.
                    if (renderGame_lastTimeFrame != a)
                        GlobalMembers.mgrSound.play((int)SoundConstant.SND_COUNTDOWN, false);
                    renderGame_lastTimeFrame = a;
                }
                else renderGame_lastTimeFrame = -1;
            }

            // The early return must pop the matrix pushed above, or the GL matrix stack would be
            // left unbalanced.
            if (m_pStageOver.m_bActive || m_pSceneShip.m_bActive)
            {
                WPGL.glPopMatrix();
                return;
            }

            //render message
	        if( m_pMessage.Length != 0 )
	        {
		        // Message styling comes from the game-message font class. The outline is the edge
		        // colour lightened 25% toward white, the shadow is the edge colour at 0.65 alpha,
		        // and the alternate fill is a fixed yellow. pushState and popState keep these
		        // settings from leaking into later text.
		        FontClass pFont = GlobalMembers.mgrFont.getClass( (int)FontClassType.FONT_CLASS_GAME_MESSAGE );
		        PColour edge = getEdgeColour();
		        edge.interpPerc( new PColour(1.0f,1.0f,1.0f,1.0f), 0.25f );
		        PColour edge2 = getEdgeColour();
		        edge2[3] = 0.65f;

		        GlobalMembers.mgrFont.pushState();
		        GlobalMembers.mgrFont.setFill( pFont.bFill, pFont.cFill );
		        GlobalMembers.mgrFont.setAlternateFill( new PColour( 255, 249, 89, 255 ) );
                GlobalMembers.mgrFont.setOutline(pFont.eOutline, pFont.fOutline, edge);
		        GlobalMembers.mgrFont.setShadow( pFont.bShadow, pFont.vShadowOffset * GlobalMembers.g_GameState.nGameScaleInv, edge2 );
		        // The message wraps at 360 units around m_vMessagePos. nGameScaleInv sizes the
		        // text to cancel the playfield scale, and is also applied to the shadow offset.
		        GlobalMembers.mgrFont.renderStrWrap( (int)pFont.nFont, m_pMessage, m_vMessagePos[0], m_vMessagePos[1], 360, (int)TextAllignment.TEXT_HCENTER | (int)TextAllignment.TEXT_VCENTER, GlobalMembers.g_GameState.nGameScaleInv );
		        GlobalMembers.mgrFont.popState();
	        }

	        // Particles are drawn in two passes: the true pass here before paths and planes, the
	        // false pass at the end above them.
	        renderBots();

	        //particle rendering
	        m_Particles.render(true);

	        //path rendering
	        GlobalMembers.g_PathRenderer.clear();
	        // Each of the 32 plane slots adds its path to the shared path renderer, which was
	        // cleared just before and then draws them all in one call.
	        for( int i=0; i<32; i++ )
		        m_Planes[i].renderPath();
	        GlobalMembers.g_PathRenderer.render();

	        //render warnings
	        if( !GlobalMembers.g_GameState.usingBot((int)Bots.BOT_BARRIER) )
	        {
		        // Warnings, per-plane warnings and outside markers are all skipped while the
		        // barrier bot is in use.
		        renderWarnings();
		
		        for( int i=0; i<32; i++ )
			        m_Planes[i].renderWarning();


		        for( int i=0; i<32; i++ )
			        m_Planes[i].renderOutsideMarker();
	        }

            //Render "mark" using blended additive image (glow)
            if (GlobalMembers.g_pEng.getTopScene().m_sName == "tip")
            {
                // The glow is drawn only when the top scene is named "tip" and it references a
                // valid plane; the cast relies on that name.
                SceneTip pSceneTip = (SceneTip)GlobalMembers.g_pEng.getTopScene();
                if (pSceneTip.m_rPlane.isValid())
                {
                    float fProgress = pSceneTip.m_fProgress;
                    MathHelpers.clampVal(ref fProgress, 0.0f, 1.0f);

                    // These three steps ease the clamped progress as 1-(1-p)^3. Example: p=0.5
                    // gives 0.875, so alpha is 0.875 and scale is 0.4+0.875*0.6=0.925.
                    fProgress = 1.0f - fProgress;
                    fProgress = fProgress * fProgress * fProgress;
                    fProgress = 1.0f - fProgress;

                    Vec2D vGlow = pSceneTip.m_rPlane.getRef().m_vPos;

                    float scale = 0.4f + (fProgress) * 0.6f;

                    WPGL.glColor4f(1.0f, 1.0f, 1.0f, fProgress);

                    // The glow uses additive blending, and normal blending is restored right after
                    // so the planes draw normally.
                    helper.setBlend(helper.BlendMode.BLEND_ADD, false);
                    WPGL.glPushMatrix();
                    WPGL.glTranslatef(vGlow[0], vGlow[1], 0);
                    WPGL.glScalef(scale, scale, 1.0f);
                    helper.drawImage(m_nImgTipGlow, Vec2D.vZERO, true, GlobalMembers.g_GameState.nGameScaleInv);
                    WPGL.glPopMatrix();
                    helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);
                }
            }

            //Render planes
	        GlobalMembers.g_planeSpriteBatcher.clear();
	        // Planes are queued into the shared sprite batcher in m_nSortedPlanes order, which
	        // sets their overlap, and are then drawn in one flush.
	        for( int i=0; i<32; i++ )
		        m_Planes[m_nSortedPlanes[i]].render(null);
	        GlobalMembers.g_planeSpriteBatcher.render();

	        // In debug mode a line is drawn from every spawn point whose minimum spawn time is
	        // still later than the scene time to the fixed point (270,160).
	        if( GlobalMembers.g_pVal.bDrawDebug )
	        {
		        WPGL.glColor4f( 1.0f, 1.0f, 1.0f, 1.0f );
		        GlobalMembers.mgrTexture.remove(false);
		        for( int i=0; i<m_nSpawnPoints; i++ )
		        {
			        if( m_pSpawnPoints[i].nMinSpawnTime > m_nSceneTime )
				        helper.drawLine( new Vec3D( m_pSpawnPoints[i].vPos ), new Vec3D(270, 160, 0) );
		        }
	        }

	        //particle rendering
	        m_Particles.render( false );

	        // Pops the playfield transform pushed at the top of the method.
	        WPGL.glPopMatrix();
        }
		
        /// <summary>
        /// Draws the light-ray overlay with additive blending: a textured strip one image-height
        /// tall starting at m_fRaysOffset+77*spriteScale, and a solid warm fill from 0 up to that
        /// same line. Both fade with m_fRaysAlpha.
        /// </summary>
        protected void renderRays()
        {
	        // Alpha at or below 0.001 skips all drawing and blend changes.
	        if( m_fRaysAlpha > 0.001f )
	        {
		        WPGL.glColor4f( 1.0f, 1.0f, 1.0f, m_fRaysAlpha );
		        helper.setBlend( helper.BlendMode.BLEND_ADD, false );
		        GlobalMembers.mgrTexture.apply( s_nLoadImg, false );
		        Vec2D vImgSize = GlobalMembers.mgrTexture.getImgSize( s_nLoadImg, true );
		        helper.fillRect( 0, m_fRaysOffset + 77*GlobalMembers.g_GameState.nSpriteScale, GlobalMembers.g_pEng.getScreenWidth(), vImgSize[1], 0 );
		        GlobalMembers.mgrTexture.remove( false );
		
		        PColour pSolidWhite = new PColour( 254, 213, 135, 255 );
		        pSolidWhite.apply( m_fRaysAlpha );
		        helper.fillRect( 0, 0, GlobalMembers.g_pEng.getScreenWidth(), m_fRaysOffset + 77*GlobalMembers.g_GameState.nSpriteScale, 0 );
		
		        helper.setBlend( helper.BlendMode.BLEND_NORMAL, false );
	        }
        }

        /// <summary>
        /// Frame entry point. It draws the background, rainbow and scrolling layers first, then the
        /// game layers in an order that depends on the game offset, then the school overlay and the
        /// spawn debug text last.
        /// </summary>
        public override void render(bool bTop)
        {
            helper.set2DViewport();

            renderBG();
            renderRainbowBG();
            renderScrolling();

            // Extras (base GUI and lives) are hidden while the ship, stage-over, achievement or
            // buffs scene is active, or while the top scene is "botIntro". The pause button is
            // also hidden while the continue prompt is active.
            bool bDisplayExtras = true;
            if (m_pSceneShip.m_bActive || m_pStageOver.m_bActive || m_pAchi.m_bActive || m_pBuffs.m_bActive || GlobalMembers.g_pEng.getTopScene().m_sName == "botIntro")
                bDisplayExtras = false;

            m_pBtnPause.setHidden(!bDisplayExtras || m_pContinue.m_bActive);
            
            // With a non-zero offset, the playfield and bars are drawn first and the GUI on top.
            // With a zero offset no bars are drawn, and the tip, playfield and rays cover the GUI.
            if (GlobalMembers.g_GameState.vGameOffset.magSqr() > 0.000f)
            {
                renderTip ();
                renderGame();
                renderRays();
                renderBars();

                if (bDisplayExtras)
                {
                    base.render(bTop);
                    renderLives();
                }
            }
            else
            {
                if (bDisplayExtras)
                {
                    base.render(bTop);
                    renderLives();
                }

                renderTip();
                renderGame();
                renderRays();
            }

            if ((int)GlobalMembers.g_GameState.nMode == (int)GameMode.GAME_MODE_SCHOOL)
                renderSchool();

            // Drawn at 0.6 alpha; renderSpawnInfo itself draws nothing unless the spawn-info debug
            // flag is set.
            renderSpawnInfo( 0.6f );
        }

        /// <summary>
        /// Debug text anchored at screen centre, starting two line heights below centre in y, with
        /// each following line one line height lower still. Difficulty lines end 15 units left of
        /// centre; phase lines start at centre.
        /// </summary>
        public void renderSpawnInfo(float nAlpha)
        {
            if (GlobalMembers.g_pVal.bShowSpawnInfo)
            {
                float x = GlobalMembers.g_pEng.getScreenWidth() >> 1;
                float y = GlobalMembers.g_pEng.getScreenHeight() >> 1;
                float line_height = GlobalMembers.mgrFont.getFontLineHeight(0);

                y -= (line_height * 2);

                WPGL.glColor4f(1.0f, 0.0f, 0.0f, nAlpha);
                // The colour turns green only when spawn difficulty is non-negative, screen
                // difficulty is under 99% of target, and spawn difficulty is under 140% of target.
                // Example: target 10 needs screen below 9.9 and spawn below 14.
                if (m_fSpawnDifficulty >= 0.0f && m_fScreenDifficulty < m_fTargetDifficulty * 0.99 && m_fSpawnDifficulty < m_fTargetDifficulty * 1.4f)
                    WPGL.glColor4f(0.0f, 1.0f, 0.0f, nAlpha);

                GlobalMembers.g_tmpWide.printf("Target difficulty: {0:0.0f}", m_fTargetDifficulty);
                GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TEXT, GlobalMembers.g_tmpWide.ToString(), x - 15, y, (int)(TextAllignment.TEXT_HRIGHT | TextAllignment.TEXT_VBOTTOM));
                y -= line_height;

                GlobalMembers.g_tmpWide.printf("Screen difficulty: {0:0.0f}", m_fScreenDifficulty);
                GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TEXT, GlobalMembers.g_tmpWide.ToString(), x - 15, y, (int)(TextAllignment.TEXT_HRIGHT | TextAllignment.TEXT_VBOTTOM));
                y -= line_height;

                WPGL.glColor4f(0.0f, 0.0f, 0.0f, nAlpha);
                GlobalMembers.g_tmpWide.printf("Spawn difficulty: {0:0.0f}", m_pNextSpawn != null ? getScreenDifficulty(m_pNextSpawn) : 0.0f);
                GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TEXT, GlobalMembers.g_tmpWide.ToString(), x - 15, y, (int)(TextAllignment.TEXT_HRIGHT | TextAllignment.TEXT_VBOTTOM));
                y -= line_height;

                // Plane Counts
                int pt = 8;
                // Counts the live plane slots whose type is set and whose cast equals pt.
                int pts = 0;
                for (int ip = 0; ip < 32; ip++ )
                {
                    if(m_Planes[ip].m_State!=PlaneState.STATE_INVALID
                    && m_Planes[ip].m_pType!=null
                    && (int)m_Planes[ip].m_pType.cast == pt )
                        ++pts;
                }
                GlobalMembers.g_tmpWide.printf( "Number of flying planes with cast {0}: {1}", pt, pts );

                GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TEXT, GlobalMembers.g_tmpWide.ToString(), x - 15, y, (int)(TextAllignment.TEXT_HRIGHT | TextAllignment.TEXT_VBOTTOM));
                y -= line_height;
                y -= line_height;

                GlobalMembers.g_tmpWide.strcpy("Spawn Info:");
                GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TEXT, GlobalMembers.g_tmpWide.ToString(), x - 15, y, (int)(TextAllignment.TEXT_HRIGHT | TextAllignment.TEXT_VBOTTOM));
                int nPhase = m_nPhase;
                int nPrevPhase = m_nPrevPhase;

                // Phase indices are shown as the phase uid; -1 (no phase) is shown unchanged.
                if (m_nPhase != -1)
                    nPhase = m_vPhases[m_nPhase].uid;
                if (m_nPrevPhase != -1)
                    nPrevPhase = m_vPhases[m_nPrevPhase].uid;

                y -= line_height;
                GlobalMembers.g_tmpWide.printf("Phase: {0:D2}         (Prev: {1:D2})", nPhase, nPrevPhase);
                GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TEXT, GlobalMembers.g_tmpWide.ToString(), x, y, (int)(TextAllignment.TEXT_HLEFT | TextAllignment.TEXT_VBOTTOM));
                y -= line_height;
                GlobalMembers.g_tmpWide.printf("Set: {0:D2}          (Count: {1:D2})", GlobalMembers.g_GameState.nStageSet, GlobalMembers.g_GameState.nStageSetCount);
                GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TEXT, GlobalMembers.g_tmpWide.ToString(), x, y, (int)(TextAllignment.TEXT_HLEFT | TextAllignment.TEXT_VBOTTOM));
                y -= line_height;

                GlobalMembers.g_tmpWide.printf("nLanded: {0:D2}", GlobalMembers.g_GameState.nLanded);
                GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TEXT, GlobalMembers.g_tmpWide.ToString(), x, y, (int)(TextAllignment.TEXT_HLEFT | TextAllignment.TEXT_VBOTTOM));
            }
        }

        /// <summary>
        /// Zeroes the lives, then clears every plane with the crash reason.
        /// </summary>
        public void cheatDie()
        {
	        GlobalMembers.g_GameState.nLives = 0;
            clearAllPlanes(1, ClearScreenReason.CLEARSCREEN_CRASH);
        }

        /// <summary>
        /// In the normal state it jumps the stage timer to the stage length. In the bonus state it
        /// sets the ideal bonus score to the current score, at least 1000. Other states are
        /// untouched.
        /// </summary>
        public void cheatSkipStage()
        {
	        if( GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_NORMAL )
	        {
		        GlobalMembers.g_GameState.nStageTimer = getSpawnStageLength();
	        }
	        else if( GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_BONUS )
	        {
		        GlobalMembers.g_GameState.nBonusIdealScore = GlobalMembers.g_GameState.nScoreL < 1000 ? 1000 : GlobalMembers.g_GameState.nScoreL;
	        }
        }

        /// <summary>
        /// Adds 1234 points and records 43 landings of CAST_PLANE_NONE in the profile.
        /// </summary>
        public void cheatScore()
        {
            GlobalMembers.g_GameState.nScoreL += 1234;
	        for( int i=0; i<43; i++ )
		        GlobalMembers.g_pProfile.landPlane( PlaneCast.CAST_PLANE_NONE );
        }

        /// <summary>
        /// Scores below 1000 become 1234; larger ones are multiplied by 2.1 through float. It then
        /// records score/59 landings. Example: 2000 becomes 4200, giving 71 landings; 1234 gives
        /// 20.
        /// </summary>
        public void cheatScoreBig()
        {
            if (GlobalMembers.g_GameState.nScoreL < 1000)
                GlobalMembers.g_GameState.nScoreL = 1234;
            else GlobalMembers.g_GameState.nScoreL = (UInt64)(GlobalMembers.g_GameState.nScoreL * 2.1f);
            for (int i = 0; i < (long)GlobalMembers.g_GameState.nScoreL / 59; i++)
                GlobalMembers.g_pProfile.landPlane(PlaneCast.CAST_PLANE_NONE);
        }

        /// <summary>
        /// Toggles benchmark mode: leaving it restarts the game, entering it changes state.
        /// </summary>
        public void cheatBenchmark()
        {
            if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_BENCHMARK )
                restartGame();
            else changeState( GameStateEnum.GAME_STATE_BENCHMARK );
        }

        /// <summary>
        /// Starts a new game as the root scene.
        /// </summary>
        public void newGame(int nMode, int nStage)
        {
	        newGame( nMode, nStage, true );
        }
        /// <summary>
        /// Fully clears game state, then sets mode, stage and a zero timer before switching to the
        /// "game" scene. School mode always starts at stage 0 with substate 1. bRoot chooses
        /// between replacing the root scene and pushing on top of the current one.
        /// </summary>
        public void newGame(int nMode, int nStage, bool bRoot)
        {
	        clearGame( true );
	        GlobalMembers.g_GameState.nStartStage = nStage;
	        GlobalMembers.g_GameState.nCurStage = nStage;
	        GlobalMembers.g_GameState.nStageTimer = 0;
	        GlobalMembers.g_GameState.nMode = (GameMode)nMode;
	        GlobalMembers.g_GameState.bLoading = false;
	        GlobalMembers.g_tmpStr = String.Format("{0}|newgame", GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].pDebugName );

            m_nRainbowBgAlpha = 0;

            if( (int)GlobalMembers.g_GameState.nMode == (int)GameMode.GAME_MODE_SCHOOL )
            {
	            GlobalMembers.g_GameState.nSubState = 1;
	            GlobalMembers.g_GameState.nStartStage = 0;
	            GlobalMembers.g_GameState.nCurStage = 0;
            }

	        GlobalMembers.g_pEng.saveLoadingImg();
            if( bRoot )	GlobalMembers.g_pEng.setRootScene( "game" );
	        else		GlobalMembers.g_pEng.pushScene( "game" );
        }

        /// <summary>
        /// Clears only part of the game state (false), keeps the mode, restarts from the current
        /// stage with a new random hue, and always sets "game" as the root scene.
        /// </summary>
        public void restartGame()
        {
            GlobalMembers.g_GameState.m_bPowerCrystal = false;

	        clearGame( false );

	        GlobalMembers.g_GameState.nStartStage = GlobalMembers.g_GameState.nCurStage;
	        m_nHue = getRandomHue();
            m_nRainbowBgAlpha = 0;

            if ((int)GlobalMembers.g_GameState.nMode == (int)GameMode.GAME_MODE_SCHOOL)
            {
	            GlobalMembers.g_GameState.nSubState = 1;
	            GlobalMembers.g_GameState.nStartStage = 0;
	            GlobalMembers.g_GameState.nCurStage = 0;
            }

	        GlobalMembers.g_pEng.saveLoadingImg();
	        GlobalMembers.g_pEng.setRootScene( "game" );
        }

        public void endGame(bool bContinue, bool bPass)
        {
            // Passes -1 as the stage-over bar position.
            endGame(bContinue, bPass, -1);
        }
        public void endGame(bool bContinue, bool bPass, float fBarY)
        {
            // One-stage modes never continue to a next stage.
            if (GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].bOneStage)
                bContinue = false;

	        GlobalMembers.g_GameState.bOver = true;
            GlobalMembers.g_GameState.bPass = bPass;
	        m_bContinueToNextStage = bContinue;
	        m_fStageOverBarY = fBarY;

			// Each ended game increments the bot-intro games counter in the profile.
			GlobalMembers.g_pProfile.incVarI( GlobalMembers.VAR(SaveVars.SV_BOT_INTRO_GAMES) );

			// For modes 1 to 3 with the service flag on and the trial and update-simulation flags
			// off, the score is written as the rating of player one's lifetime best-score
			// leaderboard, indexed by mode-1. Example: mode 2 writes leaderboard 1.
			if( (int)GlobalMembers.g_GameState.nMode>=1 && (int)GlobalMembers.g_GameState.nMode<=3 && !GlobalMembers.USE_TRIAL_VERSION && !GlobalMembers.SIM_UPDATE_VER && GlobalMembers.USE_XBOX_SERVICE )
			{
				Microsoft.Xna.Framework.GamerServices.SignedInGamer pGamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[Microsoft.Xna.Framework.PlayerIndex.One];
				Microsoft.Xna.Framework.GamerServices.LeaderboardIdentity pLeaderboardCurMode = Microsoft.Xna.Framework.GamerServices.LeaderboardIdentity.Create( Microsoft.Xna.Framework.GamerServices.LeaderboardKey.BestScoreLifeTime, ((int)GlobalMembers.g_GameState.nMode)-1 );
				Microsoft.Xna.Framework.GamerServices.LeaderboardEntry pBoardEntryCurMode = pGamer.LeaderboardWriter.GetLeaderboard( pLeaderboardCurMode );
				pBoardEntryCurMode.Rating = (long) GlobalMembers.g_GameState.nScoreL;
			}

	        // The state change comes last, after the over, pass and continue flags it may read are
	        // set.
	        changeState( GameStateEnum.GAME_STATE_OVER );
        }

        /// <summary>
        /// Clears the global state (fully or partly, depending on the flag), stamps every runway's
        /// last landing time with a large negative value, and unpauses particles.
        /// </summary>
        public void clearGame( bool bClearAllGamestate )
        {
            GlobalMembers.g_GameState.clear(bClearAllGamestate);
	        for( int i=0; i<m_nRunways; i++ )
	        {
		        m_pRunways[i].nLastLandTime = -99999;
	        }
	        m_Particles.pause(false);
        }

        /// <summary>
        /// Writes "game_&lt;member id&gt;.sav" in the documents root: header constant, version 126,
        /// a has-game flag, then level, state and level data when the flag is set, and finally a
        /// parity char. Returns silently if the file cannot be opened.
        /// </summary>
        public void saveGame()
        {
	        PFile file = new PFile( GlobalMembers.pSaveKey );

	        GlobalMembers.g_tmpStr = string.Format("game_{0:D}.sav", GlobalMembers.g_nActiveMemberId );

			int nSaveVersion = 126;

	        if( !file.openWrite( GlobalMembers.g_tmpStr, PFile.PFileRoot.PROOT_DOCS ) )
		        return;

	        file.setInt( 251711745 );
			file.setInt( nSaveVersion );

			// A game is stored only while this scene is active, past substate 1, not over, and the
			// continue scene is inactive; otherwise only the header, flag and parity are written.
			bool bSaveGame = (m_bActive && GlobalMembers.g_GameState.nSubState > 1 && !GlobalMembers.g_GameState.bOver);

			if( bSaveGame )
			{
				Scene pContinue = GlobalMembers.g_pEng.getScene( "continue", false );
				if( pContinue.m_bActive )
					bSaveGame = false;
			}

			file.setBool(bSaveGame);

			if( bSaveGame )
			{
				// This level, state, level sequence must stay identical to the read order in
				// loadGame.
				transferLevelData( ref file, nSaveVersion );
				transferStateData( ref file, nSaveVersion );
				transferLevelData( ref file, nSaveVersion );
			}

	        // loadGame reads this char back and expects getParity() to be 0 afterwards.
	        file.setChar(file.getParity());
	        file.close();
        }
        /// <summary>
        /// Returns false when the file is missing, the header constant differs, or no game was
        /// stored. The version is not rejected; it is passed on to gate version-specific fields.
        /// </summary>
        public bool loadGame()
        {
	        PFile file = new PFile( GlobalMembers.pSaveKey );

	        GlobalMembers.g_tmpStr = string.Format("game_{0:D}.sav", GlobalMembers.g_nActiveMemberId );

	        if( !file.openRead( GlobalMembers.g_tmpStr, true, PFile.PFileRoot.PROOT_DOCS ) )
		        return false;

	        int nSaveId = file.getInt();
	        int nSaveVersion = file.getInt();
	        bool bSaveGame = file.getBool();

	        if( nSaveId!=251711745 || !bSaveGame )
		        return false;

	        // Level data is restored before the "game" scene is pushed, with bLoading true during
	        // the push and the later transfers.
	        clearGame( true );
	        transferLevelData( ref file, nSaveVersion );

	        GlobalMembers.g_GameState.bLoading = true;
	        GlobalMembers.g_pEng.pushScene( "game", null, true );

	        transferStateData( ref file, nSaveVersion );
	        transferLevelData( ref file, nSaveVersion );

	        file.getChar();
	        // On parity failure the pushed scene is popped and false is returned, but the state
	        // read so far has already overwritten the globals.
	        if( file.getParity() != 0 )
	        {
                helper.dlog("Save file corrupt!");
		        GlobalMembers.g_pEng.popScene();

		        file.close();
		        return false;
	        }
	
	        file.close();

	        // Scene colours are rebuilt from the restored mode and state, because they are not
	        // part of the save.
	        m_Colours[0] = getStageBgColour( (int)GlobalMembers.g_GameState.nMode, (int)GlobalMembers.g_GameState.nState );
	        m_Colours[1] = getStageEdgeColour( (int)GlobalMembers.g_GameState.nMode, (int)GlobalMembers.g_GameState.nState );
	        m_Colours[2] = getStageThemeColour( (int)GlobalMembers.g_GameState.nMode, (int)GlobalMembers.g_GameState.nState );

            updateBuffs(true);

	        GlobalMembers.g_GameState.bLoading = false;
	        return true;
        }
        /// <summary>
        /// Saves or restores the global game state through PFile use* calls, which read into or
        /// write from each ref depending on the file mode. Enum fields go through int temporaries
        /// because they cannot be passed by ref as ints.
        /// </summary>
        public void transferLevelData( ref PFile p, int nSaveVersion )
        {
	        p.useBool( ref GlobalMembers.g_GameState.bOver );
            p.useBool(ref GlobalMembers.g_GameState.bPass);
	        p.useInt( ref GlobalMembers.g_GameState.nTime );
	        p.useLong( ref GlobalMembers.g_GameState.nScoreL );
            p.useLong(ref GlobalMembers.g_GameState.nCoinsEarnt);
            p.useLong(ref GlobalMembers.g_GameState.nGemsEarnt);
            p.useLong(ref GlobalMembers.g_GameState.nBonusScore);
			p.useInt( ref GlobalMembers.g_GameState.nLives );
            p.useInt(ref GlobalMembers.g_GameState.nLanded);
            p.useInt(ref GlobalMembers.g_GameState.nCrashed);
            p.useInt(ref GlobalMembers.g_GameState.nLivesLost);
            int nMode = (int)GlobalMembers.g_GameState.nMode;
	        p.useInt( ref nMode );
	        GlobalMembers.g_GameState.nMode = (GameMode) nMode;
            int nState = (int)GlobalMembers.g_GameState.nState;
	        p.useInt( ref nState );
	        GlobalMembers.g_GameState.nState = (GameStateEnum) nState;
            // Version gates: nShip exists only from version 125 and nGameRandom only from 126;
            // older files leave these fields unchanged.
            if(nSaveVersion >= 125)
                p.useInt(ref GlobalMembers.g_GameState.nShip);
            if( nSaveVersion >= 126 )
				p.useInt(ref GlobalMembers.g_GameState.nGameRandom);
            p.useInt(ref GlobalMembers.g_GameState.nStartStage);
            p.useInt(ref GlobalMembers.g_GameState.nCurStage);
            p.useInt(ref GlobalMembers.g_GameState.nStageSet);
            p.useInt(ref GlobalMembers.g_GameState.nStageTimer);
            p.useInt(ref GlobalMembers.g_GameState.nStageSetCount);
            p.useInt(ref GlobalMembers.g_GameState.nLastRunwayUsed);
            p.useInt(ref GlobalMembers.g_GameState.nMultiplier);
            p.useInt(ref GlobalMembers.g_GameState.nSubState);
            p.useInt(ref GlobalMembers.g_GameState.nStateTime);
            p.useInt(ref GlobalMembers.g_GameState.nStateRate);
            p.useInt(ref GlobalMembers.g_GameState.nBonusSpawn);
			p.useLong(ref GlobalMembers.g_GameState.nBonusIdealScore);
            p.useInt(ref GlobalMembers.g_GameState.nCargoTimer);
            p.useInt(ref GlobalMembers.g_GameState.nAsteroidTimer);
            p.useInt(ref GlobalMembers.g_GameState.nEnemyHits);

			// Up to 3 equipped bots are transferred, stopping early if the file ends.
			for( int i=0; i<3; i++ )
			{
				if( p.getEof() )
					break;
				p.useInt( ref GlobalMembers.g_GameState.nBotEquip[i] );
			}

			p.useBool( ref GlobalMembers.g_GameState.m_bResurrectionUsed );
			p.useBool( ref GlobalMembers.g_GameState.m_bInsuranceUsed );
			p.useBool( ref GlobalMembers.g_GameState.m_bPowerCrystal );
			p.useInt( ref GlobalMembers.g_GameState.m_nContinueCount );

			p.useInt( ref m_nSceneTime );

            // A trailing int slot: 0 is written on save and the value is discarded on load, so the
            // layout keeps its size.
            if (p.getMode() == PFileMode.PMODE_READ)
            {
                p.getInt();
            }
            else
            {
                p.setInt(0);
            }
        }
        /// <summary>
        /// Saves or restores scene-level spawn, scroll, plane, runway and mothership-part data. The
        /// spawn-point and runway counts are not stored, so the current m_nSpawnPoints and
        /// m_nRunways must match those at save time.
        /// </summary>
        public void transferStateData( ref PFile p, int nSaveVersion)
        {
	        p.useBool( ref m_bAutoLand );
	        p.useInt( ref m_nClearTimer );
	        p.useInt( ref m_nActivePlanes );
	        p.useInt( ref m_nPauseTime );
            // Versions below 123 hold an extra int here, which is read into a throwaway.
            if (nSaveVersion < 123)
            {
                int dummyActiveTrains = 0;
                p.useInt(ref dummyActiveTrains);
            }
	        p.useInt( ref m_nPhase );
	        p.useInt( ref m_nForcedPhase );
	        p.useInt( ref m_nPhaseSpawns );
	        p.useInt( ref m_nPhaseWait );
	        p.useInt( ref m_nSpawnTime );
	        p.useBool( ref m_bInitSpawn );
	        p.useBool( ref m_bNewSpawnType );
	        p.useFloat( ref m_nScrollX );
	        p.useFloat( ref m_nScrollSpeed );
            p.useFloat(ref m_nRainbowBgAlpha);
	        p.useInt( ref m_nHue );
	        p.useInt( ref m_nLastPlaneUID );

	        //transfer spawnpoint information
	        for( int i=0; i<m_nSpawnPoints; i++ )
	        {
		        p.useInt( ref m_pSpawnPoints[i].nMinSpawnTime );
	        }

	        // The plane count is stored; on load it may exceed 32, and the extra planes are read
	        // into throwaway Plane objects so the stream stays aligned. Reading stops at end of
	        // file.
	        int nPlanes = 32;
	        p.useInt( ref nPlanes );

	        //transfer plane info
	        for( int i=0; i<nPlanes; i++ )
	        {
                if (p.getEof())
                    break;

		        if( i<32 )
			        m_Planes[i].transferData( p );
		        else
		        {
			        Plane pDummyPlane = new Plane();
			        pDummyPlane.transferData( p );
		        }
	        }

	        for( int i=0; i<m_nRunways; i++ )
	        {
		        p.useBool( ref m_pRunways[i].bActive );
		        p.useInt( ref m_pRunways[i].nLastLandTime );
	        }

            // Versions below 123 hold three more floats here, which are read and discarded.
            if (nSaveVersion < 123)
            {
                float prev = 0;
                float target = 0;
                float rate = 0;
                p.useFloat(ref prev);
                p.useFloat(ref target);
                p.useFloat(ref rate);
            }
			p.useFloat(ref m_nTargetScrollSpeed);

            // Mothership part data exists only from version 123.
            if (nSaveVersion >= 123)
            {
		        m_pMainPart.transferData( ref p, nSaveVersion );
		        m_pBonusPart.transferData( ref p, nSaveVersion );
            }
        }

        /// <summary>
        /// For every plane type, clears the spline, reserves 32 points, and reads
        /// "&lt;sprite&gt;.spline" from resources. After the header constant and a version of at
        /// least 1 comes a point count followed by that many Vec2D values. If the file is missing
        /// or its header does not match, the spline stays empty.
        /// </summary>
        public void loadSplines()
        {
	        for( int i=0; i<m_nPlaneTypes; i++ )
	        {
		        PlaneType pType = m_pPlaneTypes[i];
		        pType.m_vSpline.Clear();
		        pType.m_vSpline.Capacity = 32;

		        PFile file = new PFile( GlobalMembers.g_pSplineKey );
		        GlobalMembers.g_tmpStr = string.Format("{0}.spline", pType.sSprite );
		        if( file.openRead( GlobalMembers.g_tmpStr, true, PFile.PFileRoot.PROOT_RES ) )
		        {
			        int nMagicCode = file.getInt();
			        int nMagicVersion = file.getInt();
			        if( nMagicCode == 1245391901 && nMagicVersion>=1 )
			        {
				        int nPoints = file.getInt();
				        for( int j=0; j<nPoints; j++ )
				        {
					        pType.m_vSpline.Add( file.getVec2D() );
				        }

				        // A parity mismatch only shows an error; the points already read are kept.
				        file.getChar();
				        if( file.getParity() != 0 )
					        helper.showError( "Corrupt UI file.  This may go very badly!" );
			        }
		        }
	        }
        }

        public void updateBrds( String sFile )
        {

        }

        /// <summary>
        /// Builds a 480x320 bottom-left GUI root from the named layout and looks up the MAIN_PART
        /// and BONUS_PART items by hashed id. Each must be a GuiMothershipPart, and each found part
        /// starts animating out. It then collects up to 8 runways and 5 pupils and links runways
        /// per plane type.
        /// </summary>
        public void loadMothership( String sLayoutName )
        {
            GuiItem pTmpItem = null;
            uint hash = 0;

	        m_pMothership = new GuiItem( this, -1, null, new Vec2D(0,0), new Vec2D(480,320), GuiItemAlign.GUI_ALIGN_BL );
	        m_pMothership.loadLayout( sLayoutName );

            hash = helper.hashStr("MAIN_PART");
	        pTmpItem = m_pMothership.getItem( (int)hash );
	        if( pTmpItem!=null )
	        {
                m_pMainPart = pTmpItem as GuiMothershipPart;
		        if( m_pMainPart==null )
			        helper.showError("Mothership item with id MAIN_PART is not of class GuiMothershipPart!!! Skipping...");
		        else m_pMainPart.animateOut();
	        }

            hash = helper.hashStr("BONUS_PART");
	        pTmpItem = m_pMothership.getItem( (int)hash );
	        if( pTmpItem!=null )
	        {
                m_pBonusPart = pTmpItem as GuiMothershipPart;
		        if( m_pBonusPart==null )
			        helper.showError("Mothership item with id BONUS_PART is not of class GuiMothershipPart!!! Skipping...");
		        else m_pBonusPart.animateOut();
	        }

	        m_nRunways = 0;
	        FCHelpers.findAllItemsOfClass<Runway>( m_pMothership, m_pRunways, ref m_nRunways, 8 );
	        for( int i=0; i<m_nRunways; i++ )
	        {
		        Runway pRunway = m_pRunways[i];
		        float fRads = MathHelpers.radians( pRunway.fAngle );
		        Vec2D vDir = new Vec2D((float)Math.Cos(fRads),(float)Math.Sin(fRads));
		        // Each runway starts at its centre (screen position plus half its size) and ends
		        // fLength along its angle in degrees. Example: angle 0 and length 100 gives an end
		        // 100 units further in x.
		        pRunway.vStart = pRunway.getScreenPos() + pRunway.getSize()*0.5f;
		        pRunway.vEnd = pRunway.vStart + vDir * pRunway.fLength;
	        }

	        if( m_pMainPart == null )
		        helper.showError("MAIN_PART not found in mothership file!!!");
	        if( m_pBonusPart == null )
		        helper.showError("BONUS_PART not found in mothership file!!!");
	        if( m_nRunways == 0 )
		        helper.showError("No runways found in mothership file!!! Please mark runways with id RUNWAY.");

	        for( int i=0; i<m_nPlaneTypes; i++ )
	        {
		        // Each plane type gets the first runway with its tag. Later runways with the same
		        // tag are chained through m_pNextRunway until getRunway returns null.
		        Runway pRunway = getRunway( m_pPlaneTypes[i].nRunwayTag, 0 );
		        m_pPlaneTypes[i].pRunway = pRunway;

		        int n = 1;
		        while( pRunway!=null )
		        {
			        pRunway.m_pNextRunway = getRunway( m_pPlaneTypes[i].nRunwayTag, n++ );
			        pRunway = pRunway.m_pNextRunway;
		        }
	        }

	        m_nOglePupils = 0;
	        FCHelpers.findAllItemsOfClass<MrOglePupil>( m_pMothership, m_pOglePupils, ref m_nOglePupils, 5 );
        }

        /// <summary>
        /// Drops the mothership, part, runway and pupil references and zeroes their counts,
        /// clearing all 8 runway slots and all 5 pupil slots.
        /// </summary>
        public void unloadMothership()
        {
	        if( m_pMothership !=null )
	        {
                m_pMothership = null;
	        }
            m_pMothership = null;

	        m_pMainPart = null;
	        m_pBonusPart = null;
	        for( int i=0; i<8; i++ )
		        m_pRunways[i] = null;
	        m_nRunways = 0;
	        for( int i=0; i<5; i++ )
		        m_pOglePupils[i] = null;
	        m_nOglePupils = 0;
        }
    }
}
