namespace PelvoTro;

/// <summary>
/// Represents a confetti pen system for celebrating achievements, best practices etc.
/// </summary>
public class Confetti
{
    /// <summary>
    /// Render alpha
    /// </summary>
    public float m_fAlpha;

    /// <summary>
    /// Image ID
    /// </summary>
    private int m_nImgConfetti;

    /// <summary>
    /// Track a spawning time
    /// </summary>
    private int m_nSpawnTime;

    /// <summary>
    /// Stop or start spawning
    /// </summary>
    private bool m_bSpawn;

    /// <summary>
    /// Pool of sprites
    /// </summary>
    private class ConfettiSprite
    {
        public bool bValid;

        /// <summary>
        /// Active time
        /// </summary>
        public int nTime;

        /// <summary>
        /// Fade factor
        /// </summary>
        public float fFade;

        /// <summary>
        /// Scale factor
        /// </summary>
        public float fScale;

        /// <summary>
        /// Alpha
        /// </summary>
        public float fAlpha;

        /// <summary>
        /// Speed going upwards
        /// </summary>
        public float fSpeed;

        /// <summary>
        /// Position
        /// </summary>
        public Vec2D vPos = default(Vec2D);

        /// <summary>
        /// Sprite
        /// </summary>
        public Sprite sprite = new Sprite();

        public ConfettiSprite()
        {
            // nTime of -1 marks a slot that has never been spawned.
            nTime = -1;
            bValid = false;
        }
    }

    private ConfettiSprite[] m_pSprites = helper.generateArray<ConfettiSprite>(100);

    /// <summary>
    /// Constructor
    /// </summary>
    public Confetti()
    {
        m_nImgConfetti = -1;
    }

    /// <summary>
    /// Clean up when GC'd
    /// </summary>
    public void Dispose()
    {
        unload();
    }

