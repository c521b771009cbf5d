/*
 * Displays one bot equipment slot as a clickable button built from the "bot_slot" layout. Its
 * child items switch between three looks: an unowned slot showing its price, an owned slot holding
 * a bot (image, name and tired marker), and an owned empty slot. setSlot chooses the slot index
 * and price and redraws, while update polls the equipped bot's energy each frame and redraws only
 * when its zero-energy state flips. Slot ownership, equipped bot indices and bot data come from
 * the shared globals g_pProfile, g_GameState and g_pBots. Mouse events handled by the button base
 * also refresh the highlight tint and the image blend mode, so a pressed, hovered slot looks
 * different.
 */
namespace PelvoTro
{
    public class GuiBotSlot : GuiButton
    {
        /// <summary>
        /// Child item ids inside the "bot_slot" layout, passed to getItem to reach each part of the
        /// slot.
        /// </summary>
        public enum GuiNames
        {
            BOT_SLOT_HIGHLIGHT = 4528079,
            FC_SAVE_IMG = 175097875,
            BOT_SLOT_NEW_LABEL = 97993651,
            BOT_SLOT_IMG = 153303214,
            BOT_SLOT_PRICE = 252725097,
            BOT_SLOT_PRICE_LABEL = 231606972,
            BOT_SLOT_NAME = 2786796,
            BOT_SLOT_TIRED = 257155214,
            BOT_SLOT_MAX = 153307191
        }

        //Draw
        private Sprite m_botSprite = new Sprite();

        /// <summary>
        /// Index into g_GameState.nBotEquip and into the profile's owned-slot entries; init sets it
        /// to 0 until setSlot gives the real slot.
        /// </summary>
        private int m_nSlot;
        /// <summary>
        /// Shown in the price label only while the slot is not owned.
        /// </summary>
        private int m_nPrice;

        /// <summary>
        /// Last seen zero-energy state of the equipped bot, so update rebuilds the slot only when
        /// it changes.
        /// </summary>
        private bool m_bTired;
        /// <summary>
        /// Game scene, whose edge colour tints the idle highlight while that scene is active.
        /// </summary>
        private SceneGame m_pGame;

        //GuiItem
        public override int getType() { return (int)CustomGuis.GUI_ITEM_BOT_SLOT; }
        public override string getTypeName() { return "Bot Slot"; }

        /// <summary>
        /// Create and load the 'bot_slot' gui
        /// </summary>
        public GuiBotSlot(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize)
            : this(pOwner, nID, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
        {

        }

        /// <summary>
        /// Passes a null image to the button base because the slot's look comes from the layout
        /// that init loads.
        /// </summary>
        public GuiBotSlot(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign)
            : base(pOwner, nID, null, vPos, vSize, eAlign)
        {
            init();
        }

        /// <summary>
        /// Rebuilds the slot from saved data, then loads the layout and children the same way as
        /// the other constructors.
        /// </summary>
        public GuiBotSlot(Scene pOwner, PFile pf, int nSaveVersion)
            : base(pOwner, pf, nSaveVersion)
        {
            init();
        }

        public virtual void Dispose()
        {
            m_botSprite.clear();
        }

        public override bool mouseEvent(PtEvent evt)
        {
            bool bRet = base.mouseEvent(evt);

            // Refreshed after every event because the base call can change the pressed and hovered
            // flags the highlight depends on.
            this.updateHighlight();

            return bRet;
        }

        public override void update(int nDT)
        {
            base.update(nDT);

            // A value of -1 means no bot is equipped, so the tired check is skipped.
            int bot = GlobalMembers.g_GameState.nBotEquip[m_nSlot];

            if (bot != -1)
            {
                bool bTired = (GlobalMembers.g_pBots[bot].getEnergy() == 0);
                if (bTired != m_bTired)
                {
                    // Runs only on a flip, for example energy going from 3 to 0, so the slot is
                    // not rebuilt every frame.
                    this.updateGui();
                    m_bTired = bTired;
                }
            }

        }

        public override void render()
        {
            base.render();
        }

        /// <summary>
        /// nSlot must be a valid index into nBotEquip; the slot redraws at once with the new index
        /// and price.
        /// </summary>
        public void setSlot(int nSlot, int nPrice)
        {
            m_nSlot = nSlot;
            m_nPrice = nPrice;

            this.updateGui();
        }

        public int getSlot()
        {
            return m_nSlot;
        }

        public int getPrice()
        {
            return m_nPrice;
        }

        /// <summary>
        /// True from a press over the slot until release or cancel, not only at the moment of the
        /// click.
        /// </summary>
        public bool isClicked()
        {
            return m_bClick;
        }

        public void updateHighlight()
        {
            // Idle tint starts as opaque black, or the game scene's edge colour while that scene
            // is active, then goes through interpPerc with opaque black at 0.2.
            PColour holdColour = new PColour(0, 0, 0, 255);
            if (m_pGame != null && m_pGame.m_bActive)
                holdColour = m_pGame.getEdgeColour();

            holdColour.interpPerc(new PColour(0, 0, 0, 255), 0.2f);

            // Pressed and hovered gives a white highlight at 20% of this slot's alpha and the bot
            // image blended at 0.5; otherwise the tint at 50% alpha with a modulated image. With
            // slot alpha 1.0 that is 0.2 against 0.5.
            if (this.m_bClick && this.m_bOver)
            {
                GuiItem hl = this.getItem((int)GuiNames.BOT_SLOT_HIGHLIGHT);
                PColour temp = new PColour(255, 255, 255, 255);
                temp[3] = this.getColour()[3] * 0.2f;
                hl.setColour(new PColour(temp.r, temp.g, temp.b, temp.a));

                GuiUberImage hlImg = (GuiUberImage)this.getItem((int)GuiNames.FC_SAVE_IMG);
                hlImg.setTexMode(FCHelpers.TexMode.TEX_MODE_BLEND, 0.5f);
            }
            else
            {
                GuiItem hl = this.getItem((int)GuiNames.BOT_SLOT_HIGHLIGHT);
                holdColour[3] = this.getColour()[3] * 0.5f;
                hl.setColour(new PColour(holdColour.r, holdColour.g, holdColour.b, holdColour.a));

                GuiUberImage hlImg = (GuiUberImage)this.getItem((int)GuiNames.FC_SAVE_IMG);
                hlImg.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE);
            }
        }
        //Public methods

