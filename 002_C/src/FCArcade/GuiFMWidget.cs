/*
 * Turns a widget into a bar of up to three buttons (help, settings, more games) that are built in
 * a private SceneFMWidget and added as this item's children. Each frame, update calls
 * updateButtons, which shows or hides the buttons based on the scene that currently owns the
 * widget. It also re-lays them out from the left or right edge, depending on which half of the
 * screen the widget sits in. A click passes through SceneFMWidget.guiEvent, which stores the
 * button ID in m_nMenu, notifies the owner and then calls showMenu unless the owner called
 * delayMenu first. showMenu then pushes the help or options scene, or requests a web page through
 * the shared g_WebBrowserInfo.
 */
using System;
using FCArcade;

namespace FCArcade{
    public class GuiFMWidget:GuiItem{
        /// <summary>
        /// Owner seen by the last visibility pass; updateButtons only recomputes visibility when
        /// m_pOwner differs from this or when forced.
        /// </summary>
        private Scene updateButtons_pLastOwner;
        /// <summary>
        /// Side chosen by the last layout pass; a relayout happens only when the side flips or when
        /// forced.
        /// </summary>
        private bool updateButtons_bLastLeftSide;
        public GuiLabel m_pLblHelp;
        public GuiLabel m_pLblMoreGames;
        public GuiItem m_ImageEA;
        public Scene m_pHelp;
        public Scene m_pPause;
        public Scene m_pMain;
        public Scene m_pOption;
        public bool m_bLeftSide;
        public bool m_bDelay;
        public  int m_nMenu;
        /// <summary>
        /// Index 0 is help, 1 is settings and 2 is more games; create gives each button its index
        /// as its ID, and SceneFMWidget copies that ID into m_nMenu on click.
        /// </summary>
        public GuiButton[] m_pButtons = new GuiButton[3];
        /// <summary>
        /// Children are created in this scene, so their click events reach SceneFMWidget.guiEvent
        /// instead of the widget's owner scene.
        /// </summary>
        public SceneFMWidget m_Scene = new SceneFMWidget("");

        
        /// <summary>
        /// Both constructors call create after the base constructor, so the base position, size and
        /// owner are already set when buttons are built and laid out.
        /// </summary>
        public GuiFMWidget( Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign= GuiItemAlign.GUI_ALIGN_BL):base( pOwner, nID, sImg, vPos, vSize, eAlign)
        {
            m_Scene = new SceneFMWidget("");
            create();
        }

        public GuiFMWidget( Scene pOwner, PFile pf, int nSaveVersion):base( pOwner, pf, nSaveVersion)
        {
            m_Scene = new SceneFMWidget("");
            create();
        }

        public override int getType(){return 102;}
        public override string getTypeName(){return "FM Widget";}
        public static GuiItem createItem( Scene pOwner, PFile pf, int nSaveVersion){return new GuiFMWidget(pOwner, pf, nSaveVersion);}

        /// <summary>
        /// ID lookups on this widget return null for any ID and instance; callers reach the buttons
        /// through m_pButtons.
        /// </summary>
        public virtual GuiItem getItem(int nID)
        {
            return getItem(nID, 0);
        }
        public virtual GuiItem getItem(int nID, int nInstance)
        {
            return null;
        }

