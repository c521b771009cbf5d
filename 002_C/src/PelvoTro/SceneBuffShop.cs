/*
 * Runs a tabbed in-game shop screen inside a scrolling frame. It sells bots, batteries and power
 * crystals for coins, and has a coin tab whose state follows a sync flow. showScene resets every
 * flag, starts that sync through refreshList and sets m_bRecreateShop; update then rebuilds the
 * list through updateBuyList whenever that flag is set, and setShop sets it too. updateBuyList
 * reads the offers from store/settings.cfg.brd through BrdReader, creates one layout row per
 * offer, records each offer in m_vItems in row order and lays out prices and sale banners with
 * updateItem and updateSaleLabels, while setLock swaps the list for a loading or message panel. A
 * buy click stores the offer in m_pBuyingMe, and confirmPurchase pushes a yes/no box tagged with
 * GUI_BTN_ITEM_BUY. The yes answer then grants the item in guiEvent, saves the profile and
 * rebuilds the list with the scroll position kept.
 */
using System;
using System.Collections.Generic;

namespace PelvoTro
{
    public class SceneBuffShop : Scene
    {
        /// <summary>
        /// Identifiers of items in the scene's own layout, looked up with m_Gui.getItem.
        /// </summary>
        public const int GUI_LBL_ITEM_HELP = 74176511;
        public const int GUI_FRAME = 220186928;
        public const int GUI_BG_COLOUR = 253006495;
        public const int GUI_CB_COINS = 200588037;
        public const int GUI_CB_BOTS = 82701989;
        public const int GUI_CB_CRYSTALS = 135177552;
        public const int GUI_CB_BATTERIES = 161590223;
        public const int GUI_SCROLL = 155531544;
        public const int GUI_BG = 5862158;
        public const int GUI_BTN_MORE_GAMES = 222980304;
        public const int GUI_LBL_TITLE = 220843750;
        public const int GUI_MR_OGLE = 187895188;
        public const int GUI_LOADING = 121073054;
        public const int GUI_LOADING_WHEEL = 92392940;
        public const int GUI_LBL_LOADING = 63474286;
        public const int GUI_BTN_BACK = 17205579;
        public const int GUI_WIDGET = 43072048;
        public const int GUI_CURRENCY = 16271982;
        public const int GUI_BOT_ARROW = 117373076;
        public const int GUI_LBL_BOT_TITLE = 74877512;
        public const int GUI_LBL_BOT_DESC = 71302471;

        /// <summary>
        /// Identifiers of items inside each shop row's layout, looked up on the row with getItem.
        /// </summary>
        public const int GUI_ITEM_BG = 191195005;
        public const int GUI_ITEM_ICON = 138917058;
        public const int GUI_BTN_ITEM_BUY = 61926491;
        public const int GUI_LBL_ITEM_BUY = 19763049;
        public const int GUI_LBL_ITEM_VALUE = 117749682;
        public const int GUI_ITEM_VALUE_ICON = 191602253;
        public const int GUI_STRIKE = 175685627;
        public const int GUI_LBL_ITEM_VALUE_SALE = 190931888;
        public const int GUI_ITEM_VALUE_ICON_SALE = 65114929;
        public const int GUI_LBL_ITEM_PRICE = 111241224;
        public const int GUI_LBL_ITEM_PRICE_SALE = 235535387;
        public const int GUI_ITEM_SALE_BANNER = 19930021;
        public const int GUI_ITEM_SALE_ROTATION = 249291850;
        public const int GUI_LBL_ITEM_SALE = 74567451;

        /// <summary>
        /// setLock puts this colour on GUI_BG_COLOUR when the list is shown, and g_cShopEmpty below
        /// when the list is locked behind a message or the loading wheel.
        /// </summary>
        public static PColour g_cShopFull = new PColour(245, 148, 058, 255);
        public static PColour g_cShopEmpty = new PColour(011, 120, 205, 255);

        protected GuiFadeFrame m_pFrame;
        protected GuiScrollFrame m_pScroll;
        /// <summary>
        /// One ID reserved from the GUI in showScene and given to every row when it is created;
        /// updateBuyList then replaces each row's ID with setID.
        /// </summary>
        protected int m_nItemId;
        /// <summary>
        /// Tab checkboxes in coins, bots, crystals, batteries order; updateBuyList checks entry i
        /// when m_Shop equals (ShopType)i, so this order has to match the numeric order of
        /// ShopType.
        /// </summary>
        protected GuiCheckbox[] m_pCheckboxes = new GuiCheckbox[4];
        /// <summary>
        /// Offers in the current list, in the same order as their rows; guiEvent indexes it with
        /// the clicked buy button's instance number, and each rebuild clears and refills it.
        /// </summary>
        protected List<ShopItem> m_vItems = new List<ShopItem>();
        protected ShopType m_Shop;
        /// <summary>
        /// Requests a rebuild on the next update; updateBuyList clears it along with
        /// m_bRecreatePreserve, which tells that rebuild whether to keep the scroll offsets.
        /// </summary>
        protected bool m_bRecreateShop;
        protected bool m_bRecreatePreserve;
        /// <summary>
        /// When true, mouseEvent drops every mouse-down that is not over the back button; only
        /// setLock with bStrict sets it, and unlocking clears it.
        /// </summary>
        protected bool m_bStrictLock;
        /// <summary>
        /// Sync state for the coin tab: started but not done shows the loading wheel, done but
        /// unsuccessful shows the failure message, and refreshList won't start a new sync while one
        /// is running.
        /// </summary>
        protected bool m_bSyncStarted;
        protected bool m_bSyncDone;
        protected bool m_bSyncSuccess;
        protected bool m_bRefreshDone;
        protected bool m_bRefreshSuccess;
        protected bool m_bImageDone;
        protected bool m_bImageSuccess;
        protected bool m_bPurchaseDone;
        protected bool m_bPurchaseSuccess;
        /// <summary>
        /// Offer the player last clicked to buy; the message-box yes handler reads it, so it must
        /// stay set until that answer arrives, and each rebuild resets it to null.
        /// </summary>
        protected ShopItem m_pBuyingMe;

