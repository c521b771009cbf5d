/*
 * Plays an end-of-stage screen that turns the stage score into experience for up to three equipped
 * bots and animates each bot's XP bar in turn. showScene grants the XP at once through
 * incExperience, records before and after values, spends bot energy and possibly one power
 * crystal, and lays out the bots. update then steps a per-bot state machine (slot index, state
 * number, time in state) timed by DefineConstants.g_nStateTime. renderCustomItem draws every frame
 * from that state alone. A mouse press skips ahead; after the last slot a final wait plays the
 * slide-out and the scene pops itself.
 */
using System;

namespace PelvoTro
{
    public class SceneBotLevel : Scene
    {
        /// <summary>
        /// ID of the single custom GUI item this scene draws; renderCustomItem reports an error and
        /// draws nothing for any other ID.
        /// </summary>
        public const int GUI_CUSTOM_RENDER_DUMMY = 15771441;

        /// <summary>
        /// Looked up in showScene; update keeps it ticking underneath this scene and
        /// renderCustomItem draws its bot sprites.
        /// </summary>
        public SceneGame m_pGame;
	    /// <summary>
	    /// Display state for one equip slot. nCurXP is the XP shown on the bar and counts up toward
	    /// nFinalXP. nLevel is the shown level, which is raised during the upgrade states. vPos is
	    /// the bot's resting screen centre.
	    /// </summary>
	    protected class BotLevelInfo
        {
		    public int nLevel;
		    public int nCurXP;
		    public int nFinalXP;
		    public int nXPGain;
            public int nImg;
		    public Vec2D vPos = new Vec2D();
        }

	    /// <summary>
	    /// Milliseconds update must wait before the state machine advances. renderCustomItem also
	    /// reads it to time the slide-in and slide-out.
	    /// </summary>
	    protected int m_nWaitTime;
	    /// <summary>
	    /// Indexed the same way as nBotEquip. Entries for empty slots are never filled and are
	    /// skipped everywhere.
	    /// </summary>
	    protected BotLevelInfo[] m_BotLevels = helper.generateArray<BotLevelInfo>(3);
        /// <summary>
        /// Both pulses are updated at the end of update and wobble the crystal link in states 7 to
        /// 15.
        /// </summary>
        private Pulse m_pulseX = new Pulse();
        private Pulse m_pulseY = new Pulse();

	    /// <summary>
	    /// Set once every slot has been handled. When the following wait runs out, update pops the
	    /// scene.
	    /// </summary>
	    protected bool m_bDoneAll;
	    protected int m_nImgLevelBar;
        protected int m_nImgLevelGlow;
        protected int m_nImgScoreGlow;
        protected int m_nImgScoreTrail;
        protected int m_nImgScoreXpLink;

	    protected int m_nImgCrystal;
	    protected int m_nImgCrystalOrb;

	    /// <summary>
	    /// -1 during the slide-in, 0 to 2 while a slot is animated, 3 once all slots are handled.
	    /// </summary>
	    protected int m_nBotCurrentlyLeveling;
	    /// <summary>
	    /// Per-bot step. States 0-3 run the score trail to the bot, 4-6 the crystal (skipped
	    /// without one), 7 counts XP, 8-13 show a level-up, 14 loops back to 7, and 15-16 fade out.
	    /// 17 ends the bot.
	    /// </summary>
	    protected int m_nLevelingState;
	    /// <summary>
	    /// -1 marks a bot or state just entered. renderCustomItem skips the crystal and link
	    /// effects while it is negative.
	    /// </summary>
	    protected int m_nLevelingTime;

	    /// <summary>
	    /// Count of equipped slots. It sets the row width and staggers the slide timings.
	    /// </summary>
	    protected int m_nActiveBots;

	    public SceneBotLevel(string sName) : base(sName)
        {
	    }


