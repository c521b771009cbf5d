/*
 * A scrollable GUI container that shifts its child items by a scroll position, clips their drawing
 * to its own rectangle, and lets the user drag them with momentum and spring-back. Each added
 * child widens a bounding region, and the minimum and maximum scroll offsets on each axis come
 * from that region and the frame size. update advances both axes (velocity decay, spring toward
 * the limits, indicator fade) and then pushes the new offset down to the children, hiding any that
 * fall wholly outside the frame. render clips to the frame, draws the children and optional fade
 * strips, then draws scroll indicators outside the clip. mouseEvent turns a press-and-drag into
 * scrolling and cancels children's presses once the drag passes 32 units.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace PelvoTro
{
public class GuiScrollFrame : GuiItem
{
    /// <summary>
    /// Set on a mouse-down inside the frame; while set, updateScrollAxis neither applies velocity
    /// nor springs back, and the indicator fades in.
    /// </summary>
    protected bool m_bClicked;
    /// <summary>
    /// Set once a drag has moved more than 32 units; from then on events are no longer forwarded to
    /// the children.
    /// </summary>
    protected bool m_bScrolled;
    protected bool m_bLockVertical;
    protected bool m_bLockHorizontal;
    /// <summary>
    /// Whether the top and bottom fade strips are drawn; m_nVertFaderSize is their height and also
    /// insets the indicator's travel through getFaderSize.
    /// </summary>
    protected bool m_bVertFader;
    protected float m_nVertFaderSize;
    protected int m_nImgVertFader;
    /// <summary>
    /// Indicator alpha multiplier from 0 to 1, used for both the vertical and the horizontal
    /// indicator.
    /// </summary>
    protected float m_nVertIndicatorFade;
    protected int m_nImgScrollIndicator;
    protected float m_fIndicatorOffset;
    /// <summary>
    /// Grows by ndt on every updateScrollAxis call, which update makes once per axis, and is reset
    /// while the frame is held.
    /// </summary>
    protected int m_nInactiveTimer;
    /// <summary>
    /// True until the first rectangle is merged, so that rectangle replaces the zero region instead
    /// of being united with it.
    /// </summary>
    protected bool m_bRegionEmpty;
    /// <summary>
    /// Per axis, whether the region is larger than the frame; gates dragging and indicator drawing
    /// and decides whether updateScrollAxis swaps the limits.
    /// </summary>
    protected bool[] m_bRegionBigger = new bool[2];
    /// <summary>
    /// Texture coordinates for the fade strips, filled by setVertFade: the bottom-left corner, the
    /// top-right corner, and the size of one strip's band.
    /// </summary>
    protected Vec2D m_vFadeImgUVBL = new Vec2D(0.0f);
    protected Vec2D m_vFadeImgUVTR = new Vec2D(0.0f);
    protected Vec2D m_vFadeImgUVSize = new Vec2D(0.0f);
    /// <summary>
    /// Scroll position captured at mouse-down, used to measure how far a drag has gone.
    /// </summary>
    protected Vec2D m_vInitialScrollPos = new Vec2D(0.0f);
    protected Vec2D m_vScrollPos = new Vec2D(0.0f);
    protected Vec2D m_vScrollVel = new Vec2D(0.0f);
    /// <summary>
    /// Bounding box of the children in frame-local coordinates: lower corner and extent.
    /// </summary>
    protected Vec2D m_vRegionCoords = new Vec2D(0.0f);
    protected Vec2D m_vRegionSize = new Vec2D(0.0f);

    public GuiScrollFrame(Scene pOwner, int nID, string sImg, string sScrollImg, Vec2D vPos, Vec2D vSize)
        : this(pOwner, nID, sImg, sScrollImg, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL) { }
    public GuiScrollFrame(Scene pOwner, int nID, string sImg, string sScrollImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign)
        : base(pOwner, nID, sImg, vPos, vSize, eAlign)
    {
        // clear sets m_nImgScrollIndicator to -1 first, so setScrollIndicator has no earlier
        // texture to swap out.
        clear();

        setScrollIndicator(sScrollImg);
    }

    /// <summary>
    /// Reads the same fields as the base item and then the indicator image name; the fader flag and
    /// size exist only from save version 25 on, so the read order must match how they were written.
    /// </summary>
    public GuiScrollFrame(Scene pOwner, PFile pf, int nSaveVersion)
        : base(pOwner, pf, nSaveVersion)
    {
        clear();

        string sScrollIndicator = pf.getStr();
        m_nImgScrollIndicator = -1;
        setScrollIndicator(sScrollIndicator);

        if (nSaveVersion >= 25)
        {
            m_bVertFader = pf.getBool();
            m_nVertFaderSize = pf.getFloat();
        }
    }

    public override void delete()
    {
    	GlobalMembers.mgrTexture.unload(ref m_nImgScrollIndicator);
    	GlobalMembers.mgrTexture.unload(ref m_nImgVertFader);
    }

    public override int getType()
    {
        return 6;
    }

    public override string getTypeName()
    {
        return "Scroll Frame";
    }

    public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
    {
        return new GuiScrollFrame(pOwner, pf, nSaveVersion);
    }

    /// <summary>
    /// Besides linking the child, merges its rectangle into the scroll region and, with bInit true,
    /// jumps the scroll to the minimum offsets.
    /// </summary>
    public override void addChild(GuiItem pNewChild, GuiItem pBefore = null)
    {
        base.addChild(pNewChild, pBefore);

        if (pNewChild != null)
        {
            addToScrollRegion(pNewChild.getPos(), pNewChild.getSize(), true);
        }
    }

    /// <summary>
    /// Unites the region with the given rectangle. Example: region at (0,0) size (100,50) plus
    /// coords (20,-10) size (50,100) gives lower corner (0,-10) and upper corner (100,90), so the
    /// size becomes (100,100).
    /// </summary>
    public virtual void addToScrollRegion(Vec2D vCoords, Vec2D vSize, bool bInit)
    {
        float minRegionY = vCoords[1];
        float maxRegionY = vCoords[1] + vSize[1];
        float minRegionX = vCoords[0];
        float maxRegionX = vCoords[0] + vSize[0];

        float minMyY = m_vRegionCoords[1];
        float maxMyY = m_vRegionCoords[1] + m_vRegionSize[1];
        float minMyX = m_vRegionCoords[0];
        float maxMyX = m_vRegionCoords[0] + m_vRegionSize[0];

        m_vRegionCoords[0] = ((m_bRegionEmpty || (minMyX > minRegionX)) ? minRegionX : minMyX);
        m_vRegionCoords[1] = ((m_bRegionEmpty || (minMyY > minRegionY)) ? minRegionY : minMyY);

        // The upper corner is stored in the size vector first and turned into an extent by
        // subtracting the new lower corner on the next step.
        m_vRegionSize[0] = ((m_bRegionEmpty || (maxMyX < maxRegionX)) ? maxRegionX : maxMyX);
        m_vRegionSize[1] = ((m_bRegionEmpty || (maxMyY < maxRegionY)) ? maxRegionY : maxMyY);
        m_vRegionSize -= m_vRegionCoords;

        m_bRegionBigger[0] = (m_vRegionSize[0] > getSize()[0]);
        m_bRegionBigger[1] = (m_vRegionSize[1] > getSize()[1]);

        // Example: frame height 100, region y from 0 with size 300 gives a minimum offset of -200,
        // which moves the region's top edge (y 300) to the frame's top (y 100).
        if (bInit)
        {
            scrollTo(new Vec2D(getMinScrollOffset(0), getMinScrollOffset(1)));
        }

        m_bRegionEmpty = false;
    }

    /// <summary>
    /// Offset = -coords + half the frame size puts the point at the frame centre. Example: coords
    /// (300,200) in a (200,100) frame give offset (-200,-150), and 300-200 = 100 is the centre x.
    /// </summary>
    public virtual void centerScrollingToCoords(Vec2D vCoords)
    {
        scrollTo(new Vec2D(-vCoords[0] + (getSize()[0] / 2.0f), -vCoords[1] + (getSize()[1] / 2.0f)));
    }

    /// <summary>
    /// No clamping is done here; velocity is zeroed so momentum stops, and an out-of-range target
    /// is pulled back by the spring in updateScrollAxis on later updates.
    /// </summary>
    public virtual void scrollTo(Vec2D vCoords)
    {
        m_vScrollPos = vCoords;
        m_vScrollVel = new Vec2D(0.0f);
        updateChildrenOffsets(m_vOffsetPosL + m_vPosL, m_vOffsetPosP + m_vPosP);
    }

    /// <summary>
    /// Jumps to the maximum x offset and one frame-height below the minimum y offset; the unclicked
    /// spring then draws the content up into place over the following updates.
    /// </summary>
    public virtual void animateIn()
    {
        scrollTo(new Vec2D(getMaxScrollOffset(0), (getMinScrollOffset(1) - getSize()[1])));
    }

    public virtual void animateTo(Vec2D vOffset)
    {
        // The offset is negated and applied at once with no animation.
        Vec2D vDest = new Vec2D(-vOffset[0], -vOffset[1]);
        scrollTo(vDest);
    }

    public override void update(int ndt)
    {
        if (m_bHidden) return;

        Vec2D vOriginalScrollPos = m_vScrollPos;
        // Both axes are advanced before the children are repositioned, so they move once per
        // frame.
        updateScrollAxis(ndt, 0);
        updateScrollAxis(ndt, 1);

        if (vOriginalScrollPos != m_vScrollPos)
        {
            updateChildrenOffsets(m_vOffsetPosL + m_vPosL, m_vOffsetPosP + m_vPosP);
        }

        base.update(ndt);
    }

    /// <summary>
    /// Clipping covers the children and fade strips only; it is reset before the indicators, which
    /// sit beside and below the frame.
    /// </summary>
    public override void render()
    {
        Vec2D vCoords = getScreenPos();

        // enable scissor test
        helper.setClip2D(vCoords[0], vCoords[1], getSize()[0], getSize()[1]);

        base.render();

        // handle render of fade
        renderFade();

        // disable scissor test
        helper.resetClip2D();

        // Skips indicators whose alpha is effectively zero.
        if (m_nVertIndicatorFade <= 0.0001f) return;

        // handle vertical placement
        if (m_bRegionBigger[1] && !m_bLockVertical)
        {
            Vec2D vSize = new Vec2D(0.0f, 0.0f);
            Vec2D vPos = new Vec2D(0.0f, 0.0f);

            // Without an indicator image, an untextured 6 by 16 rectangle is drawn instead.
            if (m_nImgScrollIndicator != -1)
            {
                GlobalMembers.mgrTexture.apply(m_nImgScrollIndicator);
                vSize = GlobalMembers.mgrTexture.getImgSize(m_nImgScrollIndicator, true);
            }
            else
            {
                GlobalMembers.mgrTexture.remove();
                vSize = new Vec2D(6, 16);
            }

            vPos = new Vec2D((vCoords[0] + getSize()[0] + m_fIndicatorOffset), (vCoords[1] + getSize()[1] - vSize[1]));

            // 0 at the minimum offset and 1 at the maximum. Example: frame height 100, indicator
            // height 16, fader 15 leave 100-16-30 = 54 units of travel; at 0.5 the indicator sits
            // 27+15 = 42 below the top position.
            float fModifier = (m_vScrollPos[1] - getMinScrollOffset(1)) / (getMaxScrollOffset(1) - getMinScrollOffset(1));
            if (fModifier < 0.0f) fModifier = 0.0f;
            if (fModifier > 1.0f) fModifier = 1.0f;
            vPos[1] -= ((getSize()[1] - vSize[1] - (getFaderSize()*2)) * fModifier) + getFaderSize();

            WPGL.glColor4f(m_Colour[0], m_Colour[1], m_Colour[2], (m_Colour[3] * m_nVertIndicatorFade));
            helper.fillRect(vPos, vSize, 0.0f);
        }

        // handle horizontal placement
        if (m_bRegionBigger[0] && !m_bLockHorizontal)
        {
            Vec2D vSize = new Vec2D(0.0f, 0.0f);
            Vec2D vPos = new Vec2D(0.0f, 0.0f);

            if (m_nImgScrollIndicator != -1)
            {
                GlobalMembers.mgrTexture.apply(m_nImgScrollIndicator);
                vSize = GlobalMembers.mgrTexture.getImgSize(m_nImgScrollIndicator, true);
            }
            else
            {
                GlobalMembers.mgrTexture.remove();
                vSize.set(6, 16);
            }

            // The horizontal indicator hangs below the frame by its own height plus the indicator
            // offset.
            vPos = new Vec2D(vCoords[0], (vCoords[1] - vSize[1] - m_fIndicatorOffset));

            // Example: region x from 0 to 300 in a 100-wide frame gives max 0 and min -200; a
            // position of -100 yields -100 / -200 = 0.5.
            float fModifier = m_vScrollPos[0] / (getMinScrollOffset(0) - getMaxScrollOffset(0));
            if (fModifier < 0.0f) fModifier = 0.0f;
            if (fModifier > 1.0f) fModifier = 1.0f;
            vPos[0] += ((getSize()[0] - vSize[0] - (getFaderSize() * 2)) * fModifier) + getFaderSize();

            WPGL.glColor4f(m_Colour[0], m_Colour[1], m_Colour[2], (m_Colour[3] * m_nVertIndicatorFade));
            helper.fillRect(vPos, vSize, 0.0f);
        }
    }
    public virtual void setVertFade(bool bEnabled, int nImg, Vec2D vImgOffset)
    {
        setVertFade(bEnabled, nImg, vImgOffset, new Vec2D(-1, -1));
    }
    public virtual void setVertFade(bool bEnabled, int nImg)
    {
        setVertFade(bEnabled, nImg, new Vec2D(0, 0), new Vec2D(-1, -1));
    }
    public virtual void setVertFade(bool bEnabled)
    {
        setVertFade(bEnabled, -1, new Vec2D(0, 0), new Vec2D(-1, -1));
    }

    /// <summary>
    /// Releases any previous fader texture, then keeps nImg, which is unloaded on the next call or
    /// in delete. A locked vertical axis keeps the fader off. A vSize of (-1,-1) means the frame's
    /// size. UVs are pixel values divided by the image size, and the band height is
    /// m_nVertFaderSize over the image height, so each strip samples a fader-tall slice.
    /// </summary>
    public virtual void setVertFade(bool bEnabled, int nImg, Vec2D vImgOffset, Vec2D vSize)
    {
        if (m_nImgVertFader != -1)
        {
            GlobalMembers.mgrTexture.unload(ref m_nImgVertFader);
        }

        m_bVertFader = (bEnabled && !m_bLockVertical);

        m_nImgVertFader = nImg;

        if (m_bVertFader && (m_nImgVertFader != -1))
        {
            Vec2D vImgSize = GlobalMembers.mgrTexture.getImgSize(nImg, true);

            if ((vSize[0] == -1) && (vSize[1] == -1))
            {
                vSize = getSize();
            }

            Vec2D vOffset = new Vec2D((vImgOffset[0] / vImgSize[0]), (vImgOffset[1] / vImgSize[1]));
            Vec2D vWidth = new Vec2D((vSize[0] / vImgSize[0]), (vSize[1] / vImgSize[1]));

            m_vFadeImgUVSize = new Vec2D(vWidth[0], (m_nVertFaderSize / vImgSize[1]));
            m_vFadeImgUVBL = vOffset;
            m_vFadeImgUVTR = (vOffset + vWidth);
        }
    }

    /// <summary>
    /// Returns 0 when the fader is off, so the indicator travels the full frame height.
    /// </summary>
    public float getFaderSize()
    {
        if (!m_bVertFader) return 0.0f;

        return m_nVertFaderSize;
    }

    /// <summary>
    /// Also drops any drag in progress.
    /// </summary>
    public override void mouseCancel(bool bKidsOnly = false)
    {
        base.mouseCancel(bKidsOnly);
        m_bClicked = false;
        m_bScrolled = false;
    }

    /// <summary>
    /// A locked axis cannot be dragged and shows no indicator; locking vertical also stops later
    /// setVertFade calls from enabling the fader.
    /// </summary>
    public virtual void lockAxes(bool bHoriz, bool bVert)
    {
        m_bLockHorizontal = bHoriz;
        m_bLockVertical = bVert;
    }

    /// <summary>
    /// Offset that puts the region's lower edge at the frame's lower edge; a region starting at x
    /// -50 gives 50.
    /// </summary>
    public float getMaxScrollOffset(int nAxis)
    {
        if (nAxis == 0)
            return -m_vRegionCoords[0];
        else
            return -m_vRegionCoords[1];
    }

    /// <summary>
    /// Offset that puts the region's upper edge at the frame's upper edge; when the region is
    /// smaller than the frame this is greater than the maximum, which updateScrollAxis handles by
    /// swapping.
    /// </summary>
    public float getMinScrollOffset(int nAxis)
    {
        if (nAxis == 0)
            return -(m_vRegionCoords[0] + m_vRegionSize[0] - getSize()[0]);
        else
            return -(m_vRegionCoords[1] + m_vRegionSize[1] - getSize()[1]);
    }

    public float getCurScrollOffset(int nAxis)
    {
        if (nAxis == 0)
            return m_vScrollPos[0];
        else
            return m_vScrollPos[1];
    }

    /// <summary>
    /// Rebuilds the region from scratch over the sibling list without changing the scroll position
    /// or jumping to a limit, then repositions the children.
    /// </summary>
    public void recalcScrollArea()
    {
        m_vRegionCoords = new Vec2D(0.0f, 0.0f);
        m_vRegionSize = new Vec2D(0.0f, 0.0f);
        m_bRegionEmpty = true;

        GuiItem pChild = m_pChildren;

        while (pChild != null)
        {
            addToScrollRegion(pChild.getPos(), pChild.getSize(), false);
            pChild = pChild.getNext();
        }

        updateChildrenOffsets(m_vOffsetPosL + m_vPosL, m_vOffsetPosP + m_vPosP);
    }

    /// <summary>
    /// The new image is loaded before the old index is unloaded; a null name or one of three
    /// characters or fewer means no image.
    /// </summary>
    public void setScrollIndicator(string pIndicationImg)
    {
        int nTemp = m_nImgScrollIndicator;

        if ((pIndicationImg != null) && (pIndicationImg.Length > 3))
        {
            m_nImgScrollIndicator = GlobalMembers.mgrTexture.load(pIndicationImg, PtoImgFormat.IMG_FORMAT_RGBA_4444);
        }
        else
        {
            m_nImgScrollIndicator = -1;
        }

        GlobalMembers.mgrTexture.unload(ref nTemp);
    }

    public void setIndicatorOffset(float fOffset)
    {
        m_fIndicatorOffset = fOffset;
    }

    /// <summary>
    /// Press inside the frame starts a possible drag; moves shift the scroll and set velocity to
    /// the last delta so momentum continues after release. Until the drag passes 32 units, events
    /// go to the base so children still see presses and clicks.
    /// </summary>
    public override bool mouseEvent(PtEvent ptEvent)
    {
        if (m_bHidden) return false;

        // Counts as over only when the point is inside and the event's val is 1.
        bool bMouseIsOver = ((pointOver(new Vec2D((float)ptEvent.nx, (float)ptEvent.ny))) ? (ptEvent.val == 1) : false);

        if (ptEvent.type == PTEventType.PTE_MOUSE_DOWN)
        {
            m_bClicked = bMouseIsOver;

            if (m_bClicked)
            {
                m_bScrolled = false;
                m_vInitialScrollPos = m_vScrollPos;
            }
        }
        else if (ptEvent.type == PTEventType.PTE_MOUSE_MOVE)
        {
            if (!m_bClicked) return false;

            // make sure it is okay to scroll on x axis
            if (m_bRegionBigger[0] && !m_bLockHorizontal)
            {
                float fMinOffset = getMinScrollOffset(0);
                float fMaxOffset = getMaxScrollOffset(0);

                // Outside the limits each move counts half, giving resistance when pulling past an
                // edge.
                float fResistanceModifier = (((m_vScrollPos[0] >= fMinOffset) && (m_vScrollPos[0] <= fMaxOffset)) ? 1.0f : 0.5f);

                m_vScrollPos[0] += (ptEvent.dx * fResistanceModifier);
                m_vScrollVel[0] = (ptEvent.dx * fResistanceModifier);
            }

            // make sure it is okay to scroll on y axis
            if (m_bRegionBigger[1] && !m_bLockVertical)
            {
                float fMinOffset = getMinScrollOffset(1);
                float fMaxOffset = getMaxScrollOffset(1);

                float fResistanceModifier = (((m_vScrollPos[1] >= fMinOffset) && (m_vScrollPos[1] <= fMaxOffset)) ? 1.0f : 0.5f);

                m_vScrollPos[1] += (ptEvent.dy * fResistanceModifier);
                m_vScrollVel[1] = (ptEvent.dy * fResistanceModifier);
            }

            // if we haven't realized we're scrolling, test if we scrolled 32 pixels
            // if so, then we are scrolling and need to eradicate all buttons down
            if (!m_bScrolled)
            {
                Vec2D vDiff = (m_vInitialScrollPos - m_vScrollPos);
                // Squared distance against 32*32 = 1024 avoids a square root; the first crossing
                // cancels only the children's pressed state.
                if (vDiff.magSqr() > (32 * 32))
                {
                    m_bScrolled = true;
                    base.mouseCancel(true);
                }
            }

            updateChildrenOffsets(m_vOffsetPosL + m_vPosL, m_vOffsetPosP + m_vPosP);
        }
        else if (ptEvent.type == PTEventType.PTE_MOUSE_UP)
        {
            // A release that never became a scroll is forwarded so children get their click.
            if (m_bClicked && !m_bScrolled)
            {
                m_bClicked = false;
                m_bScrolled = false;
                return base.mouseEvent(ptEvent);
            }

            m_bClicked = false;
            m_bScrolled = false;
        }

        // After a release m_bClicked is false, so this returns false; during a drag it returns
        // true and the event is consumed.
        if (m_bClicked && !m_bScrolled) return base.mouseEvent(ptEvent);

        return m_bClicked;
    }

    protected void clear()
    {
        m_vScrollPos = new Vec2D(0.0f);
        m_bClicked = false;
        m_vRegionCoords = new Vec2D(0.0f);
        m_vRegionSize = new Vec2D(0.0f);
        m_bRegionEmpty = true;
        m_bLockVertical = false;
        m_bLockHorizontal = false;

        m_bRegionBigger[0] = false;
        m_bRegionBigger[1] = false;

        // Set to -1 before setVertFade so that call has no earlier texture to unload.
        m_nImgVertFader = -1;
        m_nVertFaderSize = 15.0f;
        setVertFade(false);

        m_nImgScrollIndicator = -1;

        m_fIndicatorOffset = 2.0f;
        m_nVertIndicatorFade = 0.0f;
        m_nInactiveTimer = 0;
    }

    /// <summary>
    /// Velocity above 0.1 is applied when not held and decays by 0.9 each call; a velocity of 10
    /// moves under 100 units in total and is zeroed after about 44 calls. Then the position springs
    /// one fifth of the way back toward an exceeded limit, and the shared indicator fade is
    /// stepped.
    /// </summary>
    protected virtual void updateScrollAxis(int ndt, int nAxis)
    {
        m_nInactiveTimer += ndt;

        float fScrollVel = 0.0f;
        float fScrollPos = 0.0f;

        if (nAxis == 0)
        {
            fScrollVel = m_vScrollVel[0];
            fScrollPos = m_vScrollPos[0];
        }
        else
        {
            fScrollVel = m_vScrollVel[1];
            fScrollPos = m_vScrollPos[1];
        }

        // this is what we use to animate scrolling ... holy crap that's a lot of varaibles
        if (Math.Abs(fScrollVel) > 0.10f)
        {
            if (!m_bClicked)
            {
                fScrollPos += fScrollVel;
            }

            // Velocity decays even while held; drag moves overwrite it with the latest delta.
            fScrollVel *= 0.9f;
        }
        else
        {
            fScrollVel = 0.0f;
        }

        // now countineus with soft limits for anims and stuff
        if (!m_bClicked)
        {
            float fMinOffset = getMinScrollOffset(nAxis);
            float fMaxOffset = getMaxScrollOffset(nAxis);

            // we do a quick check here to make sure if the region isn't bigger
            // that the max offset is smaller than the min offset
            if (!m_bRegionBigger[nAxis])
            {
                // With a region smaller than the frame the computed minimum exceeds the maximum;
                // swapping lets the content rest anywhere between the two.
                float fTemp = fMinOffset;
                fMinOffset = fMaxOffset;
                fMaxOffset = fTemp;
            }

            // now, since we don't want a little, spaz scroll to the top, we add a little bit
            // of padding to the scroller
            if (fMinOffset < 0.0f) fMinOffset -= 1.5f;

            // if we are less than min, move us back up in a nice way
            if (fScrollPos < fMinOffset)
            {
                // Moves one fifth of the remaining distance per call: 50 units out becomes 40,
                // then 32, and so on.
                float fSpringDist = fMinOffset - fScrollPos;
                fScrollPos += fSpringDist / 5.0f;
            }

            // if we are over max, move us back down in a nice way
            if (fScrollPos > fMaxOffset)
            {
                float fSpringDist = fScrollPos - fMaxOffset;
                fScrollPos -= fSpringDist / 5.0f;
            }

            // handle displaying the scroll indicator
            if ((m_nInactiveTimer > 1000) || (m_nVertIndicatorFade < 0.7f))
            {
                if (m_nVertIndicatorFade > 0.1f)
                {
                    m_nVertIndicatorFade += (0.0f - m_nVertIndicatorFade) / 20.0f;
                }
                else
                {
                    m_nVertIndicatorFade = 0.0f;
                }
            }
        }
        else
        {
            m_nInactiveTimer = 0;

            // if it's enabled, closed it, then faded it out, bring it back
            if (m_nVertIndicatorFade < 0.9f)
            {
                // While held, rises a fifth of the remaining way to 1 per call and snaps to 1 from
                // 0.9.
                m_nVertIndicatorFade += (1.0f - m_nVertIndicatorFade) / 5.0f;
            }
            else
            {
                m_nVertIndicatorFade = 1.0f;
            }
        }

        if (nAxis == 0)
        {
            m_vScrollVel[0] = fScrollVel;
            m_vScrollPos[0] = fScrollPos;
        }
        else
        {
            m_vScrollVel[1] = fScrollVel;
            m_vScrollPos[1] = fScrollPos;
        }
    }

    /// <summary>
    /// Adds the scroll offset to both base positions before placing each child. Children wholly
    /// outside the frame rectangle are hidden; the rest are recursed into and made visible,
    /// overriding any hidden flag set elsewhere.
    /// </summary>
    public override void updateChildrenOffsets(Vec2D vPosL, Vec2D vPosP)
    {
        Vec2D vNewPosL = vPosL + m_vScrollPos;
        Vec2D vNewPosP = vPosP + m_vScrollPos;

        Vec2D vCoords = getScreenPos();
        Vec2D vSize = getSize();

        GuiItem pChild = m_pChildren;

        while (pChild != null)
        {
            pChild.updateScreenPos(vNewPosL, vNewPosP, false);

            Vec2D vChildCoords = pChild.getScreenPos();
            Vec2D vChildSize = pChild.getSize();

            // handle fast clipping here
            if ((vChildCoords[0] > (vCoords[0] + vSize[0])) || ((vChildCoords[0] + vChildSize[0]) < vCoords[0]) || (vChildCoords[1] > (vCoords[1] + vSize[1])) || ((vChildCoords[1] + vChildSize[1]) < vCoords[1]))
            {
                pChild.setHidden(true);
            }
            else
            {
                pChild.updateChildrenOffsets(pChild.getPosL() + vNewPosL, pChild.getPosP() + vNewPosP);
                pChild.setHidden(false);
            }

            pChild = pChild.getNext();
        }
    }

    /// <summary>
    /// Draws two 4-vertex triangle strips spanning the frame width: a band at the bottom and one at
    /// the top, each m_nVertFaderSize tall. Vertex alpha is 1 on the frame edge and 0 on the inner
    /// edge, so content fades out toward both ends.
    /// </summary>
    protected virtual void renderFade()
    {
        if (m_bVertFader)
        {
            if (m_nImgVertFader != -1)
            {
                GlobalMembers.mgrTexture.apply(m_nImgVertFader);
                float[] UVs = new float[] {
                                m_vFadeImgUVBL[0],					m_vFadeImgUVBL[1],
                                m_vFadeImgUVBL[0],					(m_vFadeImgUVBL[1] + m_vFadeImgUVSize[1]),
                                (m_vFadeImgUVBL[0] + m_vFadeImgUVSize[0]),	m_vFadeImgUVBL[1],
                                (m_vFadeImgUVBL[0] + m_vFadeImgUVSize[0]),	(m_vFadeImgUVBL[1] + m_vFadeImgUVSize[1]),

                                (m_vFadeImgUVTR[0] - m_vFadeImgUVSize[0]),	(m_vFadeImgUVTR[1] - m_vFadeImgUVSize[1]),
                                (m_vFadeImgUVTR[0] - m_vFadeImgUVSize[0]),	m_vFadeImgUVTR[1],
                                m_vFadeImgUVTR[0],					(m_vFadeImgUVTR[1] - m_vFadeImgUVSize[1]),
                                m_vFadeImgUVTR[0],					m_vFadeImgUVTR[1],
                            };

                WPGL.glTexCoordPointer<float>(2, WPGL.GL_FLOAT, 0, UVs);
                WPGL.glEnableClientState(WPGL.GL_TEXTURE_COORD_ARRAY);
            }
            else
            {
                // Without a fader image no texture coordinate array is supplied.
                WPGL.glDisableClientState(WPGL.GL_TEXTURE_COORD_ARRAY);
            }

            float[] Colors = new float[] {
                            1.0f, 1.0f, 1.0f, 1.0f,
                            1.0f, 1.0f, 1.0f, 0.0f,
                            1.0f, 1.0f, 1.0f, 1.0f,
                            1.0f, 1.0f, 1.0f, 0.0f,
                            1.0f, 1.0f, 1.0f, 0.0f,
                            1.0f, 1.0f, 1.0f, 1.0f,
                            1.0f, 1.0f, 1.0f, 0.0f,
                            1.0f, 1.0f, 1.0f, 1.0f,
                        };



            Vec2D vCoords = getScreenPos();
            // vBL holds the right x and the bottom band's inner y; vTR holds the left x and the
            // top band's inner y; vBR holds the right x and the frame's top y.
            Vec2D vBL = vCoords + new Vec2D(getSize()[0], m_nVertFaderSize);
            Vec2D vTR = (vCoords + new Vec2D(0.0f, getSize()[1]) - new Vec2D(0.0f, m_nVertFaderSize));
            Vec2D vBR = (vTR + new Vec2D(getSize()[0], m_nVertFaderSize));

            float[] Verts = new float[] {
                                vCoords[0],	vCoords[1],	0.0f,
                                vCoords[0],	vBL[1],		0.0f,
                                vBL[0],		vCoords[1],	0.0f,
                                vBL[0],		vBL[1],		0.0f,
                                vTR[0],		vTR[1],		0.0f,
                                vTR[0],		vBR[1],		0.0f,
                                vBR[0],		vTR[1],		0.0f,
                                vBR[0],		vBR[1],		0.0f,
                            };




            WPGL.glColorPointer<float>(4, WPGL.GL_FLOAT, 0, Colors);
            WPGL.glEnableClientState(WPGL.GL_COLOR_ARRAY);
            WPGL.glVertexPointer<float>(3, WPGL.GL_FLOAT, 0, Verts);
            WPGL.glEnableClientState(WPGL.GL_VERTEX_ARRAY);

            WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP, 0, 4);
            WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP, 4, 4);
        }
    }
}
}
