/*
 * A GUI character that bobs up and down, mirrors itself when it sits on the right half of the
 * screen, and keeps its first child, a pupil item, looking at things. update counts down a boredom
 * timer and points the pupil in a random direction when the timer runs out. globalMouseEvent
 * resets the timer and forwards the event to the pupil, so idle glances only happen after a spell
 * without mouse events.
 */
using System;
namespace PelvoTro
{
    public class MrOgle : GuiItem
    {
        public override int getType()
        {
            return (int)CustomGuis.GUI_ITEM_MR_OGLE;
        }
        public override string getTypeName() { return "Mr. Ogle"; }

        public MrOgle(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL)
            : base(pOwner, nID, null, vPos, vSize, eAlign)
        {
            init();
            // Falls back to a default image only when the base constructor left none.
            if (getImage() == -1)
            {
                setImage("ui/helper_pause.png");
            }
        }

        public MrOgle(Scene pOwner, PFile pf, int nSaveVersion)
            : base(pOwner, pf, nSaveVersion)
        {
            init();
            // Saves before version 26 keep the floating default from init.
            if (nSaveVersion >= 26)
            {
                m_bFloat = pf.getBool();
            }
        }

        public override void update(int nDT)
        {
            base.update(nDT);

            // Make him do things when bored
            m_nBoredTime -= nDT;
            if (m_nBoredTime < 0)
            {
                // Look to a random position
                Vec2D target = new Vec2D(0);
                // Each component is uniform in [-1, 1) and goes to the pupil in its
                // non-screen-space mode; the timer is then reset to 200 plus a value from 0 to
                // 2999, so 200 to 3199 in the units of nDT.
                target[0] = (float)(GlobalMembers.g_Random.NextDouble() * 2.0 - 1.0);
                target[1] = (float)(GlobalMembers.g_Random.NextDouble() * 2.0 - 1.0);
                lookAt(target);

                // Reset
                m_nBoredTime = 200 + RandomNumbers.NextNumber() % 3000;
            }
        }

        // render
        public override void render()
        {
            // Floating
            float fTime = (m_pOwner.m_nSceneTime % 1500) / 1500.0f;
            // One bob every 1500 units of scene time: at 375, fTime is 0.25 and the sine is 1, the
            // top of the bob; without floating the offset is 0.
            float nYOffs = (float)(m_bFloat ? Math.Sin(fTime * Math.PI * 2) : 0 );

            WPGL.glPushMatrix();
            // Translate for the floating
            WPGL.glTranslatef(0f, nYOffs * 1.0f * GlobalMembers.g_GameState.nSpriteScale, 0f);

            Vec2D vPos = getScreenPos();
            Vec2D vSize = getSize();
            Vec2D vMid = vPos + vSize*0.5f;
            // The item is mirrored about its own centre when that centre is right of the screen's
            // middle.
            bool bFlip = vMid[0] > (GlobalMembers.g_pEng.getScreenWidth(false) * 0.5f);
            float fScaleX = bFlip ? -1f : 1f;
            
            if (m_nImg != -1 && !m_bHidden)
            {
                WPGL.glPushMatrix();
                WPGL.glTranslatef(vMid[0], 0, 0);
                WPGL.glScalef(fScaleX, 1f, 1f);
                WPGL.glTranslatef(-vMid[0], 0, 0);

                Vec2D vImgSize = GlobalMembers.mgrTexture.getImgSize(m_nImg, true);
                float fScaleW = vSize[0] / vImgSize[0];
                float fScaleH = vSize[1] / vImgSize[1];
                // Shrinks to fit the item's size but never enlarges: a 64x64 box over a 128x64
                // image uses 0.5.
                float fMinScale = fScaleW < 1.0f || fScaleH < 1.0f ? Math.Min(fScaleW, fScaleH) : 1.0f;

                m_Colour.apply();
                helper.setBlend(m_eBlendMode);
                FCHelpers.drawImageAligned(m_nImg, vMid, true, fMinScale);

                WPGL.glPopMatrix();
            }

            // Children are drawn inside the float translation but outside the mirror, so the pupil
            // bobs with the body without being flipped.
            if (!m_bHidden)
            {
                for (GuiItem pChild = m_pChildren; pChild != null; pChild = pChild.getNext())
                {
                    if (!pChild.getHidden())
                    {
                        pChild.render();
                    }
                }
            }
            WPGL.glPopMatrix();
        }
        public void init()
        {
            // 3000 is the first wait and also the value each mouse event resets the timer to.
            m_nBoredTime = 3000;
            m_bFloat = true;
        }
        public virtual void Dispose() { }

        public void globalMouseEvent(ref PtEvent e)
        {
            m_nBoredTime = 3000;
            GuiItem pPupil = getChildren();
            // Only the first child is checked, and only when it is a pupil item.
            if (pPupil != null && pPupil.getType() == (int)CustomGuis.GUI_ITEM_MR_OGLE_PUPIL)
            {
                ((MrOglePupil)pPupil).globalMouseEvent(ref e);
            }
        }
        public void lookAt(Vec2D vTarget)
        {
            lookAt(vTarget, false);
        }
        public void lookAt(Vec2D vTarget, bool bScreenSpace)
        {
            GuiItem pPupil = getChildren();
            if (pPupil != null && pPupil.getType() == (int)CustomGuis.GUI_ITEM_MR_OGLE_PUPIL)
            {
                ((MrOglePupil)pPupil).lookAt(vTarget, bScreenSpace);
            }
        }

        // Data
        private int m_nBoredTime;
        private bool m_bFloat;
    }
}
