using System;
using System.Linq;
namespace FCArcade
{
    /// <summary>
    /// Tip overlay: the game runs until the plane moves 50 or is gone, or 5000 passes; then it
    /// slows to a stop over 1500, the frame slides in, OK appears after 3000, and after OK the game
    /// speeds back up over 1500 before the tip pops.
    /// </summary>
    public class SceneTip : Scene
    {
    	public PlaneRef m_rPlane = new PlaneRef();																									// plane to track & slide
    	public Vec2D m_vPlaneStart = new Vec2D(0f);																									//!< position of plane when the tip starts
    	public float m_fProgress;																													// Pause/Unpause progress
    	
    	public const int GUI_FRAME = 220186928;
    	public const int GUI_BG = 5862158;  
    	public const int GUI_IMG_SHIP = 4;
    	public const int GUI_LBL_TITLE = 220843750;
    	public const int GUI_LABEL_DESC = 6;
    	public const int GUI_IMG_SPARKLE = 66010074;
    	public const int GUI_IMG_SPARKLE_2 = 222502826;
    	public const int GUI_IMG_CENTER = 237429189;
    	public const int GUI_BUTTON_FRAME = 180341323;
    	public const int GUI_BTN_OK = 2;
    	public const int GUI_PLATFORM_FRAME = 81230423;
    	public const int GUI_PLATFORM = 52838254;
    	
    	protected PlaneType m_pType;
    	protected Sprite m_shipSprite = new Sprite();
    	protected int m_nSndTimer;
    	protected SceneGame m_pGame;
    	protected GuiSlideFrame m_pFrame;				// frame to slide in/out
    	protected GuiSlideFrame m_pPlatform;			// platform to slide in/out
    	protected GuiFadeFrame m_pButtonFrame;
    	protected GuiButton m_pBtnOk;					//!< Ok Button
    	protected int m_nTipTime;						// amount of time that has passed since tip has started
    	protected int m_nOkTime;						// amount of time that has passed since OK button is displayed
    	protected bool m_bShown;						// whether tip has finished sliding in
    	protected bool m_bHidden;						// whether tip has finished sliding out
    	public SceneTip(PlaneType pTipType, Plane pPlane) : base("tip")
    	{
    		this.m_bDeleteMe = true;
    		this.m_pType = pTipType;
    		this.m_fProgress = 0.0f;
    		this.m_pGame = ((SceneGame)(GlobalMembers.g_pEng.getScene("game")));
    		this.m_rPlane = pPlane;
    		this.m_vPlaneStart = (pPlane != null) ? pPlane.m_vPos : Vec2D.vZERO;
    	}
        public virtual void Dispose()
        {
        }

