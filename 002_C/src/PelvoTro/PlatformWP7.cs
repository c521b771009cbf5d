/*
 * Platform implementation that answers path and device queries with fixed strings, each cut to the
 * caller's nMaxSize, and keeps VSync, full-screen and simulated motion as plain flags. On a
 * full-screen toggle it resizes the engine screen and rebuilds GL and textures. initWindow records
 * the scaled native resolution that toggleFullScreen returns to when leaving full screen.
 */
using System;
using Microsoft.Xna.Framework;

namespace PelvoTro;

public class PlatformWP7 : Platform
{
    private bool bFakeMotion;

    // Virtual screen size
    public int m_nBaseWidth;

    public int m_nBaseHeight;

    // Actual resolution (fullscreen)
    public int m_nOrigWidth;

    public int m_nOrigHeight;

    // SDL resources
    public int m_nScreenFlags;

    public int m_nScreenDepth;

    public nint m_hWnd;
    public bool m_bVSync;
    public bool m_bFullScreen;

    public PlatformWP7()
    {
        m_nScreenDepth = 24;
        m_hWnd = IntPtr.Zero;
        m_bVSync = true;
        m_bFullScreen = false;
    }

    public override bool initWindow()
    {
        m_nScreenFlags = 0;
        // Native size is the engine size times its screen scale, truncated by the int cast: 480 x
        // 1.5 gives 720.
        m_nOrigWidth = (int)(GlobalMembers.g_pEng.getScreenWidth(true) * GlobalMembers.g_pEng.getScreenScale());
        m_nOrigHeight = (int)(GlobalMembers.g_pEng.getScreenHeight(true) * GlobalMembers.g_pEng.getScreenScale());
        return true;
    }

    public override void toggleVSync()
    {
        m_bVSync = !m_bVSync;
    }

    public override void toggleFullScreen()
    {
        m_bFullScreen = !m_bFullScreen;
        if (m_bFullScreen)
        {
            // Entering full screen forces the base (virtual) size; leaving it restores the size
            // saved by initWindow.
            GlobalMembers.g_pEng.forceScreenSize(m_nBaseWidth, m_nBaseHeight);
        }
        else
        {
            GlobalMembers.g_pEng.forceScreenSize(m_nOrigWidth, m_nOrigHeight);
        }
        // Pictures are destroyed before SetupGL and reloaded after it, and orientation is
        // re-applied last; the null checks let the toggle run before the texture manager exists.
        if (GlobalMembers.mgrTexture != null)
        {
            GlobalMembers.mgrTexture.destroyPics();
        }
        GlobalMembers.g_pEng.SetupGL();
        if (GlobalMembers.mgrTexture != null)
        {
            GlobalMembers.mgrTexture.reloadPics();
        }
        GlobalMembers.g_pEng.setOrientation(GlobalMembers.g_pEng.getOrientation());
    }

    public override void setMotionEvents(bool bEnable)
    {
        // Only stores the flag, which getMotionEvents returns; no motion source is enabled here.
        bFakeMotion = bEnable;
    }

    public override bool getMotionEvents()
    {
        return bFakeMotion;
    }

    public override void getResPath(ref string dest, int nMaxSize, string file)
    {
        // Prefixes the Content folder, then truncates: file "a.png" gives "Content\a.png" (13
        // chars), and nMaxSize 10 cuts it to "Content\a.". A negative nMaxSize makes Substring
        // throw.
        string retVal = "Content\\" + file;
        if (retVal.Length > nMaxSize)
        {
            retVal = retVal.Substring(0, nMaxSize);
        }
        dest = retVal;
    }

    /// <summary>
    /// Document and cache paths both resolve to the same Content folder.
    /// </summary>
    public override void getDocPath(ref string dest, int nMaxSize)
    {
        string retVal = "Content";
        if (retVal.Length > nMaxSize)
        {
            retVal = retVal.Substring(0, nMaxSize);
        }
        dest = retVal;
    }

    public override void getCachePath(ref string dest, int nMaxSize)
    {
        string retVal = "Content";
        if (retVal.Length > nMaxSize)
        {
            retVal = retVal.Substring(0, nMaxSize);
        }
        dest = retVal;
    }

    /// <summary>
    /// Leaves dest unchanged, as in the base class.
    /// </summary>
    public override void getDeviceID(ref string dest, int nMaxSize)
    {
    }

    public override void getDeviceModel(ref string dest, int nMaxSize)
    {
        string retVal = "Content";
        if (retVal.Length > nMaxSize)
        {
            retVal = retVal.Substring(0, nMaxSize);
        }
        dest = retVal;
    }

    public override void getDeviceVersion(ref string dest, int nMaxSize)
    {
        string retVal = "v0.1.0.0";
        if (retVal.Length > nMaxSize)
        {
            retVal = retVal.Substring(0, nMaxSize);
        }
        dest = retVal;
    }

    public override void getDeviceName(ref string dest, int nMaxSize)
    {
        string retVal = "Windows Phone 7";
        if (retVal.Length > nMaxSize)
        {
            retVal = retVal.Substring(0, nMaxSize);
        }
        dest = retVal;
    }

    public override void getHardwareVersion(ref string dest, int nMaxSize)
    {
        string retVal = "WP1,1";
        if (retVal.Length > nMaxSize)
        {
            retVal = retVal.Substring(0, nMaxSize);
        }
        dest = retVal;
    }

    public override int getLanguage()
    {
        return (int)FMLangs.LANG_EN;
    }

    public override void getLaunchUrl(ref string dest, int nMaxSize)
    {
        // Sets an empty string regardless of nMaxSize.
        dest = "";
    }

    public override void getAppPath(ref string dest, int nMaxSize)
    {
        dest = "";
    }

    public void ClipOrCenterRectToMonitor(
        Rectangle prc,
        uint flags)
    {
    }

    public void ClipOrCenterWindowToMonitor(nint hwnd, uint flags)
    {
    }
} // PlatformWP7
