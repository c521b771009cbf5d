/*
 * Keeps a tree of GUI items, each linked to its parent, its first and last child, and its previous
 * and next sibling. Every item stores separate landscape (L) and portrait (P) positions and sizes.
 * Screen positions come from the parent's screen position plus the item's alignment, and
 * updateScreenPos pushes them down through updateChildrenOffsets. loadLayout reads a .gui file,
 * and createChildren rebuilds the tree in pre-order by dispatching each record to a type-specific
 * createItem. removeAllChildren queues detached items in a static list that finaliseRemove later
 * deletes, so it must be called for those items to be freed.
 */
namespace PelvoTro {
	using static GlobalMembers;
	using static helper;


	public class GuiItem {
		protected int m_nID;
		/// <summary>
		/// Scene that receives custom-render requests in renderKids and whose m_Gui setting can
		/// turn off layout loading.
		/// </summary>
		public Scene m_pOwner;
		public bool m_bDisableSaving;
		protected GuiItem m_pParent;
		/// <summary>
		/// Head of this item's child list; m_pLastChild is its tail, so appending and back-to-front
		/// traversal need no walk.
		/// </summary>
		protected GuiItem m_pChildren;
		protected GuiItem m_pLastChild;
		protected GuiItem m_pNext;
		protected GuiItem m_pPrev;

		/// <summary>
		/// Position relative to the parent, kept once per orientation; getPos and setPos choose
		/// between the pair using the platform's current orientation.
		/// </summary>
		protected Vec2D m_vPosL = new Vec2D(0f);
		protected Vec2D m_vPosP = new Vec2D(0f);

		protected GuiItemAlign m_eAlign;

		/// <summary>
		/// Offsets are the parent's screen position, as passed in by the parent, kept so that
		/// setPos and setSize can recompute without the parent.
		/// </summary>
		protected Vec2D m_vOffsetPosL = new Vec2D(0f);
		protected Vec2D m_vOffsetPosP = new Vec2D(0f);
		/// <summary>
		/// Derived values written only by updateScreenPos; they go stale if positions or alignment
		/// change without a recompute.
		/// </summary>
		protected Vec2D m_vScreenPosL = new Vec2D(0f);
		protected Vec2D m_vScreenPosP = new Vec2D(0f);

		protected bool m_bAutoSizeToData;

		protected Vec2D m_vSizeL = new Vec2D(0f);
		protected Vec2D m_vSizeP = new Vec2D(0f);

		protected int m_nImg;
		/// <summary>
		/// Id of the generated grayscale texture, or -1 until enableGrayscale(true) builds it.
		/// </summary>
		protected int m_nImgDisable = -1;
		protected PColour m_Colour = new PColour(1f,1f,1f,1f);
		protected BlendMode m_eBlendMode = BlendMode.BLEND_NORMAL;
		protected bool m_bFreeTexture;
		/// <summary>
		/// Chooses between m_nImg and m_nImgDisable when drawing; it does not create the grayscale
		/// texture.
		/// </summary>
		protected bool m_bIsGrayscale;
		protected bool m_bStretch;
		/// <summary>
		/// Centre width and height passed to the stretch draw helpers when m_bStretch is set.
		/// </summary>
		protected float m_nStretchCW;
		protected float m_nStretchCH;
		protected bool m_bStretchAsym;
		protected bool m_bHidden;
		protected bool m_bCustomRender;
		protected bool m_bDown;
		protected bool m_bMoveable;

		protected bool m_bAlignChildren;