	    public virtual void Dispose()
        {
	    }
	    public override void showScene()
        {
		    base.showScene();

		    m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game", false);
		    // Every texture loaded here is released in hideScene through unload(ref ...).
		    m_nImgLevelBar = GlobalMembers.mgrTexture.load("buffs/bot_level_bar.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
		    m_nImgLevelGlow = GlobalMembers.mgrTexture.load("ui/xp_bar_glow.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
		    m_nImgScoreGlow = GlobalMembers.mgrTexture.load("ui/score_glow.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
		    m_nImgScoreTrail = GlobalMembers.mgrTexture.load("ui/score_glow_trail.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
		    m_nImgScoreXpLink = GlobalMembers.mgrTexture.load("ui/score_xp_link.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);

		    m_nImgCrystal = GlobalMembers.mgrTexture.load("buffs/powercrystal.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
		    m_nImgCrystalOrb = GlobalMembers.mgrTexture.load("buffs/power_orb.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);

		    // -1 makes the first update after the slide-in wait move to slot 0.
		    m_nBotCurrentlyLeveling = -1;
		    m_nLevelingState = 0;
		    m_nLevelingTime = -1;

		    // The crystal is spent only if the flag is set and the profile holds at least one.
		    // Otherwise the flag is cleared, so every later test of m_bPowerCrystal means a
		    // crystal was actually used.
		    if(GlobalMembers.g_GameState.m_bPowerCrystal && GlobalMembers.g_pProfile.getCurrency(23) > 0)
		    {
			    //Use crystal
			    GlobalMembers.g_pProfile.loseCurrency(23, 1);
		    }
		    else
		    {
			    GlobalMembers.g_GameState.m_bPowerCrystal = false;
		    }

		    m_nActiveBots = 0;

		    // Level and XP are read before incExperience applies the stage score. Its return value
		    // becomes the target the bar animates to. The animation only replays XP that has
		    // already been granted.
		    for(int i = 0; i < 3; i++)
		    {
			    if(GlobalMembers.g_GameState.nBotEquip[i] != -1)
			    {
				    int nBotType = GlobalMembers.g_GameState.nBotEquip[i];
				    m_nActiveBots++;

				    m_BotLevels[i].nLevel = GlobalMembers.g_pBots[nBotType].getLevel();
				    m_BotLevels[i].nCurXP = (int)GlobalMembers.g_pBots[nBotType].getExp();
				    m_BotLevels[i].nFinalXP = (int)GlobalMembers.g_pBots[nBotType].incExperience(GlobalMembers.g_GameState.nScoreL);
				    // Clamped at zero so a return below the current XP never produces a negative
				    // gain.
				    m_BotLevels[i].nXPGain = (int)MathHelpers.max(0, m_BotLevels[i].nFinalXP - m_BotLevels[i].nCurXP);

				    GlobalMembers.g_pBots[nBotType].useEnergy();
			    }
		    }

		    // Centres the equipped bots in a row 140 scaled units apart. fWide is the span between
		    // the first and last centre, and j counts only equipped slots, so gaps in nBotEquip
		    // leave no holes. Example: three bots, scale 1, width 800 gives fWide 280 and x = 260,
		    // 400, 540.
		    float fSpriteScale = GlobalMembers.g_GameState.nSpriteScale;
		    float fWide = (m_nActiveBots - 1) * 140 * fSpriteScale;
		    for(int i = 0, j = 0; i < 3; i++)
		    {
			    if(GlobalMembers.g_GameState.nBotEquip[i] != -1)
			    {
				    m_BotLevels[i].vPos[0] = (int)Math.Floor((m_Gui.getSize()[0] - fWide) * 0.5f + j * 140 * fSpriteScale);
				    m_BotLevels[i].vPos[1] = (int)Math.Floor(m_Gui.getSize()[1] * 0.3f);

				    j++;
			    }
		    }

		    // Length of the slide-in: 800 ms plus 200 ms per extra bot, the same formula
		    // renderCustomItem uses for the stagger. For three bots this is 1200.
		    m_nWaitTime = 800 + (m_nActiveBots - 1) * 200;
		    m_bDoneAll = false;

            m_pulseX.set(0, 1, 50);
            m_pulseY.set(0, 1, 50);
	    }
	    
	    public override void hideScene()
        {
            // Stops the looping sound that state 7 starts in update, in case the scene closes
            // mid-count.
            GlobalMembers.mgrSound.stop(30);

		    // Cleared so a crystal spent here does not carry into the next time the scene is
		    // shown.
		    GlobalMembers.g_GameState.m_bPowerCrystal = false;

		    base.hideScene();

		    GlobalMembers.mgrTexture.unload(ref m_nImgLevelBar);
		    GlobalMembers.mgrTexture.unload(ref m_nImgLevelGlow);
            GlobalMembers.mgrTexture.unload(ref m_nImgScoreGlow);
            GlobalMembers.mgrTexture.unload(ref m_nImgScoreTrail);
            GlobalMembers.mgrTexture.unload(ref m_nImgScoreXpLink);

		    GlobalMembers.mgrTexture.unload(ref m_nImgCrystal);
		    GlobalMembers.mgrTexture.unload(ref m_nImgCrystalOrb);
	    }
	    /// <summary>
	    /// Any press clears the wait. If a real slot is animating, its shown level and XP jump to
	    /// the bot's stored values, which already include the gain, and the next slot starts. The
	    /// event is always reported as unhandled.
	    /// </summary>
	    public override bool mouseEvent(PtEvent evt)
        {
		    if(evt.type == PTEventType.PTE_MOUSE_DOWN)
		    {
			    m_nWaitTime = 0;

			    if(m_nBotCurrentlyLeveling >= 0 && m_nBotCurrentlyLeveling < 3
				    && GlobalMembers.g_GameState.nBotEquip[m_nBotCurrentlyLeveling] != -1)
			    {
				    BotLevelInfo pLevel = m_BotLevels[m_nBotCurrentlyLeveling];
				    int nBotType = GlobalMembers.g_GameState.nBotEquip[m_nBotCurrentlyLeveling];

				    pLevel.nLevel = GlobalMembers.g_pBots[nBotType].getLevel();
				    pLevel.nCurXP = (int)GlobalMembers.g_pBots[nBotType].getExp();

				    //Advance to next bot
				    m_nBotCurrentlyLeveling++;
				    m_nLevelingState = 0;
				    m_nLevelingTime = -1;
			    }
		    }

		    return false;
	    }
	    public override void guiEvent(GuiEventType type, GuiItem pItem)
        {
		    // Answer to the message box pushed from the back button in update: returns to the menu
		    // over the background root scene and restarts the music.
		    if(type == GuiEventType.GUI_MESSAGEBOX_YES)
		    {
			    GlobalMembers.g_pEng.saveLoadingImg();
			    GlobalMembers.g_pEng.setRootScene("background", null, true);
			    GlobalMembers.g_pEng.pushScene("menu", null, true);

			    GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
		    }
	    }

	    public override void update(int nDT)
        {
		    // The back-button flag is consumed so the message box is pushed only once per press.
		    if(GlobalMembers.g_bHandleBackButton)
		    {
			    GlobalMembers.g_bHandleBackButton = false;

			    SceneMsgBox pMsgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox", null, false);
			    pMsgBox.init(this, MsgType.MSGBOX_YESNO, 0,  678, -1, -1, false);
		    }

		    // Assumes the stage-over scene exists; its confetti keeps animating behind this
		    // screen.
		    SceneStageOver pStageOver = (SceneStageOver)GlobalMembers.g_pEng.getScene("stageOver", false);
		    pStageOver.updateConfetti(nDT);

		    m_pGame.update(nDT);

		    base.update(nDT);

		    // While waiting nothing else advances, the pulses included, because of the early
		    // return.
		    if(m_nWaitTime > 0)
		    {
			    m_nWaitTime -= nDT;
			    return;
		    }

		    if(m_bDoneAll)
		    {
			    GlobalMembers.g_pEng.popScene();
			    return;
		    }

		    // The slide-in has finished, so animation starts at slot 0.
		    if(m_nBotCurrentlyLeveling < 0)
		    {
			    //Move on to first bot
			    m_nBotCurrentlyLeveling++;
			    m_nLevelingState = 0;
			    m_nLevelingTime = -1;
		    }
		    else if(m_nBotCurrentlyLeveling < 3)
		    {
			    BotLevelInfo pLevel = m_BotLevels[m_nBotCurrentlyLeveling];
    			
			    // Empty slots and bots already at level 10 are skipped in a single frame.
			    if(GlobalMembers.g_GameState.nBotEquip[m_nBotCurrentlyLeveling] == -1 || pLevel.nLevel >= 10)
			    {
				    //Done with bot, go to next
				    m_nBotCurrentlyLeveling++;
				    m_nLevelingState = 0;
				    m_nLevelingTime = -1;
			    }
			    else
			    {
				    // At most one state advance per frame. Time resets to 0 on each advance, so
				    // later checks for "time == 0" hit exactly on the frame a state starts.
				    m_nLevelingTime += nDT;
				    if(m_nLevelingTime > DefineConstants.g_nStateTime[m_nLevelingState])
				    {
					    m_nLevelingState++;
					    m_nLevelingTime = 0;
				    }

				    // Without a crystal, state 4 is replaced by 7 in the same frame, so crystal
				    // states 4-6 are never seen.
				    if(m_nLevelingState == 4 && !GlobalMembers.g_GameState.m_bPowerCrystal)
					    m_nLevelingState = 7;

				    if(m_nLevelingState == 7) //Showing xp gains
				    {
					    // Step size uses integer arithmetic: nXPGain / 1800 first, then times nDT,
					    // with nDT / 2 as the minimum. Example: gain 3600 at nDT 16 gives 2 * 16 =
					    // 32. Gain 900 gives 0, which is raised to 8. match then moves nCurXP
					    // toward nFinalXP by 1 + nAmount.
					    int nAmount = pLevel.nXPGain;
					    nAmount = nAmount / 1800 * nDT;
					    if(nAmount < nDT / 2)
						    nAmount = nDT / 2;

					    MathHelpers.match(ref pLevel.nCurXP, pLevel.nFinalXP, 1 + nAmount);

					    GlobalMembers.mgrSound.playOnce(30, true);

					    // Crossing the next level's threshold clamps nCurXP to it and enters
					    // level-up state 8. The nLevel != 10 guard keeps the table index in range.
					    if(pLevel.nLevel != 10 && pLevel.nCurXP >= GlobalMembers.g_pBotXpPerLevel[pLevel.nLevel])
					    {
						    //Done with this level
						    GlobalMembers.mgrSound.stop(30);
						    GlobalMembers.mgrSound.playOnce(31, false);
						    pLevel.nCurXP = (int)GlobalMembers.g_pBotXpPerLevel[pLevel.nLevel];

						    m_nLevelingState = 8;//Upgrade state
						    m_nLevelingTime = 0;
					    }
					    else if(pLevel.nCurXP == pLevel.nFinalXP)
					    {
						    // All XP counted: jumps to state 15 so states 15 and 16 fade the bot
						    // out before 17 ends it.
						    GlobalMembers.mgrSound.stop(30);
						    m_nLevelingState = 16 - 1;
						    m_nLevelingTime = 0;
					    }
				    }

				    // Runs only on the frame state 9 begins, so the shown level rises once per
				    // level-up.
				    if(m_nLevelingState == 9 && m_nLevelingTime == 0)
				    {
					    pLevel.nLevel++;
				    }

				    // Returns to counting after the upgrade, so one large gain can pass through
				    // several level-ups in a row.
				    if(m_nLevelingState == 14)
				    {
					    m_nLevelingState = 7;
					    m_nLevelingTime = 0;
				    }

				    if(m_nLevelingState == 17) //All done
				    {
					    m_nBotCurrentlyLeveling++;
					    m_nLevelingState = 0;
					    m_nLevelingTime = -1;

					    // Short pause before the next slot begins.
					    m_nWaitTime = 150;
				    }
			    }
		    }
		    else if(!m_bDoneAll)
		    {
			    // Past the last slot: sets the slide-out wait (800 ms plus 200 per bot) and marks
			    // done, so the scene pops when the wait ends.
			    m_nWaitTime = 800 + m_nActiveBots * 200;
			    m_bDoneAll = true;
		    }

            m_pulseX.update(nDT);
            m_pulseY.update(nDT);
	    }

	    /// <summary>
	    /// Draws the whole screen inside one custom item. The crystal effect for the current bot
	    /// comes first, then each equipped bot's sprite, bar, level and name, then the score-to-bot
	    /// link. Font state is pushed here and popped at the end.
	    /// </summary>
	    public override void renderCustomItem(GuiItem pItem)
        {
		    if(pItem.getID() != GUI_CUSTOM_RENDER_DUMMY)
		    {
			    helper.showError("SceneBotLevel::renderCustomItem assumes only 1 item in the scene. Fix it!!!");
			    return;
		    }

		    GlobalMembers.mgrFont.pushState();

		    PColour cYellow = new PColour(255, 215, 44);
		    PColour cBrownish = new PColour(138, 125, 12);
		    PColour cPinkRed = new PColour(255, 127, 233);
		    PColour cDarkPink = new PColour(121, 43, 91);
		    PColour cHotPink = new PColour(255, 48, 195);

		    float fSpriteScale = GlobalMembers.g_GameState.nSpriteScale;
		    // Fraction of the current state's time that has elapsed. It is negative when time is
		    // -1. The state number indexes the same duration table update uses.
		    float fStateTimeRatio = (float)m_nLevelingTime / DefineConstants.g_nStateTime[m_nLevelingState];

            if (m_nBotCurrentlyLeveling >= 0 && m_nBotCurrentlyLeveling < 3
                && m_nLevelingTime >= 0
                && GlobalMembers.g_GameState.m_bPowerCrystal
                && m_nLevelingState >= 4 && m_nLevelingState <= 16) //showing crystal effects
            {
                BotLevelInfo pLevel = m_BotLevels[m_nBotCurrentlyLeveling];

                float fAlpha = 1;
                float fScale = 1;
                // In state 4 the crystal fades in while its y offset moves from -20 to +100 scaled
                // units. State 5 shrinks it by 10%, and state 6 bounces it up to 20% larger over
                // 100 ms. In state 16 it fades and shrinks to 0.2.
                if (m_nLevelingState == 4)
                {
                    fAlpha = FCHelpers.easeOut(fStateTimeRatio);
                }
                else if (m_nLevelingState == 5)
                {
                    fScale = 1 - 0.1f * fStateTimeRatio;
                }
                else if (m_nLevelingState == 6)
                {
                    fScale = m_nLevelingTime / (float)100;
                    MathHelpers.clampVal(ref fScale, 0, 1);
                    fScale = FCHelpers.bounceUp(fScale, 0, 0, 0.5f);
                    fScale = 1 + fScale * 0.2f;
                }
                else if (m_nLevelingState == 16)
                {
                    fAlpha = 1 - fStateTimeRatio;
                    MathHelpers.clampVal(ref fAlpha, 0, 1);
                    fScale = 0.2f + fAlpha * 0.8f;
                }

                Vec2D vTextPos = new Vec2D(pLevel.vPos[0], pLevel.vPos[1] - 20 * fSpriteScale
				    + 120 * fSpriteScale * fAlpha);
			    Vec2D vEndPos = new Vec2D(pLevel.vPos[0], pLevel.vPos[1] - 100 * fSpriteScale);
			    Vec2D vCrystalPos = new Vec2D(vTextPos[0], vTextPos[1] + 75 * fSpriteScale);

			    float fLineWide = GlobalMembers.mgrTexture.getImgSize(m_nImgScoreXpLink, true)[0] * 0.5f;

			    // Damps the pulse wobble. It fades out over the first two thirds of states 8 and
			    // 15 and is zero through the upgrade states 9-14.
			    float fWideMod = 1;
				if(m_nLevelingState == 15 || m_nLevelingState == 8)
					fWideMod = 1 - MathHelpers.min(1, fStateTimeRatio * 1.5f);
			    else if(m_nLevelingState >= 9 && m_nLevelingState <= 14)
					fWideMod = 0;

			    // Hides the crystal during a level-up: it fades in state 8, is invisible in 9-12
			    // and returns in 13.
			    float fAlphaMod = 1;
			    if(m_nLevelingState == 8)
				    fAlphaMod = (1 - fStateTimeRatio);
			    else if(m_nLevelingState > 8 && m_nLevelingState < 13)
				    fAlphaMod = 0;
			    else if(m_nLevelingState == 13)
				    fAlphaMod = fStateTimeRatio;

			    if(m_nLevelingState >= 7 && m_nLevelingState <= 15)
			    {
				    fLineWide *= 1 - m_pulseY.getValue() * fWideMod * 0.1f;
				    vEndPos[1] += m_pulseX.getValue() * fWideMod * 15 * fSpriteScale;
				    vTextPos[0] += (m_pulseX.getValue() * fWideMod - 0.5f) * 10;
				    vTextPos[1] += (m_pulseY.getValue() * fWideMod - 0.5f) * 10;
			    }

			    // The link line is drawn additively. Blend and texture modes are restored to
			    // normal before the crystal image is drawn.
			    helper.setBlend(helper.BlendMode.BLEND_ADD);
			    FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_ADD);

			    cDarkPink.apply(fAlpha * fScale * fAlphaMod);
			    GlobalMembers.mgrTexture.apply(m_nImgScoreXpLink);
			    helper.fillLine(vEndPos, vCrystalPos, fLineWide);

			    FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE);
			    helper.setBlend(helper.BlendMode.BLEND_NORMAL);
			    WPGL.glColor4f(1, 1, 1, fAlpha * fAlphaMod);
                helper.drawImage(m_nImgCrystal, vTextPos, true, fScale);
            }

            // Counts equipped slots only, so the slide stagger ignores empty slots.
            int nIndex = 0;
		    for(int i = 0; i < 3; i++)
		    {
			    if(GlobalMembers.g_GameState.nBotEquip[i] != -1)
			    {
				    BotLevelInfo pLevel = m_BotLevels[i];

				    float fProgress = 1;
				    // Same total as the slide-in wait set in showScene. Each bot moves 200 ms
				    // after the previous one, over 800 ms. Example with three bots: bot 0 is fully
				    // in at wait 400, bot 2 starts at wait 800. On the way out, bot 0 leaves
				    // first.
				    int nLevelingTime = 800 + (m_nActiveBots - 1) * 200;
				    if(m_nBotCurrentlyLeveling < 0)//Coming on screen
					    fProgress = (nLevelingTime - m_nWaitTime - nIndex * 200) / 800.0f;
				    else if(m_bDoneAll)//Getting off screen
					    fProgress = (m_nWaitTime - (m_nActiveBots - nIndex - 1) * 200) / 800.0f;

				    MathHelpers.clampVal(ref fProgress, 0, 1);
				    fProgress = FCHelpers.easeOut(fProgress);

				    Vec2D vPos = new Vec2D(pLevel.vPos);
				    // Slides vertically from -100 to the resting y.
				    vPos[1] = MathHelpers.lerp(-100, pLevel.vPos[1], fProgress, false);

				    ++nIndex;

				    float fExtraDY = 0;
				    float fLevelingDY = -50 * fSpriteScale;
				    float fLevelingTextDY = -60 * fSpriteScale;
				    float fSpriteScaleMod = 0.6f;
				    float fXPScale = 1;

				    bool bShowingText = false;
				    // The highlight rises over 150 ms in state 2, stays full through 15 and falls
				    // in 16. Text appears only when the highlight is effectively full.
				    if(i == m_nBotCurrentlyLeveling) //Want to hilight
				    {
					    float fHilightFactor = 0;
					    if(m_nLevelingState >= 2 && m_nLevelingState <= 16) //Lower scene
					    {
						    if(m_nLevelingState == 2) //moving up/highlighting
							    fHilightFactor = m_nLevelingTime / 150.0f;
						    else if(m_nLevelingState == 16) //moving back down
							    fHilightFactor = 1 - m_nLevelingTime / 150.0f;
						    else
							    fHilightFactor = 1;
					    }

					    if(fHilightFactor > 0.99f)
						    bShowingText = true;

					    MathHelpers.clampVal(ref fHilightFactor, 0, 1);

					    fExtraDY += fHilightFactor * 15 * fSpriteScale;
					    fLevelingTextDY -= fHilightFactor * 12 * fSpriteScale;
					    fSpriteScaleMod += fHilightFactor * 0.2f;

					    // During the upgrade states 9-13 the sprite lifts by up to 40 scaled units
					    // and grows by up to 20%.
					    if(m_nLevelingState >= 9 && m_nLevelingState <= 13) //Showing upgrade
					    {
						    float fGlow = 1;
						    if(m_nLevelingState == 9)
							    fGlow = FCHelpers.easeOut(fStateTimeRatio);
						    else if(m_nLevelingState == 13)
							    fGlow = 1 - fStateTimeRatio;

						    fExtraDY += fGlow * 40 * fSpriteScale;
						    fXPScale += fGlow * 0.2f;
					    }
				    }

				    // Everything until the matching pop is drawn relative to the bot centre,
				    // scaled from 0.6 up to 0.8 when highlighted.
				    WPGL.glPushMatrix();
				    WPGL.glTranslatef(vPos[0], vPos[1], 0);
				    WPGL.glScalef(fSpriteScaleMod, fSpriteScaleMod, 1);

				    float fBarInnerXOffset = 42 * fSpriteScale;
				    float fBarInnerYOffset = 29 * fSpriteScale;
				    float fBarInnerTop = 4 * fSpriteScale;
				    float fBarInnerBottom = 3 * fSpriteScale;

				    // The bar is 200 scaled units wide and uses the texture's height. The inner
				    // fill area is inset by fBarInnerXOffset plus fBarInnerYOffset across its
				    // width, and by 4 and 3 vertically.
				    Vec2D vSize = new Vec2D(200 * fSpriteScale, GlobalMembers.mgrTexture.getImgSize(m_nImgLevelBar, true)[1]);
				    Vec2D vTopLeft = new Vec2D(0, fLevelingTextDY) - vSize * 0.5f;

				    Vec2D vInnerTopLeft = vTopLeft + new Vec2D(fBarInnerXOffset, fBarInnerTop);
				    Vec2D vInnerSize = vSize - new Vec2D(fBarInnerXOffset + fBarInnerYOffset, fBarInnerTop + fBarInnerBottom);

				    if(i == m_nBotCurrentlyLeveling && m_nLevelingState >= 9 && m_nLevelingState <= 13)
				    {
					    float fAlpha = 1;
					    if(m_nLevelingState == 9)
						    fAlpha = FCHelpers.easeOut(fStateTimeRatio);
				        else if(m_nLevelingState == 13)
						    fAlpha = 1 - fStateTimeRatio;

					    WPGL.glPushMatrix();
					    WPGL.glTranslatef(0, fExtraDY, 0);
					    // Turns the glow one full revolution every 15000 ms of scene time.
					    WPGL.glRotatef(-360 * (m_nSceneTime % 15000) / (float)15000, 0, 0, 1);

					    helper.setBlend(helper.BlendMode.BLEND_ADD);
					    WPGL.glColor4f(1, 1, 1, fAlpha);
					    helper.drawImage(m_nImgScoreGlow, new Vec2D(0, 0),
						    true, 0.5f + fAlpha * 1.5f);
					    helper.setBlend(helper.BlendMode.BLEND_NORMAL);
					    WPGL.glPopMatrix();
				    }

				    WPGL.glColor4f(1, 1, 1, 1);
				    helper.drawImage(m_pGame.m_pBotSprite[i].m_nImg, new Vec2D(0, fExtraDY), true, fXPScale * 0.9f);

				    if(bShowingText)
				    {
					    if(m_nLevelingState >= 9 && m_nLevelingState <= 13)
					    {
						    float fScale = 1;
						    if(m_nLevelingState == 9)
							    fScale = FCHelpers.easeOut(fStateTimeRatio);

						    fScale = FCHelpers.bounceUp(fScale, 0, 0.5f, 0.5f);
						    fScale = 1 + fScale * 0.8f;

						    float fOffset = 0;

						    string sUpgradedText = GlobalMembers.mgrStrings.getString(164);
						    // The upgrade label is shrunk to fit 180 scaled units. Example at
						    // scale 1: a measured width of 240 gives a scale of 0.75.
						    float fUpWide = (GlobalMembers.mgrFont.getStrWidth(3, sUpgradedText, 1) * 1.4f);
						    float fUpgradedScale;
						    if (fUpWide <= 180 * fSpriteScale)
						    {
							    fUpgradedScale = 1;
						    }
						    else
						    {
							    fUpgradedScale = 180 * fSpriteScale / fUpWide;
						    }
						    GlobalMembers.g_cLightBlue.apply();
						    GlobalMembers.mgrFont.renderStr(3, sUpgradedText, 0, fLevelingDY + fOffset * 20 * fSpriteScale, (int)TextAllignment.TEXT_HCENTER, fUpgradedScale * fScale);
					    }
					    else //Showing xp gain
					    {
						    // Shows the XP still to count, so the "+N" shrinks as the bar fills.
						    // With a crystal it shows a third before state 6 and grows to the full
						    // amount over the first 100 ms of state 6.
						    int nAmount = m_BotLevels[i].nFinalXP - m_BotLevels[i].nCurXP;
						    if(GlobalMembers.g_GameState.m_bPowerCrystal)
						    {
							    if(m_nLevelingState < 6)
							    {
								    nAmount /= 3;
							    }
							    else if(m_nLevelingState == 6)
							    {
								    int nFirstAmount = nAmount / 3;
								    nAmount = (int)MathHelpers.lerp(nFirstAmount, nAmount, 0, 100, m_nLevelingTime, true);
							    }
						    }

						    if(GlobalMembers.g_GameState.m_bPowerCrystal && m_nLevelingState >= 6)
							    cHotPink.apply();
						    else
							    GlobalMembers.g_cLightBlue.apply();

						    GlobalMembers.g_tmpWide.strcpy("+");
						    GlobalMembers.g_tmpWide.formatNumber(nAmount, true);
						    GlobalMembers.g_tmpWide.strcat(" ");
						    GlobalMembers.g_tmpWide.strcat(GlobalMembers.mgrStrings.getString(647));

						    GlobalMembers.mgrFont.renderStr(3, GlobalMembers.g_tmpWide.ToString(), 0, fLevelingDY, (int)TextAllignment.TEXT_HCENTER, 1);
					    }
				    }

				    PColour cXpBarInner = new PColour(17, 64, 143);//Dark Blue
				    cXpBarInner.apply();
				    GlobalMembers.mgrTexture.remove();
				    helper.fillRect(vInnerTopLeft, vInnerSize);

				    int nCurLevel = pLevel.nLevel;
				    long nExp = pLevel.nCurXP;
				    float fWidth = 0;

				    // Fill fraction between the previous threshold and the next one, since update
				    // levels up when XP reaches g_pBotXpPerLevel[nLevel]. Example: thresholds 100
				    // and 300 with XP 200 give 0.5. Levels 0 and 10 draw an empty fill.
				    if(nCurLevel > 0 && nCurLevel < 10)
				    {
					    fWidth = (nExp - GlobalMembers.g_pBotXpPerLevel[nCurLevel - 1]) / (float)(GlobalMembers.g_pBotXpPerLevel[nCurLevel] - GlobalMembers.g_pBotXpPerLevel[nCurLevel - 1]);
				    }

				    GlobalMembers.g_cLightBlue.apply();
				    if(m_nBotCurrentlyLeveling == i)
				    {
					    if(m_nLevelingState >= 3 && m_nLevelingState <= 15)
					    {
						    if(GlobalMembers.g_GameState.m_bPowerCrystal && m_nLevelingState >= 6)
							    cPinkRed.apply();
						    else
							    cYellow.apply();
					    }
							
					    // Forced full during states 8-14. After nLevel is raised in state 9,
					    // nCurXP sits at the old threshold and the fraction would read 0 until
					    // counting resumes.
					    if(m_nLevelingState >= 8 && m_nLevelingState <= 14)
						    fWidth = 1;
				    }

				    GlobalMembers.mgrTexture.remove();
				    helper.fillRect(vInnerTopLeft[0], vInnerTopLeft[1], vInnerSize[0] * fWidth, vInnerSize[1], 0);
				    WPGL.glColor4f(1, 1, 1, 1);
				    helper.drawImageStretch(m_nImgLevelBar, vTopLeft,
					    vSize, 0, 0);

				    if(m_nBotCurrentlyLeveling == i)
				    {
					    //Glow around xp bar
					    float fAlpha = 0;

					    // Glow fades in over 400 ms in state 7, out during the level-up in state
					    // 8, and out over 400 ms in state 15. It is hidden in the other states.
					    if(m_nLevelingState == 7) //Appearing
						    fAlpha = (m_nLevelingTime / 400.0f);
					    else if(m_nLevelingState == 8)//Leveling up
						    fAlpha = 1 - fStateTimeRatio;
					    else if(m_nLevelingState == 15)//Fading
						    fAlpha = 1 - (m_nLevelingTime / 400.0f);

					    MathHelpers.clampVal(ref fAlpha, 0, 1);

					    if(GlobalMembers.g_GameState.m_bPowerCrystal && m_nLevelingState >= 6)
						    cDarkPink.apply(fAlpha);
					    else
						    cBrownish.apply(fAlpha);

					    helper.setBlend(helper.BlendMode.BLEND_ADD);
					    FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_ADD);
					    GlobalMembers.mgrTexture.apply(m_nImgLevelGlow);

					    float fGlowWide = GlobalMembers.mgrTexture.getImgSize(m_nImgLevelGlow, true)[0];
					    // The glow width is capped at the filled width and scaled by alpha. Its
					    // right edge sits 7 scaled units past the fill's end.
					    float fScale = MathHelpers.min(1, vInnerSize[0] * fWidth / fGlowWide) * fAlpha;

					    helper.fillRect(vInnerTopLeft[0] + vInnerSize[0] * fWidth - fScale * fGlowWide + fScale * 7 * fSpriteScale, 
						    vInnerTopLeft[1] - 8 * fSpriteScale,
						    fScale * fGlowWide, vInnerSize[1] + 16 * fSpriteScale);

					    FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE);
					    helper.setBlend(helper.BlendMode.BLEND_NORMAL);
				    }

				    float fLevelYScale = 1;
				    if(i == m_nBotCurrentlyLeveling && m_nLevelingState == 9) //Showing upgrade
				    {
					    // The level number bounces taller when state 9 raises it.
					    fLevelYScale = 1 + FCHelpers.bounceUp(FCHelpers.easeOut(fStateTimeRatio), 0, 0, 0.5f);
				    }
                    
				    WPGL.glColor4f(1, 1, 1, 1);
				    GlobalMembers.g_tmpWide.printf("{0}", nCurLevel);
				    // Shadow is turned on only for the level number and turned off right after.
				    GlobalMembers.mgrFont.setShadow(true, new Vec2D(0, -1 * fSpriteScale), new PColour(0,0,0, 0.4f));
				    GlobalMembers.mgrFont.renderStr(2, GlobalMembers.g_tmpWide.ToString(), vTopLeft[0] + 35 * fSpriteScale,
					    vTopLeft[1] + 12 * fSpriteScale, (int)(TextAllignment.TEXT_HCENTER | TextAllignment.TEXT_VCENTER), 0.8f * fLevelYScale);
				    GlobalMembers.mgrFont.setShadow(false);

				    string sName = GlobalMembers.mgrStrings.getString(GlobalMembers.g_pBotInfo[GlobalMembers.g_GameState.nBotEquip[i]].nText);
				    GlobalMembers.g_cDarkBlue.apply();
				    GlobalMembers.mgrFont.renderStr(2, sName, 0, fLevelingTextDY
					    - 25 * fSpriteScale, (int)(TextAllignment.TEXT_HCENTER | TextAllignment.TEXT_VCENTER), 1);

				    WPGL.glPopMatrix();
			    }
		    }

		    //Draw link between score and bot
		    if(m_nBotCurrentlyLeveling >= 0 && m_nBotCurrentlyLeveling < 3
			    && m_nLevelingTime >= 0)
		    {
			    BotLevelInfo pLevel = m_BotLevels[m_nBotCurrentlyLeveling];
			    Scene pSceneStageOver = GlobalMembers.g_pEng.getScene("stageOver", false);
			    // The link starts from an item looked up by ID in the stage-over scene's GUI, so
			    // that item must exist.
			    GuiItem pGuiImg = pSceneStageOver.m_Gui.getItem(195838900, 0);

			    Vec2D vPos = pGuiImg.getScreenPos();
			    Vec2D vSize = pGuiImg.getSize();

			    // The trail runs between points 80 scaled units inside each side of the item, at
			    // its vertical middle. The link then goes from a point below its right end to 30
			    // scaled units above the bot.
			    Vec2D vStartPos = vPos + new Vec2D(80 * fSpriteScale, vSize[1] * 0.5f);
			    Vec2D vEndPos = vPos + new Vec2D(vSize[0] - 80 * fSpriteScale, vSize[1] * 0.5f);
			    Vec2D vCrystalPos = vEndPos + new Vec2D(30 * fSpriteScale, 50 * fSpriteScale);
			    Vec2D vTargetPos = pLevel.vPos - new Vec2D(0 * fSpriteScale, 30 * fSpriteScale);

			    helper.setBlend(helper.BlendMode.BLEND_ADD);

			    //Animate score
			    if(m_nLevelingState == 0) //Start glow and show "trail"
			    {
				    // Cubed, then scaled by 1.2 and capped, so the trail grows slowly at first and
				    // reaches full length at about 94% of state 0. A spinning glow rides its tip.
				    float fAlpha = fStateTimeRatio;
				    fAlpha *= fAlpha * fAlpha;
				    fAlpha = MathHelpers.min(fAlpha * 1.2f, 1);

				    Vec2D vTrailSize = GlobalMembers.mgrTexture.getImgSize(m_nImgScoreTrail, true);
					    vTrailSize[0] = fAlpha * (vEndPos[0] - vStartPos[0]);
				    Vec2D vTrailPos = new Vec2D(vStartPos);
				    vTrailPos[1] -= vTrailSize[1] * 0.5f;

				    WPGL.glColor4f(1, 1, 1, MathHelpers.min(fAlpha * 3, 1));
				    GlobalMembers.mgrTexture.apply(m_nImgScoreTrail);
				    helper.fillRect(vTrailPos, vTrailSize);

				    WPGL.glPushMatrix();
				    WPGL.glTranslatef(vTrailPos[0] + vTrailSize[0] - 10 * fSpriteScale, vTrailPos[1] + vTrailSize[1] * 0.5f, 0);
				    WPGL.glRotatef(-fAlpha * 360, 0, 0, 1);

				    helper.drawImage(m_nImgScoreGlow, Vec2D.vZERO, true);

				    WPGL.glPopMatrix();
			    }
			    else if(m_nLevelingState == 1) //Animate "trail"
			    {
				    // The trail shrinks from the left and fades while the link line grows from the
				    // crystal point toward the bot.
				    float fProgress = fStateTimeRatio;

				    Vec2D vTrailSize = GlobalMembers.mgrTexture.getImgSize(m_nImgScoreTrail, true);
				    vTrailSize[0] = (1 - fProgress) * (vEndPos[0] - vStartPos[0]);
				    Vec2D vTrailPos = new Vec2D(vStartPos);
				    vTrailPos[0] += fProgress * (vEndPos[0] - vStartPos[0]);
				    vTrailPos[1] -= vTrailSize[1] * 0.5f;

				    WPGL.glColor4f(1, 1, 1, 1 - fProgress);
				    GlobalMembers.mgrTexture.apply(m_nImgScoreTrail);
				    helper.fillRect(vTrailPos, vTrailSize);

				    helper.drawImage(m_nImgScoreGlow, new Vec2D(vTrailPos[0] + vTrailSize[0], vTrailPos[1] + vTrailSize[1] * 0.5f), true);

				    //Link line
				    FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_ADD);
				    Vec2D vLinkSize = GlobalMembers.mgrTexture.getImgSize(m_nImgScoreXpLink, true);
				    cBrownish.apply();
				    GlobalMembers.mgrTexture.apply(m_nImgScoreXpLink);
				    helper.fillLine(vCrystalPos, vCrystalPos + (vTargetPos - vCrystalPos) * fProgress, vLinkSize[0] * fProgress * 0.5f);
				    FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE);

			    }
			    else if(m_nLevelingState == 2) //Animate go to bot
			    {
				    // The link retracts into the target while the glow over the bot grows and
				    // brightens.
				    float fProgress = fStateTimeRatio;

				    FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_ADD);
				    Vec2D vLinkSize = GlobalMembers.mgrTexture.getImgSize(m_nImgScoreXpLink, true);
				    cBrownish.apply(1 - fProgress);
				    GlobalMembers.mgrTexture.apply(m_nImgScoreXpLink);
				    helper.fillLine(vCrystalPos + (vTargetPos - vCrystalPos) * fProgress, vTargetPos, vLinkSize[0] * (1 - fProgress) * 0.5f);
				    FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE);

				    //Target glow
				    Vec2D vGlowSize = GlobalMembers.mgrTexture.getImgSize(m_nImgScoreGlow, true);
				    vGlowSize[0] *= 2;
				    vGlowSize *= 0.5f + fProgress;
				    WPGL.glColor4f(1, 1, 1, 0.5f + fProgress * 0.5f);
				    GlobalMembers.mgrTexture.apply(m_nImgScoreGlow);
				    helper.fillRect(vTargetPos - vGlowSize * 0.5f - new Vec2D(0, 20 * fSpriteScale), vGlowSize, 0);
			    }
			    else if(m_nLevelingState == 3) //Fade target in and link out
			    {
				    // The target glow shrinks and fades out.
				    float fProgress = fStateTimeRatio;

				    //Target glow
				    Vec2D vGlowSize = GlobalMembers.mgrTexture.getImgSize(m_nImgScoreGlow, true);
				    vGlowSize[0] *= 2;
				    vGlowSize *= 0.5f + (1 - fProgress);
				    WPGL.glColor4f(1, 1, 1, 1 - fProgress);
				    GlobalMembers.mgrTexture.apply(m_nImgScoreGlow);
				    helper.fillRect(vTargetPos - vGlowSize * 0.5f - new Vec2D(0, 20 * fSpriteScale), vGlowSize, 0);
			    }

			    // Orb burst under the bot. update reaches states 5 and 6 only when a crystal was
			    // spent.
			    if(m_nLevelingState >= 5 && m_nLevelingState <= 6)
			    {
				    float fScale = 1;
				    float fAlpha = 1;

				    if(m_nLevelingState == 5) //Grow a bit
				    {
					    fAlpha = fStateTimeRatio * 0.9f;
					    fScale = 0.9f + 0.1f * fStateTimeRatio;
				    }
				    else if(m_nLevelingState == 6) //Expand and disappear
				    {
					    float fProgress = FCHelpers.easeOut(fStateTimeRatio);
					    fScale = 1 + 2 * fProgress;
					    fAlpha = 1 - fProgress;
				    }

				    WPGL.glColor4f(1, 1, 1, fAlpha);
				    helper.drawImage(m_nImgCrystalOrb, pLevel.vPos + new Vec2D(0, 100 * fSpriteScale), true, fScale);
			    }

			    helper.setBlend(helper.BlendMode.BLEND_NORMAL);
		    }

		    // Balances the pushState at the start of the method.
		    GlobalMembers.mgrFont.popState();
	    }
    }
}