    	public override void showScene()
    	{
    		base.showScene();
    		
    		m_pFrame = ((GuiSlideFrame)(m_Gui.getItem(GUI_FRAME, 0)));
    		// Items start out so the later slideIn and fadeIn animate; OK stays hidden until its
    		// 3000 wait ends.
    		m_pFrame.setOut();
    		
    		m_pPlatform = ((GuiSlideFrame)(m_Gui.getItem(GUI_PLATFORM_FRAME, 0)));
    		m_pPlatform.setOut();
    		
    		m_pButtonFrame = ((GuiFadeFrame)(m_Gui.getItem(GUI_BUTTON_FRAME, 0)));
    		m_pButtonFrame.setOut();
    		
    		m_pBtnOk = ((GuiButton)(m_Gui.getItem(GUI_BTN_OK, 0)));
    		m_pBtnOk.setHidden(true);
    		
    		m_nTipTime = 0;
    		m_bShown = false;
    		m_bHidden = false;
    		m_nOkTime = 0;
    		int nTip = 0;							// title text of the tip
    		int nDesc = 0;							// description text of the tip
    		
    		// Counts down only once OK is visible and not yet pressed, so the sound plays 100
    		// after OK appears.
    		m_nSndTimer = 100;
    		
    		// Text is indexed by plane cast, so g_pTipInfo needs an entry for every cast that
    		// reaches a tip.
    		nTip = GlobalMembers.g_pTipInfo[(int)(m_pType.cast)].nTitle;
    		nDesc = GlobalMembers.g_pTipInfo[(int)(m_pType.cast)].nDesc;
    			
    		GuiLabel pLabel = ((GuiLabel)(m_Gui.getItem(GUI_LBL_TITLE, 0)));
    		pLabel.setText(nTip);
    		pLabel = ((GuiLabel)(m_Gui.getItem(GUI_LABEL_DESC, 0)));
    		pLabel.setText(nDesc);
    		
    		// Must run after the texts are set, because it measures the description height and
    		// moves the centre item used below.
    		adjustSize();
    		GuiAnimFrame pImage = ((GuiAnimFrame)(m_Gui.getItem(GUI_IMG_SHIP, 0)));
            pImage.setSize(new Vec2D(-1f, -1f));
    		pImage.setImage(-1);
    			
    		GuiItem pCenter = m_Gui.getItem(GUI_IMG_CENTER, 0);
    		pImage.setPos(pCenter.getPos() + ((pCenter.getSize() - pImage.getSize()) * 0.5f));
    		// Truncates the centred ship position to whole pixels.
    		pImage.setPos(new Vec2D((int)(pImage.getPos()[0]), (float)((int)(pImage.getPos()[1]))));
    		
    		FCHelpers.setLabelFontClass(0, this, GUI_LBL_TITLE, m_pGame.getEdgeColour());
    	}
    	
    	public override void hideScene()
    	{
    		base.hideScene();
    		// showScene reads m_pType, so a hidden tip must not be shown again.
    		m_pType = null;
    	}
    	
    	public override bool mouseEvent(PtEvent e)
    	{
    		// Until the frame has slid in, and after it has slid out, input goes to the game;
    		// while shown, game touches are cancelled and the tip GUI takes input.
    		if (!m_bShown || m_bHidden)
    			return m_pGame.mouseEvent(e);
    		m_pGame.cancelTouches();
    		return base.mouseEvent(e);
    	}
    	public override void guiEvent(GuiEventType type, GuiItem pItem)
    	{
    		// Any click starts the slide-out; m_bHidden is set only when the frame reports it is
    		// out, which starts the speed-up.
    		if (type == GuiEventType.GUI_BTN_CLICK)
    		{
    			m_pFrame.slideOut();
    			m_pPlatform.slideOut();
    			m_pButtonFrame.fadeOut();
    		}
    		else if (type == GuiEventType.GUI_FRAME_OUT && pItem == m_pFrame)
    		{
    			m_bHidden = true;
    		}
    		
    	}
    	