		/// <summary>
		/// Holds a CodeStateEnum value as an int so it can be read straight from the file.
		/// </summary>
		protected int m_nCodeState;
		/// <summary>
		/// clear() runs first so setImage sees no owned texture to free; a size smaller than 0.5 on
		/// either axis is replaced by the image's size.
		/// </summary>
		public GuiItem(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize= default(Vec2D), GuiItemAlign eAlign= GuiItemAlign.GUI_ALIGN_BL) {
			clear();
			m_nID = nID;
			m_pOwner = pOwner;
			m_eAlign = eAlign;

			m_vOffsetPosL = m_vOffsetPosP = new Vec2D(0f);
			m_vScreenPosL = m_vScreenPosP = m_vPosL = m_vPosP = vPos;
			m_vSizeL = m_vSizeP = vSize;

			setImage(sImg);
		}
		/// <summary>
		/// Fields are read in a fixed order gated on nSaveVersion, and this order must match the
		/// file layout exactly or every later read shifts.
		/// </summary>
		public GuiItem(Scene pOwner, PFile pf, int nSaveVersion) {
			clear();
			m_nID = pf.getInt();
			m_pOwner = pOwner;

			pf.getStr(); // don't need the name

			// clear() has already left m_bFreeTexture false, so setImage frees nothing here.
			m_nImg = -1;

			// Turned off so setImage does not resize to the texture before the saved sizes are
			// read; the saved flag is applied afterwards.
			m_bAutoSizeToData = false;
			string pStr = pf.getStr();
			setImage(pStr);
			m_vPosL = pf.getVec2D();
			m_vPosP = pf.getVec2D();
			m_vSizeL = pf.getVec2D();
			// Files at version 5 or lower store one size shared by both orientations.
			m_vSizeP = m_vSizeL;
			if (nSaveVersion > 5) {
				m_vSizeP = pf.getVec2D();
			}
			if (nSaveVersion > 20) {
				m_bAutoSizeToData = pf.getBool();
				if (m_bAutoSizeToData) {
					// sizeToData runs only after both sizes are loaded, so the centring it applies
					// uses the saved sizes.
					sizeToData();
				}
			}

			m_Colour = pf.getColour();

			m_eBlendMode = BlendMode.BLEND_NORMAL;
			// Version 13 and later store the mode as an int; versions 10 to 12 store a bool that
			// means additive; older files get normal blending.
			if (nSaveVersion >= 13) {
				m_eBlendMode = (BlendMode) pf.getInt();
			} else if (nSaveVersion >= 10) {
				bool bBlend = pf.getBool();
				if (bBlend) {
					m_eBlendMode = BlendMode.BLEND_ADD;
				}
			}

			if (nSaveVersion >= 29) {
				m_eAlign = (GuiItemAlign) pf.getInt();
			} else {
				// Older files store a bool in which true means bottom-right.
				m_eAlign = pf.getBool() ? GuiItemAlign.GUI_ALIGN_BR : GuiItemAlign.GUI_ALIGN_BL;
			}

			m_bAlignChildren = false;
			if (nSaveVersion > 6) {
				m_bAlignChildren = pf.getBool();
			}

			m_nCodeState = (int)CodeStateEnum.CODE_NONE;
			// Version 9 and later store the state as an int; version 8 stores a bool that maps to
			// CODE_ITEM.
			if (nSaveVersion >= 9) {
				m_nCodeState = pf.getInt();
			} else if (nSaveVersion > 7) {
				bool bCode = pf.getBool();
				if (bCode) {
					m_nCodeState = (int)CodeStateEnum.CODE_ITEM;
				}
			}

			if (nSaveVersion >= 12) {
				m_bStretch = pf.getBool();
				m_nStretchCW = pf.getFloat();
				m_nStretchCH = pf.getFloat();
			}
			if (nSaveVersion >= 27) {
				m_bStretchAsym = pf.getBool();
			}
			if (nSaveVersion >= 30) {
				m_bCustomRender = pf.getBool();
			}
		}

