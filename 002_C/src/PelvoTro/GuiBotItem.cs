/*
 * A GUI item that shows one bot from GlobalMembers.g_pBots, or a placeholder when no bot is set,
 * and can be drawn scaled about its centre. setBot and the energy check in update both refresh the
 * child items through updateGui. mouseEvent maps input back into unscaled coordinates so that hits
 * match the scaled drawing.
 */
namespace PelvoTro
{
    public class GuiBotItem : GuiItem
    {
        public GuiBotItem(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize)
            : base(pOwner, nID, null, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
        {
            loadLayout("bot_item");
            loadLayout("bot_more");
            // -1 means no bot; updateGui then shows the placeholder item and hides the bot item.
            m_nBot = -1;
            m_fScale = 1f;
            updateGui();
        }
        public override bool mouseEvent(PtEvent evt)
        {
            PtEvent e = evt;
            Vec2D vTransPos = getScreenPos();
            // Divides the offset from the item's position by the scale: with scale 2, position 100
            // and screen position 100, an x of 140 becomes 120.
            e.nx = (int)(vTransPos[0] + (evt.nx - getPos()[0]) / m_fScale);
            e.ny = (int)(vTransPos[1] + (evt.ny - getPos()[1]) / m_fScale);
            return base.mouseEvent(e);
        }

        public override void update(int nDT)
        {
            if (m_nBot != -1)
            {
                bool isTired = GlobalMembers.g_pBots[m_nBot].getEnergy() == 0;
                // Rebuilds the children only when the bot's zero-energy state flips, not every
                // frame.
                if (isTired != m_bTired)
                {
                    updateGui();
                    m_bTired = isTired;
                }
            }
        }

        // render
        public override void render()
        {
            // Scales about the item's centre so it grows or shrinks in place.
            Vec2D vMid = getScreenPos() + getSize() * 0.5f;

            WPGL.glPushMatrix();
            WPGL.glTranslatef(vMid[0], vMid[1], 0f);
            WPGL.glScalef(m_fScale, m_fScale, 1f);
            WPGL.glTranslatef(-vMid[0], -vMid[1], 0f);

            base.render();

            WPGL.glPopMatrix();
        }
        public void setScale(float fScale)
        {
            m_fScale = fScale;
        }
        public void setBot(int nBot)
        {
            m_nBot = nBot;
            updateGui();
        }
        public void updateGui()
        {
            if (m_nBot != -1)
            {
                // A real bot!
                getItem(26972659, 0).setHidden(false);
                getItem(207208705, 0).setHidden(true);
                // Loads the bot's active image into m_sprite and passes the resulting image id to
                // the child item.
                m_sprite.setImage(GlobalMembers.g_pBots[m_nBot].getActiveImage(), -1f, true);
                getItem(130183421, 0).setImage(m_sprite.getImage());
                // This child is hidden while the bot has energy left, so it only shows at zero
                // energy.
                getItem(162136425, 0).setHidden(GlobalMembers.g_pBots[m_nBot].getEnergy() > 0);
                GuiBotLabel pLabel = ((GuiBotLabel)getItem(129789513, 0));
                pLabel.setBot(m_nBot);
            }
            else
            {
                getItem(207208705, 0).setHidden(false);
                getItem(26972659, 0).setHidden(true);
            }
        }
        // Data
        private int m_nBot = 0;
        private bool m_bTired = false;
        private Sprite m_sprite = new Sprite();
        private float m_fScale = 1f;
    }
}