    /// <summary>
    /// Load pics
    /// </summary>
    public void load()
    {
        string sImg;
        sImg = "confetti_64.png";
        m_nImgConfetti = GlobalMembers.mgrTexture.load(sImg, PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
        for (int i = 0; i < 100; i++)
        {
            var pS = m_pSprites[i];
            pS.bValid = false;
            pS.nTime = -1;
            pS.sprite.setImage(m_nImgConfetti, 64.0f * GlobalMembers.g_GameState.nSpriteScale);
            pS.sprite.setAnim(0, pS.sprite.m_nFrames - 1, SpriteMode.SPRITE_MODE_ANIM_LOOP, 50, 1);
        }
        m_nSpawnTime = 0;
        m_bSpawn = false;
        m_fAlpha = 1.0f;
    }

    /// <summary>
    /// Static, shared by all instances. Sized for 100 sprites at 6 vertices each, so one pass over
    /// the pool cannot overrun them.
    /// </summary>
    private static Vec2D[] render_pos = new Vec2D[100 * 6];
    private static Vec2D[] render_tex = new Vec2D[100 * 6];
    private static PColour[] render_col = new PColour[100 * 6];

    /// <summary>
    /// Unload pics
    /// </summary>
    public void unload()
    {
        // Unload sprites
        for (int i = 0; i < 100; i++)
        {
            m_pSprites[i].sprite.clear();
        }
        GlobalMembers.mgrTexture.unload(ref m_nImgConfetti);
    }

    /// <summary>
    /// Begin spawning confetti
    /// </summary>
    public void beginSpawn()
    {
        // Resets the timer so the first spawn waits a full interval.
        m_nSpawnTime = 0;
        m_bSpawn = true;
    }

    /// <summary>
    /// Stop spawning confetti
    /// </summary>
    public void endSpawn()
    {
        m_bSpawn = false;
    }

    /// <summary>
    /// Tell if object is still spawning
    /// </summary>
    /// <returns>True if spawning is still going on.</returns>
    public bool isSpawning()
    {
        return m_bSpawn;
    }

    /// <summary>
    /// Update object based on time since last call
    /// </summary>
    /// <param name="nDT">Tiem since last call.</param>
    public void update(int nDT)
    {
        if (m_bSpawn)
        {
            m_nSpawnTime += nDT;
            int nSpawnTime = GlobalMembers.mgrSettings.getVarI("confetti_spawn_interval", 25);
            // Strictly greater, at most one spawn per update, and leftover time is dropped. With
            // interval 25 and nDT 16, the spawn happens on the second update (32 > 25) and the
            // extra 7 is lost.
            if (m_nSpawnTime > nSpawnTime)
            {
                spawn();
                m_nSpawnTime = 0;
            }
        }

        // Update existing sprites
        for (int i = 0; i < 100; i++)
        {
            var pS = m_pSprites[i];
            if (!pS.bValid)
            {
                continue;
            }
            // Sprites spawn 40 scaled units past the screen height and are freed once 40 units
            // below zero, so they enter and leave off-screen.
            if (pS.vPos[1] <= -40 * GlobalMembers.g_GameState.nSpriteScale)
            {
                pS.bValid = false;
            }
            else
            {
                // fSpeed is in units per second and nDT in ms. At speed 100 and nDT 16, y drops by
                // 1.6.
                pS.vPos[1] -= pS.fSpeed * nDT * 0.001f;
                pS.nTime += nDT;
                pS.sprite.update(nDT);
            }
        }
    }

    /// <summary>
    /// Render the confetti - needs to be done in two halves - behind and infront of the active GUI widget.
    /// </summary>
    /// <param name="bFront">True if front half should be drawn.</param>
    public void render(bool bFront)
    {
        helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);

        // Progress lerp scaling etc
        float fMinScale = GlobalMembers.mgrSettings.getVarF("confetti_min_scale", 0.3f);
        float fMaxScale = GlobalMembers.mgrSettings.getVarF("confetti_max_scale", 1.2f);

        int nC = 0;
        for (int i = 0; i < 100; i++)
        {
            var pS = m_pSprites[i];
            // Splits sprites into halves by scale: those larger than the midpoint of min and max
            // scale (0.75 with defaults 0.3 and 1.2) draw in front, the rest behind. Invalid slots
            // are skipped in both passes.
            if (bFront != pS.fScale > (fMinScale + fMaxScale) * 0.5f || !pS.bValid)
            {
                continue;
            }

            // Draw it
            var vSize = pS.sprite.m_vSize * pS.fScale * 0.5f;
            // Each sprite is a quad as two triangles; vertices 0/3 and 2/4 repeat the shared
            // diagonal corners.
            render_pos[nC * 6 + 0] = pS.vPos + new Vec2D(-vSize[0], -vSize[1]);
            render_pos[nC * 6 + 1] = pS.vPos + new Vec2D(vSize[0], -vSize[1]);
            render_pos[nC * 6 + 2] = pS.vPos + new Vec2D(vSize[0], vSize[1]);
            render_pos[nC * 6 + 3] = pS.vPos + new Vec2D(-vSize[0], -vSize[1]);
            render_pos[nC * 6 + 4] = pS.vPos + new Vec2D(vSize[0], vSize[1]);
            render_pos[nC * 6 + 5] = pS.vPos + new Vec2D(-vSize[0], vSize[1]);
            // Horizontal texture span of the current frame in the strip; v spans 0 to 1.
            float fX0 = pS.sprite.m_nFrameWidth * pS.sprite.m_nFrame;
            float fX1 = fX0 + pS.sprite.m_nFrameWidth;
            render_tex[nC * 6 + 0].set(fX0, 0.0f);
            render_tex[nC * 6 + 1].set(fX1, 0.0f);
            render_tex[nC * 6 + 2].set(fX1, 1.0f);
            render_tex[nC * 6 + 3].set(fX0, 0.0f);
            render_tex[nC * 6 + 4].set(fX1, 1.0f);
            render_tex[nC * 6 + 5].set(fX0, 1.0f);
            for (int j = 0; j < 6; j++)
            {
                // Final alpha is the global alpha times the sprite's own alpha and fade.
                render_col[nC * 6 + j].set(1.0f, 1.0f, 1.0f, m_fAlpha * pS.fAlpha * pS.fFade);
            }
            nC++;
        }

        // Uses sprite 0's image for every sprite; load gives all of them the same one.
        GlobalMembers.mgrTexture.apply(m_pSprites[0].sprite.m_nImg, false);

        WPGL.glColorPointer(4, 2, 0, render_col);
        WPGL.glEnableClientState(0);

        WPGL.glVertexPointer(2, 2, 0, render_pos);
        WPGL.glEnableClientState(1);

        WPGL.glTexCoordPointer(2, 2, 0, render_tex);
        WPGL.glEnableClientState(2);

        // Pointers are still set up, but the draw is skipped when this half is empty.
        if (nC == 0)
        {
            return;
        }
        WPGL.glDrawArrays(WPGL.GL_TRIANGLES, 0, nC * 6);
    }