		/// <summary>
		/// pBefore must be a child of this item or have no parent; with no pBefore the child is
		/// appended at the tail.
		/// </summary>
		public virtual void addChild(GuiItem pNewChild, GuiItem pBefore = null) {
			if (pBefore != null && pBefore.m_pParent != null && pBefore.m_pParent != this) {
				showError("Inserting to wrong parent");
				return;
			}
			// A child that already has a parent is unlinked from it without deletion before being
			// relinked here.
			if (pNewChild.m_pParent != null) {
				showError("New gui Child already has a parent?  you sure?");
				pNewChild.m_pParent.remChild(pNewChild.m_nID, false);
			}

			pNewChild.m_pParent = this;
			// Re-applying the child's own flag runs sizeToData now that the child has a parent.
			pNewChild.setAutoSizeToData(pNewChild.getAutoSizeToData());
			// Gives the new child its offsets at once, so its screen position is valid before the
			// next layout pass.
			pNewChild.updateScreenPos(m_vPosL + m_vOffsetPosL, m_vPosP + m_vOffsetPosP);

			if (m_pChildren == null) {
				m_pChildren = pNewChild;
				m_pLastChild = pNewChild;
			}
			else if (pBefore != null) {
				if (pBefore.m_pPrev != null) {
					pNewChild.m_pPrev = pBefore.m_pPrev;
					pBefore.m_pPrev.m_pNext = pNewChild;
				}
				pNewChild.m_pNext = pBefore;
				pBefore.m_pPrev = pNewChild;
				if (m_pChildren == pBefore) {
					m_pChildren = pNewChild;
				}
			}
			else {
				m_pLastChild.m_pNext = pNewChild;
				pNewChild.m_pPrev = m_pLastChild;
				m_pLastChild = pNewChild;
			}

			// Re-spaces the siblings so the new child follows the step set by the first two
			// visible children.
			if (m_bAlignChildren) {
				alignChildren(m_bAlignChildren);
			}

			// Any code state other than none marks the new child as CODE_ITEM, the same way
			// setCodeState marks children.
			if (m_nCodeState != (int)CodeStateEnum.CODE_NONE) {
				pNewChild.setCodeState(CodeStateEnum.CODE_ITEM);
			}
		}
		/// <summary>
		/// Searches direct children first, then each subtree depth-first; only the first item with
		/// a matching ID is removed.
		/// </summary>
		public virtual bool remChild(int nID, bool bDelete= true) {
			if (m_pChildren == null) {
				return false;
			}
			for (GuiItem pKid = m_pChildren; pKid != null; pKid = pKid.m_pNext) {
				if (pKid.m_nID == nID) {
					return remChild(pKid, bDelete);
				}
			}
			for (GuiItem pKid = m_pChildren; pKid != null; pKid = pKid.m_pNext) {
				if (pKid.remChild(nID, bDelete)) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Searches the whole subtree for pItem and unlinks it from whichever item is its parent.
		/// </summary>
		public virtual bool remChild(GuiItem pItem, bool bDelete= true) {
			if (m_pChildren == null) {
				return false;
			}
			if (pItem.m_pParent == this) {
				if (pItem.m_pPrev != null) {
					pItem.m_pPrev.m_pNext = pItem.m_pNext;
				}
				if (pItem.m_pNext != null) {
					pItem.m_pNext.m_pPrev = pItem.m_pPrev;
				}
				if (m_pChildren == pItem) {
					m_pChildren = pItem.m_pNext;
				}
				// Keeps the tail pointer valid; removing the only child leaves both head and tail
				// null.
				if (m_pLastChild == pItem) {
					m_pLastChild = pItem.m_pPrev;
				}
				if (bDelete) {
					SAFE_DELETE(pItem);
				}
				else {
					pItem.m_pParent = null;
					pItem.m_pNext = null;
					pItem.m_pPrev = null;
				}
				return true;
			}
			for (GuiItem pKid = m_pChildren; pKid != null; pKid = pKid.m_pNext) {
				if (pKid.remChild(pItem, bDelete)) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Deletion is deferred: each descendant is detached and queued, and finaliseRemove frees
		/// it later.
		/// </summary>
		public virtual void removeAllChildren() {
			for (GuiItem pKid = m_pChildren; pKid != null; ) {
				// The next sibling is saved before the links are cleared, or the loop could not
				// continue.
				GuiItem pNext = pKid.m_pNext;
				s_vDeleteMe.Add(pKid);
				pKid.removeAllChildren();
				pKid.m_pParent = null;
				pKid.m_pNext = null;
				pKid.m_pPrev = null;
				pKid = pNext;
			}
			m_pChildren = null;
			m_pLastChild = null;
		}
		/// <summary>
		/// Calls delete() on each queued item; their children were already cleared when queued, so
		/// delete() queues nothing more here.
		/// </summary>
		static public void finaliseRemove() {
			for (int i = 0; i < s_vDeleteMe.Count; i++) {
				s_vDeleteMe[i].delete();
				s_vDeleteMe[i] = null;
			}
			s_vDeleteMe.Clear();
		}
		static System.Collections.Generic.List<GuiItem> s_vDeleteMe = new System.Collections.Generic.List<GuiItem>();
		/// <summary>
		/// Static counter shared across the recursion, so a decrement inside one subtree carries
		/// over to later siblings.
		/// </summary>
		static int s_nInstance;

		/// <summary>
		/// Returns the match that has nInstance earlier matches before it in depth-first pre-order.
		/// For example, getItem(5, 1) skips the first item with ID 5 found and returns the second.
		/// </summary>
		public virtual GuiItem getItem(int nID, int nInstance= 0) {
			s_nInstance = nInstance;
			if (m_pChildren == null) {
				return null;
			}
			GuiItem pOut = null;
			for (GuiItem pKid = m_pChildren; pKid != null; pKid = pKid.m_pNext) {
				if (pKid.m_nID == nID) {
					if (s_nInstance <= 0) {
						return pKid;
					}
					s_nInstance--;
				}
				if ((pOut = pKid.getItem(nID, s_nInstance)) != null) {
					return pOut;
				}
			}
			return null;
		}

		/// <summary>
		/// Inverse of getItem: counts how many items with pItem's ID come before pItem in the same
		/// order, or returns -1 if it is not in the subtree.
		/// </summary>
		public virtual int getInstance(GuiItem pItem, int nInstance = 0) {
			s_nInstance = nInstance;
			if (m_pChildren == null) {
				return -1;
			}
			for (GuiItem pKid = m_pChildren; pKid != null; pKid = pKid.m_pNext) {
				if (pKid.m_nID == pItem.m_nID) {
					if (pKid == pItem) {
						return s_nInstance;
					}
					s_nInstance++;
				}
				if (pKid.getInstance(pItem, s_nInstance) != -1) {
					return s_nInstance;
				}
			}
			return -1;
		}

		/// <summary>
		/// Tests the current orientation's box with edges included, so screen pos (10,20) and size
		/// (30,40) accept (40,60) and reject (41,60). Children are not tested.
		/// </summary>
		public virtual bool pointOver(Vec2D point) {
			if (m_bHidden) {
				return false;
			}
			Vec2D vScreen = getScreenPos();
			if (point[0] < vScreen[0]) {
				return false;
			}
			if (point[1] < vScreen[1]) {
				return false;
			}
			if (point[0] > vScreen[0] + getSize()[0]) {
				return false;
			}
			if (point[1] > vScreen[1] + getSize()[1]) {
				return false;
			}
			return true;
		}
		public virtual bool pointOverIncChildren(Vec2D point) {
			if (m_bHidden) {
				return false;
			}
			if (pointOver(point)) {
				return true;
			}
			for (GuiItem pKid = getChildren(); pKid != null; pKid = pKid.getNext()) {
				if (pKid.pointOverIncChildren(point)) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Offsets are the parent's screen position, and the alignment decides which parent edge
		/// m_vPos is measured from, with y growing upward from the bottom.
		/// </summary>
		public virtual void updateScreenPos(Vec2D vPosL, Vec2D vPosP, bool bChildren= true) {
			m_vOffsetPosL = vPosL;
			m_vOffsetPosP = vPosP;

			GuiItemAlign eAlign = m_eAlign;
			// A root item has no parent size to align against, so it is always treated as
			// bottom-left.
			if (eAlign != GuiItemAlign.GUI_ALIGN_BL && m_pParent == null) {
				// no parent, just set to bottom left
				eAlign = GuiItemAlign.GUI_ALIGN_BL;
			}
			switch (eAlign) {
			case GuiItemAlign.GUI_ALIGN_BL: {
					m_vScreenPosL = m_vOffsetPosL + m_vPosL;
					m_vScreenPosP = m_vOffsetPosP + m_vPosP;
					break;
				}
			case GuiItemAlign.GUI_ALIGN_BR: {
					// Right-aligned: with offset x 100, parent width 200, pos x -10 and width 50,
					// the result is 240, so the item's right edge sits 10 inside the parent's
					// right edge.
					m_vScreenPosL[0] = m_vOffsetPosL[0] + m_pParent.getSizeL()[0] + m_vPosL[0] - m_vSizeL[0];
					m_vScreenPosL[1] = m_vOffsetPosL[1] + m_vPosL[1];
					m_vScreenPosP[0] = m_vOffsetPosP[0] + m_pParent.getSizeP()[0] + m_vPosP[0] - m_vSizeP[0];
					m_vScreenPosP[1] = m_vOffsetPosP[1] + m_vPosP[1];
					break;
				}
			case GuiItemAlign.GUI_ALIGN_TL: {
					m_vScreenPosL[0] = m_vOffsetPosL[0] + m_vPosL[0];
					m_vScreenPosL[1] = m_vOffsetPosL[1] + m_pParent.getSizeL()[1] + m_vPosL[1] - m_vSizeL[1];
					m_vScreenPosP[0] = m_vOffsetPosP[0] + m_vPosP[0];
					m_vScreenPosP[1] = m_vOffsetPosP[1] + m_pParent.getSizeP()[1] + m_vPosP[1] - m_vSizeP[1];
					break;
				}
			case GuiItemAlign.GUI_ALIGN_TR: {
					m_vScreenPosL[0] = m_vOffsetPosL[0] + m_pParent.getSizeL()[0] + m_vPosL[0] - m_vSizeL[0];
					m_vScreenPosL[1] = m_vOffsetPosL[1] + m_pParent.getSizeL()[1] + m_vPosL[1] - m_vSizeL[1];
					m_vScreenPosP[0] = m_vOffsetPosP[0] + m_pParent.getSizeP()[0] + m_vPosP[0] - m_vSizeP[0];
					m_vScreenPosP[1] = m_vOffsetPosP[1] + m_pParent.getSizeP()[1] + m_vPosP[1] - m_vSizeP[1];
					break;
				}
			case GuiItemAlign.GUI_ALIGN_CENTER: {
					// Centres within the parent and then adds m_vPos, so parent width 200, width
					// 50 and pos 0 give offset + 75.
					m_vScreenPosL = m_vOffsetPosL + (m_pParent.getSizeL() - m_vSizeL) * 0.5f + m_vPosL;
					m_vScreenPosP = m_vOffsetPosP + (m_pParent.getSizeP() - m_vSizeP) * 0.5f + m_vPosP;
					break;
				}
			default: {
					// Unknown alignments take the raw position and ignore the parent offset.
					m_vScreenPosL = m_vPosL;
					m_vScreenPosP = m_vPosP;
					break;
				}
			}

			// Pass false to recompute only this item and leave the children's offsets as they are.
			if (bChildren) {
				updateChildrenOffsets(m_vScreenPosL, m_vScreenPosP);
			}
		}

		public virtual int getType() {
			return (int)GuiItemType.GUI_ITEM_BASE;
		}
		public virtual string getTypeName() {
			return "Item";
		}

		public int getID() {
			return m_nID;
		}
		public void setID(int nID) {
			m_nID = nID;
		}
		public GuiItem getParent() {
			return m_pParent;
		}
		public GuiItem getChildren() {
			return m_pChildren;
		}
		public GuiItem getLastChild() {
			return m_pLastChild;
		}

		public void setChildren(GuiItem pKid) {
			m_pChildren = pKid;
		}
		public void setLastChild(GuiItem pKid) {
			m_pLastChild = pKid;
		}

		public Scene getOwner() {
			return m_pOwner;
		}

		/// <summary>
		/// Hiding also drops any pressed state in this item and its whole subtree.
		/// </summary>
		public void setHidden(bool bHidden) {
			m_bHidden = bHidden;
			if (m_bHidden) {
				mouseCancel();
			}
		}
		public bool getHidden() {
			return m_bHidden;
		}

		/// <summary>
		/// Strings of 3 characters or fewer mean no image. With no image, a size of at most 0.0001
		/// on both axes becomes 20x20.
		/// </summary>
		public void setImage(string sImg) {
			int iOldImg = m_nImg;
			if (sImg != null && sImg.Length > 3) {
				m_nImg = mgrTexture.load(sImg);
				if (getSize()[0] < 0.5f || getSize()[1] < 0.5f) {
					m_vSizeL = m_vSizeP = mgrTexture.getImgSize(m_nImg);
				}
			} else {
				m_nImg = -1;
				if (getSize()[0] <= 0.0001f && getSize()[1] <= 0.0001f) {
					m_vSizeL = m_vSizeP = new Vec2D(20f);
				}
			}

			if (m_bAutoSizeToData && m_nImg != -1) {
				sizeToData();
			}

			// The old texture is freed only after the new one has loaded and only if this item
			// owned it. Textures loaded by name are owned from now on.
			if (m_bFreeTexture) {
				mgrTexture.unload(ref iOldImg);
			}
			m_bFreeTexture = true;
		}
		/// <summary>
		/// Frees any owned texture and uses an id managed elsewhere, which this item will not
		/// unload.
		/// </summary>
		public void setImage(int nImg) {
			if (m_bFreeTexture) {
				mgrTexture.unload(ref m_nImg);
			}
			m_nImg = nImg;
			m_bFreeTexture = false;

			if (m_bAutoSizeToData && m_nImg != -1) {
				sizeToData();
			}
		}
		public int getImage() {
			return m_nImg;
		}
		public void setStretch(bool bEnabled, float nCenterWidth = 0f, float nCenterHeight = 0f, bool bAsymmetric = false) {
			m_bStretch = bEnabled;
			m_nStretchCW = nCenterWidth;
			m_nStretchCH = nCenterHeight;
			m_bStretchAsym = bAsymmetric;
		}

		public Vec2D getPos() {
			if (g_pPlatform.isLandscape()) {
				return m_vPosL;
			} else {
				return m_vPosP;
			}
		}
		public Vec2D getPosL() {
			return m_vPosL;
		}
		public Vec2D getPosP() {
			return m_vPosP;
		}
		public Vec2D getScreenPos() {
			if (g_pPlatform.isLandscape()) {
				return m_vScreenPosL;
			} else {
				return m_vScreenPosP;
			}
		}
		public void setPos(Vec2D vPos) {
			if (g_pPlatform.isLandscape()) {
				setPosL(vPos);
			} else {
				setPosP(vPos);
			}
		}
		/// <summary>
		/// Recomputes with the stored offsets, so the item moves without the parent taking part.
		/// </summary>
		public void setPosL(Vec2D vPos) {
			m_vPosL = vPos;
			updateScreenPos(m_vOffsetPosL, m_vOffsetPosP);
		}
		public void setPosP(Vec2D vPos) {
			m_vPosP = vPos;
			updateScreenPos(m_vOffsetPosL, m_vOffsetPosP);
		}

		public Vec2D getSize() {
			if (g_pPlatform.isLandscape()) {
				return m_vSizeL;
			} else {
				return m_vSizeP;
			}
		}
		public Vec2D getSizeL() {
			return m_vSizeL;
		}
		public Vec2D getSizeP() {
			return m_vSizeP;
		}
		public void setSize(Vec2D vSize) {
			if (g_pPlatform.isLandscape()) {
				setSizeL(vSize);
			} else {
				setSizeP(vSize);
			}
		}
		public void setSizeP(Vec2D vSize) {
			m_vSizeP = vSize;
			updateScreenPos(m_vOffsetPosL, m_vOffsetPosP);
		}
		public void setSizeL(Vec2D vSize) {
			m_vSizeL = vSize;
			updateScreenPos(m_vOffsetPosL, m_vOffsetPosP);
		}

		public bool getAutoSizeToData() {
			return m_bAutoSizeToData;
		}
		public void setAutoSizeToData(bool bAutoSizeToData) {
			m_bAutoSizeToData = bAutoSizeToData;
			if (m_bAutoSizeToData) {
				sizeToData();
			}
		}
		/// <summary>
		/// Sizes both orientations to the texture, at least 1x1. When bChangePos is set it keeps
		/// the item's centre: size 100 becoming 60 moves pos 10 to 30.
		/// </summary>
		public virtual void sizeToData(bool bChangePos= true) {
			if (m_nImg != -1) {
				Vec2D vSize = mgrTexture.getImgSize(m_nImg);
				if (vSize[0] < 1f) {
					vSize[0] = 1f;
				}
				if (vSize[1] < 1f) {
					vSize[1] = 1f;
				}
				Vec2D vOffset;
				// Does nothing unless the new size differs from either stored size by a squared
				// length of 0.5 or more.
				if ((vSize - m_vSizeP).magSqr() >= 0.5f || (vSize - m_vSizeL).magSqr() >= 0.5f) {
					if (bChangePos) {
						vOffset = m_vSizeL - vSize;
						vOffset = vOffset * 0.5f + m_vPosL;
						// Adds 0.5 and then truncates toward zero to get a whole-pixel position.
						vOffset[0] = (int)(vOffset[0] + 0.5f);
						vOffset[1] = (int)(vOffset[1] + 0.5f);
						m_vPosL = vOffset;
						vOffset = m_vSizeP - vSize;
						vOffset = vOffset * 0.5f + m_vPosP;
						vOffset[0] = (int)(vOffset[0] + 0.5f);
						vOffset[1] = (int)(vOffset[1] + 0.5f);
						m_vPosP = vOffset;
					}
					m_vSizeL = m_vSizeP = vSize;
					updateScreenPos(m_vOffsetPosL, m_vOffsetPosP);
				}
			}
		}

		public GuiItemAlign getAlign() {
			return m_eAlign;
		}
		/// <summary>
		/// Does not recompute the screen position; updateScreenPos must be called for the change to
		/// show.
		/// </summary>
		public void setAlign(GuiItemAlign eAlign) {
			m_eAlign = eAlign;
		}

		public PColour getColour() {
			return m_Colour;
		}
		public void setColour(PColour colour) {
			m_Colour = colour;
		}

		public BlendMode getBlendMode() {
			return m_eBlendMode;
		}
		public void setBlendAdd(BlendMode eBlendMode) {
			m_eBlendMode = eBlendMode;
		}

		/// <summary>
		/// The first two visible children set the step, and each later visible child is placed one
		/// step after the previous one. Children at (0,0) and (0,30) put the third at (0,60). Only
		/// the current orientation is moved.
		/// </summary>
		public void alignChildren(bool bAlign) {
			m_bAlignChildren = bAlign;
			if (bAlign) {
				GuiItem pKid = m_pChildren;
				GuiItem pPrev = null;
				Vec2D vOffset = new Vec2D(0f);
				bool bSetup = false;
				for (; pKid != null; pKid = pKid.m_pNext) {
					if (!pKid.getHidden()) {
						if (pPrev != null) {
							if (!bSetup) {
								vOffset = pKid.getPos() - pPrev.getPos();
								bSetup = true;
							} else {
								pKid.setPos(pPrev.getPos() + vOffset);
							}
						}
						pPrev = pKid;
					}
				}
			}
		}
		public bool getAlignChildren() {
			return m_bAlignChildren;
		}

		/// <summary>
		/// The early return on an equal value also skips the subtree. CODE_CHILDREN is handed down
		/// as CODE_ITEM; other values are handed down unchanged.
		/// </summary>
		public void setCodeState(CodeStateEnum nCodeState) {
			if (m_nCodeState == (int)nCodeState) {
				return;
			}
			m_nCodeState = (int)nCodeState;
			CodeStateEnum eSet = nCodeState;
			if (eSet == CodeStateEnum.CODE_CHILDREN) {
				eSet = CodeStateEnum.CODE_ITEM;
			}
			for (GuiItem pKid = m_pChildren; pKid != null; pKid = pKid.m_pNext) {
				pKid.setCodeState(eSet);
			}
		}
		public int getCodeState() {
			return m_nCodeState;
		}
		public GuiItem getNext() {
			return m_pNext;
		}
		public GuiItem getPrev() {
			return m_pPrev;
		}
		public void setNext(GuiItem pNext) {
			m_pNext = pNext;
		}
		public void setPrev(GuiItem pPrev) {
			m_pPrev = pPrev;
		}
		public void setParent(GuiItem pParent) {
			m_pParent = pParent;
		}
		public bool getCustomRender() {
			return m_bCustomRender;
		}
		public void setCustomRender(bool bCustom) {
			m_bCustomRender = bCustom;
		}

		static public GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion) {
			GuiItem pOut = new GuiItem(pOwner, pf, nSaveVersion);
			return pOut;
		}
		/// <summary>
		/// The file is in pre-order: a count, then for each child a type id, its own record and its
		/// children's block. Unknown types go to the application's loadUserItem.
		/// </summary>
		static public void createChildren(GuiItem pParent, PFile pf, int nSaveVersion, int nGameSaveVersion) {
			int nKids = pf.getInt();
			for (int i = 0; i < nKids; i++) {
				GuiItemType eType = (GuiItemType) pf.getInt();
				GuiItem pItem = null;
				switch (eType) {
				case GuiItemType.GUI_ITEM_BASE: {
						pItem = createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_LABEL: {
						pItem = GuiLabel.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_BUTTON: {
						pItem = GuiButton.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_SLIDER_H:
				case GuiItemType.GUI_ITEM_SLIDER_V: {
						pItem = GuiSlider.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_SCROLL_FRAME: {
						pItem = GuiScrollFrame.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_BOUNCE_FRAME: {
						pItem = GuiBounceFrame.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_FADE_FRAME: {
						pItem = GuiFadeFrame.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_SLIDE_FRAME: {
						pItem = GuiSlideFrame.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_CHECKBOX: {
						pItem = GuiCheckbox.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_RECT: {
						pItem = GuiRect.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_LISTBOX: {
						pItem = GuiListBox.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}
				case GuiItemType.GUI_ITEM_CLIP_FRAME: {
						pItem = GuiClipFrame.createItem(pParent.m_pOwner, pf, nSaveVersion);
						break;
					}

				// This type makes no item, so neither addChild nor the recursive read runs for
				// this entry.
				case GuiItemType.GUI_ITEM_STEM: {
						pItem = null;
						break;
					}
				default: {
						pItem = g_pEng.getApplication().loadUserItem((int) eType, pParent.m_pOwner, pf, nSaveVersion, nGameSaveVersion);
						break;
					}
				}

				if (pItem != null) {
					pParent.addChild(pItem);
					createChildren(pItem, pf, nSaveVersion, nGameSaveVersion);
				}
			}
			pParent.alignChildren(pParent.m_bAlignChildren);
		}

		/// <summary>
		/// Children take this item's screen position as their offset and then recurse; re-spacing
		/// follows because alignChildren uses the new positions.
		/// </summary>
		public virtual void updateChildrenOffsets(Vec2D vPosL, Vec2D vPosP) {
			for (GuiItem pKid = m_pChildren; pKid != null; pKid = pKid.m_pNext) {
				pKid.updateScreenPos(vPosL, vPosP);
			}
			alignChildren(m_bAlignChildren);
		}

		/// <summary>
		/// Runs from last child to first; children are always cleared, and bKidsOnly keeps only
		/// this item's own pressed state.
		/// </summary>
		public virtual void mouseCancel(bool bKidsOnly = false) {
			if (!bKidsOnly) {
				m_bDown = false;
			}
			for (GuiItem pKid = m_pLastChild; pKid != null; pKid = pKid.m_pPrev) {
				pKid.mouseCancel();
			}
		}
		/// <summary>
		/// Children are tried from last to first, so the one drawn on top gets the event first; a
		/// true return stops the search.
		/// </summary>
		public virtual bool mouseEvent(PtEvent e) {
			if (m_bHidden) {
				return false;
			}

			bool bChildren = true;
			if (bChildren) {
				for (GuiItem pKid = m_pLastChild; pKid != null; pKid = pKid.m_pPrev) {
					if (!pKid.m_bHidden && pKid.mouseEvent(e)) {
						return true;
					}
				}
			}

			// This item only records the pressed state and never consumes the event.
			if (!m_bMoveable) {
				return false;
			}

			if (e.type == PTEventType.PTE_MOUSE_DOWN) {
				m_bDown = pointOver(new Vec2D(e.nx, e.ny));
			} else if (e.type == PTEventType.PTE_MOUSE_UP) {
				m_bDown = false;
			}
			return false;
		}

		/// <summary>
		/// A hidden item stops updates for its whole subtree.
		/// </summary>
		public virtual void update(int ndt) {
			if (m_bHidden) {
				return;
			}
			for (GuiItem pKid = m_pChildren; pKid != null; pKid = pKid.m_pNext) {
				pKid.update(ndt);
			}
		}

		public virtual void render() {
			Vec2D vScreen = getScreenPos();
			Vec2D vSize = getSize();
			if (m_nImg != -1 && !m_bHidden) {
				// While the grayscale flag is set this draws m_nImgDisable, which exists only
				// after enableGrayscale(true).
				int nImg = m_bIsGrayscale ? m_nImgDisable : m_nImg;
				m_Colour.apply();
				setBlend(m_eBlendMode, false);
				if (m_bStretch) {
					if (m_bStretchAsym) {
						drawImageStretchAsym(nImg, vScreen, vSize, m_nStretchCW, m_nStretchCH);
					} else {
						drawImageStretch(nImg, vScreen, vSize, m_nStretchCW, m_nStretchCH);
					}
				} else {
					mgrTexture.apply(nImg);
					fillRect(vScreen, vSize);
				}
			}
			renderKids();
		}
		/// <summary>
		/// Draws children in list order, so later children appear on top; custom-render children
		/// are drawn by the owning scene instead.
		/// </summary>
		public virtual void renderKids() {
			if (!m_bHidden) {
				for (GuiItem pKid= m_pChildren; pKid != null; pKid = pKid.m_pNext) {
					if (!pKid.m_bHidden) {
						if (pKid.m_bCustomRender) {
							m_pOwner.renderCustomItem(pKid);
						} else {
							pKid.render();
						}
					}
				}
			}
		}

		public void saveLayout(string sLayoutName) {
		}
		/// <summary>
		/// Builds this item's children from guis/&lt;name&gt;.gui under the resource root. The read
		/// stops silently if the header check value does not match or the version is below 4.
		/// </summary>
		public void loadLayout(string sLayoutName) {
			if (m_pOwner == null) {
				showError("Trying to load gui layout into an item without an owner!");
				return;
			}
			if (m_pOwner.m_Gui.isSaveLoadDisabled()) {
				return;
			}
			PFile saveFile = new PFile(g_pGuiKey);
			g_tmpStrSys = string.Format("guis/{0}.gui", sLayoutName);
			string sFilePath = g_tmpStrSys;

			if (!saveFile.openRead(sFilePath, true, PFile.PFileRoot.PROOT_RES)) {
				showError("Could not open gui file {0}.  First time you've run this scene?  If so hit F6 to create a gui, or if you don't want one call m_Gui.disableSaveLoad(true); in your scenes constructor to disable it.  If its meant to be there then something else is broken!", sFilePath);
				return;
			}
			int nCheck = saveFile.getInt();
			int nVersion = saveFile.getInt();
			if (nCheck != 1055759 || nVersion < 4) {
				return;
			}

			// Files before version 20 do not store the game save version, so 30 is assumed.
			int nGameSaveVersion= 30;
			if (nVersion >= 20) {
				nGameSaveVersion = saveFile.getInt();
			}

			// Every item except a slide frame becomes CODE_CHILDREN, so the loaded children are
			// marked CODE_ITEM.
			if (getType() != (int)GuiItemType.GUI_ITEM_SLIDE_FRAME) {
				setCodeState(CodeStateEnum.CODE_CHILDREN);
			}
			createChildren(this, saveFile, nVersion, nGameSaveVersion);
			// Reads the trailing character before the parity check, which runs over the whole
			// read.
			char endChar = (char)saveFile.getChar();
			if (saveFile.getParity() != 0) {
				showError("Corrupt UI file.  This may go very badly!");
			}
			saveFile.close();
			// Recomputes the loaded tree's screen positions from this item's current offsets.
			updateScreenPos(m_vOffsetPosL, m_vOffsetPosP);
		}

		/// <summary>
		/// Frees the owned texture and the grayscale copy, then queues the children for
		/// finaliseRemove.
		/// </summary>
		public virtual void delete() {
			if (m_bFreeTexture) {
				mgrTexture.unload(ref m_nImg);
			}
			enableGrayscale(false);
			removeAllChildren();
		}

		/// <summary>
		/// The first constructor keeps m_bAutoSizeToData true from here; the file constructor turns
		/// it off until the saved flag is read.
		/// </summary>
		protected virtual void clear() {
			m_nID = -1;
			m_nImg = -1;
			m_nImgDisable = -1;
			m_bIsGrayscale = false;
			m_bStretch = false;
			m_nStretchCH = 0;
			m_nStretchCW = 0;
			m_bStretchAsym = false;
			m_bCustomRender = false;
			m_bFreeTexture = false;
			m_bHidden = false;
			m_bDown = false;
			m_bMoveable = true;
			m_bAlignChildren = false;

			m_bAutoSizeToData = true;
			m_eBlendMode = BlendMode.BLEND_NORMAL;

			m_nCodeState = (int) CodeStateEnum.CODE_NONE;
			m_pPrev = m_pParent = m_pChildren = m_pLastChild = m_pNext = null;
		}

		/// <summary>
		/// Builds a gray copy of the current image once, weighting channels 0.3, 0.59 and 0.11, so
		/// R100, G200, B50 gives 153. Alpha is kept. Turning it off unloads the copy.
		/// </summary>
		public void enableGrayscale(bool enable) {
			if (enable && m_nImgDisable == -1) {
				Microsoft.Xna.Framework.Graphics.Texture2D pSrc = mgrTexture.getTexture (getImage ());
				Microsoft.Xna.Framework.Graphics.Texture2D gs = new Microsoft.Xna.Framework.Graphics.Texture2D (g_GraphicsDevice, pSrc.Width, pSrc.Height);
				Microsoft.Xna.Framework.Color[] data = new Microsoft.Xna.Framework.Color[pSrc.Width * pSrc.Height];
				pSrc.GetData<Microsoft.Xna.Framework.Color> (data);
				for (int i = 0; i < gs.Height * gs.Width; i++) {
					byte gray = (byte)((data [i].R * 0.3f) + (data [i].G * 0.59f) + (data [i].B * 0.11f));
					data [i].R = gray;
					data [i].G = gray;
					data [i].B = gray;	
				}

				gs.SetData<Microsoft.Xna.Framework.Color> (data);
				m_nImgDisable = mgrTexture.create(gs);
			}
			if (!enable && m_nImgDisable != -1) {
				mgrTexture.unload(ref m_nImgDisable);
			}
		}
		/// <summary>
		/// Only switches which texture render draws; enableGrayscale(true) must have run first.
		/// </summary>
		public void grayscale(bool enable) {
			m_bIsGrayscale = enable;
		}
		public bool isGrayscale() {
			return m_bIsGrayscale;
		}

		GuiItem(GuiItem pf) { }
	}

}
