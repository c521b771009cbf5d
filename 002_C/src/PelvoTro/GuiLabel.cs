/*
 * Shows one line or block of text, either a string-table entry chosen by numeric ID or a literal
 * string, and draws it through the font manager with fill, outline, shadow and alternate colours.
 * The text and face setters store state, and when auto-size is on they call sizeToData, which
 * measures the text and resizes the label or its parent button. It also shifts the position so the
 * aligned edge or centre stays where it was. A text ID other than NO_ID wins over the literal
 * string in getText, render and the measuring helpers. The loading constructor reads fields in
 * save-version order, then applies the face, the font class and the text in that sequence.
 */
using System;
using Microsoft.Xna.Framework;

namespace PelvoTro
{
	public class GuiLabel : GuiItem
	{
		public int m_nFont;
		public int m_nAlign;
		public int m_nFontClass;
		public Boolean m_bWrap;
		public float m_nScale;
		/// <summary>
		/// These outline and shadow settings, together with m_nFont and m_Colour, are overwritten
		/// by setFontClass whenever it is given a class that exists.
		/// </summary>
		public FontOutline m_nOutlineType;
		public Boolean m_bShadowed;
		public float m_fOutlineRadius;
		public PColour m_outlineColor = new PColour(1f, 1f, 1f, 1f);
		public PColour m_shadowColor = new PColour(1f, 1f, 1f, 1f);
		public Vec2D m_vShadowOffset = new Vec2D(0);
		public PColour m_altColour = new PColour(1f, 1f, 1f, 1f);
		
		/// <summary>
		/// String-table ID of the text; NO_ID means m_pText is shown instead.
		/// </summary>
		protected int m_nText;
		protected String m_pText;
		protected int m_nBufferSize;
		
		public GuiLabel(Scene pOwner, int nID, int nText, String sImg, Vec2D vPos, Vec2D vSize) : this(pOwner, nID, nText, sImg, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
		{
		}

		public GuiLabel(Scene pOwner, int nID, int nText, String sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) : base(pOwner, nID, sImg, vPos, vSize, eAlign)
		{
			
			// clear runs before the ID is stored, so the defaults it sets cannot wipe the text ID.
			clear();
			m_nText = nText;
		}

		/// <summary>
		/// The character's code is passed on as a text ID, not as literal text.
		/// </summary>
		public GuiLabel(Scene pOwner, int nID, char pText, String sImg, Vec2D vPos, Vec2D vSize) : this(pOwner, nID, (int)pText, sImg, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL) {
		}

		public GuiLabel(Scene pOwner, int nID, String pText, String sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) : base(pOwner, nID, sImg, vPos, vSize, eAlign) {
			clear();
			setText(pText);
		}
		
        /// <summary>
        /// Fields are read in exactly the order they were saved, and each version gate must match
        /// the writer or every later read shifts.
        /// </summary>
        public GuiLabel(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion) {
			clear();
            // This value is replaced only when a text tag is present; with an empty tag it alone
            // decides at the end whether the literal text is applied.
            int nUID = pf.getInt();
            String pText = pf.getStr();
			String pTextTag;
			// Saves newer than version 4 store a separate lookup tag; older ones use the literal
			// text as the tag.
			if (nSaveVersion > 4) {
				pTextTag = pf.getStr();
			} else {
				pTextTag = pText;
			}
            if (nSaveVersion >= 20) {
                m_nFontClass = pf.getInt();
            } else
				m_nFontClass = -1;
            int nFont  = pf.getInt();
            int nAlign  = pf.getInt();
            Boolean bWrap  = pf.getBool();
            float nScale = pf.getFloat();
			// The outline and shadow block exists from version 11 on; older saves keep the values
			// set by clear and the field initialisers.
			if (nSaveVersion > 10) {
				m_nOutlineType = (FontOutline)pf.getInt();
				m_bShadowed = pf.getBool();
				m_outlineColor = pf.getColour();
				m_fOutlineRadius = pf.getFloat();
				m_shadowColor = pf.getColour();
				m_vShadowOffset = pf.getVec2D();
			}

			if (nSaveVersion >= 28) {
				m_altColour = pf.getColour();
			}

			// setFace runs before setFontClass, so a known class replaces the font number and the
			// outline and shadow values just read from the file.
			setFace(nFont, nAlign, bWrap, nScale);
			setFontClass(m_nFontClass);
			// If the tag resolves, the text is bound by ID and the literal is emptied so the final
			// check skips it. For example, an unknown tag with literal "Play" leaves nUID at
			// NO_ID, and "Play" is applied below; an unknown tag with no literal raises the error.
			if (pTextTag.Length > 0) {
				nUID = GlobalMembers.getStrID(pTextTag);
				if (nUID != (int)DefineConstants.NO_ID) {
					setText(nUID);
					pText = "";
				} else if (pText.Length < 1) {
					helper.showError(new String[] {"String [%s] not found in mtf.  Someone removed it by accident?", pTextTag});	
				}
			}
			if (nUID == (int)DefineConstants.NO_ID && pText.Length > 0)
				setText(pText);
		}
		
		public override int getType() {
			return (int)GuiItemType.GUI_ITEM_LABEL;
		}
		
		public override String getTypeName() {
			return "Label";
		}
		
		public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion) {
			return new GuiLabel(pOwner, pf, nSaveVersion);
		}
		
