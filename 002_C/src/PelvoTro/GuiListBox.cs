/*
 * Implements a drag-to-scroll picker of text items whose selection follows the scroll position.
 * mouseEvent moves m_nScrollPos while a drag is held and feeds a smoothed velocity. Once the drag
 * ends, update lets that velocity decay, pulls the position toward the selected item, and derives
 * the selection from the position. Each change of selection is reported to the owning scene as
 * GUI_SCROLLER_CHANGE. render draws the strings clipped to the box with the scroll offset applied,
 * so the selected item sits in the middle, and draws the overlay image on top. The item height
 * always equals the font line height times m_nHeightScale, and setFont or setItemHeightScale
 * recompute it.
 */
using System;
using System.Collections.Generic;
namespace PelvoTro
{
    public class GuiListBox : GuiItem
    {
        // ------------------ Protected ------------------

        protected List<string> m_vItems = new List<string>();
        /// <summary>
        /// Texture handle of the overlay drawn over the items; -1 means none.
        /// </summary>
        protected int m_nImgOver;

        protected bool m_bDragging;
        /// <summary>
        /// Set by setSelected so that update keeps the chosen index and scrolls to it instead of
        /// deriving the index from the scroll position. Starting a drag or calling clearItems(true)
        /// clears it.
        /// </summary>
        protected bool m_bForceScroll;

        /// <summary>
        /// Scroll offset in pixels: item i is centred when this equals i * m_nItemHeight.
        /// </summary>
        protected float m_nScrollPos;
        protected float m_nScrollVel;

        protected int m_nSelected;

        // style
        protected int m_nFont;
        protected int m_nAlign;
        protected float m_nItemHeight;
        protected float m_nHeightScale;
        protected float m_nOffsetX;
        protected float m_nOffsetY;

