/*
 * Base platform layer whose virtual methods supply defaults for a subclass to override: no window,
 * no motion events, English as the language, and path and device getters that leave their ref
 * string untouched. Orientation helpers are derived from the engine's screen size, and the
 * rotation-disable flag is only stored and returned.
 */
namespace PelvoTro;

public class Platform
{
    protected bool m_bDisableRotation;

    public Platform()
    {
        m_bDisableRotation = false;
    }

    public virtual bool initWindow()
    {
        return false;
    }

    public virtual void toggleVSync()
    {
    }

    public virtual void toggleFullScreen()
    {
    }

    /// <summary>
    /// Equal width and height count as portrait, because the comparison is strict.
    /// </summary>
    public virtual bool isLandscape()
    {
        return GlobalMembers.g_pEng.getScreenWidth(false) > GlobalMembers.g_pEng.getScreenHeight(false);
    }

    public virtual Vec2D getLandscapeSize()
    {
        var retVal = new Vec2D((float)GlobalMembers.g_pEng.getScreenWidth(true), (float)GlobalMembers.g_pEng.getScreenHeight(true));
        // Swaps so the longer side comes first: a 480x800 screen gives 800x480, while a screen
        // already wider than tall is returned as is.
        if (retVal[1] > retVal[0])
        {
            retVal[0] = retVal[1];
            retVal[1] = GlobalMembers.g_pEng.getScreenWidth(true);
        }
        return retVal;
    }

    public virtual Vec2D getPortraitSize()
    {
        var retVal = new Vec2D((float)GlobalMembers.g_pEng.getScreenWidth(true), (float)GlobalMembers.g_pEng.getScreenHeight(true));
        // Mirror of getLandscapeSize: an 800x480 screen gives 480x800, so the shorter side comes
        // first.
        if (retVal[0] > retVal[1])
        {
            retVal[0] = retVal[1];
            retVal[1] = GlobalMembers.g_pEng.getScreenWidth(true);
        }
        return retVal;
    }

    public virtual void resetInput()
    {
    }

    public virtual void setMotionEvents(bool bEnable)
    {
    }

    public virtual bool getMotionEvents()
    {
        return false;
    }

    /// <summary>
    /// The base path and device getters are empty, so dest keeps whatever value the caller passed
    /// in.
    /// </summary>
    public virtual void getResPath(ref string dest, int nMaxSize, string file)
    {
    }

    public virtual void getDocPath(ref string dest, int nMaxSize)
    {
    }

    public virtual void getCachePath(ref string dest, int nMaxSize)
    {
    }

    public virtual void getDeviceID(ref string dest, int nMaxSize)
    {
    }

    public virtual void getDeviceModel(ref string dest, int nMaxSize)
    {
    }

    public virtual void getDeviceVersion(ref string dest, int nMaxSize)
    {
    }

    public virtual void getDeviceName(ref string dest, int nMaxSize)
    {
    }

    public virtual void getHardwareVersion(ref string dest, int nMaxSize)
    {
    }

    public virtual int getLanguage()
    {
        return (int)FMLangs.LANG_EN;
    }

    public virtual void getLaunchUrl(ref string dest, int nMaxSize)
    {
    }

    public virtual void getAppPath(ref string dest, int nMaxSize)
    {
    }

    public virtual int getPListSize()
    {
        return 0x322;
    }

    public virtual void setDisabledRotation(bool bDisabled)
    {
        m_bDisableRotation = bDisabled;
    }

    public virtual bool getDisabledRotation()
    {
        return m_bDisableRotation;
    }
} // Platform