    	public override void update(int nDT)
    	{
    		if (!m_bActive)
    			return;
    		
    		base.update(nDT);
    		
    		if (m_nTipTime < 5000)										// playing until can't see plane
    		{
    			m_fProgress = 0.0f;
    			m_pGame.update(nDT);
    			m_nTipTime += nDT;

    			if (m_rPlane.isValid())
    			{
                    float fD = (m_vPlaneStart - m_rPlane.getRef().m_vPos).magSqr();	// get distance from where plane was initially

    				// Squared distances avoid a square root; 50 pixels is 2500.
    				if (fD > DefineConstants.SQR(50))							// if more then 50 pixels don't show tip
    				{
    					// Jumping to 5000 starts the slowdown at once.
    					m_nTipTime = 5000;									// end current run
    				}
    			}
    			else															// plane doesn't exist anymore?
    			{
    				m_nTipTime = 5000;										// end current run
    			}
    		}
    		else
    		{
    			if (m_nTipTime < 6500)						// slow the game down
    			{
    				// Progress goes 0 to 1 over 5000 to 6500 and the game gets nDT*(1-progress):
    				// at 5750 with nDT 16 it gets 8.
    				m_fProgress = (float)(m_nTipTime - 5000)/1500;
    				m_pGame.update((int)(nDT * (1.0f - m_fProgress)));
    				m_nTipTime += nDT;
    			}
    			else
    			{
    				// m_nTipTime stops advancing here and holds until the tip is hidden.
    				if (!m_bShown)								//! slide frame, platform in
    				{
    					m_fProgress = 1.0f;
    					m_pFrame.slideIn();
    					m_pPlatform.slideIn();
    					m_bShown = true;
    				}
    				else
    				{
    					if (m_nOkTime < 3000)						// waiting 3 seconds before showing button
    					{
    						// Adds and tests in one step, so the fade-in fires once, on crossing
    						// 3000.
    						if ((m_nOkTime += nDT) >= 3000)
    						{
    							m_pBtnOk.setHidden(false); // re-display the OK button
    							m_pButtonFrame.fadeIn();
    						}
    					}
    					else if (!m_bHidden)
    					{
    						m_fProgress = 1.0f;
    						if (m_nSndTimer > 0)
    						{
    							m_nSndTimer -= nDT;
    							if (m_nSndTimer <= 0)
                                {
                                    GlobalMembers.mgrSound.play(4,false);
                                }
    						}
    					}
    					else
    					{
    						if (m_nTipTime < 8000)						// speed the game back up
    						{
    							// Progress goes back from 1 to 0 over 6500 to 8000, so the game
    							// returns to full speed.
    							m_fProgress = 1.0f- (float)(m_nTipTime - 6500)/1500;
    							m_pGame.update((int)(nDT * (1.0f - m_fProgress)));
    							m_nTipTime += nDT;
    						}
    						else
    						{
    							GlobalMembers.g_pEng.popScene();
    						}
    					}
    				}
    			}
    		}
    	}
    	public override void render(bool bTop)
    	{
    		GlobalMembers.mgrTexture.remove(false);
    		
    		// Dims the game with half-alpha background colour scaled by the frame progress, even
    		// when not on top.
    		m_pGame.getBgColour().apply(0.5f * m_pFrame.getProgress());
    		helper.fillRect(0.0f, 0.0f, GlobalMembers.g_pEng.getScreenWidth(false), GlobalMembers.g_pEng.getScreenHeight(false), 0.0f);
    		if (!bTop)
    			return;
    								
    		base.render(bTop);
    	}


    // Non-class functions
    //////////////////////////////////////////////////////////////////////////
    // Function:    checkType
    // Description: check if a tip should pop up for a plane
    //				returns TRUE if tip was queued	
    /////////////////////////////////////////////////////////////////////////
    	public static bool checkType(PlaneType pType, Plane pPlane = null)
    	{
    		// Autoplay and the listed casts never get tips; cargo missiles only in war mode. Each
    		// cast is shown once per profile through its SV_TIP flag.
    		if (GlobalMembers.g_pVal.bAutoPlay)
    			return false;
    		if (pType.cast == PlaneCast.CAST_RUNWAY || pType.cast == PlaneCast.CAST_PLANE_DRONE)
    			return false;
    		if (pType.cast == PlaneCast.CAST_MISSILE_PLAYER || pType.cast == PlaneCast.CAST_MISSILE_BOSS)
    			return false;
    		if (pType.cast == PlaneCast.CAST_CARGO_MISSILES && GlobalMembers.g_GameState.nMode != GameMode.GAME_MODE_WAR)
    			return false;
    		if (pType.cast == PlaneCast.CAST_WAR_BULLET || pType.cast == PlaneCast.CAST_WAR_MISSILE || pType.cast == PlaneCast.CAST_WAR_MINE || pType.cast == PlaneCast.CAST_WAR_SHIP_MISSILE)
    			return false;
    		if (pType.uid == 71)
    			return false;
    		string[] pIndex = GlobalMembers.VAR_INDEX(SaveVars.SV_TIP, (int)(pType.cast));
    		if (GlobalMembers.g_pProfile.getVarB(pIndex[0], pIndex[1]) != false)
    			return false;

    		// With no plane this still returns true, and the caller must call initTip later.
    		if (pPlane != null) // We can setup it up immediately
    			initTip(pType, pPlane);
    		
    		return true;
    	}

