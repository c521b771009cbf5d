/*
 * Lets the player pick a bot for one equip slot from a horizontal snap-scroll carousel of owned,
 * compatible bots, with an extra "more" entry at the end that opens the bot shop. showScene builds
 * one hidden GuiBotItem per bot plus the "more" item. setSlot or regainFocus then calls
 * updateActiveBots, which decides which bots are active, shows them and sets the scroll range.
 * Each update lays out the visible items by their position among active bots and refreshes the
 * description and equip button when the scroll value changes. Button clicks fade the frame out,
 * and the GUI_FRAME_OUT event finishes the action by pushing or popping a scene.
 */
using System;

namespace FCArcade
{
	public class SceneBotSelect : Scene
	{
		public const int GUI_BTN_MORE_BG = 207208705;
		public const int GUI_BTN_MORE = 17616621;
		public const int GUI_MORE_GLOW = 42846841;
		public const int GUI_MORE_BUBBLE = 52717240;
		public const int GUI_MORE_PLUS = 43170468;
		public const int GUI_BTN_BOT_BG = 26972659;
		public const int GUI_IMG_BOT_ITEM = 130183421;
		public const int GUI_BTN_BOT_CLOUD = 162136425;
		public const int GUI_BOT_LABEL = 129789513;
		public const int GUI_GRADIENT_TOP = 48423066;
		public const int GUI_GLOW = 159878803;
		public const int GUI_IMG_HULL = 167093588;
		public const int GUI_FRAME = 220186928;
		public const int GUI_SELECTION_GLOW = 63337583;
		public const int GUI_BOT_DESC_PANEL = 102928524;
		public const int GUI_LBL_DESC = 252510211;
		public const int GUI_BTN_EQUIP = 19169011;
		public const int GUI_LBL_EQUIP = 203343432;
		public const int GUI_LBL_TITLE = 220843750;
		public const int GUI_SCROLL = 155531544;
		public const int GUI_BOT_POSITION = 157422718;
		public const int GUI_BTN_BACK = 17205579;
		public const int GUI_CURRENCY = 16271982;

		
		/// <summary>
		/// Per-bot carousel state. bActive means the bot takes a carousel position. bEquipped is
		/// set when the bot is assigned to a slot other than m_nSlot.
		/// </summary>
		protected class BotInfo
		{
			public bool bActive;
			public bool bEquipped;
			public GuiBotItem pItem;
		};

		/// <summary>
		/// Number of carousel positions: the active bots, plus one while the "more" entry is shown.
		/// </summary>
		protected int m_nNumActiveBots;
		/// <summary>
		/// Indexed by bot number. The entries are created once in the constructor and reused on
		/// every showScene.
		/// </summary>
		protected BotInfo[] m_pBots = new BotInfo[ DefineConstants.NUM_BOTS ];
		/// <summary>
		/// All bot items share this ID. Click handlers and renderCustomItem treat the instance
		/// number from getInstance as the bot index.
		/// </summary>
		protected int m_nBotItemId;
		protected GuiBotItem m_pMoreItem;
		protected bool m_bMoreShown;
		protected int m_nMoreItemId;
		/// <summary>
		/// Slider texture, loaded in showScene and released in hideScene.
		/// </summary>
		protected int m_nImgDot;
		protected bool m_bScrollLock;
		/// <summary>
		/// Opacity of the scroll slider drawn in render. update raises it while dragging and lowers
		/// it once the scroll rests.
		/// </summary>
		protected float m_fScrollAlpha;
		/// <summary>
		/// Scroll value whose description was last shown. Setting it to -1 forces update to refresh
		/// the description and equip button.
		/// </summary>
		protected int m_nLastScrollValue;
		protected SceneGame m_pGame;
		protected SceneBuffs m_pSceneBuffs;

		protected GuiFadeFrame m_pFrame;
		protected GuiSnapScroll m_pScroll;
		protected float m_fSelectionFade;
		protected float m_fSelectionRot;
		/// <summary>
		/// Slot being edited. It stays -1 until setSlot, and while it is -1 update does no layout
		/// and the equip click does not assign a bot.
		/// </summary>
		protected int m_nSlot;

		
		public SceneBotSelect( string sName )
			: base( sName )
		{
			for( int i = 0; i < DefineConstants.NUM_BOTS; i++ )
			{
				m_pBots[ i ] = new BotInfo();
			}
		}
		
