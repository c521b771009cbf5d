/*
 * Shows the achievements list. showScene fetches the game, shop and background scenes by name,
 * slides its frame in, and fills a scroll frame with one row per achievement. It then totals the
 * points and scrolls to the newest achievement when it is newer than the last one seen. Buttons
 * work in two steps: a click starts the frame sliding out, and the frame-out event then pops the
 * scene or, for the widget, opens its menu and slides back in. render dims the screen behind it
 * with a shadow tied to the frame's slide progress, and input is ignored while the frame animates.
 */
using System.Collections.Generic;
using System.Linq;

namespace PelvoTro
{
    public class SceneAchievements : Scene
    {
        /// <summary>
        /// IDs of items in this scene's layout, used with m_Gui.getItem and matched against
        /// pItem.getID() in guiEvent.
        /// </summary>
        public const int GUI_FRAME = 220186928;
        public const int GUI_BG = 5862158;
        public const int GUI_LBL_TITLE = 220843750;
        public const int GUI_SCROLL = 155531544;
        public const int GUI_LBL_POINTS_TOTAL = 32711979;
        public const int GUI_BTN_BACK = 17205579;
        public const int GUI_WIDGET = 43072048;

        protected SceneBackground m_pBg;
        protected int m_nItemId;
        protected GuiSlideFrame m_pFrame;
        protected SceneGame m_pGame;
        protected Scene m_pShop;
        /// <summary>
        /// When true, the background shadow fades with the frame's slide progress. The widget path
        /// sets it false so the shadow stays at full strength while the frame is out.
        /// </summary>
        protected bool m_bBGAlphaFromFrameProgress;
        /// <summary>
        /// Time of the newest achievement already scrolled to. Starting it at the construction time
        /// means only achievements earned after that trigger the automatic scroll.
        /// </summary>
        protected int m_tNewestAchievementTimestamp;

        public SceneAchievements(string sName)
            : base(sName)
        {
            m_bBGAlphaFromFrameProgress = true;
            m_tNewestAchievementTimestamp = GlobalMembers.time();
            GlobalMembers.mgrAchievements.setAchievementScene(m_sName);
        }

        public void Dispose()
        {
        }

        public override void showScene()
        {
            base.showScene();

            // Lookups show an error and return null for a missing name. The code below casts and
            // dereferences them, so "game", "buffshop" and "background" must be registered.
            m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game", false);
            m_pShop = GlobalMembers.g_pEng.getScene("buffshop", false);
            m_bBGAlphaFromFrameProgress = true;

            m_pBg = (SceneBackground)GlobalMembers.g_pEng.getScene("background", false);
            m_pBg.setSkyColour(GlobalMembers.g_skyColour, false);
            m_pBg.setOffset(0.7f, 5f);

            m_pFrame = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME, 0);
            m_pFrame.slideIn(null);

            GuiScrollFrame scroll = (GuiScrollFrame)m_Gui.getItem(GUI_SCROLL, 0);
            scroll.setScrollIndicator("ui/scroll_indicator.png");
            scroll.setIndicatorOffset((-6f * GlobalMembers.g_GameState.nSpriteScale));
            scroll.lockAxes(true, false);

            Vec2D nextpos = new Vec2D(0f, 0f);
               
            // A single free id is reserved and shared by every row.
            m_nItemId = m_Gui.getFreeIds(1);
            int total = 0;
            int maxTotal = 0;
            List<AchievementInfo> list = GlobalMembers.mgrAchievements.getList();
            int newestIndex = 0;
            float newestPos = 0;

