/*
 * Draws one achievement's icon at the item's screen position through the achievement manager. The
 * id starts at -1 and is chosen with setAchiId.
 */
namespace PelvoTro
{
    public class GuiAchiIcon : GuiItem
    {
        private int m_nAchiId;

        public GuiAchiIcon(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize) :
            this(pOwner, nID, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
        { }

        public GuiAchiIcon(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) :
            base(pOwner, nID, null, vPos, vSize, eAlign)
        {
            m_nAchiId = -1;
        }

        public GuiAchiIcon(Scene pOwner, PFile pf, int nSaveVersion) :
            base(pOwner, pf, nSaveVersion)
        {
            m_nAchiId = -1;
        }

        public override int getType() { return (int)(CustomGuis.GUI_ITEM_ACHI_ICON); }
        public override string getTypeName() { return "Achievement Icon"; }

        public override void render()
        {
            // A white colour is set first so that any tint left by earlier drawing does not carry
            // over to the icon.
            WPGL.glColor3f(1.0f, 1.0f, 1.0f);
            Vec2D pScreenPos = getScreenPos();
            GlobalMembers.mgrAchievements.drawIcon(m_nAchiId, pScreenPos[0], pScreenPos[1]);
        }

        public void setAchiId(int nAchiId) { m_nAchiId = nAchiId; }
    }
}
