/*
 * A GUI image item with a texture mode, an optional rotation and five ways of fitting its image to
 * its rectangle. It is built either in code or from a saved PFile. When loading, a newer field is
 * read only if the saved version is high enough; otherwise the item keeps the default set by init.
 * render applies colour, blend and texture mode, draws according to the stretch mode, restores the
 * modulate texture mode and then renders the children.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace PelvoTro
{
    class GuiUberImage : GuiItem
    {

        public GuiUberImage(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL)
            : base(pOwner, nID, sImg, vPos, vSize, eAlign)
        {
            init();
        }

        public GuiUberImage(Scene pOwner, PFile pf, int nSaveVersion, int nGameSaveVersion) 
            : base(pOwner, pf, nSaveVersion)
        {
            // Defaults are set before reading, so saves older than a field keep the default for
            // it.
            init();

            // Fields are read in file order; reading them out of order would shift every later
            // value.
            if (nSaveVersion >= 17)
            {
                m_eTexMode = (FCHelpers.TexMode)pf.getInt();
                m_fBlendCoeff = pf.getFloat();
            }
            if (nSaveVersion >= 24)
            {
                m_eStretchMode = (StretchMode)pf.getInt();
            }
            else
            {
                // Saves before version 24 have no stretch mode, so it is derived from the
                // inherited m_bStretch flag.
                m_eStretchMode = m_bStretch ? StretchMode.STRETCH_MODE_STRETCH : StretchMode.STRETCH_MODE_NORMAL;
            }
            if (nGameSaveVersion >= 21)
            {
                m_fAngle = pf.getFloat();
            }
        }

        public override int getType()
        {
            return (int)CustomGuis.GUI_ITEM_UBER_IMAGE;
        }
        public override string getTypeName() { return "Uber Image"; }

        // render function
        public override void render()
        {
            Vec2D vPos = getScreenPos();
            Vec2D vSize = getSize();
            Vec2D vMid = vPos + vSize * 0.5f;

            if (m_nImg != -1 && !m_bHidden)
            {
                WPGL.glPushMatrix();
                // Handle rotation
                if (Math.Abs(m_fAngle) > 0.001f)
                {
                    // Rotates by m_fAngle about the rectangle's centre; angles within 0.001 of
                    // zero skip the rotation.
                    WPGL.glTranslatef(vMid[0], vMid[1], 0f);
                    WPGL.glRotatef(m_fAngle, 0f, 0f, 1f);
                    WPGL.glTranslatef(-vMid[0], -vMid[1], 0f);
                }
                m_Colour.apply();
                helper.setBlend(m_eBlendMode);

                FCHelpers.setTexMode(m_eTexMode, m_fBlendCoeff, false);
                if (m_eStretchMode == StretchMode.STRETCH_MODE_NORMAL)
                {
                    GlobalMembers.mgrTexture.apply(m_nImg, false);
                    helper.fillRect(vPos, vSize);
                }
                else if (m_eStretchMode == StretchMode.STRETCH_MODE_STRETCH)
                {
                    helper.drawImageStretch(m_nImg, vPos, vSize, m_nStretchCW, m_nStretchCH);
                }
                else if (m_eStretchMode == StretchMode.STRETCH_MODE_FIT)
                {
                    // Shrinks the image to fit but never enlarges it: for a 100x50 box and a
                    // 200x50 image the scales are 0.5 and 1, so 0.5 is used; for a 50x25 image
                    // both scales are 2 and it stays 1.
                    Vec2D vImgSize = GlobalMembers.mgrTexture.getImgSize(m_nImg, true);
                    float fScaleX = vSize[0] / vImgSize[0];
                    float fScaleY = vSize[1] / vImgSize[1];
                    float fMinScale = 1.0f;
                    if (fScaleX < 1.0f || fScaleY < 1.0f)
                    {
                        fMinScale = Math.Min(fScaleX, fScaleY);
                    }
                    FCHelpers.drawImageAligned(m_nImg, vMid, true, fMinScale);
                }
                else if (m_eStretchMode == StretchMode.STRETCH_MODE_TILE)
                {
                    // Scales the texture matrix by box size over image size, so a 256x64 box over
                    // a 64x64 image gets UVs spanning 0 to 4 across and 0 to 1 down.
                    Vec2D vImgSize = GlobalMembers.mgrTexture.getImgSize(m_nImg, true);
                    GlobalMembers.mgrTexture.apply(m_nImg, true);
                    WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_TEXTURE);
                    WPGL.glPushMatrix();
                    // Scale the UVs
                    WPGL.glScalef(vSize[0] / vImgSize[0], vSize[1] / vImgSize[1], 1f);
                    helper.fillRect(vPos, vSize);

                    WPGL.glPopMatrix();
                    WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_MODELVIEW);
                    WPGL.glTexParameteri(WPGL.GLFUNC.GL_TEXTURE_2D, WPGL.TextureParameter.GL_TEXTURE_WRAP, 1);
                }
                else if (m_eStretchMode == StretchMode.STRETCH_MODE_CENTER)
                {
                    // We are just going to center the image as is
                    FCHelpers.drawImageAligned(m_nImg, vMid, true, 1.0f);
                }
                // Restores the default modulate mode so later drawing is not affected by this
                // item's mode.
                FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE, 1.0f, false);

                WPGL.glPopMatrix();
            }

            // Children are drawn after the matrix pop, so they are not rotated with the image, and
            // renderKids is reached even when this item has no image.
            renderKids();
        }


        /// <summary>
        /// Only stores the mode; it takes effect on the next render.
        /// </summary>
        public void setTexMode(FCHelpers.TexMode eMode, float fBlendCoeff = 1.0f)
        {
            m_eTexMode = eMode;
            m_fBlendCoeff = fBlendCoeff;
        }

        public void setStretchMode(StretchMode eMode)
        {
            m_eStretchMode = eMode;
        }

        public StretchMode getStretchMode()
        {
            return (StretchMode)m_eStretchMode;
        }

        public float getAngle() { return m_fAngle; }

        /// <summary>
        /// Defaults shared by both constructors: modulate, full blend coefficient, normal stretch
        /// and no rotation.
        /// </summary>
        private void init()
        {
            m_eTexMode = FCHelpers.TexMode.TEX_MODE_MODULATE;
            m_fBlendCoeff = 1.0f;
            m_eStretchMode = StretchMode.STRETCH_MODE_NORMAL;
            m_fAngle = 0f;  // Only used if saved ver is newer than 1.21
        }

        // data
        private FCHelpers.TexMode m_eTexMode;
        private float m_fBlendCoeff;
        private float m_fAngle;
        private StretchMode m_eStretchMode;
    }
}