        /// <summary>
        /// Data of one offer row. nType selects how guiEvent grants it: 0 gives coins, 1 unlocks
        /// the bot whose index is in nValue, 2 adds batteries and 3 adds power crystals. Type 4
        /// goes to purchaseItem with nProductId, and type 5 is ignored.
        /// </summary>
        protected class ShopItem
        {
            public int nType;
            public int nValue;
            /// <summary>
            /// The Old fields hold the pre-sale figure; the constructor sets them to -1, and
            /// updateItem treats an offer as on sale only when the old figure is positive, so an
            /// offer without one shows a single price.
            /// </summary>
            public int nOldValue;
            public int nCoinPrice;
            public int nOldCoinPrice;
            public float fRealPrice;
            public float fOldRealPrice;
            /// <summary>
            /// Text of displayed real-money prices; a zero first character means no text, and
            /// updateSaleLabels then shows the coin price instead.
            /// </summary>
            public char[] sRealPrice = new char[32];
            public char[] sOldRealPrice = new char[32];
            public uint nProductId;
            /// <summary>
            /// String table ID of the offer's title; confirmPurchase formats it with nValue for
            /// types 0, 2 and 3 and uses it as plain text otherwise.
            /// </summary>
            public int nTitle;

            public ShopItem()
            {
                nValue = 0;
                nOldValue = -1;
                nCoinPrice = 0;
                nOldCoinPrice = -1;
                fRealPrice = 0.0f;
                fOldRealPrice = -1.0f;
                sRealPrice[0] = (char)0;
                sOldRealPrice[0] = (char)0;
            }
        }

        public SceneBuffShop(String sName)
            : base(sName)
        {
            m_bFreezeBackground = true;
        }

        public void Dispose()
        {
        }

        public override void showScene()
        {
            base.showScene();
            // The frame fades in each time the scene is shown, and mouseEvent ignores input while
            // it animates.
            m_pFrame = (GuiFadeFrame)m_Gui.getItem(GUI_FRAME, 0);
            m_pFrame.fadeIn(null);
            m_pScroll = (GuiScrollFrame)m_Gui.getItem(GUI_SCROLL, 0);
            // The indicator offset follows the sprite scale: at scale 2 it is -12.
            m_pScroll.setIndicatorOffset(-6.0f * GlobalMembers.g_GameState.nSpriteScale);
            m_pScroll.lockAxes(true, false);
            // Reserves one free GUI ID; all rows built by updateBuyList start with it until setID
            // renames them.
            m_nItemId = m_Gui.getFreeIds(1);
            m_pCheckboxes[0] = (GuiCheckbox)m_Gui.getItem(GUI_CB_COINS, 0);
            m_pCheckboxes[1] = (GuiCheckbox)m_Gui.getItem(GUI_CB_BOTS, 0);
            m_pCheckboxes[2] = (GuiCheckbox)m_Gui.getItem(GUI_CB_CRYSTALS, 0);
            m_pCheckboxes[3] = (GuiCheckbox)m_Gui.getItem(GUI_CB_BATTERIES, 0);
            // Only the bots and crystals tabs stay visible; m_Shop can still become SHOP_COINS
            // through guiEvent or setShop.
            m_Gui.getItem(GUI_CB_COINS, 0).setHidden(true);
            m_Gui.getItem(GUI_CB_BATTERIES, 0).setHidden(true);
            m_Gui.getItem(GUI_BTN_MORE_GAMES, 0).setHidden(true);
            m_pBuyingMe = null;
            m_bRecreateShop = true;
            m_bRecreatePreserve = false;
            m_bStrictLock = false;
            // Starts on the bots tab; m_bRecreateShop, set above, makes the next update build that
            // list.
            m_Shop = ShopType.SHOP_BOTS;
            // Starts at the minimum offset on both axes, the same position updateBuyList uses for
            // a fresh list.
            m_pScroll.scrollTo(new Vec2D(m_pScroll.getMinScrollOffset(0), m_pScroll.getMinScrollOffset(1)));
            FCHelpers.setButtonSound(this, GUI_BTN_BACK, SoundConstant.SND_CANCEL);
            // The back button is hidden, but update still turns the system back flag into a click
            // on it, so leaving goes through the frame fade-out.
            m_Gui.getItem(GUI_BTN_BACK, 0).setHidden(true);
            // Every sync and purchase flag is cleared before refreshList, so state left from a
            // previous visit can't block the new sync.
            m_bSyncStarted = false;
            m_bSyncDone = false;
            m_bSyncSuccess = false;
            m_bRefreshDone = false;
            m_bRefreshSuccess = false;
            m_bImageDone = false;
            m_bImageSuccess = false;
            m_bPurchaseDone = false;
            m_bPurchaseSuccess = false;
            // refreshList calls refreshCallback directly with false, so the coin tab is marked
            // synced without success at once; since m_Shop is bots here, that callback does not
            // rebuild the list.
            refreshList();
            GlobalMembers.mgrSound.playMp3("sound/music_shop.mp3");
        }

        public override void hideScene()
        {
            base.hideScene();
            // Leaving switches back from the shop track that showScene started.
            GlobalMembers.mgrSound.playMp3("sound/music_game.mp3");
        }

        public override void regainFocus(Scene pOldTop)
        {
        }

        public void setShop(ShopType nShop)
        {
            // Only flags the rebuild; the list changes on the next update, not here.
            m_Shop = nShop;
            m_bRecreateShop = true;
        }

        public override bool mouseEvent(PtEvent evt)
        {
            // Mr Ogle sees every event, even while the frame fades and even when the rest of the
            // scene drops it.
            MrOgle pOgle = (MrOgle)m_Gui.getItem(GUI_MR_OGLE, 0);
            pOgle.globalMouseEvent(ref evt);

            // While the frame fades in or out, the event goes no further than Mr Ogle.
            if (m_pFrame.isAnimatingIn() || m_pFrame.isAnimatingOut())
                return false;

            // Under a strict lock, only mouse-downs over the back button or its children reach the
            // base handler.
            if (m_bStrictLock && evt.type == PTEventType.PTE_MOUSE_DOWN &&
                !m_Gui.getItem(GUI_BTN_BACK, 0).pointOverIncChildren(new Vec2D(evt.nx, evt.ny)))
                return false;

            return base.mouseEvent(evt);
        }