    	//////////////////////////////////////////////////////////////////////////
    	// Function:    initTip
    	// Description: start the structure of screens & set has-seen variable
    	/////////////////////////////////////////////////////////////////////////
    	public static void initTip(PlaneType pType, Plane pPlane)
    	{
    		string[] pIndex = GlobalMembers.VAR_INDEX(SaveVars.SV_TIP, (int)(pType.cast));
    		// Set before the push, so another checkType for this cast returns false.
    		GlobalMembers.g_pProfile.setVarB(pIndex[0], pIndex[1], true);		// TIP has been seen
    		
    		Scene pCurTop = GlobalMembers.g_pEng.getTopScene();					// get top scene
    		SceneTip pTip = new SceneTip(pType, pPlane);								// make new tip
    		GlobalMembers.g_pEng.pushScene(pTip, null, false);
    		// A tip already on top stays there and the new one waits beneath it.
    		if (pCurTop.m_sName == "tip")										// a tip was already on top
    			GlobalMembers.g_pEng.bringToTop(pCurTop);									// switch places
    		Scene pStage = GlobalMembers.g_pEng.getScene("stage");
    		if (pStage.m_bActive)												// stage is rendered last
    			GlobalMembers.g_pEng.bringToTop(pStage);							// bring to top
    	}
    	//////////////////////////////////////////////////////////////////////////
    	// Function:    adjustSize
    	// Description: adjust height of description label & outer frame to fit the text
    	/////////////////////////////////////////////////////////////////////////
    	protected void adjustSize()
    	{
    		float fTxtScale = GlobalMembers.g_GameState.nSpriteScale;
    		
    			GuiItem pBg = m_Gui.getItem(GUI_BG, 0);
    			
    			// calculate label height needed
    			GuiLabel pTxt		= ((GuiLabel)(m_Gui.getItem(GUI_LABEL_DESC, 0)));			// label containing text
    			GuiLabel pText = ((GuiLabel)(m_Gui.getItem(GUI_LBL_TITLE, 0)));
    			GuiItem pImg = m_Gui.getItem(GUI_IMG_CENTER, 0);						// image
    			// The label is at least 100*scale high; the frame keeps its old gap below the
    			// label.
    			float fLabelH = Math.Max(100.0f * fTxtScale, pTxt.getTextHeight());

    			float fDistBottom = pBg.getSize()[1] - (pTxt.getPos()[1] + pTxt.getSize()[1]);

    			float fTop = pTxt.getPos()[1];
    			float fBottom = fTop + fLabelH + fDistBottom;								// new bottom of the frame

    			// Rounds up to even, as 301.4 becomes 302, so half the height is whole when
    			// recentring the frame.
    			fBottom = (int)fBottom + ((int)fBottom & 0x01);						// make it even

    			Vec2D vPos = pImg.getPos();
    			pTxt.setSize(new Vec2D(pTxt.getSize()[0], fLabelH));							// adjust label height to content
    			vPos[1] = pTxt.getPos()[1] + (pTxt.getSize()[1] - pImg.getSize()[1]) * 0.5f;	// center sprite around that label
    			pImg.setPos(vPos);															// set new position for image

    			// move name to correct place
    			vPos = pText.getPos();
    			// The title keeps its offset from the frame bottom.
    			float fMoveY = vPos[1] - pBg.getSize()[1];
    			pText.setPos(new Vec2D(pText.getPos()[0], fBottom + fMoveY));

    			// now adjust the frame
    			Vec2D vCenter = pBg.getPos() + (pBg.getSize() * 0.5f);
    			pBg.setSize(new Vec2D(pBg.getSize()[0], fBottom));
    			pBg.setPos(vCenter - (pBg.getSize() * 0.5f));
    	}
    }
}