		/// <summary>
		/// A negative class means none and leaves the style alone. A class the font manager does
		/// not return resets the value to -1 but keeps the current style.
		/// </summary>
		public void setFontClass(int nClass) {
			m_nFontClass = nClass;
			if (nClass < 0)
				return;
			FontClass pClass = GlobalMembers.mgrFont.getClass(nClass);
			if (pClass != null) {
				m_Colour = pClass.cFill;
				m_nFont = (int)pClass.nFont;
				m_nOutlineType = pClass.eOutline;
				m_outlineColor = pClass.cOutline;
				m_fOutlineRadius = pClass.fOutline;
				m_bShadowed = pClass.bShadow;
				m_shadowColor = pClass.cShadow;
				m_vShadowOffset = pClass.vShadowOffset;
			} else
				m_nFontClass = -1;
			if (m_bAutoSizeToData)
				sizeToData();
		}

		public void setFace(int nFont, int nAlign, Boolean bWrap = false, float nScale = 1.0f)
		{
			m_nFont = nFont;
			m_nAlign = nAlign;
			m_nScale = nScale;
			m_bWrap = bWrap;

			if (m_bAutoSizeToData)
				sizeToData();
		}
		
		/// <summary>
		/// The label resizes only when the ID actually changes; m_pText is kept but ignored while
		/// an ID is set.
		/// </summary>
		public void setText(int uid) {
			m_nBufferSize = 0;
			if (m_nText != uid) {
				m_nText = uid;
				if (m_bAutoSizeToData)
					sizeToData();
			}
		}
		
		/// <summary>
		/// Setting literal text always clears the ID and re-measures, even when the string is
		/// unchanged.
		/// </summary>
		public void setText(String pText) {
			m_nText = (int)DefineConstants.NO_ID;
			m_pText = pText;
			
			if (m_bAutoSizeToData)
				sizeToData();
		}
		