		public virtual void Dispose( )
		{
		}

		public override void showScene()
		{
			base.showScene();

			m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene( "game", false );
			m_pSceneBuffs = (SceneBuffs)GlobalMembers.g_pEng.getScene( "buffs", false );

			// Grab some stuff out of the menu gui for convenience
			m_pFrame = (GuiFadeFrame)m_Gui.getItem( SceneBotSelect.GUI_FRAME, 0 );

			FCHelpers.setButtonSound( this, SceneBotSelect.GUI_BTN_BACK, SoundConstant.SND_CANCEL );
			m_Gui.getItem( SceneBotSelect.GUI_BTN_BACK, 0 ).setHidden( true );

			// Darkens only the RGB channels (indices 0 to 2) by 10%, for example 1.0 becomes 0.9.
			// Alpha is left as it is.
			PColour pCol = m_pGame.getEdgeColour();
			for( int i = 0; i < 3; i++ )
			{
				pCol[ i ] = pCol[ i ] * 0.9f;
			}
			GuiItem pGlow = m_Gui.getItem( SceneBotSelect.GUI_GRADIENT_TOP, 0 );
			pGlow.setColour( new PColour(pCol) );

			m_bScrollLock = false;
			m_fScrollAlpha = 0;
			m_nLastScrollValue = -1;
			m_pScroll = (GuiSnapScroll)m_Gui.getItem( SceneBotSelect.GUI_SCROLL, 0 );
			// One scroll step is 120 pixels at sprite scale. render uses the same 120 × scale to
			// turn the offset into slider pixels.
			m_pScroll.setInterval( 120 * GlobalMembers.g_GameState.nSpriteScale );
			// Placeholder range only; updateActiveBots replaces it with the real count.
			m_pScroll.setRange( 0, DefineConstants.NUM_BOTS );
			m_pScroll.setMinimumDistance( 16 );

			m_nBotItemId = m_Gui.getFreeIds( 1 );

			for( int i = 0; i < DefineConstants.NUM_BOTS; i++ )
			{
				m_pBots[ i ].bActive = false;

				// Created at zero position and unit size. update sets position and scale every
				// frame.
				m_pBots[ i ].pItem = new GuiBotItem( this, m_nBotItemId, Vec2D.vZERO, new Vec2D( 1, 1 ) );
				// Custom render hands these parts to renderCustomItem, which makes them bob.
				m_pBots[ i ].pItem.getItem( SceneBotSelect.GUI_IMG_BOT_ITEM, 0 ).setCustomRender( true );
				m_pBots[ i ].pItem.getItem( SceneBotSelect.GUI_BTN_BOT_CLOUD, 0 ).setCustomRender( true );
				m_pBots[ i ].pItem.setHidden( true );
				m_pBots[ i ].pItem.setBot( i );
				m_pFrame.addChild( m_pBots[ i ].pItem, m_pScroll );
			}
			
			m_nMoreItemId = m_Gui.getFreeIds( 1 );
			m_pMoreItem = new GuiBotItem( this, m_nMoreItemId, Vec2D.vZERO, new Vec2D( 1, 1 ) );
			m_pMoreItem.getItem( SceneBotSelect.GUI_MORE_GLOW, 0 ).setCustomRender( true );
			m_pMoreItem.getItem( SceneBotSelect.GUI_MORE_PLUS, 0 ).setCustomRender( true );
			m_pMoreItem.setHidden( true );
			m_pFrame.addChild( m_pMoreItem, m_pScroll );
			m_bMoreShown = false;

			m_nImgDot = GlobalMembers.mgrTexture.load( "buffs/bots_dot.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1 );

			m_fSelectionFade = 1;
			m_fSelectionRot = 0;
			// m_nSlot at -1 keeps update from laying out items until setSlot is called.
			m_nSlot = -1;
		}

		public override void hideScene()
		{
			base.hideScene();
			GlobalMembers.mgrTexture.unload( ref m_nImgDot );
		}

		/// <summary>
		/// Called when a pushed scene such as the shop or bot info closes. Ownership may have
		/// changed, so the active bots are rebuilt after any pending press is cancelled.
		/// </summary>
		public override void regainFocus( Scene pOldTop )
		{
			mouseCancel();
			updateActiveBots();
		}

		public override void loseFocus( Scene pNewTop )
		{
		}

		public override bool mouseEvent( PtEvent evt )
		{
			// Input is dropped while the frame is fading, so a click cannot start a second fade.
			if( !m_pFrame.finishedAnim() )
				return false;

			bool ret = false;
			if( GlobalMembers.g_pEng.getTopScene() == this )
				ret = base.mouseEvent( evt );

			return ret;
		}

		public void mouseCancel()
		{
			for( GuiItem pChild = m_Gui.getChildren( ); pChild != null; pChild = pChild.getNext( ) ) 
				pChild.mouseCancel( false );
		}

		
		public override void guiEvent( GuiEventType type, GuiItem pItem )
		{
			// Clicks that reach this scene while another scene is on top are ignored.
			if( GlobalMembers.g_pEng.getTopScene() != this )
				return;

			int id = pItem.getID();
			
			if( type == GuiEventType.GUI_BTN_CLICK )
			{
				switch( id )
				{
					case SceneBotSelect.GUI_BTN_BACK:
					{
						m_pFrame.fadeOut( pItem );
						break;
					}
					
					case SceneBotSelect.GUI_CURRENCY:
					{
						GuiCurrency pCurr = (GuiCurrency)m_Gui.getItem( SceneBotSelect.GUI_CURRENCY, 0 );
						SceneBuffShop pShop = (SceneBuffShop)GlobalMembers.g_pEng.pushScene( "buffshop", null, false );
						pShop.setShop( pCurr.getShopForCurrency( pCurr.getClickedCurrency( ) ) );
						break;
					}
					
					
					// The first tap on a bot that is off centre scrolls it to the centre. A tap on
					// the centred bot opens its info scene.
					case 72250110:
					case 72253048:
					case SceneBotSelect.GUI_BOT_LABEL:
					case SceneBotSelect.GUI_BTN_BOT_CLOUD:
					{
						// Get the index
						int nBot = m_Gui.getInstance( pItem, 0 );

						// If it's not the current one, snap to this
						if( getActiveBotIndex( nBot ) != m_pScroll.getValue( ) )
						{
							m_pScroll.setValue( getActiveBotIndex( nBot ), false );
							break;
						}

						// If we selected it, show obtain screen
						SceneBuffInfo pScene = new SceneBuffInfo( "buffinfo" );
						GlobalMembers.g_pEng.pushScene( pScene, null, false );
						pScene.setBuff( nBot );

						GlobalMembers.mgrSound.play( SoundConstant.SND_BUTTON, false );
						break;
					}

					// Tapping the centred bot's background re-dispatches as an equip click, so the
					// equip rules below apply. Tapping an off-centre bot only scrolls to it.
					case SceneBotSelect.GUI_BTN_BOT_BG:
					{
						int nBot = m_Gui.getInstance( pItem, 0 );
						if( getActiveBotIndex( nBot ) == m_pScroll.getValue( ) )
						{
							guiEvent( GuiEventType.GUI_BTN_CLICK, m_Gui.getItem( SceneBotSelect.GUI_BTN_EQUIP, 0 ) );
							GlobalMembers.mgrSound.play( SoundConstant.SND_BUTTON, false );
						}
						else
							m_pScroll.setValue( getActiveBotIndex( nBot ), false );
						break;
					}

					// The shop is not opened here; it opens in the GUI_FRAME_OUT branch once the
					// fade completes.
					case SceneBotSelect.GUI_BTN_MORE:
					case SceneBotSelect.GUI_BTN_MORE_BG:
					{
						m_pFrame.fadeOut( pItem );
						break;
					}

					// A bot assigned to another slot shows a message box. A bot with zero energy
					// opens its info scene without fading. Otherwise the bot goes into m_nSlot.
					// When there is no slot or no selection, the click just fades out. The pop
					// happens on GUI_FRAME_OUT.
					case SceneBotSelect.GUI_BTN_EQUIP:
					{
						if( m_nSlot != -1 )
						{
							int nBot = getSelectedBot( );
							if( nBot != -1 )
							{
								if( m_pBots[ nBot ].bEquipped )
								{
									SceneMsgBox pMsgBox = (SceneMsgBox)GlobalMembers.g_pEng.pushScene( "msgbox", null, false );
									pMsgBox.init( this, MsgType.MSGBOX_OK, -1, 223, -1, -1, false );
									break;
								}
								else if( GlobalMembers.g_pBots[ nBot ].getEnergy( ) == 0 )
								{
									SceneBuffInfo pScene = new SceneBuffInfo( "buffinfo" );
									GlobalMembers.g_pEng.pushScene( pScene, null, false );
									pScene.setBuff( nBot );
									break;
								}
								else
								{
									GlobalMembers.g_GameState.setBot( nBot, m_nSlot );
								}
							}
						}
							
						m_pFrame.fadeOut( pItem );
						break;
					}

					default:
					{
						break;
					}
				}
			}
			else if( type == GuiEventType.GUI_FRAME_OUT )
			{
				switch( id )
				{
					// Fades the frame back in before pushing the shop, so the carousel is visible
					// again when the shop closes.
					case SceneBotSelect.GUI_BTN_MORE:
					case SceneBotSelect.GUI_BTN_MORE_BG:
					{
						m_pFrame.fadeIn( null );
						SceneBuffShop pShop = (SceneBuffShop)GlobalMembers.g_pEng.pushScene( "buffshop", null, false );
						pShop.setShop( ShopType.SHOP_BOTS );
						break;
					}
					case SceneBotSelect.GUI_BTN_EQUIP:
					case SceneBotSelect.GUI_BTN_BACK:
					{
						GlobalMembers.g_pEng.popScene( );
						break;
					}
				}
			}
		}
		
		
		public override void update( int nDT )
		{
			// The platform back button is treated as a back click and the flag is cleared, so it
			// is handled once.
			if( GlobalMembers.g_bHandleBackButton )
			{
				GlobalMembers.g_bHandleBackButton = false;
				guiEvent( GuiEventType.GUI_BTN_CLICK, m_Gui.getItem( SceneBotSelect.GUI_BTN_BACK, 0 ) );
			}

			base.update( nDT );

			if( !m_bActive )
				return;

			// If the slot wasn't set, don't update
			if( m_nSlot == -1 )
				return;

			if( m_pGame.m_bActive )
			{
				// Bring the world shop to life
				m_pGame.updateScrolling( nDT, 0.2f );
				m_pGame.m_Particles.update( nDT );
				m_pGame.showBars( false, false );
				m_pGame.updateBars( nDT );
			}

			// Dragging raises the slider alpha toward 1 in steps of 0.01 × nDT. At rest it falls
			// toward 0 in steps of 0.002 × nDT. While the scroll coasts without a drag, the alpha
			// holds.
			if( m_pScroll.isDragging( ) )
			{
				MathHelpers.match( ref m_fScrollAlpha, 1, nDT * 0.01f );
			}
			else if( !m_pScroll.isMoving( ) )
			{
				MathHelpers.match( ref m_fScrollAlpha, 0, nDT * 0.002f );
			}

			// Calculate some scales and positions
			GuiItem pItem = m_Gui.getItem( SceneBotSelect.GUI_BOT_POSITION, 0 );
			Vec2D vCenter = pItem.getScreenPos( ) + pItem.getSize( ) * 0.5f;
			float fSpriteScale = GlobalMembers.g_GameState.nSpriteScale;
			Vec2D vPos = new Vec2D( );
			int nActAt = 0, nCurAt = 0;
			// Runs NUM_BOTS + 1 times, and the last pass places the "more" item. nCurAt only
			// advances for placed items, so inactive bots leave no gap.
			for( int i = 0; i <= DefineConstants.NUM_BOTS; i++ )
			{
				vPos[0] = m_Gui.getSize()[ 0 ] * 0.5f + m_pScroll.getItemOffset( nCurAt );
				vPos[1] = vCenter[1];

				// Set the position, move it up/down
				float fDist = System.Math.Abs( nCurAt - m_pScroll.getOffset( ) );
				float fScale = MathHelpers.lerp( 1.0f, 0.6f, fDist );
				vPos[1] += MathHelpers.lerp( 0f, -15f * fSpriteScale, fDist );

				// Shift left/right to get right overlap
				if( fDist > 1.0f )
					fDist = 2.0f - fDist;
				fDist = MathHelpers.lerp( 0f, 15f * fSpriteScale, fDist );
				if( nCurAt < m_pScroll.getOffset( ) )
					vPos[0] -= fDist;
				else
					vPos[0] += fDist;

				if( i == DefineConstants.NUM_BOTS )
				{
					m_pMoreItem.setPos( new Vec2D( vPos ) );
					m_pMoreItem.setScale( fScale );
					nCurAt++;
				}
				else if( m_pBots[ i ].bActive )
				{
					m_pBots[ i ].pItem.setPos( new Vec2D( vPos ) );
					m_pBots[ i ].pItem.setScale( fScale );
					nCurAt++;
				}
			}

			// Recalclulate type
			if( m_nLastScrollValue != m_pScroll.getValue( ) )
			{
				m_nLastScrollValue = m_pScroll.getValue( );

				GuiLabel pLblDesc = (GuiLabel)m_Gui.getItem( GUI_LBL_DESC, 0 );
				pLblDesc.m_nAlign = 34;

				GuiButton pBtnEquip = (GuiButton)m_Gui.getItem( SceneBotSelect.GUI_BTN_EQUIP, 0 );
				GuiLabel pLblEquip = (GuiLabel)m_Gui.getItem( SceneBotSelect.GUI_LBL_EQUIP, 0 );

				int nSelectedBot = getSelectedBot( );
				// 15 is the value getSelectedBot returns for the "more" entry, which has no equip
				// action, so the equip button is hidden.
				if( nSelectedBot == 15 )
				{
					pLblDesc.setText( 203 );

					pBtnEquip.setHidden( true );
				}
				else if( nSelectedBot != -1 )
				{
					pLblDesc.setText( GlobalMembers.g_pBotInfo[ nSelectedBot ].nText + 3 );

					pBtnEquip.setHidden( false );

					// The label follows the same zero-energy rule as the equip click, which opens
					// bot info instead of equipping.
					if( GlobalMembers.g_pBots[ nSelectedBot ].getEnergy( ) == 0 )
						pLblEquip.setText( 204 );
					else
						pLblEquip.setText( 235 );
				}
			}

			// Highlight based on scroll
			float fLastOffset = m_pScroll.getOffset( );
			// While scrolling, the selection glow quickly dims toward 0.2; afterwards it slowly
			// returns to full.
			if( m_pScroll.isScrolling( ) )
			{
				MathHelpers.match( ref m_fSelectionFade, 0.2f, 0.010f * nDT );
				m_fSelectionRot += System.Math.Abs( m_pScroll.getOffset() - fLastOffset ) * 0.1f;
			}
			else
			{
				MathHelpers.match( ref m_fSelectionFade, 1.0f, 0.0010f * nDT );
			}

			// At rest the glow turns by nDT/15000 per frame. renderCustomItem multiplies by -360
			// degrees, so that is one full turn every 15 seconds.
			if( !m_pScroll.isDragging() )
				m_fSelectionRot += nDT / 15000f;

			fLastOffset = m_pScroll.getOffset();
		}
		
		public override void render( bool bTop )
		{
			helper.set2DViewport();
			base.render( bTop );

			float fFade = m_pFrame.getProgress( );

			int w = GlobalMembers.g_pEng.getScreenWidth( false );
			float nScale = GlobalMembers.g_GameState.nSpriteScale;

			// Draw slider
			if( bTop )
			{
				// Slider geometry at scale 1 with 4 active positions and width 490: travel 360,
				// track 480, bar 480 × (1 − 360/2100) ≈ 397.7. At offset 1.5, x is 180 and the bar
				// sits at (480 − 397.7) × 0.5 ≈ 41.1.
				float x = m_pScroll.getOffset( ) * 120 * nScale;
				float fSliderDist = ( m_nNumActiveBots - 1 ) * 120 * nScale;
				float fIndX = ( w - 10 * nScale );
				float fIndW = fIndX * ( 1.0f - fSliderDist / (21 * 100 * nScale) );
				float fIndPos = fSliderDist > 0 ? ( fIndX - fIndW ) * ( x / fSliderDist ) : x;

				// Overscroll past either end shrinks the bar instead of moving it outside the
				// track.
				if( fIndPos < 0 )
				{
					fIndW += fIndPos;
					fIndPos = 0;
				}
				else if( fIndPos > (fIndX - fIndW) )
					fIndW = fIndX - fIndPos;

				helper.setBlend( helper.BlendMode.BLEND_NORMAL, false );
				// The slider fades with both the drag alpha and the frame's fade progress.
				WPGL.glColor4f( 1, 1, 1, m_fScrollAlpha * fFade );
				helper.drawImageStretch( m_nImgDot, 5 * nScale + fIndPos, 1 * nScale, fIndW,
					GlobalMembers.mgrTexture.getImgSize(m_nImgDot, true)[1], 0, 0, false );
			}
		}

		public override void renderCustomItem( GuiItem pItem )
		{
			float fSpriteScale = GlobalMembers.g_GameState.nSpriteScale;

			if( pItem.getID( ) == SceneBotSelect.GUI_IMG_BOT_ITEM )
			{
				int nBot = m_Gui.getInstance( pItem, 0 );
				// Bobs on a 1500 ms cosine cycle with a 2 × sprite scale amplitude. The phase
				// shifts by 0.4π per bot so neighbouring bots move out of step.
				float fTime = (m_nSceneTime % 1500) / 1500f;
				float fOffset = (float)System.Math.Cos( nBot * (float)System.Math.PI * 0.4f + 2 * (float)System.Math.PI * fTime  ) * 2f * fSpriteScale;
				
				WPGL.glPushMatrix( );
				WPGL.glTranslatef( 0, fOffset, 0 );
				pItem.render();
				WPGL.glPopMatrix( );
			}
			else if( pItem.getID( ) == SceneBotSelect.GUI_BTN_BOT_CLOUD )
			{
				int nBot = m_Gui.getInstance( pItem, 0 );
				float fTime = (m_nSceneTime % 1500) / 1500f;
				// The cloud uses the same cycle at half the amplitude and a quarter-π later, so it
				// trails the bot image.
				float fOffset = (float)System.Math.Cos( nBot * (float)System.Math.PI * 0.4f + 2 * (float)System.Math.PI * fTime + System.Math.PI * 0.25f  ) * 1f * fSpriteScale;
				
				WPGL.glPushMatrix( );
				WPGL.glTranslatef( 0, fOffset, 0 );
				pItem.render();
				WPGL.glPopMatrix( );
			}
			else if( pItem.getID( ) == SceneBotSelect.GUI_MORE_GLOW || pItem.getID( ) == SceneBotSelect.GUI_MORE_PLUS )
			{
				// The glow turns -360 degrees every 5000 ms. In the second half of each 1000 ms,
				// both parts pulse up to 1.15 and back: at 1750 ms, t is 0.5, 1 − |cos(π/2)| is 1,
				// and the scale is 1.15.
				float fRot = 0;
				if( pItem.getID( ) == SceneBotSelect.GUI_MORE_GLOW )
					fRot = -360f * (m_nSceneTime % 5000) / 5000f;

				float fScale = (m_nSceneTime % 1000) / 1000f;
				if( fScale > 0.5f )
				{
					fScale = (fScale - 0.5f) * 2;
					fScale = (float)(1.0 - System.Math.Abs( System.Math.Cos( System.Math.PI * fScale ) ) );
					fScale = 1.0f + 0.15f * fScale;
				}
				else
					fScale = 1;

				// Moving to the centre, transforming and moving back makes the rotation and scale
				// pivot on the item's centre.
				Vec2D vCenter = pItem.getScreenPos() + pItem.getSize() * 0.5f;
				WPGL.glPushMatrix( );
				WPGL.glTranslatef( vCenter[ 0 ], vCenter[ 1 ], 0 );
				WPGL.glRotatef( fRot, 0, 0, 1 );
				WPGL.glScalef( fScale, fScale, 1 );
				WPGL.glTranslatef( -vCenter[ 0 ], -vCenter[ 1 ], 0 );
				pItem.render();
				WPGL.glPopMatrix( );
			}
			else if( pItem.getID( ) == SceneBotSelect.GUI_SELECTION_GLOW )
			{
				Vec2D vCenter = pItem.getScreenPos() + pItem.getSize() * 0.5f;
				WPGL.glPushMatrix( );
				WPGL.glTranslatef( vCenter[ 0 ], vCenter[ 1 ], 0 );
				WPGL.glRotatef( -360 * m_fSelectionRot, 0, 0, 1 );
				WPGL.glTranslatef( -vCenter[ 0 ], -vCenter[ 1 ], 0 );

				PColour pCol = pItem.getColour( );
				// The glow's alpha is rewritten before each draw, so it follows both the selection
				// fade and the frame fade.
				pCol[ 3 ] = m_fSelectionFade * m_pFrame.getProgress( );
				pItem.setColour( new PColour( pCol.r, pCol.g, pCol.b, pCol.a ) );

				pItem.render( );
				
				WPGL.glPopMatrix( );
			}
			else
			{ // Normal render
				pItem.render( );
			}
		}

		/// <summary>
		/// Rebuilds the active bots for the new slot, then snaps the carousel to the bot equipped
		/// in that slot, if it is active.
		/// </summary>
		public void setSlot( int nSlot )
		{
			m_nSlot = nSlot;

			updateActiveBots( );

			// Figure out what to snap to
			int nEquip = GlobalMembers.g_GameState.nBotEquip[ nSlot ];
			if( nEquip != -1 )
			{
				int nActiveIndex = getActiveBotIndex( nEquip );
				if( nActiveIndex != -1 )
				{
					m_pScroll.setValue( nActiveIndex, true );
				}
			}
		}

		/// <summary>
		/// A bot is skipped if it is not owned or not compatible. A bot assigned to a different
		/// slot is marked bEquipped and skipped; this check needs m_nSlot to be set. Every other
		/// bot becomes visible and takes the next position.
		/// </summary>
		public void updateActiveBots( )
		{
			int nBotsOwned = 0;
			m_nNumActiveBots = 0;
			for( int i = 0; i < DefineConstants.NUM_BOTS; i++ )
			{
				m_pBots[ i ].pItem.setHidden( true );

				if( !GlobalMembers.g_pBots[ i ].isOwned( ) )
				{
					m_pBots[ i ].bActive = false;
					continue;
				}

				nBotsOwned++;

				if( !GlobalMembers.g_GameState.isCompatibleBot( i ) )
				{
					m_pBots[ i ].bActive = false;
					continue;
				}

				// Check to see if we have an exisiting slot
				int nSlot = GlobalMembers.g_GameState.getBotSlot( i );
				if( nSlot != -1 && m_nSlot != -1 && nSlot != m_nSlot )
				{
					m_pBots[ i ].bEquipped = true;
					continue;
				}

				m_pBots[ i ].bEquipped = false;
				m_pBots[ i ].bActive = true;
				m_nNumActiveBots++;
				m_pBots[ i ].pItem.setHidden( false );
				m_pBots[ i ].pItem.setBot( i );
			}

			// If any bot is unowned, the "more" entry is added as the last carousel position.
			if( nBotsOwned < DefineConstants.NUM_BOTS )
			{
				m_nNumActiveBots++;
				m_bMoreShown = true;
				m_pMoreItem.setHidden( false );
			}
			else
			{
				m_bMoreShown = false;
				m_pMoreItem.setHidden( true );
			}

			m_pScroll.setRange( 0, m_nNumActiveBots - 1 );
			m_nLastScrollValue  = -1;
		}

		public void setSelectedBot( int nBot )
		{
			setSelectedBot( nBot, false );
		}

		/// <summary>
		/// Bots that are not active are ignored, and the scroll stays where it is.
		/// </summary>
		public void setSelectedBot( int nBot, bool bSnap )
		{
			if( nBot != -1 )
			{
				int nActiveIndex = getActiveBotIndex( nBot );
				if( nActiveIndex != -1 )
				{
					m_pScroll.setValue( nActiveIndex, bSnap );
				}
			}
		}

		/// <summary>
		/// Maps the scroll value back to a bot. For example, with active bots 0, 2 and 5 plus
		/// "more", there are 4 positions: value 1 gives bot 2 and value 3 gives 15. Returns -1 when
		/// no position matches.
		/// </summary>
		public int getSelectedBot( )
		{
			if( m_bMoreShown && m_pScroll.getValue( ) == m_nNumActiveBots - 1 )
				return 15;

			int nActIndex = 0;
			for( int i = 0; i < DefineConstants.NUM_BOTS; i++ )
			{
				if( !m_pBots[ i ].bActive )
					continue;

				if( nActIndex == m_pScroll.getValue() )
					return i;

				nActIndex++;
			}

			return -1;
		}

		/// <summary>
		/// Inverse mapping: counts the active bots before nBot, so bot 5 above gives 2. Returns -1
		/// for an inactive or out-of-range bot.
		/// </summary>
		protected int getActiveBotIndex( int nBot )
		{
			int nActIndex = 0;
			for( int i = 0; i < DefineConstants.NUM_BOTS; i++ )
			{
				if( i == nBot )
				{
					if( m_pBots[ i ].bActive )
						return nActIndex;
					else
						return -1;
				}

				if( m_pBots[ i ].bActive )
					nActIndex++;
			}

			return -1;
		}
	}
}
