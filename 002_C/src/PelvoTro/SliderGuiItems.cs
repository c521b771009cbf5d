namespace PelvoTro;

/// <summary>
/// Slider GUI item. Always has a solid rectangle of the specified image. The
///     progress bar has a bar which has a size relative to the slider, showing
///     progress. Can be either horizontal or vertical.
/// </summary>
public class GuiSlider : GuiItem
{
    protected int m_nImgHandle;
    /// <summary>
    /// When true, the handle moves between m_vForcedLeft and m_vForcedRight instead of along the
    /// slider's own length. Set only by SetForcedExtents.
    /// </summary>
    protected bool m_nForcedEnds;

    /// <summary>
    /// Progress percent (0-1)
    /// </summary>
    protected float m_nPercent;

    /// <summary>
    /// Interpolated progress percent (0-1)
    /// </summary>
    protected float m_nVisualPercent;

    /// <summary>
    /// True if progress bar is vertical
    /// </summary>
    protected bool m_bVertical;

    /// <summary>
    /// Set by a press over the slider. Move and release events only change the value while this is
    /// set.
    /// </summary>
    protected bool m_bDragging;

    /// <summary>
    /// Creates a new GUI progress bar item, with bottom-left alignment
    /// </summary>
    /// <param name="pOwner">Scene that manages this item.</param>
    /// <param name="nID">Unique identifier - see GuiItemEnum.</param>
    /// <param name="sImg">Base slider image</param>
    /// <param name="sHandleImg">Handle image.</param>
    /// <param name="bVertical">If true, slider is vertical</param>
    /// <param name="vPos">Location of the item, relative to scene origin at
    /// bottom left.</param>
    /// <param name="vSize">Size of item.</param>
    public GuiSlider(
        Scene pOwner,
        int nID,
        string sImg,
        string? sHandleImg,
        bool bVertical,
        Vec2D vPos,
        Vec2D vSize)
        : this(pOwner, nID, sImg, sHandleImg, bVertical, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
    {
    }

    /// <summary>
    /// Size of the handle.
    /// </summary>
    protected Vec2D m_vHandleSize = new Vec2D(0f);

    /// <summary>
    /// Offset of the handle from the origin. This is adjusted for alignment.
    /// </summary>
    protected Vec2D m_vHandleOffset = new Vec2D(0f);

    /// <summary>
    /// Handle position relative to slider.
    /// </summary>
    protected Vec2D m_vHandlePos = new Vec2D(0f);

    /// <summary>
    /// Handle position when 0
    /// </summary>
    protected Vec2D m_vForcedLeft = new Vec2D(0f);

    /// <summary>
    /// Handle position when 1
    /// </summary>
    protected Vec2D m_vForcedRight = new Vec2D(0f);

    /// <summary>
    /// Creates a new GUI progress bar item
    /// </summary>
    /// <param name="pOwner">Scene that manages this item.</param>
    /// <param name="nID">Unique identifier - see GuiItemEnum.</param>
    /// <param name="sImg">Base slider image</param>
    /// <param name="sHandleImg">Handle image.</param>
    /// <param name="bVertical">If true, slider is vertical</param>
    /// <param name="vPos">Location of the item, relative to scene origin.</param>
    /// <param name="vSize">Size of item.</param>
    /// <param name="eAlign">Alignment relative to vPos.</param>
    public GuiSlider(
        Scene pOwner,
        int nID,
        string sImg,
        string sHandleImg,
        bool bVertical,
        Vec2D vPos,
        Vec2D vSize,
        GuiItemAlign eAlign)
        : base(pOwner, nID, sImg, vPos, vSize, eAlign)
    {
        // clear() resets m_bVertical to false, so it must run first. setHandle must come after
        // m_bVertical is set, because the handle's centring axis depends on it.
        clear();
        m_bVertical = bVertical;
        setHandle(sHandleImg);
    }

    /// <summary>
    /// Creates a progress bar item from a file
    /// </summary>
    /// <param name="pOwner">Scene that manages this item.</param>
    /// <param name="pf">File to load from.</param>
    /// <param name="nSaveVersion">Version of file. See GAME_SAVE_VERSION.</param>
    public GuiSlider(Scene pOwner, PFile pf, int nSaveVersion)
        : base(pOwner, pf, nSaveVersion)
    {
        clear();
        // The read order follows the file layout: handle image name, then orientation.
        string sImage = pf.getStr();
        m_bVertical = pf.getBool();
        setHandle(sImage);
    }

    /// <summary>
    /// Destuctor
    /// </summary>
    public override void delete()
    {
        GlobalMembers.mgrTexture.unload(ref m_nImgHandle);
    }

    public override int getType()
    {
        if (!m_bVertical)
        {
            return (int)GuiItemType.GUI_ITEM_SLIDER_H;
        }
        return (int)GuiItemType.GUI_ITEM_SLIDER_V;
    }

    public override string getTypeName()
    {
        if (!m_bVertical)
        {
            return "Slider - Horizontal";
        }
        return "Slider - Vertical";
    }

    /// <summary>
    /// Public function to create the item from file data
    /// </summary>
    public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
    {
        return new GuiSlider(pOwner, pf, nSaveVersion);
    }

    /// <summary>
    /// Set the progress, between 0 (no progress) and 1 (complete)
    /// </summary>
    /// <param name="fPercent">Position on slider (0-1).</param>
    public virtual void setSliderPercent(float fPercent)
    {
        // Values outside 0-1 are clamped. For example, 1.3 stores 1 and -0.2 stores 0.
        m_nPercent = fPercent;
        if (m_nPercent > 1.0f)
        {
            m_nPercent = 1.0f;
        }
        if (m_nPercent < 0.0f)
        {
            m_nPercent = 0.0f;
        }

        if (m_nForcedEnds)
        {
            // Both axes are interpolated, relative to m_vForcedLeft. For example, left (10,0),
            // right (110,40) and 0.25 give a handle offset of (25,10).
            m_vHandlePos[0] = (m_vForcedRight[0] - m_vForcedLeft[0]) * m_nPercent;
            m_vHandlePos[1] = (m_vForcedRight[1] - m_vForcedLeft[1]) * m_nPercent;
        }
        else
        {
            // Only the moving axis is written. The cross axis stays at 0, as setHandle left it,
            // and m_vHandleOffset does the centring.
            if (m_bVertical)
            {
                // The usable track is the slider length minus the handle length, so at 1 the
                // handle's far edge meets the slider's end. For example, length 200, handle 20 and
                // 0.5 give 90.
                m_vHandlePos[1] = (getSize()[1] - m_vHandleSize[1]) * m_nPercent;
            }
            else
            {
                m_vHandlePos[0] = (getSize()[0] - m_vHandleSize[0]) * m_nPercent;
            }
        }
    }

    /// <summary>
    /// Obtain the current progress of the item, between 0 and 1
    /// </summary>
    /// <returns>Position on slider (0-1).</returns>
    public virtual float getSliderPercent()
    {
        return m_nPercent;
    }

    /// <summary>
    /// Update the item.
    /// </summary>
    /// <param name="ndt">Deltatime.</param>
    public override void update(int ndt)
    {
        if (m_bHidden)
        {
            return;
        }
    }

    /// <summary>
    /// Render the item
    /// </summary>
    public override void render()
    {
        if (m_bHidden)
        {
            return;
        }
        base.render();

        // Draw the progress bar
        GlobalMembers.mgrTexture.remove(false);
        m_Colour.apply();
        helper.setBlend(m_eBlendMode, false);
        Vec2D vPos;
        if (m_nImgHandle != -1)
        {
            GlobalMembers.mgrTexture.apply(m_nImgHandle, false);
            if (m_nForcedEnds)
            {
                // Forced extents are treated as screen positions. Neither getScreenPos nor
                // m_vHandleOffset is added on this path.
                vPos = m_vForcedLeft;
                vPos += m_vHandlePos;
                helper.fillRect(vPos, m_vHandleSize, 0.0f);
            }
            else
            {
                vPos = getScreenPos();
                vPos += m_vHandleOffset;
                vPos += m_vHandlePos;
                helper.fillRect(vPos, m_vHandleSize, 0.0f);
            }
        }
        else
        {
            // With no handle image, this draws an untextured 20x20 square, the size setHandle
            // gives when no image loads.
            GlobalMembers.mgrTexture.remove(false);
            vPos = getScreenPos();
            vPos += m_vHandleOffset;
            vPos += m_vHandlePos;
            helper.fillRect(vPos, m_vHandleSize, 0.0f);
        }
    }

    /// <summary>
    /// Checks if the item has been selected, and responds. Use this to check if the user moos the mouse
    /// over the item.
    /// </summary>
    /// <param name="ptEvent">Pointer event to check.</param>
    /// <returns>True if the item received the event.</returns>
    public override bool mouseEvent(PtEvent ptEvent)
    {
        if (base.mouseEvent(ptEvent))
        {
            // If the base item consumes the event, any drag in progress is dropped without a
            // release event.
            m_bDragging = false;
            return true;
        }
        if (m_bHidden)
        {
            return false;
        }

        int nDim = 0;
        if (m_bVertical)
        {
            nDim = 1;
        }
        var pt = new Vec2D((float)ptEvent.nx, (float)ptEvent.ny);
        bool bOver = pointOverIncChildren(new Vec2D((float)ptEvent.nx, (float)ptEvent.ny));
        Vec2D vPos = getScreenPos();
        // Relative offset along slider
        float fOff = (pt[nDim] - vPos[nDim] - m_vHandleSize[nDim] * 0.5f) / (getSize()[nDim] - m_vHandleSize[nDim]);
        if (ptEvent.val != 1)
        {
            // Events whose val isn't 1 never count as over, so they cannot start a drag.
            bOver = false;
        }
        if (ptEvent.type == PTEventType.PTE_MOUSE_DOWN)
        {
            m_bDragging = bOver;
            if (m_bDragging)
            {
                setSliderPercent(fOff);
                m_pOwner.guiEvent(GuiEventType.GUI_SLIDER_DRAGGING, this);
            }
            // Returns false for a press that misses, so other items can receive it.
            return bOver;
        }
        else if (ptEvent.type == PTEventType.PTE_MOUSE_MOVE)
        {
            if (m_bDragging)
            {
                setSliderPercent(fOff);
                m_pOwner.guiEvent(GuiEventType.GUI_SLIDER_DRAGGING, this);
            }
            // Moves are consumed only while dragging.
            return m_bDragging;
        }
        else if (ptEvent.type == PTEventType.PTE_MOUSE_UP)
        {
            if (m_bDragging && ptEvent.val == 1)
            {
                m_bDragging = false;
                setSliderPercent(fOff);
                m_pOwner.guiEvent(GuiEventType.GUI_SLIDER_RELEASE, this);
                return true;
            }
            // Any other release ends the drag without sending an event.
            m_bDragging = false;
        }
        return false;
    }

    /// <summary>
    /// Set the image of the slider item
    /// </summary>
    /// <param name="sHandleImg">Image for handle.</param>
    public void setHandle(string sHandleImg)
    {
        // Unload the old one
        int nOldHandle = m_nImgHandle;

        // Load the new one
        if (sHandleImg != null && sHandleImg.Length > 3)
        {
            m_nImgHandle = GlobalMembers.mgrTexture.load(sHandleImg, PtoImgFormat.IMG_FORMAT_RGBA_4444, false, false, -1);
            m_vHandleSize = GlobalMembers.mgrTexture.getImgSize(m_nImgHandle, true);
        }
        else
        {
            m_nImgHandle = -1;
            m_vHandleSize = (Vec2D)(20.0f); // dummy
        }

        // Set the new detials
        m_vHandleOffset = (Vec2D)(0f);
        int nDim = 1;
        if (m_bVertical)
        {
            nDim = 0;
        }
        // This centres the handle on the cross axis: y for a horizontal slider, x for a vertical
        // one. For example, a horizontal slider 30 high with a 20 high handle gives a y offset of
        // 5.
        m_vHandleOffset[nDim] = (getSize()[nDim] - m_vHandleSize[nDim]) * 0.5f;
        // The handle goes back to the start, but m_nPercent is kept. Call setSliderPercent again
        // to re-place the handle.
        m_vHandlePos = (Vec2D)(0f);
        // The old texture is released only after the new one has been loaded.
        GlobalMembers.mgrTexture.unload(ref nOldHandle);
    }

    /// <summary>
    /// This doesn't move the handle. The new extents take effect on the next setSliderPercent.
    /// </summary>
    public void SetForcedExtents(Vec2D vLeft, Vec2D vRight)
    {
        m_nForcedEnds = true;
        m_vForcedLeft = vLeft;
        m_vForcedRight = vRight;
    }

    /// <summary>
    /// Constructor helper - sets defaults
    /// </summary>
    protected void clear()
    {
        m_nImgHandle = -1;
        m_nPercent = 0.0f;
        m_nVisualPercent = 0.0f;
        m_nForcedEnds = false;
        m_bVertical = false;
        m_bDragging = false;
    }
} // GuiSlider
