/*
 * Holds tuning and debug values. init clears the debug flags, reads four values from mgrSettings
 * with built-in defaults, and registers this object as the handler for each key. After that,
 * settingChanged copies any new value of those keys into the matching field.
 */
namespace FCArcade
{
  public class Values : SettingsHandler
  {
    public bool bDrawDebug;
    public bool bGodMode;
    public bool bShowSpawnInfo;
    public bool bAutoPlay;
    public float nSnakeGap;
    public float nBackgroundSpeed;
    public float nBackgroundInc;

    //////////////////////////////////////////////////////////////////////////
    // Function:    init
    // Description: initialise values from the settings file
    //////////////////////////////////////////////////////////////////////////
    public void init()
    {
      // God mode, autoplay and spawn info are only reset here and are never read from settings.
      bGodMode = false;
      bDrawDebug = false;
      bAutoPlay = false;
      bShowSpawnInfo = false;

      // Get values from settings file
      nSnakeGap = GlobalMembers.mgrSettings.getVarF("snake_gap", 25.0f);
      GlobalMembers.mgrSettings.setHandler("snake_gap", this);

      nBackgroundSpeed = GlobalMembers.mgrSettings.getVarF("background_speed", 0.39f);
      GlobalMembers.mgrSettings.setHandler("background_speed", this);

      nBackgroundInc = GlobalMembers.mgrSettings.getVarF("background_inc", 0.015f);
      GlobalMembers.mgrSettings.setHandler("background_inc", this);

      bDrawDebug = GlobalMembers.mgrSettings.getVarB("draw_debug", false);
      GlobalMembers.mgrSettings.setHandler("draw_debug", this);
    }

    void SettingsHandler.settingChanged(ValInfo pUpdatedVersion)
    {
      // Names are compared with ordinal string equality, and a name other than the four registered
      // keys changes nothing.
      if (strSame("snake_gap", pUpdatedVersion.sName))
      {
        nSnakeGap = pUpdatedVersion.value.f;
      }
      else if (strSame("background_speed", pUpdatedVersion.sName))
      {
        nBackgroundSpeed = pUpdatedVersion.value.f;
      }
      else if (strSame("background_inc", pUpdatedVersion.sName))
      {
        nBackgroundInc = pUpdatedVersion.value.f;
      }
      else if (strSame("draw_debug", pUpdatedVersion.sName))
      {
        bDrawDebug = pUpdatedVersion.value.b;
      }
    }

    private bool strSame(string s1, string s2)
    {
      return (s1 == s2);
    }
  }
}