        public override void guiEvent(GuiEventType type, GuiItem pItem)
        {
            int nID = pItem.getID();

            if (type == GuiEventType.GUI_BTN_CLICK)
            {
                if (nID == GUI_BTN_ITEM_BUY)
                {
                    // m_vItems is filled in the same order as the rows are added, and the instance
                    // number of the clicked buy button is used as the index into it.
                    m_pBuyingMe = m_vItems[m_Gui.getInstance(pItem, 0)];
                    // Type 5 offers do nothing; type 4 goes straight to purchaseItem without a
                    // confirmation box, and every other type asks first.
                    if (m_pBuyingMe.nType == 5) return;
                    if (m_pBuyingMe.nType == 4)
                        purchaseItem(m_pBuyingMe.nProductId);
                    else
                        confirmPurchase();
                    return;
                }
                else if (nID == GUI_BTN_MORE_GAMES)
                {
                    return;
                }
                else if (nID == GUI_BTN_BACK)
                {
                    // The GUI_FRAME_OUT branch pops the scene when the event carries the back
                    // button's ID, so the scene is left only after the fade ends.
                    m_pFrame.fadeOut(pItem);
                    return;
                }
            }
            else if (type == GuiEventType.GUI_CHECKBOX_CHANGE)
            {
                GuiCheckbox pCheckbox = (GuiCheckbox)pItem;
                if (pCheckbox.getChecked())
                {
                    switch (nID)
                    {
                        // Any checkbox not listed, including the coins one, selects the coin tab.
                        default:
                            m_Shop = ShopType.SHOP_COINS;
                            break;
                        case GUI_CB_BOTS:
                            m_Shop = ShopType.SHOP_BOTS;
                            break;
                        case GUI_CB_CRYSTALS:
                            m_Shop = ShopType.SHOP_CRYSTALS;
                            break;
                        case GUI_CB_BATTERIES:
                            m_Shop = ShopType.SHOP_BATTERIES;
                            break;
                    }
                    // Picking the coin tab retries the sync only when the last refresh finished
                    // without success; refreshList itself ignores a sync still in progress.
                    if (m_Shop == ShopType.SHOP_COINS && m_bRefreshDone && !m_bRefreshSuccess)
                        refreshList();
                    // Rebuilds at once, which also checks only the box matching m_Shop and
                    // unchecks the others.
                    updateBuyList(false);
                    return;
                }
                else
                {
                    // Clicking the current tab would uncheck it; re-checking keeps a tab selected,
                    // like radio buttons.
                    pCheckbox.setChecked(true);
                    return;
                }
            }
            else if (type == GuiEventType.GUI_MESSAGEBOX_YES)
            {
                // A yes with the row background's ID reopens the purchase confirmation for
                // m_pBuyingMe.
                if (nID == GUI_ITEM_BG)
                {
                    confirmPurchase();
                    return;
                }
                else if (nID == GUI_BTN_ITEM_BUY)
                {
                    // Reached from the confirmation boxes, which confirmPurchase tags with
                    // GUI_BTN_ITEM_BUY; the grant depends on the offer's nType.
                    if (m_pBuyingMe.nType == 0)
                    {
                        GlobalMembers.g_tmpStr = String.Format("{0:D}", m_pBuyingMe.nValue);
                        GlobalMembers.g_pProfile.gainCoins(m_pBuyingMe.nValue, false);
                    }
                    else if (m_pBuyingMe.nType == 1)
                    {
                        GlobalMembers.g_tmpStr = String.Format("{0:D}", m_pBuyingMe.nValue);
                        // Coins are taken before the bot is unlocked; confirmPurchase already
                        // refused the purchase if the player was short, unless infinite coins are
                        // on.
                        GlobalMembers.g_pProfile.loseCoins(m_pBuyingMe.nCoinPrice);
                        GlobalMembers.g_pBots[m_pBuyingMe.nValue].unlockMe();
                        bool bHasAll = true;
                        // Scans the 14 bot slots and stops at the first one not owned; only when
                        // all are owned is the achievement granted, so buying the last missing bot
                        // triggers it.
                        for (int i = 0; i < 14 && bHasAll; ++i)
                        {
                            if (!GlobalMembers.g_pBots[i].isOwned()) bHasAll = false;
                        }
                        if (bHasAll) GlobalMembers.g_pProfile.achieve("Catching_Them_All", true);
                        // If the bot selection scene is active, its list is refreshed and the new
                        // bot preselected there.
                        SceneBotSelect pBotSelect = (SceneBotSelect)GlobalMembers.g_pEng.getScene("botSelect", false);
                        if (pBotSelect.m_bActive)
                        {
                            pBotSelect.updateActiveBots();
                            pBotSelect.setSelectedBot(m_pBuyingMe.nValue);
                        }
                        GlobalMembers.g_pProfile.saveAll();
                    }
                    else
                    {
                        // Batteries (type 2) and power crystals (type 3) add nValue to the
                        // matching saved currency after the coin price is taken.
                        GlobalMembers.g_pProfile.loseCoins(m_pBuyingMe.nCoinPrice);
                        GlobalMembers.g_tmpStr = String.Format("{0:D}", m_pBuyingMe.nValue);
                        if (m_pBuyingMe.nType == 2)
                        {
                            GlobalMembers.g_pProfile.gainCurrency((int)SaveVars.SV_BATTERIES, (UInt64)m_pBuyingMe.nValue);
                        }
                        else if (m_pBuyingMe.nType == 3)
                        {
                            GlobalMembers.g_pProfile.gainCurrency((int)SaveVars.SV_POWERCRYSTALS, (UInt64)m_pBuyingMe.nValue);
                        }
                        GlobalMembers.g_pProfile.saveAll();
                    }
                    // Rebuilds keeping the scroll position, so a bought bot drops out of the list
                    // without the view jumping back to the start.
                    updateBuyList(true);
                    return;
                }
                // Any other yes answer switches to the coin tab, which is rebuilt on the next
                // update.
                m_Shop = ShopType.SHOP_COINS;
                m_bRecreateShop = true;
            }
            else if (type == GuiEventType.GUI_FRAME_OUT)
            {
                if (nID == GUI_BTN_BACK)
                {
                    GlobalMembers.g_pEng.popScene();
                    return;
                }
                else if (nID == GUI_WIDGET)
                {
                    // After the frame has faded out for the widget, its menu opens and the frame
                    // fades back in.
                    GuiFMWidget pWidget = (GuiFMWidget)m_Gui.getItem(GUI_WIDGET, 0);
                    pWidget.showMenu();
                    m_pFrame.fadeIn(null);
                }
            }
        }

