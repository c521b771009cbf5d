/*
 * Drives one card on the mode select screen, built from the "modeitem" layout and filled by
 * setMode from the saved profile. setMode must run before the card means anything, because
 * isModeLocked reads the mode it stores. Once set, the card shows either the best score or an
 * unlock panel with how many planes are still needed. mouseEvent tracks a press and release over
 * the card and its children and reports a click to the owning scene. update shows a pressed mask
 * and pulses the two flame images. render bobs the card up and down and scales it about its
 * centre.
 */
using System;

namespace FCArcade
{
	// UI template for the mode select screen
	// Contains a background image, all the labels about the mode, and the 
	// scrollbar and be input controller
	public class GuiBillboard : GuiItem
	{
		
		// GUI constants
		
		public const int GUI_MODE_FRAME = 238608245;
		public const int GUI_FLAME_LEFT = 219048530;
		public const int GUI_FLAME_RIGHT = 113220526;
		public const int GUI_MODE_BG = 38135580;
		public const int GUI_MODE_IMG = 175264816;
		public const int GUI_SCORE_INFO = 145810133;
		public const int GUI_LBL_MODE_SCORE = 159001148;
		public const int GUI_UNLOCK_INFO = 31259584;
		public const int GUI_LBL_UNLOCK_PRICE = 180592512;
		public const int GUI_PLAY_INFO = 151124045;
		public const int GUI_PLANE_LOCK = 98410083;
		public const int GUI_SPARKLE_IMGS = 242879184;
		public const int GUI_WHITE_MASK = 220494604;
		public const int GUI_BG_MASK = 89709169;
		
		// Input
		
		bool m_bMouseDown;
		bool m_bMouseOver;
		Vec2D m_vMouse = new Vec2D(0);
		
		// Stat tracking		
		
		int m_nMode;
		int m_nStage;
		int m_nLastStage;
		
		// Appearance
		float m_fScale;					// current scale
		
		
		// floating angle
		int m_nFloatPhase;
		
		// flame effect bits
		GuiItem[] m_pFlame = new GuiItem[2];
		float m_fFlameTop;
		float m_fFlameHeight;
		Pulse[] m_pulse = {new Pulse(), new Pulse()};
		
		
		// Contained Items		
		GuiSnapScroll m_pScroll;		
		
		// colour fade controls
		GuiFadeFrame m_pBar;
		GuiFadeFrame m_pCircleDown;
		
		GuiItem m_pBg;
		GuiItem m_pBgMask;
	
		// Public Methods		
		public GuiBillboard( Scene pOwner, int nID ) :
			base( pOwner, nID, null, new Vec2D(0,0), new Vec2D(1,1), GuiItemAlign.GUI_ALIGN_BL )
		{			
			this.m_nMode=0;
			
			// load in billboard
			loadLayout("modeitem");
			
			// turn off alignment - we will apply a 2D transform to do this
			setCodeState(CodeStateEnum.CODE_ITEM);
			
			// The frame defines the card's size, and is moved to the card's own origin so the two
			// line up.
			GuiItem pFrame = getItem(GUI_MODE_FRAME);
			
			setSize( pFrame.getSize());
			pFrame.setPos(new Vec2D(0));
			
			m_pBg = getItem(GUI_MODE_BG);
			
			m_pBgMask = getItem(GUI_BG_MASK);
			m_pBgMask.setHidden(true);
			
			getItem(GUI_SPARKLE_IMGS).setHidden(true);
			// set up pulse bits

			m_pFlame[0] = getItem(GUI_FLAME_LEFT);
			m_pFlame[1] = getItem(GUI_FLAME_RIGHT);
			
			for( int i=0; i<2; i++) {
				// Each flame's height factor drifts between 0.5 and 1 in legs of 100 time units,
				// so a flame never shrinks below half height.
				m_pulse[i].set(0.5f, 1, 100);
			}
			
			m_fFlameHeight = m_pFlame[0].getSize()[1];
			// This is the flame edge that stays fixed. With pos 10 and height 40 it is 50, and
			// update keeps that edge at 50 while the height changes.
			m_fFlameTop = m_pFlame[0].getPos()[1] + m_fFlameHeight;
			
			m_fScale = 1;
			
			// A random phase from 0 to 999 keeps several cards from bobbing in step.
			m_nFloatPhase = new Random().Next(65536)%1000;

			m_bMouseDown = false;
			m_bMouseOver = false;
		}		
		