            // uI counts up while i counts down, so rows are placed from the last list entry to the
            // first. With 3 entries, i runs 2, 1, 0, and entry 2 sits at y = 0.
            for (uint uI = 0; uI < list.Count; uI++)
            {
                int i = list.Count - 1 - (int)uI;
                maxTotal += list[i].nPoints;
                // maxTotal counts every entry, while total counts only achieved ones. total stays
                // 0 when UN_UPDATE_VERSION is set, which also greys every row below.
                if (list[i].bAchieved && !GlobalMembers.UN_UPDATE_VERSION)
                    total += list[i].nPoints;

                GuiItem item = new GuiItem(this, m_nItemId, null, nextpos, new Vec2D(1f, 1f), GuiItemAlign.GUI_ALIGN_BL);
                item.loadLayout("achi_item");
                item.setCodeState(CodeStateEnum.CODE_ITEM);
                scroll.addChild(item, null);

                GuiItem back = item.getItem(191195005, 0);
                item.setSize(back.getSize()); // Force size from background item in layout

                // Rows for odd list indices get a tinted background, so the tint alternates by
                // list index.
                if ((i & 1) != 0) 
                    back.setColour(new PColour(0.95f, 0.92f, 0.9f, 1f));

                GuiLabel title = (GuiLabel)item.getItem(115673751, 0);
                title.setText(list[i].pTitleW);
                GuiLabel desc = (GuiLabel)item.getItem(74032981, 0);
                desc.setText(list[i].pDescW);
                GuiAchiIcon icon = (GuiAchiIcon)item.getItem(138917058, 0);
                icon.setAchiId(i);

                GlobalMembers.g_tmpWide.printf("{0} G", (object)list[i].nPoints);
                GuiLabel points = (GuiLabel)item.getItem(60680050, 0);
                points.setText(GlobalMembers.g_tmpWide.ToString());

                if (!list[i].bAchieved || GlobalMembers.UN_UPDATE_VERSION)
                {
                    title.setColour(new PColour(0.4f, 0.4f, 0.4f, 1f));
                    desc.setColour(new PColour(0.6f, 0.6f, 0.6f, 1f));
                    points.setColour(new PColour(0.4f, 0.4f, 0.4f, 1f));
                }

                GuiItem line = item.getItem(98761618, 0);
                // The separator is hidden on the row for the last list entry, which is the first
                // row placed.
                line.setHidden(i == list.Count-1);

                // Tracks the most recently achieved entry, and ties go to the entry visited later,
                // the lower index. For example, timestamps [5, 9, 9] for entries 0..2 give
                // newestIndex 1. newestPos is the row's y plus its height minus the scroll frame's
                // height, and it is negated when passed to scrollTo.
                if (list.Count > 0)
                {
                    AchievementInfo info = list[i];
                    AchievementInfo currentmax = list[newestIndex];
                    if (info.tAchieved >= currentmax.tAchieved)
                    {
                        newestIndex = i;
                        newestPos = nextpos.y + item.getSize().y - scroll.getSize().y;
                    }
                }

                // Rows advance by the background child's height, matching the size forced above.
                nextpos.y += back.getSize().y;
            }

            GlobalMembers.g_tmpWide.printf("{0}/{1} G", (object)total, (object)maxTotal);
            GuiLabel pointtotal = (GuiLabel)m_Gui.getItem(GUI_LBL_POINTS_TOTAL, 0);
            pointtotal.setText(GlobalMembers.g_tmpWide.ToString());

            scroll.recalcScrollArea();
            // Starts at the minimum offset on both axes. The jump below replaces the vertical
            // position only when a newer achievement exists.
            scroll.scrollTo(new Vec2D(scroll.getMinScrollOffset(0), scroll.getMinScrollOffset(1)));

            // Storing the newest timestamp makes the jump happen once per newly earned achievement
            // rather than on every show.
            if (list.Count > 0 && list[newestIndex].tAchieved > m_tNewestAchievementTimestamp)
            {
                m_tNewestAchievementTimestamp = list[newestIndex].tAchieved;
                scroll.scrollTo(new Vec2D(scroll.getMinScrollOffset(0), -newestPos));
            }

            if (m_pGame.m_bActive)
            {
                m_pGame.showBars(false, false);
            }