        /// <summary>
        /// Scene pointers are fetched before the buttons are built because the forced updateButtons
        /// call at the end compares m_pOwner against them.
        /// </summary>
        protected void create()
        {
            setCodeState(CodeStateEnum.CODE_CHILDREN);

            //save scene pointers
            m_pHelp = GlobalMembers.g_pEng.getScene("menuHelp", false);
            m_pPause = GlobalMembers.g_pEng.getScene("pause", false);
            m_pMain = GlobalMembers.g_pEng.getScene("menu", false);
            m_pOption = GlobalMembers.g_pEng.getScene("options", false);

            //create buttons
            
            string[,] names = new string[3,2] {
                            {"ui/btn_help_large.png","ui/btn_help_down_large.png"},
                            {"ui/btn_settings.png","ui/btn_settings_down.png"},
                            {"ui/btn_moregames.png","ui/btn_moregames_down.png"}};
            // The loop index doubles as the button ID, and showMenu later matches that ID against
            // WidgetPart values.
            for (int i = 0; i < 3; i++)
            {
                m_pButtons[i] = new GuiButton(m_Scene, i, names[i,0], Vec2D.vZERO, new Vec2D(-1.0f));
                m_pButtons[i].setDownImage(names[i,1]);
                addChild(m_pButtons[i],null);
            }

            //create help in button label
            m_pLblHelp = new GuiLabel(m_Scene, -1, 315, "", new Vec2D(0, 0), Vec2D.vZERO, GuiItemAlign.GUI_ALIGN_CENTER);
            // The help text is centred both ways inside the help button; sizeToData measures it so
            // the fit check below can read its width.
            m_pLblHelp.m_nAlign = (int)(TextAllignment.TEXT_HCENTER | TextAllignment.TEXT_VCENTER);
            m_pLblHelp.setFontClass(10);
            m_pLblHelp.setAutoSizeToData(true);
            m_pLblHelp.sizeToData(true);
            m_pButtons[0].addChild(m_pLblHelp);

            // The label must fit within the help image width less 30 units. For example, an image
            // 200 wide and a label 215 wide give a scale of 170/215, about 0.79. Otherwise the
            // scale is reset to 1, and either way the label is re-measured.
            Vec2D vSize = GlobalMembers.mgrTexture.getImgSize(m_pButtons[0].getImage());
            Vec2D vHelp = m_pLblHelp.getSize();

            if (vHelp[0] > (vSize[0] -30.0f))
            {
                m_pLblHelp.m_nScale = ((vSize[0] - 30.0f) / vHelp[0]);
                m_pLblHelp.sizeToData(true);
            }else{
                m_pLblHelp.m_nScale = 1.0f;
                m_pLblHelp.sizeToData(true);
            }

            // The English, LANG_CHT, LANG_CH and LANG_GR branches each place the logo and the
            // label at their own fixed offsets from the more-games button. Any other language
            // places the label first and puts the logo after the label's measured width.
            if (GlobalMembers.mgrStrings.getStringsLang() == (int)FMLangs.LANG_EN)
            {
                //create logo
                Vec2D vImg = m_pButtons[2].getPos() + (new Vec2D(96.0f, -2.0f));
                m_ImageEA = new GuiItem(m_Scene, -1, "ui/ea.png", vImg, Vec2D.vZERO);
                m_pButtons[2].addChild(m_ImageEA);

                Vec2D vLblMore = m_pButtons[2].getPos() + (new Vec2D(40.0f, 0.0f));

                m_pLblMoreGames = new GuiLabel(m_Scene, -1, 472, "", vLblMore, Vec2D.vZERO, GuiItemAlign.GUI_ALIGN_BL);
                m_pLblMoreGames.m_nScale = 0.85f;
                m_pLblMoreGames.setFontClass(10);
                m_pLblMoreGames.m_nAlign = 17;
                m_pLblMoreGames.setColour(new PColour(0, 0, 0, 0xFF));
                m_pButtons[2].addChild(m_pLblMoreGames);

                //center more games label
                Vec2D vSizeBtn = m_pButtons[2].getSizeL();
                Vec2D vSizeLbl = m_pLblMoreGames.getSizeL();
                Vec2D vPosLbl = m_pLblMoreGames.getPosL();
                // This centres the label vertically in the button. A button 60 tall with a label
                // 20 tall puts the label at y = 20.
                vPosLbl[1] = (vSizeBtn[1] - vSizeLbl[1]) * 0.5f;
                m_pLblMoreGames.setPosL(vPosLbl);

            }else if(GlobalMembers.mgrStrings.getStringsLang() == (int)FMLangs.LANG_CHT){

                //create logo
                Vec2D vImg = m_pButtons[2].getPos() + (new Vec2D(90.0f, -4.0f));
                m_ImageEA = new GuiItem(m_Scene, -1, "ui/ea.png", vImg, Vec2D.vZERO);
                m_pButtons[2].addChild(m_ImageEA);

                Vec2D vLblMore = m_pButtons[2].getPos() + (new Vec2D(44.0f, 0.0f));

                m_pLblMoreGames = new GuiLabel(m_Scene, -1, 472, "", vLblMore, Vec2D.vZERO, GuiItemAlign.GUI_ALIGN_BL);
                m_pLblMoreGames.m_nScale = 1.0f;
                m_pLblMoreGames.setFontClass(10);
                m_pLblMoreGames.m_nAlign = 17;
                m_pLblMoreGames.setColour(new PColour(0, 0, 0, 0xFF));
                m_pButtons[2].addChild(m_pLblMoreGames);

                //center more games label
                Vec2D vSizeBtn = m_pButtons[2].getSizeL();
                Vec2D vSizeLbl = m_pLblMoreGames.getSizeL();
                Vec2D vPosLbl = m_pLblMoreGames.getPosL();
                vPosLbl[1] = (vSizeBtn[1]-vSizeLbl[1])*0.5f;
                m_pLblMoreGames.setPosL(vPosLbl);


            }else if (GlobalMembers.mgrStrings.getStringsLang() == (int)FMLangs.LANG_CH)
            {
                //create logo
                Vec2D vImg = m_pButtons[2].getPos() + (new Vec2D(90.0f, -4.0f));
                m_ImageEA = new GuiItem(m_Scene, -1, "ui/ea.png", vImg, Vec2D.vZERO);
                m_pButtons[2].addChild(m_ImageEA);

                Vec2D vLblMore = m_pButtons[2].getPos() + (new Vec2D(44.0f, 0.0f));

                m_pLblMoreGames = new GuiLabel(m_Scene, -1, 472, "", vLblMore, Vec2D.vZERO, GuiItemAlign.GUI_ALIGN_BL);
                m_pLblMoreGames.m_nScale = 1.0f;
                m_pLblMoreGames.setFontClass(10);
                m_pLblMoreGames.m_nAlign = 17;
                m_pLblMoreGames.setColour(new PColour(0, 0, 0, 0xFF));
                m_pButtons[2].addChild(m_pLblMoreGames);

                //center more games label
                Vec2D vSizeBtn = m_pButtons[2].getSizeL();
                Vec2D vSizeLbl = m_pLblMoreGames.getSizeL();
                Vec2D vPosLbl = m_pLblMoreGames.getPosL();
                vPosLbl[1] = (vSizeBtn[1] - vSizeLbl[1]) * 0.5f;
                m_pLblMoreGames.setPosL(vPosLbl);
            }else if (GlobalMembers.mgrStrings.getStringsLang() == (int)FMLangs.LANG_GR)
            {
                
                //create logo
                Vec2D vImg = m_pButtons[2].getPos() + (new Vec2D(98.0f, -2.0f));
                m_ImageEA = new GuiItem(m_Scene, -1, "ui/ea.png", vImg, Vec2D.vZERO);
                m_pButtons[2].addChild(m_ImageEA);

                Vec2D vLblMore = m_pButtons[2].getPos() + (new Vec2D(36.0f, 0.0f));

                m_pLblMoreGames = new GuiLabel(m_Scene, -1, 472, "", vLblMore, Vec2D.vZERO, GuiItemAlign.GUI_ALIGN_BL);
                m_pLblMoreGames.m_nScale = 0.85f;
                m_pLblMoreGames.setFontClass(10);
                m_pLblMoreGames.m_nAlign = 17;
                m_pLblMoreGames.setColour(new PColour(0, 0, 0, 0xFF));
                m_pButtons[2].addChild(m_pLblMoreGames);

                //center more games label
                Vec2D vSizeBtn = m_pButtons[2].getSizeL();
                Vec2D vSizeLbl = m_pLblMoreGames.getSizeL();
                Vec2D vPosLbl = m_pLblMoreGames.getPosL();
                vPosLbl[1] = (vSizeBtn[1] - vSizeLbl[1]) * 0.5f;
                m_pLblMoreGames.setPosL(vPosLbl);

            }else{

                //create more games label, then the logo after it
                Vec2D vLblMore = m_pButtons[2].getPos() + (new Vec2D(40.0f, 0.0f));
                m_pLblMoreGames = new GuiLabel(m_Scene, -1, 472, "", vLblMore, Vec2D.vZERO, GuiItemAlign.GUI_ALIGN_BL);
                m_pLblMoreGames.m_nScale = 0.85f;
                m_pLblMoreGames.setFontClass(10);
                m_pLblMoreGames.m_nAlign = (int)(TextAllignment.TEXT_HCENTER | TextAllignment.TEXT_VTOP);
                m_pLblMoreGames.setColour(new PColour(0, 0, 0, 0xFF));
                m_pButtons[2].addChild(m_pLblMoreGames);

                Vec2D vSizeBtn = m_pButtons[2].getSizeL();
                Vec2D vSizeLbl = m_pLblMoreGames.getSizeL();
                Vec2D vPosLbl = m_pLblMoreGames.getPosL();
                // Same vertical centring as the other branches, but shifted down a further 5
                // units.
                vPosLbl[1] = ((vSizeBtn[1] - vSizeLbl[1]) * 0.5f)-5.0f;
                m_pLblMoreGames.setPosL(vPosLbl);

                // The label is re-measured before its width is read, so the logo lands 10 units
                // past the text's right end, whatever the translation's length.
                m_pLblMoreGames.sizeToData(true);

                Vec2D vImg = (m_pLblMoreGames.getPos() + (new Vec2D(10.0f, -7.0f)));
                vImg.x += m_pLblMoreGames.getSize().x;
                m_ImageEA = new GuiItem(m_Scene, -1, "ui/ea.png", vImg, Vec2D.vZERO);
                m_pButtons[2].addChild(m_ImageEA);
            }
            
            // The forced pass sets visibility and layout even though the cached owner and side
            // have not been compared yet.
            updateButtons(true);
            // -1 means no button has been chosen yet; SceneFMWidget sets the real value on click.
            m_nMenu = -1;
            m_bDelay = false;
        }
        /// <summary>
        /// Runs two independent passes: visibility, which depends on the owner scene, and layout,
        /// which depends on the screen side. Each pass runs only on change or when bForce is true.
        /// </summary>
        protected void updateButtons(bool bForce=false)
        {

            // Any owner that is not the help, pause or main scene falls into the last branch,
            // which shows only the help button.
            if((updateButtons_pLastOwner!=m_pOwner) || bForce)
            {
                updateButtons_pLastOwner = m_pOwner;

                //state of buttons:
                //UI_BTN_HELP: 1 2 2
                //UI_BTN_OPTIONS: 1 1 2
                //UI_BTN_MOREGAMES: 0 0 1

                if(updateButtons_pLastOwner == m_pHelp)
                {
                    (m_pButtons[2]).setHidden(true);
                    (m_pButtons[1]).setHidden(true);
                    (m_pButtons[0]).setHidden(true);
                }else if(updateButtons_pLastOwner == m_pPause)
                {
                    (m_pButtons[2]).setHidden(true);
                    (m_pButtons[1]).setHidden(false);
                    (m_pButtons[0]).setHidden(false);
                }else if(updateButtons_pLastOwner == m_pMain){
                    (m_pButtons[2]).setHidden(false);
                    (m_pButtons[1]).setHidden(false);
                    (m_pButtons[0]).setHidden(false);
                }else{
                    (m_pButtons[2]).setHidden(true);
                    (m_pButtons[1]).setHidden(true);
                    (m_pButtons[0]).setHidden(false);
                }
            }

            //determine on which side (left or right)
            Vec2D screenPos = getScreenPos();
            // The widget counts as left-side when its x is below half the free horizontal space.
            // For example, a screen 800 wide and a widget 200 wide give a threshold of 300.
            bool bLeftSide = (screenPos[0] < (GlobalMembers.g_pEng.getScreenWidth(false)- getSize().x)*0.5f);

            //need relayout?
            if((updateButtons_bLastLeftSide!=bLeftSide) || bForce)
            {
                updateButtons_bLastLeftSide = bLeftSide;
                GuiItem pLast = null;

                //layout order from right to left
                float fRightSpacing = 40.0f;
                // The extra 40-unit left inset applies only while the game scene is active and the
                // widget's owner is the options scene.
                bool bSpacingRequired = (GlobalMembers.g_pEng.getScene("game", false).m_bActive) && (updateButtons_pLastOwner == m_pOption);

                // Left-side layout starts at 0 (or 40) and grows rightward; right-side layout
                // starts at the widget's right edge and grows leftward.
                float x = (bLeftSide?(bSpacingRequired?fRightSpacing:0):getSize().x);
                // Every button is removed and re-added after the previous one, which keeps the
                // child order fixed at help, settings, more games. Hidden buttons are re-added
                // too, but they take up no space.
                for(int i = 0; i < 3; i++)
                {
                    //remove from old parent
                    remChild(m_pButtons[i], false);
                    //add to new parent
                    addChild(m_pButtons[i], pLast);
                    //move loop
                    pLast = m_pButtons[i];

                    if(!m_pButtons[i].getHidden())
                    {
                        //layout
                        if(bLeftSide){
                            // Each step is the image width minus 21 times the sprite scale, so
                            // neighbouring buttons overlap. An image 100 wide at scale 2 advances
                            // x by 58.
                            Vec2D vPos = GlobalMembers.mgrTexture.getImgSize(m_pButtons[i].getImage());
                            m_pButtons[i].setPos(new Vec2D(x,0));
                            x+=(vPos[0]-21.0f*GlobalMembers.g_GameState.nSpriteScale);
                        }else{
                            Vec2D vPos = GlobalMembers.mgrTexture.getImgSize(m_pButtons[i].getImage());
                            // On the right side, each button's right edge is placed at x, and x
                            // then moves left by the same overlapped step.
                            m_pButtons[i].setPos(new Vec2D(x-vPos.x,0));
                            x-=(vPos[0]-21.0f*GlobalMembers.g_GameState.nSpriteScale);

                        }
                    }
                }
            }


        }
        /// <summary>
        /// This runs every frame, but updateButtons does real work only after the owner or the side
        /// changes.
        /// </summary>
        public override void update( int nDt)
        {
            base.update(nDt);
            updateButtons(false);
        }