        public void updateGui()
        {
            int bot = GlobalMembers.g_GameState.nBotEquip[m_nSlot];

            // A missing ownership entry reads as false, so the slot shows as for sale with only
            // its price visible.
            if (GlobalMembers.g_pProfile.getVarB(GlobalMembers.g_pSaveNames[(int)SaveVars.SV_SLOT_OWNED][0], GlobalMembers.g_pProfile.getName(SaveVars.SV_SLOT_OWNED,m_nSlot), false ) == false)
            {
                GuiItem item = this.getItem((int)GuiNames.FC_SAVE_IMG);
                item.setImage(-1);
                item.setHidden(true);
                m_botSprite.clear();

                item = this.getItem((int)GuiNames.BOT_SLOT_NEW_LABEL);
                item.setHidden(true);
                item = this.getItem((int)GuiNames.BOT_SLOT_IMG);
                item.setHidden(true);

                item = this.getItem((int)GuiNames.BOT_SLOT_PRICE);
                item.setHidden(false);

                GuiLabel lblPrice = (GuiLabel)this.getItem((int)GuiNames.BOT_SLOT_PRICE_LABEL);
                lblPrice.setText(GlobalMembers.g_tmpWide.formatNumber(m_nPrice, false).ToString());

                GuiBotLabel lblBot = (GuiBotLabel)this.getItem((int)GuiNames.BOT_SLOT_NAME);
                lblBot.setHidden(true);

				this.getItem((int)GuiNames.BOT_SLOT_TIRED).setHidden(true);
            }
            else if (bot >= 0)
            {
                // Owned with a bot: the bot's active image goes into the sprite, and the name
                // label is pointed at that bot index.
                m_botSprite.setImage(GlobalMembers.g_pBots[bot].getActiveImage(), -1, true);
                GuiItem item = this.getItem((int)GuiNames.FC_SAVE_IMG);
                item.setImage(m_botSprite.getImage());
                item.setHidden(false);

                item = this.getItem((int)GuiNames.BOT_SLOT_NEW_LABEL);
                item.setHidden(true);
                item = this.getItem((int)GuiNames.BOT_SLOT_IMG);
                item.setHidden(true);

                item = this.getItem((int)GuiNames.BOT_SLOT_PRICE);
                item.setHidden(true);

                GuiBotLabel lblBot = (GuiBotLabel)this.getItem((int)GuiNames.BOT_SLOT_NAME);
                lblBot.setBot(bot);
                lblBot.setHidden(false);

                // The tired marker is hidden while energy is above 0 and shown at 0 or below.
                this.getItem((int)GuiNames.BOT_SLOT_TIRED).setHidden((GlobalMembers.g_pBots[bot].getEnergy() > 0));
            }
            else
            {

                // Owned but empty, because the equip index is below 0: the new-slot label and
                // image show, and price, name and tired marker are hidden.
                GuiItem item = this.getItem((int)GuiNames.FC_SAVE_IMG);
                item.setImage(-1);
                item.setHidden(true);
                m_botSprite.clear();

                item = this.getItem((int)GuiNames.BOT_SLOT_NEW_LABEL);
                item.setHidden(false);
                item = this.getItem((int)GuiNames.BOT_SLOT_IMG);
                item.setHidden(false);

                item = this.getItem((int)GuiNames.BOT_SLOT_PRICE);
                item.setHidden(true);

                GuiBotLabel lblBot = (GuiBotLabel)this.getItem((int)GuiNames.BOT_SLOT_NAME);
                lblBot.setHidden(true);

				this.getItem((int)GuiNames.BOT_SLOT_TIRED).setHidden(true);
            }
        }

        //Privates

        private void init()
        {
            // The scene registered as "game" is cast to SceneGame for the highlight tint.
            m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game");

            this.setCodeState(CodeStateEnum.CODE_CHILDREN);
            // The layout supplies the children looked up below and in updateGui, so it must be
            // loaded before those lookups.
            this.loadLayout("bot_slot");


            GuiItem hl = this.getItem((int)GuiNames.BOT_SLOT_HIGHLIGHT);
            // Centres the highlight on the slot.
            hl.setAlign(GuiItemAlign.GUI_ALIGN_CENTER); hl.setPos(new Vec2D(Vec2D.vZERO));

            GuiButton btn = (GuiButton)this.getItem((int)GuiNames.BOT_SLOT_MAX);
            // Gives this child button the standard button sound instead of the shared default.
            btn.m_nSnd = (int)SoundConstant.SND_BUTTON;

            m_nSlot = 0;
            m_bTired = false;

            // Draws slot 0 until setSlot picks the real slot; updateHighlight then sets the
            // initial tint.
            this.updateGui();
            this.updateHighlight();
        }
    }
}
