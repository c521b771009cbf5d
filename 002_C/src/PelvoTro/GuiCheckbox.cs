/*
 * Makes a button that flips a checked flag on a completed click and then tells its owning scene
 * with GUI_CHECKBOX_CHANGE. While checked, it draws using the button's down image, swapped in only
 * for the length of the base render.
 */
namespace PelvoTro
{
    public class GuiCheckbox : GuiButton
    {
        /// <summary>
        /// Class-wide click sound, used when an instance's m_nSnd is -1; it hides the GuiButton
        /// field of the same name.
        /// </summary>
        public static new int s_nSnd = -1;

        protected bool m_bChecked;

        public override int getType() { return (int)GuiItemType.GUI_ITEM_CHECKBOX; }
        public override string getTypeName() { return "Checkbox"; }

        public GuiCheckbox(Scene pOwner, PFile pf, int nSaveVersion)
            : base(pOwner, pf, nSaveVersion)
        {
            m_bChecked = false;
        }

        public static new GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
        {
            return new GuiCheckbox(pOwner, pf, nSaveVersion);
        }

        public void setChecked(bool bChecked)
        {
            m_bChecked = bChecked;
        }

        public bool getChecked()
        {
            return m_bChecked;
        }

        public override void render()
        {
            int origImg = m_nImg;
            // The down image is swapped in only when one is set (not -1), and the original is
            // restored after drawing so the stored image never changes.
            if (m_bChecked && m_nImgDown != -1)
            {
                m_nImg = m_nImgDown;
            }
            base.render();
            m_nImg = origImg;
        }

        public override bool mouseEvent(PtEvent ptEvent)
        {
            m_bOver = false;
            if (m_bHidden)
            {
                return false;
            }
            // Children are tried from last to first; a child that takes the event also cancels any
            // pending click here.
            for (GuiItem pKid = m_pLastChild; pKid != null; pKid = pKid.getPrev())
            {
                if (!pKid.getHidden() && pKid.mouseEvent(ptEvent))
                {
                    m_bClick = false;
                    return true;
                }
            }
            // Hover is updated before the val filter, so it reflects every event.
            m_bOver = pointOverIncChildren(new Vec2D((float)ptEvent.nx, (float)ptEvent.ny));
            if (ptEvent.val != 1)
            {
                return false;
            }
            if (ptEvent.type == PTEventType.PTE_MOUSE_DOWN)
            {
                // A press over a disabled checkbox arms no click but still returns true, so it
                // consumes the event.
                m_bClick = m_bEnabled && m_bOver;
                return m_bOver;
            }
            if (ptEvent.type == PTEventType.PTE_MOUSE_MOVE)
            {
                return m_bClick;
            }
            if (ptEvent.type == PTEventType.PTE_MOUSE_UP)
            {
                if (m_bOver && m_bClick)
                {
                    // m_nSnd -1 plays the class sound, -2 plays nothing, and any other value plays
                    // that sound.
                    if (m_nSnd == -1)
                    {
                        GlobalMembers.mgrSound.play(GuiCheckbox.s_nSnd, false);
                    }
                    else if (m_nSnd != -2)
                    {
                        GlobalMembers.mgrSound.play(m_nSnd, false);
                    }
                    m_bClick = false;
                    // The flag is flipped before the event is raised, so the owner reads the new
                    // state through getChecked.
                    m_bChecked = !m_bChecked;
                    m_pOwner.guiEvent(GuiEventType.GUI_CHECKBOX_CHANGE, this);
                    return true;
                }
                m_bClick = false;
            }
            return false;
        }
    }
}