        /// <summary>
        /// Drawing happens through the owner scene's normal child rendering, so this does nothing.
        /// </summary>
        public virtual void render()
        {
            //empty render, render gui fm as child of regular scene
        }

        /// <summary>
        /// Meant to be called by the owner while it handles the click notification, so that
        /// SceneFMWidget skips the immediate showMenu call; the owner must call showMenu itself
        /// later.
        /// </summary>
        public void delayMenu()
        {
            m_bDelay = true;
        }

        /// <summary>
        /// Acts on the m_nMenu value stored by the last click and clears any pending delay.
        /// </summary>
        public void showMenu()
        {
            m_bDelay = false;

            switch (m_nMenu)
            {
                case (int)WidgetPart.WP_HELP:
                    GlobalMembers.g_pEng.pushScene("menuHelp", null, false);
                    break;

                case (int)WidgetPart.WP_SETTINGS:
                    GlobalMembers.g_pEng.pushScene("options", null, false);
                    break;

                case (int)WidgetPart.WP_MOREGAMES:
                    // Nothing is opened here; the request is left in the shared g_WebBrowserInfo
                    // fields for whatever code reads needOpen.
                    GlobalMembers.g_WebBrowserInfo.needOpen = true;
                    GlobalMembers.g_WebBrowserInfo.usingIEBrowser = true;
                    GlobalMembers.g_WebBrowserInfo.uri = new Uri("http://games.publisher.example/?rId=1560", UriKind.Absolute);
                    break;

                default:
                    break;
            }
        }

    }
}