		public void setMode(int nMode)
		{
			string[] sV;
			
			// set mode and load in data
			m_nMode = nMode;
			
			// read best progress ( set to default progress if none )
			sV = GlobalMembers.VAR_INDEX(SaveVars.SV_STAGE_SEL, nMode );
			this.m_nStage = GlobalMembers.g_pProfile.getVarI(sV[0],sV[1],0);
			
			// mode image
			GuiUberImage pImg = (GuiUberImage)getItem(GUI_MODE_IMG);
			// Mode 3 gives "ui/mode/mode_03.png".
			GlobalMembers.g_tmpStr = string.Format("ui/mode/mode_{0:D2}.png",m_nMode);
			pImg.setImage(GlobalMembers.g_tmpStr);
			
			GuiLabel pLbl = (GuiLabel)getItem(GUI_LBL_MODE_SCORE);
			sV = GlobalMembers.VAR_INDEX(SaveVars.SV_BEST_SCORE, nMode );
			ulong nScore = GlobalMembers.g_pProfile.getVarL(sV[0],sV[1],0);
			GlobalMembers.g_tmpWide.formatNumber(nScore, false);
			
			pLbl.setText(GlobalMembers.g_tmpWide.ToString());

			
			GuiItem pWhiteMask = getItem(GUI_WHITE_MASK);
			pWhiteMask.setHidden(true);
			
			if(isModeLocked()) {
				// explain how to unlock

				pWhiteMask.setHidden(false);
				
				pImg = (GuiUberImage) getItem(GUI_MODE_IMG);
				// give it a white mask behind it
				pImg.setColour(new PColour(1,1,1,0.7f));
				pImg.setTexMode(FCHelpers.TexMode.TEX_MODE_BLEND, 0.7f);
				
				GuiItem pUnlockInfo = getItem(GUI_UNLOCK_INFO);
				pUnlockInfo.setHidden(false);
				
				sV = GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED);
				int nLanded = GlobalMembers.g_pProfile.getVarI(sV[0],sV[1]);
					
				// Shows the planes still needed, never below zero. A mode that needs 50 planes,
				// with 20 landed, shows 30.
				GlobalMembers.g_tmpWide.formatNumber( Math.Max( GlobalMembers.g_pGameModes[nMode].nPlanesToUnlock - nLanded, 0 ), false);
				string szPrice = GlobalMembers.mgrStrings.formatString(505, GlobalMembers.g_tmpWide.ToString() );
				GuiLabel pLblVal = (GuiLabel)getItem(GUI_LBL_UNLOCK_PRICE);
				pLblVal.setText(szPrice);
				
				GuiPlaneLock pPlaneLock = (GuiPlaneLock) getItem(GUI_PLANE_LOCK);
				// 20 landed of 50 needed gives a fill of 0.4.
				pPlaneLock.setFillPercent( nLanded/ (float)GlobalMembers.g_pGameModes[nMode].nPlanesToUnlock );
				pPlaneLock.setHidden(false);
				
				// hide score info
				pUnlockInfo = getItem(GUI_SCORE_INFO);
				pUnlockInfo.setHidden(true);
				
				pUnlockInfo = getItem(GUI_PLAY_INFO);
				pUnlockInfo.setHidden(true);
				
				pUnlockInfo = getItem(GUI_SPARKLE_IMGS);
				pUnlockInfo.setHidden(false);
				
			
			} else {
				// make sure we are rendered with straight-up colours
				GuiUberImage pImgAlt = (GuiUberImage) getItem(GUI_MODE_IMG);
				// Alpha 0 with modulate leaves the mode image at its own colours, without the
				// white wash used when locked.
				pImgAlt.setColour(new PColour(1f,1f,1f,0f));
				pImgAlt.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE, 1);

				// display score info
				GuiItem pUnlockInfo = getItem(GUI_UNLOCK_INFO);
				pUnlockInfo.setHidden(true);
				
				pUnlockInfo = getItem(GUI_SCORE_INFO);
				// The score panel is hidden for mode 0 or when there is no best score, and the
				// play panel then takes its place.
				pUnlockInfo.setHidden(nScore==0 || m_nMode==0 );
				
