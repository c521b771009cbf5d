/*
 * Builds one clickable ship tile for a ship-selection menu. The constructor loads the tile layout
 * and sizes the item to its frame. setShip fills in the thumbnail and name. When the profile does
 * not own the ship, setShip also shows either planes-landed unlock progress or a buy price, and
 * scatters sparkle images over the tile. mouseEvent tracks a press that starts on the tile and
 * tells the owner scene about a click when the press is released over the tile. render scales the
 * tile about its centre and fades the image by lock and press state. Call setShip before
 * rendering, because m_bLocked and the ship index come from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;


	namespace FCArcade
    {
	public class GuiMenuShipItem : GuiItem
	{
		public const int GUI_SPARKLE_IMGS = 242879184;
		public const int GUI_MODE_FRAME = 238608245;
		public const int GUI_FLOAT_FRAME = 93666211;
		public const int GUI_MODE_IMG = 175264816;

		public const int GUI_UNLOCK_INFO = 31259584;
		public const int GUI_LBL_UNLOCK_PRICE = 180592512;
		
		public const int GUI_BTN_BUY = 27747574;
		public const int GUI_LBL_PRICE = 216411223;
		public const int GUI_IMG_COIN = 166907272;
		public const int GUI_LBL_NAME = 252865029;
		public const int GUI_PLANE_LOCK = 98410083;

		bool m_bMouseDown;
		bool m_bMouseOver;
		float m_fScale;
		bool m_bHighlight;
		int m_nFloatPhase;

		/// <summary>
		/// Last mouse position seen by mouseEvent.
		/// </summary>
		Vec2D m_vMouse = new Vec2D();
		ShipInfo m_ShipInfo = new ShipInfo();
		/// <summary>
		/// Lock state cached by setShip; render reads this copy, so a change in ownership shows
		/// only after setShip runs again.
		/// </summary>
		bool m_bLocked;
		public GuiMenuShipItem(Scene pOwner, int nID) : base(pOwner, nID, null, new Vec2D(0, 0), new Vec2D(1, 1), GuiItemAlign.GUI_ALIGN_BL)
		{
			
			loadLayout("menuShip_item");
			setCodeState(CodeStateEnum.CODE_ITEM);

			// The item takes the frame's size and the frame is moved to the origin, so the two
			// share the same bounds for hit-testing and centring.
			GuiItem itemFrame = getItem(GUI_MODE_FRAME);
			setSize(itemFrame.getSize());
			itemFrame.setPos(Vec2D.vZERO);
			// Sparkles stay hidden until setShip finds the ship locked.
			getItem(GUI_SPARKLE_IMGS).setHidden(true);

			m_fScale = 1.0f;
			m_bHighlight = false;
			m_nFloatPhase = RandomNumbers.NextNumber() % 1000;
			m_bMouseDown = false;
			m_bMouseOver = false;
		}
		public virtual void Dispose()
		{
		}

		public void setShip(ShipInfo si)
		{
			m_ShipInfo = si;
			// Must follow the assignment above, since isShipLocked reads m_ShipInfo.nIndex.
			m_bLocked = isShipLocked();

			GuiAnimFrame floatFrame = (GuiAnimFrame)getItem(GUI_FLOAT_FRAME);
			// Phase is offset by ship index (index 2 gives 0.5), so neighbouring tiles float out
			// of step.
			floatFrame.setPhase(si.nIndex * 0.25f);
			GuiUberImage img = (GuiUberImage)getItem(GUI_MODE_IMG);
			img.setImage(si.sThumbnail);
			GuiLabel nameLabel = (GuiLabel)getItem(GUI_LBL_NAME);
			nameLabel.setText(si.nName);
			if (m_bLocked)
			{
				
				img.setTexMode(FCHelpers.TexMode.TEX_MODE_BLEND, 0.7f);

				// Ships with a planes requirement unlock by landing planes; the others show a buy
				// button and price.
				if (si.nPlanes > 0)
				{
					getItem(GUI_BTN_BUY).setHidden(true);
					GuiItem unlockInfo = getItem(GUI_UNLOCK_INFO);
					unlockInfo.setHidden(false);
					string[] varPlanes = GlobalMembers.VAR(SaveVars.SV_PLANES_LANDED);
					int nPlanes = GlobalMembers.g_pProfile.getVarI(varPlanes[0], varPlanes[1]);
					// Remaining planes are clamped at zero: needing 50 with 60 landed shows 0, not
					// -10.
					GlobalMembers.g_tmpWide.formatNumber(Math.Max(si.nPlanes - nPlanes, 0));
					string tmpStr = GlobalMembers.mgrStrings.formatString(505, GlobalMembers.g_tmpWide.ToString());
					// Removes trailing NUL characters so they do not reach the label.
					tmpStr = tmpStr.TrimEnd('\0');

					GuiLabel unlockLabel = (GuiLabel)getItem(GUI_LBL_UNLOCK_PRICE);
					unlockLabel.setText(tmpStr);
					float fScale = GlobalMembers.g_GameState.nSpriteScale;
					Vec2D pSize = unlockInfo.getSize();
					// Widens the info panel to fit the text plus 20 sprite-scaled units of
					// padding; it never shrinks it.
					if (pSize[0] < unlockLabel.getTextWidth() + 20 * fScale)
						unlockInfo.setSize(new Vec2D(unlockLabel.getTextWidth() + 20 * fScale, unlockInfo.getSize()[1]));
					GuiPlaneLock @lock = (GuiPlaneLock)getItem(GUI_PLANE_LOCK);
					// Fill is landed divided by required, so 30 of 120 gives 0.25; the value is
					// not clamped.
					@lock.setFillPercent((float)nPlanes / (float)si.nPlanes);
					@lock.setHidden(false);
				}
				else
				{
					getItem(GUI_BTN_BUY).setHidden(false);
					getItem(GUI_PLANE_LOCK).setHidden(true);
					getItem(GUI_UNLOCK_INFO).setHidden(true);
					GlobalMembers.g_tmpWide.formatNumber(si.nPrice);
					GuiLabel priceLabel = (GuiLabel)getItem(GUI_LBL_PRICE);
					priceLabel.setText(GlobalMembers.g_tmpWide.ToString());
				}
				
				
				GuiItem pSparkles = getItem(GUI_SPARKLE_IMGS);
				pSparkles.setHidden(false);

				// Four slots per axis; each sparkle takes an unused x slot and an unused y slot,
				// so no two sparkles share a row or column.
				int[] _spawnPointsSeed = new int[] {0,1,2,3};
				List<int> xpoints = new List<int>(_spawnPointsSeed);
				List<int> ypoints = new List<int>(_spawnPointsSeed);
				GuiItem pChild = pSparkles.getChildren();
				// The loop stops when the children or the slots run out, so at most four children
				// of type 108 are placed.
				while (pChild != null && xpoints.Count>0 && ypoints.Count>0)
				{
					if (pChild.getType() == 108)
					{
						int nSpawn = RandomNumbers.NextNumber() % xpoints.Count;
						int nSpawnY = RandomNumbers.NextNumber() % ypoints.Count;
						
						Vec2D pos = new Vec2D();
						// A slot maps to a third of the size, so width 300 with slot 2 gives 200;
						// the child is then centred on that point.
						pos[0] = ((pSparkles.getSize()[0] * (int)xpoints[nSpawn]) / 3);
						pos[1] = ((pSparkles.getSize()[1] * (int)ypoints[nSpawnY]) / 3);
						pos = pos - (pChild.getSize() * 0.5f);
						pChild.setPos(pos);


						xpoints.RemoveAt(nSpawn);
						ypoints.RemoveAt(nSpawnY);
					}
					pChild = pChild.getNext();
				}
			}
			else
			{
				// Undoes the blend mode and sparkles a locked ship may have left, since one tile
				// can be given several ships.
				GuiUberImage img2 = (GuiUberImage)getItem(GUI_MODE_IMG);
				img2.setColour(new PColour(1f, 1f, 1f, 1f));
				img2.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE);
				getItem(GUI_SPARKLE_IMGS).setHidden(true);
				getItem(GUI_BTN_BUY).setHidden(true);
				getItem(GUI_PLANE_LOCK).setHidden(true);
				getItem(GUI_UNLOCK_INFO).setHidden(true);
			}
		}

		public void setScale(float fScale)
		{
			m_fScale = fScale;
		}

		public override bool mouseEvent(PtEvent e)
		{
			if (base.mouseEvent(e))
				return true;
			// Events whose val is not 1 are left to other handlers.
			if (e.val != 1)
				return false;

			// Starting from the held state means moves and the release of a captured press are
			// consumed.
			bool bCaptured = m_bMouseDown;

			m_vMouse.set(e.nx, e.ny);
			m_bMouseOver = pointOverIncChildren(new Vec2D((int)e.nx, (int)e.ny));
			if (e.type == PTEventType.PTE_MOUSE_DOWN)
			{


				// A press is captured only if it begins over the item or its children.
				if (m_bMouseOver)
				{
					m_bMouseDown = true;
					bCaptured = true;
				}
			}
			else if (e.type == PTEventType.PTE_MOUSE_UP)
			{
				if (m_bMouseDown)
				{
					// A click fires only if the release is also over the item, so dragging off
					// cancels it.
					if (m_bMouseOver)
					{
						GlobalMembers.mgrSound.play(1, false);
						m_pOwner.guiEvent(GuiEventType.GUI_BTN_CLICK, this);
					}
				}
				m_bMouseDown = false;
			}
			return bCaptured;
		}

		/// <summary>
		/// With bKidsOnly set, only the children are cancelled and this tile keeps its press state.
		/// </summary>
		public override void mouseCancel(bool bKidsOnly = false)
		{
			base.mouseCancel(bKidsOnly);
			if (!bKidsOnly)
			{
				m_bMouseDown = false;
				m_bMouseOver = false;
			}
		}

		public override void update(int nDT)
		{
			base.update(nDT);
		}

		

		public override void render()
		{
			// Translate to the centre, scale, then translate back, so the tile grows about its
			// middle rather than its corner.
			WPGL.glPushMatrix();

			Vec2D pos = getPos() + (getSize() * 0.5f);
			WPGL.glTranslatef(pos[0], pos[1], 0);
			WPGL.glScalef(m_fScale, m_fScale, 0);
			WPGL.glTranslatef(-pos[0], -pos[1], 0);
			GuiUberImage img = (GuiUberImage)getItem(GUI_MODE_IMG);
			// Locked and pressed gives 0.6 × 0.7 = 0.42 alpha and a blend of 0.58; the untouched
			// case uses modulate.
			float fAlpha = 1;
			if (m_bLocked)
				fAlpha *= 0.6f;
			if (m_bMouseDown && m_bMouseOver)
				fAlpha *= 0.7f;
			if (fAlpha < 1.0f - 0.001f)
				img.setTexMode(FCHelpers.TexMode.TEX_MODE_BLEND, 1.0f - fAlpha);
			else
				img.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE);
			img.setColour(new PColour(1, 1, 1, fAlpha));
			base.render();

			WPGL.glPopMatrix();

		}


		/// <summary>
		/// Reports a press still being held, not a completed click.
		/// </summary>
		public bool isClicked()
		{
			return m_bMouseDown;
		}

		public int getShip()
		{
			return m_ShipInfo.nIndex;
		}

		public bool isShipLocked()
		{
			// Locked means the profile's owned flag for this ship index is false.
			string[] varShipOwned = GlobalMembers.VAR_INDEX(SaveVars.SV_SHIP_OWNED, m_ShipInfo.nIndex);
			return !GlobalMembers.g_pProfile.getVarB(varShipOwned[0], varShipOwned[1]);
		}

	}
}