    //-----------------------------------------------------------------------------
    // Name: spawn()
    // Desc: Spawn some stuff
    //-----------------------------------------------------------------------------
    private void spawn()
    {
        // Spawn some new objects
        float fWidth = GlobalMembers.g_pEng.getScreenWidth(false);
        float fTop = GlobalMembers.g_pEng.getScreenHeight(false);

        // Scale roughly matches 'sprite unit' so we can do relative speeds depending on scale
        float fMinSpeed = GlobalMembers.mgrSettings.getVarF("confetti_min_speed", 75.200005f);
        float fMaxSpeed = GlobalMembers.mgrSettings.getVarF("confetti_max_speed", 185.2998f);

        // Progress lerp scaling etc
        float fMinScale = GlobalMembers.mgrSettings.getVarF("confetti_min_scale", 0.3f);
        float fMaxScale = GlobalMembers.mgrSettings.getVarF("confetti_max_scale", 1.2f);

        // Particle alphas
        float fMinAlpha = GlobalMembers.mgrSettings.getVarF("confetti_min_alpha", 1.0f);
        float fMaxAlpha = GlobalMembers.mgrSettings.getVarF("confetti_max_alpha", 1.0f);

        // Anim timing
        int nMinAnimInterval = GlobalMembers.mgrSettings.getVarI("confetti_min_anim_interval", 50);
        int nMaxAnimInterval = GlobalMembers.mgrSettings.getVarI("confetti_max_anim_interval", 100);

        // Find an invalid one from the pool
        for (int i = 0; i < 100; i++)
        {
            var pS = m_pSprites[i];
            if (pS.bValid)
            {
                continue;
            }

            // Init it
            pS.bValid = true;
            pS.nTime = 0;
            pS.fFade = 1.0f;
            float fScaleLerp = (float)GlobalMembers.g_Random.NextDouble();
            float fSpeedLerp = (float)GlobalMembers.g_Random.NextDouble();
            pS.fScale = MathHelpers.lerp(fMinScale, fMaxScale, fScaleLerp, false);
            // Speed is picked between min and max, then scaled by 0.5 to 1.0 from the same lerp as
            // scale. A scale lerp of 0 halves it, 1 keeps it.
            pS.fSpeed = MathHelpers.lerp(fMinSpeed, fMaxSpeed, fSpeedLerp, false)
                        * (0.5f + fScaleLerp * 0.5f) // Bigger ones fo faster too
                        * GlobalMembers.g_GameState.nSpriteScale;
            pS.fAlpha = MathHelpers.lerp(fMinAlpha, fMaxAlpha, (float)GlobalMembers.g_Random.NextDouble(), false);
            float fX = (float)GlobalMembers.g_Random.NextDouble();
            pS.vPos.set(fX * fWidth, fTop + 40 * GlobalMembers.g_GameState.nSpriteScale);
            // Shares fSpeedLerp with the speed, so animation interval and travel speed rise
            // together, 50 to 100 ms with defaults.
            int nInterval = (int)MathHelpers.lerp(nMinAnimInterval, nMaxAnimInterval, fSpeedLerp, false);// larger = tumble faster
            pS.sprite.setAnim(0, pS.sprite.m_nFrames - 1, SpriteMode.SPRITE_MODE_ANIM_LOOP, nInterval, 1);
            // Random start frame 0 to 3, so sprites spawned together tumble out of phase.
            pS.sprite.m_nFrame = (int)(RandomNumbers.NextNumber() & 3);
            return;
        }
    }
} // class Confetti
