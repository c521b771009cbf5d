/*
 * Collects textured, tinted sprite quads into shared short and float arrays and draws them with
 * one glDrawArrays triangle strip per texture. addSprite appends six vertices per sprite. It
 * flushes through render whenever the GL texture changes or the batch is full. Callers must call
 * render once more at the end, because the last batch is only drawn then. Positions are packed
 * into shorts and render scales them back with the modelview matrix, while UV shorts are divided
 * by 32767 through the texture matrix.
 */
using System;

namespace PelvoTro
{
    public class FCSpriteBatch
    {
        public FCSpriteBatch()
        {
            clear();
        }
        ~FCSpriteBatch() { }

        public void clear()
        {
          m_nNumElements = 0;
          m_nLastImg = -1;
        }
        public void addSprite(Sprite pSprite, Vec2D vPos, float nAng, float nScale)
        {
            // Uses opaque white (1,1,1,1) as the tint, so premultiplying leaves it unchanged.
            PColour col = new PColour(1f, 1f, 1f, 1f);
            addSprite(pSprite, vPos, nAng, nScale, col);
        }

        public void addSprite(Sprite pSprite, Vec2D vPos, float nAng, float nScale, PColour col)
        {
            int nNewImg = pSprite.getImage();
            // Flushes first when the new image maps to a different GL texture than the batch so
            // far, or when 240 vertices (40 sprites of six) are already stored; the first sprite
            // after clear skips the check.
            if (m_nLastImg != -1)
            {
                if (GlobalMembers.mgrTexture.getGLid(nNewImg) != GlobalMembers.mgrTexture.getGLid(m_nLastImg) || m_nNumElements >= MAX_SPRITES_BATCH * NUM_VERTS_PER_SPRITE)
                {
                    render();
                    clear();
                }
            }
            m_nLastImg = nNewImg;

            pSprite.updateArrays(vPos, nAng, nScale);
            float[] vertArray = pSprite.getVerts();
            short[] uvs = pSprite.getUVs();

            // Maps positions into the short range: with nGameScale 1, x is multiplied by
            // 32767/1580, about 20.7, so x = 1580 becomes 32767; render applies the inverse scale.
            float nScaleX = 32767f / ((float)GlobalMembers.g_GameState.nGameScale * 1580f);
            float nScaleY = 32767f / ((float)GlobalMembers.g_GameState.nGameScale * 1420f);

            // The four corners go to slots n+1 to n+4 of this sprite's six-vertex block.
            for (uint v = 0; v < 4; ++v)
            {
                m_psVerts[(m_nNumElements + 1 + v) * 2] = (short)(vertArray[v * 2] * nScaleX);
                m_psVerts[(m_nNumElements + 1 + v) * 2 + 1] = (short)(vertArray[(v * 2) + 1] * nScaleY);
            }
            // Repeats the first corner at slot n and the last corner at slot n+5, giving
            // degenerate triangles that join this quad to its neighbours inside one triangle
            // strip.
            Array.Copy(m_psVerts, (m_nNumElements + 1) * 2, m_psVerts, m_nNumElements * 2, 2);
            Array.Copy(m_psVerts, (m_nNumElements + 4) * 2, m_psVerts, (m_nNumElements + 5) * 2, 2);

            // Copies the sprite's eight UV shorts (four corners) into the same slots as its
            // corners.
            Array.Copy(uvs, 0, m_psUVs, (m_nNumElements + 1) * 2, 8); 
            // Setup colour
            m_pcColours[(m_nNumElements + 1) * 4 + 0] = col[0] * col[3];
            m_pcColours[(m_nNumElements + 1) * 4 + 1] = col[1] * col[3];
            m_pcColours[(m_nNumElements + 1) * 4 + 2] = col[2] * col[3];
            m_pcColours[(m_nNumElements + 1) * 4 + 3] = col[3];
            // The colour written above is premultiplied by alpha, e.g. a tint of (1, 0.5, 0, 0.5)
            // is stored as (0.5, 0.25, 0, 0.5); this loop copies it to the other three corners.
            for (uint v = 1; v < 4; ++v)
            {
                Array.Copy(m_pcColours, (m_nNumElements + 1) * 4, m_pcColours, (m_nNumElements + 1 + (int)v) * 4, 4);
            }

            m_nNumElements += NUM_VERTS_PER_SPRITE;
        }

        public void render() 
        {
            // Does nothing until at least one sprite is stored.
            if (m_nNumElements >= NUM_VERTS_PER_SPRITE)
            {
                GlobalMembers.mgrTexture.remove(false);
                GlobalMembers.mgrTexture.apply(m_nLastImg, false);

                // The texture matrix divides UV shorts by 32767, so a UV of 32767 reads as 1.0.
                WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_TEXTURE);
                WPGL.glPushMatrix();
                WPGL.glScalef(1f / 32767f, 1f / 32767f, 1f / 32767f);
                WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_MODELVIEW);

                WPGL.glPushMatrix();
                // Undoes the packing done in addSprite, turning the short coordinates back into
                // the original positions.
                WPGL.glScalef(((float)GlobalMembers.g_GameState.nGameScale * 1580f) / 32767f, ((float)GlobalMembers.g_GameState.nGameScale * 1420f) / 32767f, 1.0f);

                try
                {
                    WPGL.glColorPointer<float>(4, WPGL.GL_FLOAT, 0, m_pcColours);
                    WPGL.glEnableClientState(WPGL.GL_COLOR_ARRAY);
                    WPGL.glVertexPointer<short>(2, WPGL.GL_SHORT, 0, m_psVerts);
                    WPGL.glEnableClientState(WPGL.GL_VERTEX_ARRAY);
                    WPGL.glTexCoordPointer<short>(2, WPGL.GL_SHORT, 0, m_psUVs);
                    WPGL.glEnableClientState(WPGL.GL_TEXTURE_COORD_ARRAY);
                    WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP, 0, m_nNumElements);
                }
                catch (Exception exc)
                {
                    helper.showError("Error occured while rendering sprite batch!\n{0}", exc.Message);
                }
                finally
                {
                    // Both matrices are popped in finally, so the pushes above stay balanced even
                    // if drawing throws.
                    WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_TEXTURE);
                    WPGL.glPopMatrix();
                    WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_MODELVIEW);
                    WPGL.glPopMatrix();
                }
                // Clear after the render
                m_nNumElements = 0;
            }
        }

        /// <summary>
        /// 40 sprites of six vertices each; the arrays below are sized from these, two shorts per
        /// position or UV and four floats per colour.
        /// </summary>
        const int MAX_SPRITES_BATCH = 40;
        const int NUM_VERTS_PER_SPRITE = 6;
        const Int16 COORD_PADDING = 1100;

        private int m_nNumElements = 0;
        /// <summary>
        /// -1 means nothing is batched yet; otherwise this is the image of the last sprite added,
        /// which render binds for the whole batch.
        /// </summary>
        private int m_nLastImg = -1;

        Int16[] m_psVerts = new Int16[MAX_SPRITES_BATCH * NUM_VERTS_PER_SPRITE * 2];
        Int16[] m_psUVs = new Int16[MAX_SPRITES_BATCH * NUM_VERTS_PER_SPRITE * 2];
        float[] m_pcColours = new float[MAX_SPRITES_BATCH * NUM_VERTS_PER_SPRITE * 4];
    }
}