        public GuiListBox(Scene pOwner, int nID, string sImg, string sImgOverlay, Vec2D vPos, Vec2D vSize) : this(pOwner, nID, sImg, sImgOverlay, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
        {
        }

        public GuiListBox(Scene pOwner, int nID, string sImg, string sImgOverlay, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) : 
            base(pOwner, nID, sImg, vPos, vSize, eAlign)
        {
            clearItems(true);
            // The handle must be -1 before setOverlay, because setOverlay unloads whatever handle
            // was held before it.
            m_nImgOver = -1;
            setOverlay(sImgOverlay);
        }

        public GuiListBox(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion)
        {
            clearItems(true);
            m_nImgOver = -1;

            // In the saved form, the overlay path is the next string after the base item's data.
            string sOverlay = pf.getStr();
            setOverlay(sOverlay);
        }

        public override int getType()
        {
            return 12;
        }

        public override string getTypeName()
        {
            return "List Box";
        }

        public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
        {
            return new GuiListBox(pOwner, pf, nSaveVersion);
        }

        public override void update(int nDt)
        {
            if (m_bHidden)
            {
                return;
            }

            float nTarget;

            // An empty list has no selection and no scroll, and skips the motion step.
            if (m_vItems.Count <= 0)
            {
                m_nSelected = -1;
                m_nScrollPos = 0;
                return;
            }

            if (!m_bDragging)
            {
                // Velocity loses 10% on each update call and keeps moving the list.
                // MathHelpers.match then pulls the position toward the selected item with a step
                // of 1.5 + nDt*distance/300. For example, with nDt 16 and the item 60 px away, the
                // step is 1.5 + 3.2 = 4.7.
                m_nScrollVel *= 0.9f;
                m_nScrollPos -= m_nScrollVel;

                nTarget = (float)m_nSelected * m_nItemHeight;
                MathHelpers.match(ref m_nScrollPos, nTarget, 1.5f + ((float)nDt * Math.Abs(m_nScrollPos - nTarget) / 300.0f));
            }

            int nSelected = m_nSelected;
            if (!m_bForceScroll)
            {
                // Rounds to the nearest item. With an item height of 40, position 55 gives
                // (55+20)/40 = 1.875, so item 1; position 61 gives 2.025, so item 2. Next update's
                // snap then targets that item.
                m_nSelected = (int)((m_nScrollPos + (m_nItemHeight * 0.5f)) / m_nItemHeight);
            }

            // check boundaries
            if (m_nSelected < 0)
            {
                // Clamps both drag overshoot and out-of-range setSelected indices: anything below
                // 0 becomes 0 and anything past the end becomes Count-1.
                m_nSelected = 0;
            }
            else if (m_nSelected >= m_vItems.Count)
            {
                m_nSelected = m_vItems.Count - 1;
            }

            // The event fires only when the index differs from the one held at the start of this
            // update.
            if (nSelected != m_nSelected)
            {
                m_pOwner.guiEvent(GuiEventType.GUI_SCROLLER_CHANGE, this);
            }
        }

        public override void render()
        {
            if (m_bHidden)
            {
                return;
            }

            PColour copy = m_Colour;
            // The base image is drawn untinted but keeps the alpha, so m_Colour tints only the
            // text. The original colour is restored right after.
            m_Colour = new PColour(1f, 1f, 1f, m_Colour[3]);

            base.render();
            
            m_Colour = copy;

            Vec2D vPos = getScreenPos();
            Vec2D vSize = getSize();

            helper.setClip2D(vPos[0], vPos[1], vSize[0], vSize[1]);

            GlobalMembers.mgrFont.pushState();
            GlobalMembers.mgrFont.setFill(true, m_Colour);

            // Half the spare height centres item 0 in the box at scroll 0. For example, a box 200
            // high with 40-high items puts the first item's top at 80 and its text centre at 100.
            float yPos = -m_nScrollPos + (vPos[1] + ((vSize[1] - m_nItemHeight) * 0.5f));
            float xPos = vPos[0];
            // HCENTER is tested before HRIGHT. The x anchor moves to the middle or the right edge,
            // and renderStr aligns each string around it with the same flags.
            if ((m_nAlign & (int)TextAllignment.TEXT_HCENTER) == (int)TextAllignment.TEXT_HCENTER)
            {
                xPos += vSize[0] * 0.5f;
            }
            else if ((m_nAlign & (int)TextAllignment.TEXT_HRIGHT) == (int)TextAllignment.TEXT_HRIGHT)
            {
                xPos += vSize[0];
            }
            // The offsets are fractions of the box size, not pixels.
            yPos += vSize[1] * m_nOffsetY;
            xPos += vSize[0] * m_nOffsetX;

            // Every item is drawn, and the clip rectangle hides those outside the box.
            for (int i = 0; i < m_vItems.Count; i++)
            {
                GlobalMembers.mgrFont.renderStr(m_nFont, m_vItems[i], xPos, yPos + (m_nItemHeight * 0.5f), m_nAlign | (int)TextAllignment.TEXT_VCENTER, 1f);
                yPos += m_nItemHeight;
            }

            GlobalMembers.mgrFont.popState();
            helper.resetClip2D();

            // The overlay is drawn after the clip reset, over the whole box and above the text.
            if (m_nImgOver != -1 && !m_bHidden)
            {
                WPGL.glColor4f(1f, 1f, 1f, m_Colour[3]);
                GlobalMembers.mgrTexture.apply(m_nImgOver, false);
                helper.fillRect(vPos, vSize, 0f);
            }
        }

        public void setSelected(int nIndex)
        {
            m_nSelected = nIndex;
            m_bForceScroll = true;
        }

        public int getSelected()
        {
            return m_nSelected;
        }

        public int getNumItems()
        {
            return m_vItems.Count;
        }

        public void addItem(string sItem)
        {
            m_vItems.Add(sItem);
        }

        /// <summary>
        /// Without bClearStyle only the items, the selection and the drag state reset, while the
        /// scroll position and the style stay.
        /// </summary>
        public void clearItems(bool bClearStyle = false)
        {
            m_bDragging = false;

            m_vItems.Clear();
            m_nSelected = -1;

            if (bClearStyle)
            {
                m_nScrollPos = m_nScrollVel = 0;
                m_bForceScroll = false;
                setFont(0, (int)TextAllignment.TEXT_HCENTER);
                m_nOffsetX = m_nOffsetY = 0;
                m_nHeightScale = 1.0f;
            }
        }

        public void setFont(int nFont, int nAlign = (int)TextAllignment.TEXT_HCENTER)
        {
            m_nFont = nFont;
            m_nAlign = nAlign;

            // The item height is recomputed from the font's line height times the current scale,
            // so changing the font keeps the scale.
            m_nItemHeight = GlobalMembers.mgrFont.getFontLineHeight(nFont) * m_nHeightScale;
        }

        public void setItemHeightScale(float yScale)
        {
            m_nHeightScale = yScale;
            m_nItemHeight = GlobalMembers.mgrFont.getFontLineHeight(m_nFont) * m_nHeightScale;
        }

        public void setOffsets(float xOffset, float yOffset)
        {
            m_nOffsetX = xOffset;
            m_nOffsetY = yOffset;
        }

        public void setOverlay(string sImg)
        {
            int nPrevImg = m_nImgOver;

            // A null path or one of 3 characters or fewer counts as no overlay. The new texture
            // loads before the old one unloads.
            if (sImg != null && sImg.Length > 3)
            {
                m_nImgOver = GlobalMembers.mgrTexture.load(sImg, PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            }
            else
            {
                m_nImgOver = -1;
            }

            GlobalMembers.mgrTexture.unload(ref nPrevImg);
        }

        public override bool mouseEvent(PtEvent ptEvent)
        {
            // When the base item or its children consume the event, any drag in progress ends.
            if (base.mouseEvent(ptEvent))
            {
                m_bDragging = false;
                return true;
            }

            if (m_bHidden)
            {
                return false;
            }

            Vec2D vPos = new Vec2D((float)ptEvent.nx, (float)ptEvent.ny);
            bool bIn = pointOver(vPos);
            // Only events with val 1 count as over the box, so only those can start a drag.
            if (ptEvent.val != 1)
            {
                bIn = false;
            }

            if (ptEvent.type == PTEventType.PTE_MOUSE_DOWN)
            {
                m_bDragging = bIn;
                if (m_bDragging)
                {
                    m_bForceScroll = false;
                }

                return bIn;
            }

            if (ptEvent.type == PTEventType.PTE_MOUSE_MOVE)
            {
                if (m_bDragging)
                {
                    // Dragging down moves the list down. The velocity is a running average: with a
                    // velocity of 0 and dy 10 it becomes 5, and another dy of 10 makes it 7.5.
                    // update subtracts it, so motion carries on after release.
                    m_nScrollPos -= ptEvent.dy;
                    m_nScrollVel = (m_nScrollVel + ptEvent.dy) * 0.5f;
                }
            }
            else if (ptEvent.type == PTEventType.PTE_MOUSE_UP)
            {
                if (m_bDragging)
                {
                    m_bDragging = false;
                }
            }

            // Move and up events report whether the pointer is over the box.
            return pointOver(vPos);
        }
    }
}
