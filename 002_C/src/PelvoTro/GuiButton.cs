/*
 * Implements a push button on top of GuiItem. A press arms it only when it is enabled and under
 * the pointer, and a release over it plays a sound and sends GUI_BTN_CLICK to the owning scene.
 * Child items see each mouse event first, and if one consumes it the button's press is dropped.
 * While the button is pressed and hovered, render swaps in an optional "down" texture for that
 * draw only. setDownImage loads that texture and releases it on replacement, and delete releases
 * it too.
 */
namespace PelvoTro
{
    using PelvoTro;
    
    
    public class GuiButton : GuiItem
    {
        
        /// <summary>
        /// Shared click sound used by buttons whose m_nSnd is -1.
        /// </summary>
        public static int s_nSnd = -1;
        
        /// <summary>
        /// -1 plays s_nSnd, -2 plays nothing, and any other value is played as a sound id.
        /// </summary>
        public int m_nSnd;
        
        /// <summary>
        /// Texture id of the pressed image, or -1 for none.
        /// </summary>
        protected int m_nImgDown;
        
        protected bool m_bEnabled;
        
        /// <summary>
        /// Set by a press over an enabled button and kept until release, cancel or disable.
        /// </summary>
        protected bool m_bClick;
        
        /// <summary>
        /// Recomputed on each mouse event from pointOverIncChildren, so hovering a child counts as
        /// hovering the button.
        /// </summary>
        protected bool m_bOver;
        
        public GuiButton(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize) : 
                this(pOwner, nID, sImg, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
        {
        }
        
        public GuiButton(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) : 
                base(pOwner, nID, sImg, vPos, vSize, eAlign)
        {
            this.clear();
        }
        
        public GuiButton(Scene pOwner, PFile pf, int nSaveVersion) : 
                base(pOwner, pf, nSaveVersion)
        {
            this.clear();
            // The down image name is read after the base fields, so it must follow them in the
            // save data.
            string imageDownName = pf.getStr();
            this.setDownImage(imageDownName);
        }
        
        public override void delete()
        {
            base.delete();
            // Releases the down texture that setDownImage loaded.
            GlobalMembers.mgrTexture.unload(ref this.m_nImgDown);
        }
        
        public override int getType()
        {
return 3;
        }
        
        public override string getTypeName()
        {
return "Button";
        }
        
        public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
        {
            return new GuiButton(pOwner, pf, nSaveVersion);
        }
        
        public override void mouseCancel(bool bKidsOnly = false)
        {
            base.mouseCancel(false);
            // Drops any armed press, so a later release cannot click.
            this.m_bClick = false;
        }
        
        public override void render()
        {
            // Swaps in the down image for this draw only and restores it afterwards, so m_nImg
            // keeps the normal image.
            int origImg = this.m_nImg;
            if (((this.m_bClick && this.m_bOver) 
                        && (this.m_nImgDown != -1)))
            {
                this.m_nImg = this.m_nImgDown;
            }
            base.render();
            this.m_nImg = origImg;
        }
        
        public void setDownImage(string sImgDown)
        {
            int nOldImgDown = this.m_nImgDown;
            // Null, or a name of three characters or fewer, means no down image.
            if (((sImgDown != null) 
                        && (sImgDown.Length > 3)))
            {
this.m_nImgDown = GlobalMembers.mgrTexture.load(sImgDown, PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            }
            else
            {
                this.m_nImgDown = -1;
            }
            // The previous texture is released only after the new one has been loaded.
            GlobalMembers.mgrTexture.unload(ref nOldImgDown);
        }
        
        public void setEnabled(bool bEnabled)
        {
            this.m_bEnabled = bEnabled;
            if ((this.m_bEnabled == false))
            {
                // Disabling drops a press in progress, so releasing over the button afterwards
                // does nothing.
                this.mouseCancel(false);
            }
this.grayscale((bEnabled == false));
        }
        
        public override bool mouseEvent(PtEvent ptEvent)
        {
            // Cleared first so a consumed or hidden event leaves the button unhovered.
            this.m_bOver = false;
            if (base.mouseEvent(ptEvent))
            {
                // A child took the event, so this button's own press is dropped.
                this.m_bClick = false;
                return true;
            }
            if (this.m_bHidden)
            {
                return false;
            }
this.m_bOver = this.pointOverIncChildren(new Vec2D(((float)(ptEvent.nx)), ((float)(ptEvent.ny))));
            // Only events whose val is 1 change the press; any other event just updates hover.
            if ((ptEvent.val != 1))
            {
                return false;
            }
            if ((ptEvent.type == PTEventType.PTE_MOUSE_DOWN))
            {
                if (this.m_bEnabled)
                {
                    this.m_bClick = this.m_bOver;
                }
                else
                {
                    this.m_bClick = false;
                }
                // Returns true whenever the press lands over the button, even when disabled, so
                // the event is consumed.
                return this.m_bOver;
            }
            if ((ptEvent.type == PTEventType.PTE_MOUSE_MOVE))
            {
// While pressed, moves are consumed so the drag stays with this button.
return this.m_bClick;
            }
            else
            {
                if ((ptEvent.type == PTEventType.PTE_MOUSE_UP))
                {
                    if ((this.m_bOver && this.m_bClick))
                    {
                        if ((this.m_nSnd == -1))
                        {
GlobalMembers.mgrSound.play(GuiButton.s_nSnd, false);
                        }
                        else
                        {
                            if ((this.m_nSnd != -2))
                            {
GlobalMembers.mgrSound.play(this.m_nSnd, false);
                            }
                        }
                        // The press is cleared before GUI_BTN_CLICK reaches the owning scene.
                        this.m_bClick = false;
this.m_pOwner.guiEvent(GuiEventType.GUI_BTN_CLICK, this);
                        return true;
                    }
                    else
                    {
                        // Releasing away from the button cancels the press without a click.
                        this.m_bClick = false;
                    }
                }
            }
            return false;
        }
        
        protected void clear()
        {
            this.m_bOver = false;
            this.m_bClick = false;
            this.m_bEnabled = true;
            // New buttons use the shared click sound and have no down image until one is set.
            this.m_nSnd = -1;
            this.m_nImgDown = -1;
            this.m_nImgDisable = -1;
            this.setDownImage(null);
        }
    }
}