        public override void update(int ndt)
        {
            // The system back flag is cleared before use so it is handled once, then turned into a
            // click on the hidden back button.
            if (GlobalMembers.g_bHandleBackButton)
            {
                GlobalMembers.g_bHandleBackButton = false;
                guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_BACK, 0));
            }
            base.update(ndt);
            // Rebuilds requested by showScene, setShop or a message-box answer run here, after the
            // base update.
            if (m_bRecreateShop)
                updateBuyList(m_bRecreatePreserve);
        }

        public override void render(bool bTop)
        {
            // The 2D viewport is set before the base scene draws its GUI.
            helper.set2DViewport();
            base.render(bTop);
        }

        /// <summary>
        /// These shorter overloads fill in no message (-1), no loading wheel and a non-strict lock.
        /// </summary>
        protected void setLock(bool bLock, bool bLoading, int nMessage)
        {
            setLock(bLock, bLoading, nMessage, false);
        }

        protected void setLock(bool bLock, bool bLoading)
        {
            setLock(bLock, bLoading, -1, false);
        }

        protected void setLock(bool bLock)
        {
            setLock(bLock, false, -1, false);
        }

        protected void setLock(bool bLock, bool bLoading, int nMessage, bool bStrict)
        {
            // Grey tints the tabs, the more-games button and the widget only for a strict lock;
            // any other call, unlocking included, restores white.
            PColour cColour = (bLock && bStrict) == true ? new PColour(128, 128, 128, 255) : new PColour(255, 255, 255, 255);

            for (int i = 0; i < 4; ++i)
                FCHelpers.setChildColour(m_pCheckboxes[i], null, new PColour(cColour));
            FCHelpers.setChildColour(m_Gui.getItem(GUI_BTN_MORE_GAMES, 0), null, new PColour(cColour));
            FCHelpers.setChildColour(m_Gui.getItem(GUI_WIDGET, 0), null, new PColour(cColour));

            // Unlocking shows the list, hides the loading label and wheel, sets the full colour
            // and ends any strict lock.
            if (!bLock)
            {
                m_Gui.getItem(GUI_SCROLL, 0).setHidden(false);
                m_Gui.getItem(GUI_LBL_LOADING, 0).setHidden(true);
                m_Gui.getItem(GUI_LOADING_WHEEL, 0).setHidden(true);
                m_Gui.getItem(GUI_BG_COLOUR, 0).setColour(g_cShopFull);
                m_bStrictLock = false;
                return;
            }

            float fScale = GlobalMembers.g_GameState.nSpriteScale;
            float fTarget;
            GuiItem pItem = m_Gui.getItem(GUI_SCROLL, 0);
            // Locking always hides the list; what replaces it depends on nMessage and bLoading.
            pItem.setHidden(true);
            GuiLabel pLabel = (GuiLabel)m_Gui.getItem(GUI_LBL_LOADING, 0);
            pItem = m_Gui.getItem(GUI_LOADING_WHEEL, 0);
            // fTarget is the loading panel's height, and the positions below are measured from its
            // half.
            fTarget = m_Gui.getItem(GUI_LOADING, 0).getSize().y;

            if (nMessage != -1)
            {
                pLabel.setText(nMessage);
                pLabel.setHidden(false);
                // With a wheel, the wheel's y is half the panel minus 10·scale and the label's y
                // is half minus 20·scale minus its height: a panel of 200, scale 1 and a label 30
                // high give 90 and 50.
                if (bLoading)
                {
                    pItem.setHidden(false);
                    pItem.setPos(new Vec2D(pItem.getPos().x, fTarget * 0.5f - 10.0f * fScale));
                    pLabel.setPos(new Vec2D(pLabel.getPos().x, fTarget * 0.5f - 20.0f * fScale - pLabel.getSize().y));
                    pLabel.m_nAlign = (int)(TextAllignment.TEXT_HCENTER | TextAllignment.TEXT_VBOTTOM);
                }
                else
                {
                    // Without a wheel the label is centred: a panel of 200 and a label 30 high
                    // give 100 − 15 = 85.
                    pItem.setHidden(true);
                    pLabel.setPos(new Vec2D(pLabel.getPos().x, fTarget * 0.5f - pLabel.getSize().y * 0.5f));
                    pLabel.m_nAlign = (int)(GuiItemAlign.GUI_ALIGN_BR);
                }
            }
            else
            {
                // With no message only the wheel shows, centred on the panel the same way.
                pLabel.setHidden(true);
                pItem.setHidden(false);
                pItem.setPos(new Vec2D(pItem.getPos().x, fTarget * 0.5f - pItem.getSize().y * 0.5f));
            }

            m_Gui.getItem(GUI_BG_COLOUR, 0).setColour(g_cShopEmpty);
            // Strict only while locked; the unlock path above always clears it.
            m_bStrictLock = bStrict;
        }

        /// <summary>
        /// Render callback for the sale banner: translating to the item centre, rotating 31 degrees
        /// about z and translating back turns the item about its own centre. The extra (-8,
        /// 10)·scale offset comes after the rotation, so it moves along the rotated axes. Push and
        /// pop keep the transform from reaching later drawing.
        /// </summary>
        protected static void rotationRenderFunc(GuiRender pItem, Object pPointer)
        {
            Vec2D pos = pItem.getScreenPos() + pItem.getSize() * 0.5f;
            float fScale = GlobalMembers.g_GameState.nSpriteScale;

            WPGL.glPushMatrix();
            WPGL.glTranslatef(pos.x, pos.y, 0);
            WPGL.glRotatef(31.0f, 0.0f, 0.0f, 1.0f);
            WPGL.glTranslatef(-pos.x, -pos.y, 0);

            WPGL.glTranslatef(-8.0f * fScale, 10.0f * fScale, 0);
            pItem.renderBase();
            WPGL.glPopMatrix();
        }

        protected void updateItem(GuiItem pItem, ref ShopItem si)
        {
            // A value sale means more units than before: nValue 150 with nOldValue 100 counts,
            // while the default nOldValue of -1 never does, which also holds for bot rows.
            bool bValueSale = si.nValue >= 0 && si.nOldValue > 0 && si.nValue > si.nOldValue;
            // A price sale needs a coin price below a positive old price, for example 75 against
            // 100.
            bool bPriceSale = si.nCoinPrice >= 0 && si.nOldCoinPrice > 0 && si.nCoinPrice < si.nOldCoinPrice;
            // The 0.001 margin keeps float rounding from turning equal real prices into a sale.
            bool bRealSale = si.fRealPrice >= 0.0f && si.fOldRealPrice > 0.0f &&
                si.fRealPrice < si.fOldRealPrice && si.fOldRealPrice - si.fRealPrice > 0.001f;

            // Value labels use the value-sale flag; price labels show a struck-through old price
            // if either the coin or the real price dropped.
            updateSaleLabels(pItem, GUI_LBL_ITEM_VALUE, GUI_LBL_ITEM_VALUE_SALE, ref si, true, bValueSale);
            updateSaleLabels(pItem, GUI_LBL_ITEM_PRICE, GUI_LBL_ITEM_PRICE_SALE, ref si, false, (bPriceSale || bRealSale));

            GuiLabel pLabel = (GuiLabel)pItem.getItem(GUI_LBL_ITEM_SALE, 0);
            if (bValueSale)
            {
                // Ratio of new to old value, rounded to nearest: 150 over 100 gives (int)(1.5 +
                // 0.5) = 2.
                int discount = (int)((float)(si.nValue) / (float)(si.nOldValue) + 0.5f);
                pLabel.setText(GlobalMembers.mgrStrings.formatString(
                    DefineConstants.TEXT_SHOP_SALE_BONUS, GlobalMembers.g_tmpWide.printf("{0:d}", discount).ToString()));
            }
            else if (bPriceSale)
            {
                // Percentage off, rounded: 75 against 100 gives 100·(1 − 0.75) + 0.5 = 25.5,
                // truncated to 25.
                int discount = (int)(100.0f * (1.0f - (float)(si.nCoinPrice) / (float)(si.nOldCoinPrice)) + 0.5f);
                pLabel.setText(GlobalMembers.mgrStrings.formatString(
                    DefineConstants.TEXT_SHOP_SALE_DISCOUNT, GlobalMembers.g_tmpWide.printf("{0:d}", discount).ToString()));
            }
            else if (bRealSale)
            {
                // Same rounding with real prices: 0.99 against 1.99 gives about 50.25 + 0.5,
                // truncated to 50.
                int discount = (int)(100.0f * (1.0f - si.fRealPrice / si.fOldRealPrice) + 0.5f);
                pLabel.setText(GlobalMembers.mgrStrings.formatString(
                    DefineConstants.TEXT_SHOP_SALE_DISCOUNT, GlobalMembers.g_tmpWide.printf("{0:d}", discount).ToString()));
            }

            GuiItem pBanner = pItem.getItem(GUI_ITEM_SALE_BANNER, 0);
            // The banner shows only when one of the three sale checks passed; otherwise its label
            // text is not updated.
            pBanner.setHidden(!bValueSale && !bPriceSale && !bRealSale);
            // Only non-bot rows get the rotated render callback.
            if (si.nType != 1)
            {
                GuiRender pRender = (GuiRender)pItem.getItem(GUI_ITEM_SALE_ROTATION, 0);
                pRender.setRenderFunc(rotationRenderFunc, this);
            }

            // Scale is reset before measuring so the width is unscaled; longer text shrinks to fit
            // 75·scale on bot rows or 90·scale elsewhere, so 180 wide into 90 gives 0.5.
            pLabel.m_nScale = 1.0f;
            float fWidth = pLabel.getTextWidth();
            float fScale = GlobalMembers.g_GameState.nSpriteScale;
            float fTargetWidth = (si.nType == 1 ? 75.0f : 90.0f) * fScale;
            if (fWidth > fTargetWidth)
                pLabel.m_nScale = fTargetWidth / fWidth;

            GuiItem pButton = pItem.getItem(GUI_BTN_ITEM_BUY, 0);
            GuiLabel pButtonText = (GuiLabel)pItem.getItem(GUI_LBL_ITEM_BUY, 0);
            // Rows whose layout lacks a buy button or its label are skipped; otherwise the text
            // shrinks the same way to the button width less 8·scale.
            if (pButton != null && pButtonText != null)
            {
                pButtonText.m_nScale = 1.0f;
                fWidth = pButtonText.getTextWidth();
                float fTarget = pButton.getSize().x - 8.0f * fScale;
                if (fWidth > fTarget)
                    pButtonText.m_nScale = fTarget / fWidth;
            }

        }

        /// <summary>
        /// Fills one pair of labels in a row: nLabel shows the normal or old figure, nSaleLabel the
        /// new one, and the GUI_STRIKE child of nLabel crosses out the old figure. bValue picks the
        /// amount fields; otherwise a real-price text wins over the coin price when present.
        /// </summary>
        protected void updateSaleLabels(GuiItem pItem, int nLabel, int nSaleLabel, ref ShopItem si, bool bValue, bool bSale)
        {
            float fScale = GlobalMembers.g_GameState.nSpriteScale;
            GuiLabel pLabel = (GuiLabel)pItem.getItem(nLabel, 0);
            GuiLabel pNewLabel = (GuiLabel)pItem.getItem(nSaleLabel, 0);
            // Rows missing either label or the strike child are left unchanged.
            if (pLabel == null || pNewLabel == null)
                return;

            GuiItem pStrike = pLabel.getItem(GUI_STRIKE, 0);
            if (pStrike == null)
                return;

            WideStr wCurrent = new WideStr(FCHelpers.GetMaxWideStr());

            if (bValue)
            {
                wCurrent.formatNumber(si.nValue, false);
            }
            else if (si.sRealPrice[0] != 0)
            {
                wCurrent.strcpy(new string(si.sRealPrice));
            }
            else
            {
                wCurrent.formatNumber(si.nCoinPrice, false);
            }

            WideStr wOld = new WideStr(FCHelpers.GetMaxWideStr());

            if (bValue)
            {
                wOld.formatNumber(si.nOldValue, false);
            }
            else if (si.sOldRealPrice[0] != 0)
            {
                wOld.strcpy(new string(si.sOldRealPrice));
            }
            else
            {
                wOld.formatNumber(si.nOldCoinPrice, false);
            }

            // On sale, the old figure goes in the main label and the current one in the sale
            // label.
            if (bSale)
            {
                pLabel.setText(wOld.ToString());
                pLabel.setHidden(false);
                pNewLabel.setText(wCurrent.ToString());
                pNewLabel.setHidden(false);

                // The strike's x is the label width minus the text width minus 5·scale, and its
                // width is the text width plus 30·scale: a label 100 wide, text 40 and scale 1
                // give x 55 and width 70.
                pStrike.setPos(new Vec2D(pLabel.getSize().x - pLabel.getTextWidth() - 5.0f * fScale, pStrike.getPos().y));
                pStrike.setSize(new Vec2D(pLabel.getTextWidth() + 30.0f * fScale, pStrike.getSize().y));
                pStrike.setHidden(false);

                // Non-bot rows stack the pair about the row's mid height, old at half + 5·scale
                // and new at half − 20·scale. Bot rows keep the old label's y and set its x to the
                // new label's x plus its width minus its text width minus 40·scale minus the old
                // label's width.
                if (si.nType != 1)
                {
                    pLabel.setPos(new Vec2D(pLabel.getPos().x, pItem.getSize().y * 0.5f + 5.0f * fScale));
                    pNewLabel.setPos(new Vec2D(pNewLabel.getPos().x, pItem.getSize().y * 0.5f - 20.0f * fScale));
                }
                else
                {
                    pLabel.setPos(new Vec2D(pNewLabel.getPos().x + pNewLabel.getSize().x - pNewLabel.getTextWidth() - 40.0f *
                        fScale - pLabel.getSize().x, pLabel.getPos().y));
                }
            }
            else
            {
                // Without a sale, only the main label shows, with the current figure; non-bot rows
                // centre it vertically, and bot rows move it to the sale label's position.
                pLabel.setText(wCurrent.ToString());
                pLabel.setHidden(false);
                pNewLabel.setHidden(true);
                pStrike.setHidden(true);

                if (si.nType != 1)
                {
                    pLabel.setPos(new Vec2D(pLabel.getPos().x, (pItem.getSize().y - pLabel.getSize().y) * 0.5f));
                }
                else
                {
                    pLabel.setPos(pNewLabel.getPos());
                }
            }
        }

        protected void updateBuyList(bool bPreserveScroll = false)
        {
            // Flags are cleared first, so update won't rebuild again on the next frame.
            m_bRecreateShop = false;
            m_bRecreatePreserve = false;

            GuiScrollFrame pScroll = (GuiScrollFrame)m_Gui.getItem(GUI_SCROLL, 0);
            // Recorded before the children are removed, so a preserved scroll is restored only if
            // a list was there before.
            bool bHadChildren = pScroll.getChildren() != null;
            pScroll.removeAllChildren();

            float fSX = pScroll.getCurScrollOffset(0);
            float fSY = pScroll.getCurScrollOffset(1);
            float fScale = GlobalMembers.g_GameState.nSpriteScale;
            Vec2D pos = new Vec2D(0.0f, 0.0f);

            // m_pBuyingMe referred to an offer of the old list, so it is dropped along with that
            // list.
            m_pBuyingMe = null;
            m_vItems.Clear();

            for (int i = 0; i < 4; ++i)
                m_pCheckboxes[i].setChecked(m_Shop == (ShopType)i);

            // The help row is added as the first child for every tab; it is not put in m_vItems,
            // so the final count check ignores it.
            GuiItem pHelpItem = new GuiItem(this, -1, null, pos, new Vec2D(1, 1), GuiItemAlign.GUI_ALIGN_BL);
            pHelpItem.loadLayout("buffshop_item_help");
            pScroll.addChild(pHelpItem, null);
            GuiItem pFrame = pHelpItem.getItem(GUI_ITEM_BG, 0);
            pHelpItem.setSize(pFrame.getSize());

            GuiLabel pHelpLabel = (GuiLabel)pHelpItem.getItem(GUI_LBL_ITEM_HELP, 0);
            switch (m_Shop)
            {
                case ShopType.SHOP_COINS:
                    pHelpLabel.setText(DefineConstants.TEXT_SHOP_HELP_COINS);
                    break;
                case ShopType.SHOP_BOTS:
                    pHelpLabel.setText(DefineConstants.TEXT_SHOP_HELP_BOTS);
                    break;
                case ShopType.SHOP_CRYSTALS:
                    {
                        // The crystals tab shows the battery help followed by the crystal help,
                        // matching its list, which holds both kinds.
                        string sCrystals = GlobalMembers.mgrStrings.getString(DefineConstants.TEXT_SHOP_HELP_BATTERIES);
                        sCrystals += GlobalMembers.mgrStrings.getString(DefineConstants.TEXT_SHOP_HELP_CRYSTALS);
                        pHelpLabel.setText(sCrystals);
                        break;
                    }
                case ShopType.SHOP_BATTERIES:
                    pHelpLabel.setText(DefineConstants.TEXT_SHOP_HELP_BATTERIES);
                    break;
            }

            Vec2D vTemp = pHelpLabel.getSize();
            // A negative difference means the text is taller than the label: a label 100 high with
            // text 130 gives -30, and the row, frame and label each grow by 30.
            float fDiffY = vTemp.y - pHelpLabel.getTextHeight();
            if (fDiffY < 0.0f)
            {
                pHelpItem.setSize(new Vec2D(pHelpItem.getSize().x, pHelpItem.getSize().y - fDiffY));
                pFrame.setSize(new Vec2D(pFrame.getSize().x, pFrame.getSize().y - fDiffY));
                pHelpLabel.setSize(new Vec2D(pHelpLabel.getSize().x, pHelpLabel.getSize().y - fDiffY));
            }

            // Rows are placed toward negative y from 0: each row's y is the negated sum of the
            // heights placed so far, its own included, so a help row 120 high sits at -120.
            pos.y -= pHelpItem.getSize().y;
            pHelpItem.setPos(new Vec2D(pos));

            // The coin tab adds no rows here; it only picks the lock state from the sync flags, so
            // m_vItems stays empty and the final check hides the scroll frame.
            if (m_Shop == ShopType.SHOP_COINS)
            {
                if (m_bSyncStarted && !m_bSyncDone)
                {
                    setLock(true, true, DefineConstants.TEXT_SHOP_LOADING);
                    return;
                }
                else if (m_bSyncDone && !m_bSyncSuccess)
                {
                    setLock(true, false, DefineConstants.TEXT_SHOP_LOADING_FAILED);
                    return;
                }

                setLock(false);
            }
            else
            {
                // Unlocks first; the bot branch locks again if nothing is left to sell.
                setLock(false);

                BrdReader pReader = new BrdReader();
                // A settings file that can't be loaded shows an error, hides the list and returns
                // before the scroll area is recalculated.
                if (!pReader.loadFile("store/settings.cfg.brd"))
                {
                    helper.showError("Shop settings load Failed!");
                    pScroll.setHidden(true);
                    return;
                }
                BrdChunk root = pReader.getFirstNamedChild(pReader.getRootChunk(), "root");

                if (m_Shop == ShopType.SHOP_BOTS)
                {
                    BrdChunk pChunk = new BrdChunk();

                    pChunk = pReader.getFirstNamedChild(root, "bot");
                    for (; pReader.isChunkValid(pChunk); pChunk = pReader.getNextNamedChunk(pChunk, "bot"))
                    {
                        int nIndex = -1;
                        ShopItem si = new ShopItem();

                        // Defaults are value -1 and a cost of 99999999 when the chunk has no cost
                        // entry.
                        si.nType = 1;
                        si.nValue = -1;
                        si.nCoinPrice = 99999999;

                        pReader.getInt(pChunk, "index", ref nIndex, -1);
                        pReader.getInt(pChunk, "cost", ref si.nCoinPrice, 99999999);
                        // Only indexes inside the 14 bot slots whose bots are not yet owned become
                        // rows, so a bought bot drops out on the next rebuild.
                        if (nIndex >= 0 && nIndex < 14 && !GlobalMembers.g_pBots[nIndex].isOwned())
                        {
                            si.nTitle = GlobalMembers.g_pBotInfo[nIndex].nText;
                            si.nValue = nIndex;

                            // Check for sale
                            BrdChunk pSale = new BrdChunk();
                            pSale = pReader.getFirstNamedChild(pChunk, "sale");
                            for (; pReader.isChunkValid(pSale); pSale = pReader.getNextNamedChunk(pSale, "sale"))
                            {
                                int nSaleStart = 0;
                                int nSaleEnd = 0;
                                pReader.getInt(pSale, "start", ref nSaleStart, 0);
                                pReader.getInt(pSale, "end", ref nSaleEnd, 0);
                            }

                            // Added before its row is created, so the offer's index equals the
                            // row's position among the offer rows.
                            m_vItems.Add(si);

                            GuiItem pItem = new GuiItem(this, m_nItemId, null, pos);
                            pItem.loadLayout("buffshop_item_bots");
                            pScroll.addChild(pItem, null);

                            GuiItem pItemFrame = pItem.getItem(GUI_ITEM_BG, 0);
                            pItem.setSize(pItemFrame.getSize());

                            GuiItem pIcon = pItem.getItem(GUI_ITEM_ICON, 0);
                            pIcon.setImage(GlobalMembers.g_pBotInfo[nIndex].sIcon);
                            GuiLabel pTitle = (GuiLabel)pItem.getItem(GUI_LBL_BOT_TITLE, 0);
                            pTitle.setText(GlobalMembers.g_pBotInfo[nIndex].nText);
                            GuiLabel pDesc = (GuiLabel)pItem.getItem(GUI_LBL_BOT_DESC, 0);
                            pDesc.setText(GlobalMembers.g_pBotInfo[nIndex].nText + 3);
                            GuiItem pBotArrow = pItem.getItem(GUI_BOT_ARROW, 0);

                            // fHeightOver is the space left between the description text and the
                            // arrow, less a 5·scale margin. When it is negative, the row and frame
                            // grow by that amount and the title and description shift by the same
                            // amount: -12 grows the row by 12.
                            float fHeightOver = pDesc.getPos().y + pDesc.getSize().y - pDesc.getTextHeight() -
                                pBotArrow.getSize().y - pBotArrow.getPos().y - 5.0f * fScale;
                            if (fHeightOver < 0.0f)
                            {
                                pItem.setSize(new Vec2D(pItem.getSize().x, pItem.getSize().y - fHeightOver));
                                pItemFrame.setSize(new Vec2D(pItemFrame.getSize().x, pItemFrame.getSize().y - fHeightOver));
                                pTitle.setPos(new Vec2D(pTitle.getPos().x, pTitle.getPos().y - fHeightOver));
                                pDesc.setPos(new Vec2D(pDesc.getPos().x, pDesc.getPos().y - fHeightOver));
                            }

                            updateItem(pItem, ref si);

                            pos.y -= pItem.getSize().y;
                            pItem.setPos(new Vec2D(pos));
                            // The row's ID becomes the bot index, replacing the shared m_nItemId.
                            pItem.setID(nIndex);
                        }
                    }

                    // If every listed bot is owned, the tab locks with the all-purchased message
                    // instead of showing a list.
                    if (m_vItems.Count <= 0)
                    {
                        setLock(true, false, DefineConstants.TEXT_SHOP_ALL_BOTS_PURCHASED);
                    }
                    else
                    {
                        setLock(false);
                    }

                }
                else
                {
                    // Both tabs list every battery chunk and then every crystal chunk from the
                    // file.
                    if (m_Shop == ShopType.SHOP_BATTERIES || m_Shop == ShopType.SHOP_CRYSTALS)
                    {
                        BrdChunk pChunk = new BrdChunk();
                        string tag;

                        for (int type = 0; type < 2; ++type)
                        {
                            tag = (type == 0 ? "battery" : "crystal");
                            pChunk = pReader.getFirstNamedChild(root, tag);

                            for (; pReader.isChunkValid(pChunk); pChunk = pReader.getNextNamedChunk(pChunk, tag))
                            {
                                ShopItem si = new ShopItem();
                                si.nType = -1;
                                si.nValue = 0;
                                si.nCoinPrice = 99999999;

                                if (type == 0)
                                {
                                    si.nType = 2;
                                    si.nTitle = DefineConstants.TEXT_SHOP_BATTERYS;
                                }
                                else
                                {
                                    si.nType = 3;
                                    si.nTitle = DefineConstants.TEXT_SHOP_POWER_CRYSTALS;
                                }

                                // Missing entries leave a count of 0 and a cost of 99999999.
                                pReader.getInt(pChunk, "count", ref si.nValue, 0);
                                pReader.getInt(pChunk, "cost", ref si.nCoinPrice, 99999999);
                                // The icon path goes through the shared g_tmpStr, read up to 256
                                // characters, and is used for the row icon below.
                                pReader.getStr(pChunk, "icon", ref GlobalMembers.g_tmpStr, 256);

                                // Check for sale
                                BrdChunk pSale = new BrdChunk();
                                pSale = pReader.getFirstNamedChild(pChunk, "sale");
                                for (; pReader.isChunkValid(pSale); pSale = pReader.getNextNamedChunk(pSale, "sale"))
                                {
                                    int nSaleStart = 0;
                                    int nSaleEnd = 0;
                                    pReader.getInt(pSale, "start", ref nSaleStart, 0);
                                    pReader.getInt(pSale, "end", ref nSaleEnd, 0);
                                }

                                m_vItems.Add(si);

                                GuiItem pItem = new GuiItem(this, m_nItemId, null, pos);
                                pItem.loadLayout("buffshop_item");
                                pScroll.addChild(pItem, null);

                                GuiItem pItemFrame = pItem.getItem(GUI_ITEM_BG, 0);
                                pItem.setSize(pItemFrame.getSize());

                                GuiItem pIcon = pItem.getItem(GUI_ITEM_ICON, 0);
                                pIcon.setImage(GlobalMembers.g_tmpStr);
                                // Both value icons, normal and sale, show the offer's currency.
                                string sValueIcon = si.nType == 2 ? "ui/battery_icon.png" : "ui/crystal_icon.png";
                                pItem.getItem(GUI_ITEM_VALUE_ICON, 0).setImage(sValueIcon);
                                pItem.getItem(GUI_ITEM_VALUE_ICON_SALE, 0).setImage(sValueIcon);

                                updateItem(pItem, ref si);

                                pos.y -= pItem.getSize().y;
                                pItem.setPos(new Vec2D(pos));
                                // The row's ID is the offer's index in m_vItems.
                                pItem.setID(m_vItems.Count - 1);
                            }
                        }
                    }
                }
            }

            // With no offers the scroll frame is hidden, even though the help row exists.
            if (m_vItems.Count == 0)
            {
                pScroll.setHidden(true);
            }
            else
            {
                pScroll.setHidden(false);
                // The scroll area is recalculated before scrolling, so the offsets refer to the
                // new content.
                pScroll.recalcScrollArea();

                // The old offsets are used only when asked for and when a list existed before this
                // rebuild; otherwise the view goes back to the start.
                if (bPreserveScroll && bHadChildren)
                    pScroll.scrollTo(new Vec2D(fSX, fSY));
                else
                    pScroll.scrollTo(new Vec2D(pScroll.getMinScrollOffset(0), pScroll.getMinScrollOffset(1)));
            }
        }

        protected void confirmPurchase()
        {
            ulong nCurrent = GlobalMembers.g_pProfile.getCoins();
            UInt64 nPrice = (UInt64)m_pBuyingMe.nCoinPrice;
            WideStr wBuyValue = new WideStr(FCHelpers.GetMaxWideStr());
            wBuyValue.formatNumber(m_pBuyingMe.nValue, false);
            WideStr wBuyName = new WideStr(FCHelpers.GetMaxWideStr());

            // Types 0, 2 and 3 fill the title template with the formatted amount, such as 500 for
            // a 500-battery pack; bots use the title string as it is.
            if (m_pBuyingMe.nType == 2 || m_pBuyingMe.nType == 3 || m_pBuyingMe.nType == 0)
            {
                wBuyName.strcpy(GlobalMembers.mgrStrings.formatString(m_pBuyingMe.nTitle, wBuyValue.ToString()));
            }
            else
            {
                wBuyName.strcpy(GlobalMembers.mgrStrings.getString(m_pBuyingMe.nTitle));
            }

            // The coin check is skipped entirely with isInfinityCoin, and on the coin tab, whose
            // price isn't paid in coins.
            if (!GlobalMembers.isInfinityCoin)
            {
                if (m_Shop != ShopType.SHOP_COINS && (nPrice > nCurrent))
                {
                    int str = DefineConstants.TEXT_SHOP_CANT_BUY;
                    if (m_Shop == ShopType.SHOP_BOTS)
                    {
                        str = DefineConstants.TEXT_SHOP_CANT_BUY_BOTS;
                    }
                    // An OK-only box with ID 0; it doesn't carry GUI_BTN_ITEM_BUY, so no grant
                    // follows from it.
                    SceneMsgBox pMsgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
                    pMsgBox.init(this, MsgType.MSGBOX_OK, 0, GlobalMembers.mgrStrings.formatString(str, wBuyName.ToString()));

                    return;
                }
            }

            // On the coin tab, nCoinPrice is shown as whole dollars with .99 appended, so 4
            // becomes $4.99.
            if (m_Shop == ShopType.SHOP_COINS)
            {
                WideStr wCost = new WideStr(FCHelpers.GetMaxWideStr());
                wCost.printf("${0:d}.99", m_pBuyingMe.nCoinPrice);
                SceneMsgBox pMsgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
                pMsgBox.init(this, MsgType.MSGBOX_YESNO, GUI_BTN_ITEM_BUY,
                    GlobalMembers.mgrStrings.formatString(DefineConstants.TEXT_SHOP_CONFIRM_BUY_MONEY, wBuyName.ToString(), wCost.ToString()));
            }
            else
            {
                WideStr wCost = new WideStr(FCHelpers.GetMaxWideStr());
                wCost.formatNumber(m_pBuyingMe.nCoinPrice, false);
                int str = DefineConstants.TEXT_SHOP_CONFIRM_BUY_COINS;
                // Bots use the recruit wording; batteries and crystals use the buy wording.
                if (m_Shop == ShopType.SHOP_BOTS) str = DefineConstants.TEXT_SHOP_CONFIRM_RECRUIT_COINS;
                SceneMsgBox pMsgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene("msgbox");
                // Tagging the box with GUI_BTN_ITEM_BUY sends its yes answer to the grant code in
                // guiEvent.
                pMsgBox.init(this, MsgType.MSGBOX_YESNO, GUI_BTN_ITEM_BUY, GlobalMembers.mgrStrings.formatString(str, wBuyName.ToString(), wCost.ToString()));
            }
        }

        protected void refreshList()
        {
            // A sync already in progress is not restarted.
            if (m_bSyncStarted && !m_bSyncDone)
                return;

            // Every stage flag is reset, so the coin tab shows the loading state until a callback
            // marks the sync done.
            m_bSyncStarted = true;
            m_bSyncDone = false;
            m_bSyncSuccess = false;
            m_bRefreshDone = false;
            m_bRefreshSuccess = false;
            m_bImageDone = false;
            m_bImageSuccess = false;
            // The callback runs at once with a false result, in the same call.
            refreshCallback(false, this);
        }

        /// <summary>
        /// Completion handler for the coin refresh, where pPointer is the shop; nothing is recorded
        /// once the scene is inactive.
        /// </summary>
        protected static void refreshCallback(bool bSuccess, object pPointer)
        {
            SceneBuffShop pShop = pPointer as SceneBuffShop;
            if (!pShop.m_bActive) return;
            pShop.m_bRefreshDone = true;
            pShop.m_bRefreshSuccess = bSuccess;
            if (bSuccess)
            {
                pShop.m_bRefreshSuccess = false;
            }

            // Marks the image stage and the whole sync done; the sync counts as successful only if
            // both the refresh and image stages succeeded.
            pShop.m_bImageDone = true;
            pShop.m_bImageSuccess = true;
            pShop.m_bSyncDone = true;
            pShop.m_bSyncSuccess = pShop.m_bRefreshSuccess && pShop.m_bImageSuccess;
            // Only the coin tab depends on these flags, so other tabs aren't rebuilt.
            if (pShop.m_Shop == ShopType.SHOP_COINS)
                pShop.updateBuyList(false);
        }

        /// <summary>
        /// Locks the shop strictly with the processing message and wheel, so only the back button
        /// takes mouse-downs, and clears the purchase result flags.
        /// </summary>
        protected void purchaseItem(uint nProductId)
        {
            setLock(true, true, DefineConstants.TEXT_SHOP_PROCESSING_PURCHASE, true);
            m_bPurchaseDone = false;
            m_bPurchaseSuccess = false;
        }

        /// <summary>
        /// Completion handler for the image stage: it marks the image stage and the sync done,
        /// recomputes sync success from the stored refresh result and rebuilds the coin tab if that
        /// tab is shown. It does nothing once the scene is inactive.
        /// </summary>
        protected static void iconCallback(Object pPointer)
        {
            SceneBuffShop pShop = (SceneBuffShop)pPointer;
            if (!pShop.m_bActive) return;
            pShop.m_bImageDone = true;
            pShop.m_bImageSuccess = true;
            pShop.m_bSyncDone = true;
            pShop.m_bSyncSuccess = pShop.m_bRefreshSuccess && pShop.m_bImageSuccess;
            if (pShop.m_Shop == ShopType.SHOP_COINS)
                pShop.updateBuyList(false);
        }
    };
}