		/// <summary>
		/// Returns without change when there is no text or no parent. Otherwise it clamps the
		/// measured size to at least 8x8 and moves the label so its alignment anchor stays put. For
		/// example, a horizontally centred label shrinking from 100 to 60 wide has a diff of 40, so
		/// its position moves right by 20; right-aligned, it moves by 40.
		/// </summary>
		public override void sizeToData(Boolean bChangePos = true)
		{
			if ((m_nText == (int)DefineConstants.NO_ID) && global::System.String.IsNullOrEmpty(m_pText))
				return;
			if (m_pParent == null)
				return;


			Vector2 vSize = getTextSize();
			Vec2D vRealSize = new Vec2D(vSize.X, vSize.Y);

			// don't set to zero size
			if (vRealSize[0] < 8.0f)
				vRealSize[0] = 8.0f;
			if (vRealSize[1] < 8.0f)
				vRealSize[1] = 8.0f;
			
			// is new size close enough to old?
			Vec2D vDiff = vRealSize - m_vSizeP;
			// The work is skipped only when the new size is within a squared distance of 0.5 of
			// both the physical and the logical size.
			if ((vDiff.magSqr() < 0.5f)) {
				if ((vRealSize - m_vSizeL).magSqr() < 0.5f)
					return;
			}
			Vec2D vDiffL = m_vSizeL - vRealSize;
			Vec2D  vDiffP = m_vSizeP - vRealSize;
			
			// compensate size diffs due to horz alignment
			Vec2D  vHOffL = new Vec2D(0);
			Vec2D  vHOffP = new Vec2D(0);
			if ((m_nAlign & (int)TextAllignment.TEXT_HCENTER) == (int)TextAllignment.TEXT_HCENTER) {
				vHOffL[0] = vDiffL[0] * 0.5f;
				vHOffP[0] = vDiffP[0] * 0.5f;
			} else if ((m_nAlign & (int)TextAllignment.TEXT_HRIGHT) == (int)TextAllignment.TEXT_HRIGHT) {
				vHOffL[0] = vDiffL[0];
				vHOffP[0] = vDiffP[0];
			}
			// compensate size diffs due to vert alignment
			Vec2D  vVOffL = new Vec2D(0);
			Vec2D  vVOffP = new Vec2D(0);
			if ((m_nAlign & (int)TextAllignment.TEXT_VCENTER) == (int)TextAllignment.TEXT_VCENTER) {
				vVOffL[1] = vDiffL[1] * 0.5f;
				vVOffP[1] = vDiffP[1] * 0.5f;
			} else if ((m_nAlign & (int)TextAllignment.TEXT_VTOP) == (int)TextAllignment.TEXT_VTOP) {
				vVOffL[1] = vDiffL[1];
				vVOffP[1] = vDiffP[1];
			}
			if (bChangePos) {
				// Inside a button, the button takes the size change and moves, unless it is
				// centre-aligned; otherwise the label itself moves.
				GuiButton pButton = m_pParent as GuiButton;
				if (pButton != null) {
					pButton.setStretch(true, 0, 0, false);
					pButton.setSizeL(pButton.getSizeL() - vDiffL);
					pButton.setSizeP(pButton.getSizeP() - vDiffP);
					if (pButton.getAlign() != GuiItemAlign.GUI_ALIGN_CENTER) {
						pButton.setPosL(pButton.getPosL() + vHOffL);
						pButton.setPosP(pButton.getPosP() + vHOffP);
					}
				} else {
					m_vPosL += vHOffL;
					m_vPosP += vHOffP;
				}
			}
			// Logical and physical sizes are both set to the measured size before the screen
			// position is recomputed from them.
			m_vSizeL = m_vSizeP = vRealSize;

			updateScreenPos(m_vOffsetPosL, m_vOffsetPosP, true);
		}
		
		

		public String getText() {
			if (m_nText == (int)DefineConstants.NO_ID)
				return m_pText;
			else
				return GlobalMembers.mgrStrings.getString(m_nText);
		}
		
		public int getTextID() {
			return m_nText;
		}