            FCHelpers.setButtonSound(this, GUI_BTN_BACK, SoundConstant.SND_CANCEL);
            // The back button stays hidden, but update still routes the platform back request
            // through it as a click.
            m_Gui.getItem(GUI_BTN_BACK, 0).setHidden(true);
        }

        public override void hideScene()
        {
            base.hideScene();
        }

        public override void regainFocus(Scene pOldTop)
        {
            base.regainFocus(pOldTop);
        }

        /// <summary>
        /// Click events start the frame sliding out with the clicked item. The GUI_FRAME_OUT branch
        /// matches the same two IDs, either popping the scene or showing the widget menu and
        /// sliding the frame back in.
        /// </summary>
        public override void guiEvent(GuiEventType type, GuiItem pItem)
        {
            int itemId = pItem.getID();
            if (type == GuiEventType.GUI_BTN_CLICK)
            {
                if (itemId == GUI_BTN_BACK)
                {
                    m_pFrame.slideOut(pItem);
                    m_bBGAlphaFromFrameProgress = true;
                }
                else if (itemId == GUI_WIDGET)
                {
                    GuiFMWidget widget = (GuiFMWidget)m_Gui.getItem(GUI_WIDGET, 0);
                    widget.delayMenu();
                    m_pFrame.slideOut(pItem);
                    m_bBGAlphaFromFrameProgress = false;
                }
            }
            else if (type == GuiEventType.GUI_FRAME_OUT)
            {
                if (itemId == GUI_BTN_BACK)
                {
                    GlobalMembers.g_pEng.popScene();
                }
                else if (itemId == GUI_WIDGET)
                {
                    GuiFMWidget widget = (GuiFMWidget)m_Gui.getItem(GUI_WIDGET, 0);
                    widget.showMenu();
                    m_pFrame.slideIn(null);
                }
            }
        }

        /// <summary>
        /// Drives the background scene's update from here, and the game's bars while the game is
        /// active.
        /// </summary>
        public override void update(int ndt)
        {
            base.update(ndt);
            m_pBg.update(ndt);

            if (m_pGame.m_bActive)
                m_pGame.updateBars(ndt);

            if (GlobalMembers.g_bHandleBackButton)
            {
                // The back request flag is cleared before the click is simulated, so one request
                // produces one slide-out.
                GlobalMembers.g_bHandleBackButton = false;
                guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_BACK, 0));
            }
        }

        /// <summary>
        /// The shadow uses the game's background colour while the game is active, a fixed colour
        /// when only the shop is active, and is skipped when neither is. Its alpha is 0.6 times the
        /// frame progress, for example 0.3 at progress 0.5, or a flat 0.6 on the widget path. The
        /// GUI itself is drawn only when this scene is on top.
        /// </summary>
        public override void render(bool bTop)
        {
            helper.set2DViewport();

            bool bRenderShadow = false;
            PColour shadow = new PColour(26, 65, 142, 255);
            if (m_pGame.m_bActive)
            {
                bRenderShadow = true;
                shadow = m_pGame.getBgColour();
            }
            else if (m_pShop.m_bActive)
            {
                bRenderShadow = true;
            }

            if (bRenderShadow)
            {
                GlobalMembers.mgrTexture.remove(false);
                shadow.apply(0.6f * (m_bBGAlphaFromFrameProgress ? m_pFrame.getProgress() : 1f));
                helper.fillRect(0f, 0f, GlobalMembers.g_pEng.getScreenWidth(), GlobalMembers.g_pEng.getScreenHeight(), 0f);
            }

            if (bTop)
                base.render(bTop);
        }

        /// <summary>
        /// Returns false while the frame slides in or out, so no input reaches the GUI
        /// mid-animation.
        /// </summary>
        public override bool mouseEvent(PtEvent e)
        {
            if (m_pFrame.isAnimatingIn() || m_pFrame.isAnimatingOut())
                return false;

            return base.mouseEvent(e);
        }
    }
}
