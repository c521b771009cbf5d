/*
 * Moves a GUI item by changing the GL matrix around the base render, driven by the owning scene's
 * time. A float type shifts the item along one axis with a sine wave. A swing type rocks it back
 * and forth about a pivot, and a rotate type spins it about that pivot. Because the matrix is
 * pushed before the base draws and popped afterwards, frames can be nested so that their motions
 * combine.
 */
using System;

namespace PelvoTro
{
    // Animates based on the game time. Supports basic animation types,
    //	with support for meta-animations (such as a combination of float,
    //	and swing achieved through stacking multiple AnimFrames.
    public class GuiAnimFrame : GuiItem
    {
        private AnimType m_eType;
        private float m_fPhase;
        private float m_fSpeed;
        private float m_fOffset;
        private int m_nAxis;
        private bool m_bInGame;
        private Vec2D m_vPivot = new Vec2D(0.0f);

        public override int getType() { return (int)(CustomGuis.GUI_ITEM_ANIM_FRAME); }
        public override string getTypeName() { return "Animation Frame"; }

        public GuiAnimFrame(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL)
            : base(pOwner, nID, sImg, vPos, vSize, eAlign)
        {
            init();
        }

        /// <summary>
        /// Fields are read from the file in sequence and gated by the save versions, so older files
        /// keep the values set by init.
        /// </summary>
        public GuiAnimFrame(Scene pOwner, PFile pf, int nSaveVersion, int nGameSaveVersion)
            : base(pOwner, pf, nSaveVersion)
        {
            init();

            // The order matters: type, then phase, speed and offset, then axis, then pivot.
            if (nGameSaveVersion >= 24)
                m_eType = (AnimType)pf.getInt();

            if (nSaveVersion >= 16)
            {
                m_fPhase = pf.getFloat();
    		    m_fSpeed = pf.getFloat();
                m_fOffset = pf.getFloat();
            }

            if(nGameSaveVersion>=23)
    		    m_nAxis = (int)pf.getInt();

            if (nGameSaveVersion >= 24)
                m_vPivot = pf.getVec2D();
        }

        public void setType(AnimType eType) 
        { 
            m_eType = eType; 
        }

        public void setPhase(float fPhase) 
        { 
            m_fPhase = fPhase; 
        }

        public void setSpeed(float fSpeed) 
        { 
            m_fSpeed = fSpeed; 
        }

        public void setOffset(float fOffset) 
        { 
            m_fOffset = fOffset; 
        }

        public void setAxis(int nAxis) 
        { 
            m_nAxis = nAxis; 
        }
        public void setPivot(Vec2D vPivot) 
        { 
            m_vPivot = vPivot; 
        }

        public virtual void render()
        {
            // t counts cycles: the phase plus speed times scene time divided by 1000. For example,
            // with speed 0.5 and a scene time of 3000, t = 1.5.
            float t = m_fPhase + m_fSpeed * m_pOwner.m_nSceneTime / 1000.0f;

            // m_vPivot is scaled by the item size and added to the screen position, so the default
            // (0.5, 0.5) puts the pivot at the item's centre.
            Vec2D pivot = this.getScreenPos() + (m_vPivot * this.getSize());

            WPGL.glPushMatrix();

            if (m_eType == AnimType.ANIM_FLOAT)
            {
                // Outside the "game" scene the float distance is multiplied by the sprite scale.
                float fsy = m_bInGame ? 1.0f : GlobalMembers.g_GameState.nSpriteScale;
                // With t = 0.25, sin(π/2) = 1, so osc equals m_fOffset (default 2) times fsy.
                float osc = (float)Math.Sin(t * Math.PI * 2.0f) * m_fOffset * fsy;
                if (m_nAxis == 0)
                    WPGL.glTranslatef(osc, 0.0f, 0.0f);
                else
                    WPGL.glTranslatef(0.0f, osc, 0.0f);
            }
            else if (m_eType == AnimType.ANIM_SWING)
            {
                // For swing, osc is an angle in degrees that glRotatef swings between −m_fOffset
                // and +m_fOffset.
                float osc = (float)Math.Sin(t * Math.PI * 2.0f) * m_fOffset;
                // Translating to the pivot, rotating, and translating back makes the rotation
                // happen about the pivot rather than about the origin.
                WPGL.glTranslatef(pivot[0], pivot[1], 0.0f);
                WPGL.glRotatef(osc, 0, 0, 1);
                WPGL.glTranslatef(-pivot[0], -pivot[1], 0.0f);
            }
            else if (m_eType == AnimType.ANIM_ROTATE)
            {
                WPGL.glTranslatef(pivot[0], pivot[1], 0.0f);
                // The item makes one full turn per unit of t, so speed 0.5 gives one turn every
                // two seconds of scene time.
                WPGL.glRotatef(t * 360.0f, 0, 0, 1);
                WPGL.glTranslatef(-pivot[0], -pivot[1], 0.0f);
            }

            // The base draws inside the pushed matrix, and the pop that follows keeps the
            // transform from leaking to later items.
            base.render();

            WPGL.glPopMatrix();
        }

        private void init()
        {
            m_eType = AnimType.ANIM_FLOAT;
            m_fPhase = 0.0f;
            m_fSpeed = 0.5f;
            m_fOffset = 2.0f;
            m_nAxis = 1; //1 is y, 0 is x
            m_vPivot.set(0.5f,0.5f);
            // This reads m_pOwner, so init must run after the base constructor has run.
            m_bInGame = m_pOwner.m_sName == "game";
        }
    }
}