		/// <summary>
		/// The draw anchor moves inside the box by alignment. For example, a vertically centred box
		/// 40 high draws from y + 20, and the same align flags go to the font manager.
		/// </summary>
		public override void render() {
			if (!m_bHidden) {
				String pText = m_pText;
				if (m_nText != (int)DefineConstants.NO_ID)
					pText = GlobalMembers.mgrStrings.getString(m_nText);
				Vec2D vPos = getScreenPos();
				Vec2D vScreenPos = new Vec2D(vPos[0], vPos[1]); 
				if ((m_nAlign & (int)TextAllignment.TEXT_VCENTER) == (int)TextAllignment.TEXT_VCENTER) {
					vScreenPos[1] += (getSize()[1] * 0.5f);
				} else if ((m_nAlign & (int)TextAllignment.TEXT_VTOP) == (int)TextAllignment.TEXT_VTOP) {
					vScreenPos[1] += getSize()[1];
				}
				if ((m_nAlign & (int)TextAllignment.TEXT_HCENTER) == (int)TextAllignment.TEXT_HCENTER) {
					vScreenPos[0] += (getSize()[0] * 0.5f);
				} else if ((m_nAlign & (int)TextAllignment.TEXT_HRIGHT) == (int)TextAllignment.TEXT_HRIGHT) {
					vScreenPos[0] += getSize()[0];
				}
				helper.setBlend(m_eBlendMode, false);

				// Outline and shadow alpha are multiplied by the label alpha so they fade with it;
				// the alternate colour's alpha is replaced by it.
				PColour outlineColor =m_outlineColor;
				outlineColor[3] *= m_Colour[3];
				PColour shadowColour = m_shadowColor;
				shadowColour[3] *= m_Colour[3];
				PColour altColour = m_altColour;
				altColour[3] = m_Colour[3];
				// Push and pop bracket the font settings so they do not carry over to other text
				// drawing.
				GlobalMembers.mgrFont.pushState();
				GlobalMembers.mgrFont.setFill(true, m_Colour);
				GlobalMembers.mgrFont.setOutline(m_nOutlineType, m_fOutlineRadius, outlineColor);
				GlobalMembers.mgrFont.setShadow(m_bShadowed, m_vShadowOffset, shadowColour);
				GlobalMembers.mgrFont.setAlternateFill(altColour);
				WPGL.glColor4f(m_Colour[0], m_Colour[1], m_Colour[2], m_Colour[3]);
				if (m_bWrap) {
					// Wrapped text breaks at the box width.
					GlobalMembers.mgrFont.renderStrWrap(m_nFont, pText, vScreenPos[0], vScreenPos[1], getSize()[0], m_nAlign, m_nScale);
				} else {
					GlobalMembers.mgrFont.renderStr(m_nFont, pText, vScreenPos[0], vScreenPos[1], m_nAlign, m_nScale);
				}
				GlobalMembers.mgrFont.popState();
			}
			
			// The base render runs even when the label is hidden.
			base.render();
		}
		
		public float getTextWidth() {
			String pText = m_pText;
			if (m_nText != (int)DefineConstants.NO_ID)
				pText = GlobalMembers.mgrStrings.getString(m_nText);
			return GlobalMembers.mgrFont.getStrWidth(m_nFont, pText, m_nScale);
		}
		
		public Vector2 getTextSize() {
			String pText = m_pText;
			if (m_nText != (int)DefineConstants.NO_ID)
				pText = GlobalMembers.mgrStrings.getString(m_nText);
			return GlobalMembers.mgrFont.getStrSize(m_nFont, pText, m_nScale);
		}

		public float getTextHeight() {
			String pText = m_pText;
			if (m_nText != (int)DefineConstants.NO_ID)
				pText = GlobalMembers.mgrStrings.getString(m_nText);
			// The height is measured as wrapped at the current box width, so it changes if the
			// width changes.
			return GlobalMembers.mgrFont.getWrapHeight(m_nFont, pText, getSize()[0], m_nScale);
		}

		protected override void clear()
		{
			m_nBufferSize = 0;
			m_pText = null;
			m_nText = (int)DefineConstants.NO_ID;
			// Default align flags, used until setFace or a loaded file replaces them.
			m_nAlign = 18;
			m_nFontClass = -1;
			m_nFont = 0;
			m_bWrap = false;
			m_nScale = 1.0f;
			m_bShadowed = false;
			m_vShadowOffset = new Vec2D(0, -2);
			m_nOutlineType = FontOutline.OUTLINE_NONE;
			m_fOutlineRadius = 2.0f;
		}
	}
}
