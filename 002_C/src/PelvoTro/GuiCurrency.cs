/*
 * Shows the player's cash, batteries and power crystals side by side, each with its icon and
 * formatted amount, in three equal thirds of the item's width. s_eCurrencies, s_pIcons and
 * m_nImgIcons are parallel by index, and getPartPos and getPartAt convert between a third and a
 * screen position. A press and release on the same third records that index and raises
 * GUI_BTN_CLICK. The owner can then read getClickedCurrency and turn it into a shop with
 * getShopForCurrency. Icon textures are loaded in init and released in delete.
 */
namespace PelvoTro
{
    public class GuiCurrency : GuiItem
    {
        protected static readonly SaveVars[] s_eCurrencies = { SaveVars.SV_CASH, SaveVars.SV_BATTERIES, SaveVars.SV_POWERCRYSTALS };
        protected static readonly string[] s_pIcons = { "ui/coin_icon.png", "ui/battery_icon.png", "ui/crystal_icon.png" };

        protected int[] m_nImgIcons = new int[3];
        /// <summary>
        /// Index 0 to 2 of the last clicked third; it starts at 0, so getClickedCurrency gives
        /// SV_CASH before any click.
        /// </summary>
        protected int m_nClicked;
        /// <summary>
        /// Third under the current press, or -1 when no press is in progress.
        /// </summary>
        protected int m_nPressed;

        public override int getType() { return (int)CustomGuis.GUI_ITEM_CURRENCY; }
        public override string getTypeName() { return "Currency"; }

        public GuiCurrency(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign)
            : base(pOwner, nID, null, vPos, vSize, eAlign)
        {
            init();
        }

        public GuiCurrency(Scene pOwner, PFile pf, int nSaveVersion)
            : base(pOwner, pf, nSaveVersion)
        {
            init();
        }

        public override void delete()
        {
            base.delete();
            for (int i = 0; i < 3; i++)
            {
                GlobalMembers.mgrTexture.unload(ref m_nImgIcons[i]);
            }
        }

        public int getClickedCurrency()
        {
            return (int)s_eCurrencies[m_nClicked];
        }

        public ShopType getShopForCurrency(int nCurrency)
        {
            // SV_CASH and any unlisted value fall through to the coin shop.
            switch ((SaveVars)nCurrency)
            {
                case SaveVars.SV_BATTERIES:
                    return ShopType.SHOP_BATTERIES;
                case SaveVars.SV_POWERCRYSTALS:
                    return ShopType.SHOP_CRYSTALS;
                default:
                    return ShopType.SHOP_COINS;
            }
        }

        public override void render()
        {
            base.render();
            // Nothing is drawn here while hidden, although base.render has already run.
            if (m_bHidden)
            {
                return;
            }
            Vec2D vSize = getSize();
            helper.setBlend(m_eBlendMode, false);
            PColour cText = new PColour(m_Colour);
            GlobalMembers.mgrFont.pushState();
            GlobalMembers.mgrFont.setFill(true, cText);
            for (int i = 0; i < 3; i++)
            {
                Vec2D vPos = getPartPos(i);
                m_Colour.apply();
                GlobalMembers.mgrTexture.apply(m_nImgIcons[i]);
                // Each icon is a square whose side is the item's height, drawn at the left edge of
                // its third.
                helper.fillRect(vPos, new Vec2D(vSize[1]));
                string sAmount = GlobalMembers.g_tmpWide.formatNumber(GlobalMembers.g_pProfile.getCurrency((int)s_eCurrencies[i]), false).ToString();
                // The amount starts 4 units to the right of the icon and is positioned at half the
                // item's height.
                GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_BOLD, sAmount, vPos[0] + vSize[1] + 4f, vPos[1] + vSize[1] * 0.5f, 33, 1f);
            }
            // The font state pushed before the loop is restored here, so the fill colour set above
            // does not leak to other items.
            GlobalMembers.mgrFont.popState();
        }

        public override bool mouseEvent(PtEvent ptEvent)
        {
            // A press that the base item consumes clears any pending press on a third.
            if (base.mouseEvent(ptEvent))
            {
                m_nPressed = -1;
                return true;
            }
            if (m_bHidden || ptEvent.val != 1)
            {
                return false;
            }
            int nPart = getPartAt(new Vec2D((float)ptEvent.nx, (float)ptEvent.ny));
            if (ptEvent.type == PTEventType.PTE_MOUSE_DOWN)
            {
                m_nPressed = nPart;
                // The press is consumed only when it lands on one of the thirds.
                return nPart != -1;
            }
            if (ptEvent.type == PTEventType.PTE_MOUSE_MOVE)
            {
                return m_nPressed != -1;
            }
            if (ptEvent.type == PTEventType.PTE_MOUSE_UP)
            {
                // A click needs the release on the same third as the press; for example, pressing
                // on cash and releasing on batteries clicks nothing.
                bool bClick = nPart != -1 && nPart == m_nPressed;
                m_nPressed = -1;
                if (bClick)
                {
                    m_nClicked = nPart;
                    // This uses GuiButton's class-wide click sound, not a sound of its own.
                    GlobalMembers.mgrSound.play(GuiButton.s_nSnd, false);
                    m_pOwner.guiEvent(GuiEventType.GUI_BTN_CLICK, this);
                    return true;
                }
            }
            return false;
        }

        public override void mouseCancel(bool bKidsOnly = false)
        {
            base.mouseCancel(bKidsOnly);
            m_nPressed = -1;
        }

        protected Vec2D getPartPos(int nPart)
        {
            Vec2D vScreen = getScreenPos();
            // Example: a 300-wide item at x=50 places third 2 at 50 + 2*300/3 = 250.
            return new Vec2D(vScreen[0] + nPart * getSize()[0] / 3f, vScreen[1]);
        }

        protected int getPartAt(Vec2D vPoint)
        {
            if (!pointOver(vPoint))
            {
                return -1;
            }
            // Example: width 300 and a point 250 past the left edge gives 250*3/300 = 2.5,
            // truncated to 2. The clamp then keeps edge points in the range 0 to 2.
            int nPart = (int)((vPoint[0] - getScreenPos()[0]) * 3f / getSize()[0]);
            return nPart < 0 ? 0 : (nPart > 2 ? 2 : nPart);
        }

        private void init()
        {
            m_bAutoSizeToData = false;
            m_nClicked = 0;
            m_nPressed = -1;
            for (int i = 0; i < 3; i++)
            {
                // Icons are loaded in the same order as s_eCurrencies, so index i matches both
                // arrays.
                m_nImgIcons[i] = GlobalMembers.mgrTexture.load(s_pIcons[i], PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            }
        }
    }
}