				getItem(GUI_PLAY_INFO).setHidden( !pUnlockInfo.getHidden() );
				
				getItem(GUI_SPARKLE_IMGS).setHidden(true);
				getItem(GUI_PLANE_LOCK).setHidden(true);
				
			}			
		}
		
		public void setScale(float fScale)
		{
			this.m_fScale = fScale;	
		}
	
		public override bool mouseEvent(PtEvent e)
		{			
			if (base.mouseEvent(e))
				return true;
			
			// Events whose val is not 1 are left for others to handle.
			if( e.val != 1)
				return false;
			
			bool bWasMouseDown;

			bWasMouseDown = m_bMouseDown;
			
			m_vMouse.set((float)e.nx, (float)e.ny);
			
			// The hit test counts children, so a press on any part of the card counts.
			m_bMouseOver = pointOverIncChildren( new Vec2D((float)e.nx,(float)e.ny) );
			
			if (e.type == PTEventType.PTE_MOUSE_DOWN) {
				
				if( m_bMouseOver) {
					m_bMouseDown = true;
					// A press over the card claims the event at once.
					bWasMouseDown = true;
				}
				
			} else if (e.type == PTEventType.PTE_MOUSE_UP) {
				
				// dispatch the click event
				if( m_bMouseDown && m_bMouseOver) {
					GlobalMembers.mgrSound.play( 1, false );
					m_pOwner.guiEvent( GuiEventType.GUI_BTN_CLICK, this);
				}
				
				m_bMouseDown=false;
				
			}
			
			// Events are consumed while this card owns a press, including the release that ends
			// it, even when that release happens off the card.
			return bWasMouseDown;
		}
		
		public override void mouseCancel(bool bKidsOnly )
		{
			base.mouseCancel(bKidsOnly);
			
			// When only children are cancelled, this card keeps its own press state.
			if (!bKidsOnly) {
				m_bMouseDown = false;
				m_bMouseOver = false;
			}
		}		
		
		// do animation
		public override void update(int nDT)
		{
			base.update(nDT);
			
			// The darkening mask shows only while a press is held over the card.
			m_pBgMask.setHidden(true);
			// do mask
			if( m_bMouseDown && m_bMouseOver) {
				m_pBgMask.setHidden(false);
			}
			
			for( int i=0; i<2; i++) {
				m_pulse[i].update(nDT);
				
				Vec2D pSize = m_pFlame[i].getSize();
				// A pulse value of 0.5 on a height of 40 gives 20, and the position then becomes
				// 50 - 20 = 30.
				pSize[1] = this.m_fFlameHeight * m_pulse[i].getValue();
				m_pFlame[i].setSize(pSize);
				
				Vec2D pPos = m_pFlame[i].getPos();
				pPos[1] = m_fFlameTop - pSize[1];
				m_pFlame[i].setPos(pPos);
			}			
		}
		
		public bool isModeLocked()
		{
			string[] sV = new string[2];

			sV = GlobalMembers.VAR_INDEX(SaveVars.SV_MODE_UNLOCKED, m_nMode );

			// A mode is locked unless its unlocked flag is saved as true, so a profile with no
			// flag treats the mode as locked.
			return !GlobalMembers.g_pProfile.getVarB(sV[0],sV[1],false);
		}
		public override void render()
		{
			WPGL.glPushMatrix();
			
			// The sine swings between -0.5 and 0.5, which becomes a vertical bob of up to 2.5
			// units either way, with a cycle of about 2.2 seconds of scene time if scene time is
			// in milliseconds.
			float fAngle = (float) Math.Sin( (m_pOwner.m_nSceneTime + m_nFloatPhase) / 350.0f  ) * 0.5f;
			WPGL.glTranslatef(0,fAngle * 5, 0);
		
			Vec2D pCenter = this.getPos() + this.getSize() * 0.5f;
			// The card is moved to its centre, scaled, then moved back, so it grows and shrinks
			// about its middle rather than its corner.
			WPGL.glTranslatef(pCenter[0], pCenter[1], 0);
			WPGL.glScalef(this.m_fScale, this.m_fScale, 0);
			WPGL.glTranslatef(-pCenter[0], -pCenter[1], 0);
			// draw self and children, in turn
			base.render();
			WPGL.glPopMatrix();
		}
	}
}
