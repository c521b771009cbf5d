/*
 * Lays out and runs a scene with a side menu of seven checkboxes, each bound to one scrolling
 * content frame of labels and images, all inside a background frame that can slide out. On show,
 * the wrapped labels in every frame are resized to fit their text, each frame's items are stacked
 * by chaining adjustPosWithMargin down an ordered ID list, and the scroll areas are recalculated;
 * then only the first frame is left visible. Checkbox events call switchMenu and switchFrame,
 * which give radio-button behaviour through the remembered previous checkbox and frame. The back
 * button becomes a click on the hidden close button, which slides the frame out and pops the scene
 * when the frame-out event comes back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace PelvoTro
{
    public class SceneHowToPlay : Scene
    {
        /// <summary>
        /// IDs that m_Gui.getItem resolves to items of this scene: the title, background, side menu
        /// and close button come first, then one group per content frame, whose members also appear
        /// in the matching *_ItemsList array.
        /// </summary>
        public const int GUI_LBL_TITLE = 220843750;
        public const int GUI_FRAME_BG = 149955303;
        public const int GUI_SIDE_MENU_BG = 6584623;
        public const int GUI_CB_HOWPLAY = 198059420;
        public const int GUI_CB_MODES = 212441505;
        public const int GUI_CB_SHIPS = 219311280;
        public const int GUI_CB_BOTS = 82701989;
        public const int GUI_CB_BOTINFO = 208565586;
        public const int GUI_CB_TIPS = 83342189;
        public const int GUI_CB_HELP = 82906454;
        public const int GUI_BTN_CLOSE = 16611269;

        /// <summary>
        /// Items of the first content frame; its HEAD and TAIL IDs bracket the stacked content in
        /// HP_ItemsList.
        /// </summary>
        public const int GUI_FRM_HOWPALY = 64818929;
        public const int GUI_HP_HEAD = 151834080;
        public const int GUI_HP_LBL_HOWPLAY = 11195014;
        public const int GUI_HP_LBL_COL_D = 21363790;
        public const int GUI_HP_LBL_SCORE = 39910121;
        public const int GUI_HP_LBL_PATH = 190482397;
        public const int GUI_HP_LBL_PATH_B = 115766860;
        public const int GUI_HP_LBL_COL = 272429530;
        public const int GUI_HP_LBL_COL_B = 21363788;
        public const int GUI_HP_LBL_COL_C = 21363789;
        public const int GUI_HP_LBL_INTERFACE = 258970910;
        public const int GUI_HP_LBL_LEVES = 31687756;
        public const int GUI_HP_LBL_LIVES_A = 209210875;
        public const int GUI_HP_LBL_SCORE_A = 141285655;
        public const int GUI_HP_LBL_SCORE_B = 141285656;
        public const int GUI_HP_LBL_COINS_A = 36992614;
        public const int GUI_HP_LBL_COINS_B = 36992615;
        public const int GUI_HP_LBL_COINS_C = 36992616;
        public const int GUI_HP_LBL_PAUSE = 36287051;
        public const int GUI_HP_LBL_PAUSE_A = 215125180;
        public const int GUI_HP_LBL_STAGE = 40505441;
        public const int GUI_HP_LBL_STAGE_A = 238380053;
        public const int GUI_HP_TAIL = 152261240;


        public const int GUI_FRM_MODES = 4895769;
        public const int GUI_MD_HEAD = 190954667;
        public const int GUI_MD_LBL_MODES = 143004943;
        public const int GUI_MD_LBL_SCHOOL = 230745707;
        public const int GUI_MD_LBL_SCHOOL_A = 112337844;
        public const int GUI_MD_LBL_INFINITE = 89885733;
        public const int GUI_MD_LBL_INFINITE_A = 104000153;
        public const int GUI_MD_LBL_INFINITE_B = 104000154;
        public const int GUI_MD_LBL_ODYSSEY = 94692752;
        public const int GUI_MD_LBL_ODYSSEY_A = 147550730;
        public const int GUI_MD_LBL_ODYSSEY_B = 147550731;
        public const int GUI_MD_LBL_ODYSSEY_C = 147550732;
        public const int GUI_MD_LBL_ODYSSEY_D = 147550733;
        public const int GUI_MD_LBL_ODYSSEY_E = 147550734;
        public const int GUI_MD_LBL_ODYSSEY_F = 147550735;
        public const int GUI_MD_LBL_ODYSSEY_G = 147550736;
        public const int GUI_MD_LBL_RESCUE_A = 250420903;
        public const int GUI_MD_LBL_RESCUE_B = 250420904;
        public const int GUI_MD_LBL_RESCUE_C = 250420905;
        public const int GUI_MD_TAIL = 191381827;


        public const int GUI_FRM_SHIPS = 11765544;
        public const int GUI_SP_HEAD = 95057146;
        public const int GUI_SP_LBL_SHIPS = 208354818;
        public const int GUI_SP_LBL_LANDING_A = 36306779;
        public const int GUI_SP_LBL_BOOST = 188452354;
        public const int GUI_SP_IMG_BOOST = 26491828;
        public const int GUI_SP_LBL_BOOST_A = 270785541;
        public const int GUI_SP_LBL_SWARM = 208885221;
        public const int GUI_SP_IMG_SWARM = 46924695;
        public const int GUI_SP_LBL_SWARM_A = 220527601;
        public const int GUI_SP_LBL_SNAKES = 81688547;
        public const int GUI_SP_IMG_SNAKES = 18112904;
        public const int GUI_SP_LBL_SNAKES_A = 5960221;
        public const int GUI_SP_LBL_SPLITTER = 100608352;
        public const int GUI_SP_IMG_SPLITTER = 159293734;
        public const int GUI_SP_LBL_SPLITTER_A = 94010333;
        public const int GUI_SP_LBL_SHOOTER = 201207653;
        public const int GUI_SP_IMG_SHOOTER = 104071530;
        public const int GUI_SP_LBL_SHOOTER_A = 247673122;
        public const int GUI_SP_LBL_DROPPER = 54070059;
        public const int GUI_SP_IMG_DROPPER = 117833117;
        public const int GUI_SP_LBL_DROPPER_A = 200290207;
        public const int GUI_SP_LBL_CARRIER = 191053391;
        public const int GUI_SP_IMG_CARRIER = 93917268;
        public const int GUI_SP_LBL_CARRIER_A = 219038927;
        public const int GUI_SP_LBL_SHIPCOIN = 63604641;
        public const int GUI_SP_IMG_SHIPCOIN = 122290023;
        public const int GUI_SP_LBL_SHIPCOIN_A = 207482843;
        public const int GUI_SP_LBL_BONUS = 188451330;
        public const int GUI_SP_IMG_BONUS = 26490804;
        public const int GUI_SP_LBL_BONUS_A = 269670405;
        public const int GUI_SP_TAIL = 95484306;

        
        public const int GUI_FRM_BOTS = 89592886;
        public const int GUI_BT_HEAD = 47084266;
        public const int GUI_BT_LBL_BOTS = 197033827;
        public const int GUI_BT_LBL_BOTS_A = 1518731;
        public const int GUI_BT_LBL_BOTS_B = 1518732;
        public const int GUI_BT_LBL_LEVEL = 34573632;
        public const int GUI_BT_LBL_LEVEL_A = 126894805;
        public const int GUI_BT_LBL_BATTERY = 214339157;
        public const int GUI_BT_IMG_BATTERY = 117203034;
        public const int GUI_BT_LBL_BATTERY_A = 83038866;
        public const int GUI_BT_LBL_BATTERY_B = 83038867;
        public const int GUI_BT_LBL_CRYSTAL = 86887268;
        public const int GUI_BT_IMG_CRYSTAL = 150650326;
        public const int GUI_BT_LBL_CRYSTAL_A = 200469735;
        public const int GUI_BT_TAIL = 47511426;


        public const int GUI_FRM_BOTINFO = 75336711;
        public const int GUI_BI_HEAD = 167804025;
        public const int GUI_BI_LBL_BOTINFO = 101256212;
        public const int GUI_BI_LBL_CRIT = 2466604;
        public const int GUI_BI_IMG_CRIT = 192493572;
        public const int GUI_BI_LBL_CRIT_A = 36445252;
        public const int GUI_BI_LBL_HARDCORE = 67767958;
        public const int GUI_BI_IMG_HARDCORE = 126453340;
        public const int GUI_BI_LBL_HARDCORE_A = 192638010;
        public const int GUI_BI_LBL_BOTCOIN = 101041777;
        public const int GUI_BI_IMG_BOTCOIN = 164804835;
        public const int GUI_BI_LBL_BOTCOIN_A = 121156782;
        public const int GUI_BI_LBL_BOTSCORE = 20239888;
        public const int GUI_BI_IMG_BOTSCORE = 78925270;
        public const int GUI_BI_LBL_BOTSCORE_A = 264750593;
        public const int GUI_BI_LBL_BOTSNAKE = 20619718;
        public const int GUI_BI_IMG_BOTSNAKE = 79305100;
        public const int GUI_BI_LBL_BOTSNAKE_A = 127176381;
        public const int GUI_BI_LBL_FAST_A = 134050144;
        public const int GUI_BI_IMG_FAST = 192583200;
        public const int GUI_BI_LBL_FAST_B = 134050145;
        public const int GUI_BI_LBL_AUTO = 2398355;
        public const int GUI_BI_IMG_AUTO = 192425323;
        public const int GUI_BI_LBL_AUTO_A = 237726632;
        public const int GUI_BI_LBL_LIFE = 2780122;
        public const int GUI_BI_IMG_LIFE = 192807090;
        public const int GUI_BI_LBL_LIFE_A = 102261813;
        public const int GUI_BI_LBL_INVINC = 266968569;
        public const int GUI_BI_IMG_INVINC = 203392926;
        public const int GUI_BI_LBL_INVINC_A = 59815311;
        public const int GUI_BI_LBL_INSURANCE = 112701390;
        public const int GUI_BI_IMG_INSURANCE = 188598748;
        public const int GUI_BI_LBL_INSURANCE_A = 246021503;
        public const int GUI_BI_LBL_BOTSWARM_A = 204050648;
        public const int GUI_BI_IMG_BOTSWARM = 79628772;
        public const int GUI_BI_LBL_BOTSWARM_B = 204050649;
        public const int GUI_BI_LBL_BOTDROPPER_A = 189884175;
        public const int GUI_BI_IMG_BOTDROPPER = 270416438;
        public const int GUI_BI_LBL_BOTDROPPER_B = 189884176;
        public const int GUI_BI_LBL_BOTTRAINER_A = 217110312;
        public const int GUI_BI_IMG_BOTTRAINER = 269024454;
        public const int GUI_BI_LBL_BOTTRAINER_B = 217110313;
        public const int GUI_BI_LBL_BOTRESURRECTION_A = 30078681;
        public const int GUI_BI_IMG_RESURRECTION = 273130489;
        public const int GUI_BI_LBL_RESURRECTION_B = 148746441;
        public const int GUI_BI_TAIL = 168231185;
        

        public const int GUI_FRM_TIPS = 90233086;
        public const int GUI_TP_HEAD = 123207770;
        public const int GUI_TP_LBL_TIPS = 167758088;
        public const int GUI_TP_LBL_TIP_A = 204026674;
        public const int GUI_TP_LBL_TIP_B = 204026675;
        public const int GUI_TP_LBL_TIP_C = 204026676;
        public const int GUI_TP_LBL_TIP_D = 204026677;
        public const int GUI_TP_TAIL = 123634930;


        public const int GUI_FRM_HELP = 89797351;
        public const int GUI_HELP_HEAD = 137908460;
        public const int GUI_HELP_LBL_HELP_A = 14166852;
        public const int GUI_HELP_LBL_HELP_B = 14166853;
        public const int GUI_HELP_LBL_HELP_C = 14166854;
        public const int GUI_HELP_TAIL = 138335620;

        /// <summary>
        /// Vertical gap that adjustAllItemsLayout leaves between consecutive content items; the
        /// first and last pairs of each list get no gap.
        /// </summary>
        public const float ITEM_MARGIN = 24.0f;

        /// <summary>
        /// Background slide frame, fetched in showScene; its slideOut on a close click leads to the
        /// GUI_FRAME_OUT event that pops the scene.
        /// </summary>
        GuiSlideFrame m_pFrame;
        /// <summary>
        /// The checkbox and frame selected last. switchMenu and switchFrame uncheck or hide these
        /// before taking the new one, so through those methods only one tab is checked and one
        /// frame shown. Both stay null until the first switch.
        /// </summary>
        GuiCheckbox m_prevMenu;
        GuiScrollFrame m_prevFrame;

        /// <summary>
        /// Top-to-bottom order of one frame's items: adjustAllItemsLayout places each entry under
        /// the one before it, so reordering this array reorders the page, and an ID left out keeps
        /// its designed position. The first entry only serves as the anchor and is never moved.
        /// </summary>
        public int[] HP_ItemsList = new int[] {
            GUI_HP_HEAD, GUI_HP_LBL_HOWPLAY, GUI_HP_LBL_COL_D,
            GUI_HP_LBL_SCORE, GUI_HP_LBL_PATH, GUI_HP_LBL_PATH_B,
            GUI_HP_LBL_COL, GUI_HP_LBL_COL_B, GUI_HP_LBL_COL_C,
            GUI_HP_LBL_INTERFACE, GUI_HP_LBL_LEVES, GUI_HP_LBL_LIVES_A,
            GUI_HP_LBL_SCORE_A, GUI_HP_LBL_SCORE_B,
            GUI_HP_LBL_COINS_A, GUI_HP_LBL_COINS_B, GUI_HP_LBL_COINS_C,
            GUI_HP_LBL_PAUSE, GUI_HP_LBL_PAUSE_A,
            GUI_HP_LBL_STAGE, GUI_HP_LBL_STAGE_A, GUI_HP_TAIL,
        };

        /// <summary>
        /// Same stacking order for the modes frame; the TAIL entry ends up directly under the last
        /// label, with no margin.
        /// </summary>
        public int[] MD_ItemsList = new int[] {
            GUI_MD_HEAD, GUI_MD_LBL_MODES,
            GUI_MD_LBL_SCHOOL, GUI_MD_LBL_SCHOOL_A,
            GUI_MD_LBL_INFINITE, GUI_MD_LBL_INFINITE_A, GUI_MD_LBL_INFINITE_B,
            GUI_MD_LBL_ODYSSEY, 
            GUI_MD_LBL_ODYSSEY_A, GUI_MD_LBL_ODYSSEY_B, GUI_MD_LBL_ODYSSEY_C,
            GUI_MD_LBL_ODYSSEY_D, GUI_MD_LBL_ODYSSEY_E, GUI_MD_LBL_ODYSSEY_F,
            GUI_MD_LBL_ODYSSEY_G,
            GUI_MD_LBL_RESCUE_A, GUI_MD_LBL_RESCUE_B, GUI_MD_LBL_RESCUE_C, GUI_MD_TAIL,
        };

        /// <summary>
        /// Image IDs sit between their two labels and are stacked like them; resizeLabelHeight
        /// keeps any entry that is not a wrapping GuiLabel at its own height.
        /// </summary>
        public int[] SP_ItemsList = new int[] {
            GUI_SP_HEAD, GUI_SP_LBL_SHIPS, GUI_SP_LBL_LANDING_A,
            GUI_SP_LBL_BOOST, GUI_SP_IMG_BOOST, GUI_SP_LBL_BOOST_A,
            GUI_SP_LBL_SWARM, GUI_SP_IMG_SWARM, GUI_SP_LBL_SWARM_A,
            GUI_SP_LBL_SNAKES, GUI_SP_IMG_SNAKES, GUI_SP_LBL_SNAKES_A,
            GUI_SP_LBL_SPLITTER, GUI_SP_IMG_SPLITTER, GUI_SP_LBL_SPLITTER_A,
            GUI_SP_LBL_SHOOTER, GUI_SP_IMG_SHOOTER, GUI_SP_LBL_SHOOTER_A,
            GUI_SP_LBL_DROPPER, GUI_SP_IMG_DROPPER, GUI_SP_LBL_DROPPER_A,
            GUI_SP_LBL_CARRIER, GUI_SP_IMG_CARRIER, GUI_SP_LBL_CARRIER_A,
            GUI_SP_LBL_SHIPCOIN, GUI_SP_IMG_SHIPCOIN, GUI_SP_LBL_SHIPCOIN_A,
            GUI_SP_LBL_BONUS, GUI_SP_IMG_BONUS, GUI_SP_LBL_BONUS_A,
            GUI_SP_TAIL,
        };

        public int[] BT_ItemsList = new int[] {
            GUI_BT_HEAD, GUI_BT_LBL_BOTS,
            GUI_BT_LBL_BOTS_A, GUI_BT_LBL_BOTS_B,
            GUI_BT_LBL_LEVEL, GUI_BT_LBL_LEVEL_A,
            GUI_BT_LBL_BATTERY, GUI_BT_IMG_BATTERY,
            GUI_BT_LBL_BATTERY_A, GUI_BT_LBL_BATTERY_B,
            GUI_BT_LBL_CRYSTAL, GUI_BT_IMG_CRYSTAL,
            GUI_BT_LBL_CRYSTAL_A,
            GUI_BT_TAIL,
        };

        /// <summary>
        /// The longest list; every label-image-label triple is chained in order, so one missing ID
        /// leaves the item after it unmoved, with the chain continuing from there.
        /// </summary>
        public int[] BI_ItemsList = new int[] {
            GUI_BI_HEAD, GUI_BI_LBL_BOTINFO,
            GUI_BI_LBL_CRIT, GUI_BI_IMG_CRIT, GUI_BI_LBL_CRIT_A,
            GUI_BI_LBL_HARDCORE, GUI_BI_IMG_HARDCORE, GUI_BI_LBL_HARDCORE_A,
            GUI_BI_LBL_BOTCOIN, GUI_BI_IMG_BOTCOIN, GUI_BI_LBL_BOTCOIN_A,
            GUI_BI_LBL_BOTSCORE, GUI_BI_IMG_BOTSCORE, GUI_BI_LBL_BOTSCORE_A,
            GUI_BI_LBL_BOTSNAKE, GUI_BI_IMG_BOTSNAKE, GUI_BI_LBL_BOTSNAKE_A,
            GUI_BI_LBL_FAST_A, GUI_BI_IMG_FAST, GUI_BI_LBL_FAST_B,
            GUI_BI_LBL_AUTO, GUI_BI_IMG_AUTO, GUI_BI_LBL_AUTO_A,
            GUI_BI_LBL_LIFE, GUI_BI_IMG_LIFE, GUI_BI_LBL_LIFE_A,
            GUI_BI_LBL_INVINC, GUI_BI_IMG_INVINC, GUI_BI_LBL_INVINC_A,
            GUI_BI_LBL_INSURANCE, GUI_BI_IMG_INSURANCE, GUI_BI_LBL_INSURANCE_A,
            GUI_BI_LBL_BOTSWARM_A, GUI_BI_IMG_BOTSWARM, GUI_BI_LBL_BOTSWARM_B,
            GUI_BI_LBL_BOTDROPPER_A, GUI_BI_IMG_BOTDROPPER, GUI_BI_LBL_BOTDROPPER_B,
            GUI_BI_LBL_BOTTRAINER_A, GUI_BI_IMG_BOTTRAINER, GUI_BI_LBL_BOTTRAINER_B,
            GUI_BI_LBL_BOTRESURRECTION_A, GUI_BI_IMG_RESURRECTION, GUI_BI_LBL_RESURRECTION_B,
            GUI_BI_TAIL,
        };

        /// <summary>
        /// Tips frame order; with seven entries the loop places TIPS to TAIL with the margin, then
        /// the TAIL is placed again with none.
        /// </summary>
        public int[] TP_ItemsList = new int[] {
            GUI_TP_HEAD, GUI_TP_LBL_TIPS,
            GUI_TP_LBL_TIP_A, GUI_TP_LBL_TIP_B, GUI_TP_LBL_TIP_C, GUI_TP_LBL_TIP_D,
            GUI_TP_TAIL
        };

        public int[] HELP_ItemsList = new int[] {
            GUI_HELP_HEAD, GUI_HELP_LBL_HELP_A, GUI_HELP_LBL_HELP_B, GUI_HELP_LBL_HELP_C,
            GUI_HELP_TAIL
        };

        /// <summary>
        /// Only passes the name to Scene; all item lookups wait for showScene.
        /// </summary>
        public SceneHowToPlay(string name)
            : base(name)
        {
        }

        public override void showScene()
        {
            // Base setup runs first; everything below reads items from m_Gui.
            base.showScene();
            m_pFrame = (GuiSlideFrame)m_Gui.getItem(GUI_FRAME_BG);
            // Reads an integer from the profile with the first save-name pair; for the values 5
            // and 10 the title label's y is lowered by 10 units.
            int szType = GlobalMembers.g_pProfile.getVarI(GlobalMembers.g_pSaveNames[0][0], GlobalMembers.g_pSaveNames[0][1]);
            if (szType == 5 || szType == 10)
            {
                GuiItem gui = m_Gui.getItem(GUI_LBL_TITLE);
                Vec2D pos = gui.getPos(); pos[1] -= 10.0f;
                gui.setPos(pos);
            }
            // With NONE_XBOX_LIVE set, one modes label gets string 728 in place of its designed
            // text. This happens before the layout pass, which measures wrapped labels by their
            // text ID.
            if (GlobalMembers.NONE_XBOX_LIVE)
            {
                GuiLabel guiSchool = (GuiLabel)m_Gui.getItem(GUI_MD_LBL_INFINITE_A);
                guiSchool.setText(728);
            }
            // Lays out every frame, hidden ones included, so each scroll area is set before the
            // user first opens that frame.
            adjustAllItemsLayout(HP_ItemsList, GUI_FRM_HOWPALY);
            adjustAllItemsLayout(MD_ItemsList, GUI_FRM_MODES);
            adjustAllItemsLayout(SP_ItemsList, GUI_FRM_SHIPS);
            adjustAllItemsLayout(BT_ItemsList, GUI_FRM_BOTS);
            adjustAllItemsLayout(BI_ItemsList, GUI_FRM_BOTINFO);
            adjustAllItemsLayout(TP_ItemsList, GUI_FRM_TIPS);
            adjustAllItemsLayout(HELP_ItemsList, GUI_FRM_HELP);
            // switchFrame only hides the frame it recorded before, which is null on a first show,
            // so the other six frames are hidden one by one here.
            switchFrame(GUI_FRM_HOWPALY);
            m_Gui.getItem(GUI_FRM_MODES).setHidden(true);
            m_Gui.getItem(GUI_FRM_SHIPS).setHidden(true);
            m_Gui.getItem(GUI_FRM_BOTS).setHidden(true);
            m_Gui.getItem(GUI_FRM_BOTINFO).setHidden(true);
            m_Gui.getItem(GUI_FRM_TIPS).setHidden(true);
            m_Gui.getItem(GUI_FRM_HELP).setHidden(true);

            // Checks the first tab so the side menu matches the visible frame.
            switchMenu(GUI_CB_HOWPLAY);
            // The close button gets the cancel sound and is then hidden; update still reaches it
            // by sending its click event straight to guiEvent.
            FCHelpers.setButtonSound(this, GUI_BTN_CLOSE, SoundConstant.SND_CANCEL);
            m_Gui.getItem(GUI_BTN_CLOSE).setHidden(true);
        }

        public override void update(int nDT)
        {
            // The global back-button flag is cleared before dispatch, so one press produces one
            // close click; base.update runs afterwards on every call.
            if (GlobalMembers.g_bHandleBackButton)
            {
                GlobalMembers.g_bHandleBackButton = false;
                guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_CLOSE));
            }

            base.update(nDT);
        }

        public override void guiEvent(GuiEventType type, GuiItem pItem)
        {
            if (type == GuiEventType.GUI_BTN_CLICK)
            {
                // A close click does not leave at once: the background frame slides out, with the
                // button passed as its item.
                if (pItem.getID() == GUI_BTN_CLOSE)
                {
                    m_pFrame.slideOut(pItem);
                }
            }

            else if (type == GuiEventType.GUI_CHECKBOX_CHANGE)
            {
                // Both IDs stay 0 for a checkbox not named below, and then nothing switches.
                int menuID = 0;
                int frameID = 0;
                switch (pItem.getID())
                {
                    case GUI_CB_HOWPLAY: menuID = GUI_CB_HOWPLAY; frameID = GUI_FRM_HOWPALY; break;
                    case GUI_CB_MODES: menuID = GUI_CB_MODES; frameID = GUI_FRM_MODES; break;
                    case GUI_CB_SHIPS: menuID = GUI_CB_SHIPS; frameID = GUI_FRM_SHIPS; break;
                    case GUI_CB_BOTS: menuID = GUI_CB_BOTS; frameID = GUI_FRM_BOTS; break;
                    case GUI_CB_BOTINFO: menuID = GUI_CB_BOTINFO; frameID = GUI_FRM_BOTINFO; break;
                    case GUI_CB_TIPS: menuID = GUI_CB_TIPS; frameID = GUI_FRM_TIPS; break;
                    case GUI_CB_HELP: menuID = GUI_CB_HELP; frameID = GUI_FRM_HELP; break;
                }
                if ((menuID != 0) && (frameID != 0))
                {
                    // The clicked tab is set checked again even when the event came from
                    // unchecking it, so clicking the current tab keeps it selected.
                    switchMenu(menuID);
                    switchFrame(frameID);
                }
            }

            else if (type == GuiEventType.GUI_FRAME_OUT)
            {
                // A frame-out event for the close button ends the scene; it follows the slideOut
                // started by the click above.
                if (pItem.getID() == GUI_BTN_CLOSE)
                {
                    GlobalMembers.g_pEng.popScene();
                }
            }
        }

        // check switch
        public void switchMenu(int menuID)
        {
            // menuID must name a GuiCheckbox, since the explicit cast below throws for another
            // item type.
            if (m_prevMenu != null)
                m_prevMenu.setChecked(false);
            GuiCheckbox cb = (GuiCheckbox)m_Gui.getItem(menuID);
            cb.setChecked(true);
            m_prevMenu = cb;
        }

        public void switchFrame(int frameID)
        {
            // Hiding the recorded frame before showing the new one keeps a single visible content
            // frame; choosing the frame already shown hides it and shows it again.
            if (m_prevFrame != null)
                m_prevFrame.setHidden(true);
            GuiScrollFrame fr = (GuiScrollFrame)m_Gui.getItem(frameID);
            fr.setHidden(false);
            m_prevFrame = fr;
        }

        public void resizeLabelHeight(int[] itemList)
        {
            // Gives each wrapping label in the list the height its text needs at its current
            // width; entries that are not GuiLabel, or labels without m_bWrap, are left as they
            // are.
            for (int i = 0; i < itemList.Length; ++i)
            {
                GuiLabel label = m_Gui.getItem(itemList[i]) as GuiLabel;
                if (label != null && label.m_bWrap)
                {
                    // For Russian and Chinese text the label scale is forced to 1 before
                    // measuring, so the height for those languages is computed at that scale.
                    if (GlobalMembers.mgrStrings.getStringsLang() == (int)FMLangs.LANG_RU || GlobalMembers.mgrStrings.getStringsLang() == (int)FMLangs.LANG_CH)
                    {
                        label.m_nScale = 1f;
                    }

                    // Width is kept; the height comes from wrapping the label's string in its font
                    // at that width and scale, so a longer string yields a taller label.
                    float width = label.getSizeL()[0];
                    float height = GlobalMembers.mgrFont.getWrapHeight(label.m_nFont, GlobalMembers.mgrStrings.getString(label.getTextID()), width, label.m_nScale);
                    label.setSize(new Vec2D(width, height));
                }
            }
        }

        public void adjustAllItemsLayout(int[] itemList, int frameID)
        {
            // Heights are fixed first because every placement below subtracts the lower item's
            // height.
            resizeLabelHeight(itemList);
            // Lists shorter than two entries move nothing: the first and last placements need two
            // entries, and the loop has no range.
            bool bI = itemList.Length >= 2;
            // The second entry goes directly under the first, with no margin.
            if (bI)
                adjustPosWithMargin(itemList[0], itemList[1]);
            // Each later pair is chained with ITEM_MARGIN in list order, so every item is placed
            // under one that already has its final position.
            for (int i = 1; i < itemList.Length - 1; ++i)
            {
                if (i < itemList.Length)
                {
                    adjustPosWithMargin(itemList[i], itemList[i + 1], ITEM_MARGIN);
                }
            }
            // Redoes the last pair with no margin, overriding the gap the loop gave the tail; for
            // a list of two this repeats the first placement.
            if (bI)
                adjustPosWithMargin(itemList[itemList.Length-2], itemList[itemList.Length-1]);
            // The scroll area is recalculated only after every position is final; a frame ID that
            // is not found is skipped.
            GuiScrollFrame frame = (GuiScrollFrame)m_Gui.getItem(frameID);
            if (frame != null)
            {
                frame.recalcScrollArea();
            }
        }
        
        /// <summary>
        /// Keeps the lower item's x and sets its y to the upper item's y minus MarginSize minus the
        /// lower item's height; for example, upper y 500, margin 24 and lower height 60 give lower
        /// y 416. If either ID is not found, nothing moves.
        /// </summary>
        public void adjustPosWithMargin(int aboveID, int belowID, float MarginSize = 0.0f)
        {
            GuiItem aboveItem = m_Gui.getItem(aboveID);
            GuiItem belowItem = m_Gui.getItem(belowID);
            if (aboveItem != null && belowItem != null)
            {
                float x, y;
                x = belowItem.getPosL()[0];
                y = aboveItem.getPosL()[1] - MarginSize - belowItem.getSizeL()[1];
                belowItem.setPosL(new Vec2D(x, y));
            }
        }
    }
}
