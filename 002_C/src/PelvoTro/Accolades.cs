namespace PelvoTro;

/// <summary>
/// Information describing an Accolade. This is used to provide the player with encouragement.
/// </summary>
public class AccoladeInfo
{
    /// <summary>
    /// Accolade type.
    /// </summary>
    public AccoladeType eType;

    /// <summary>
    /// Accolade title.
    /// </summary>
    public string? sTitle;

    /// <summary>
    /// Accolade description
    /// </summary>
    public string? sDesc;

    /// <summary>
    /// Value 1 - string table etc
    /// </summary>
    public int nValue1;

    /// <summary>
    /// Value 2 - int etc
    /// </summary>
    public ulong nValue2;

    /// <summary>
    /// Get the height of an accolade for rendering
    /// </summary>
    /// <returns>Height of widget.</returns>
    public float getHeight()
    {
        // Fetched for ACCOLADE_ACHIEVEMENT, where nValue1 indexes this list and must be in range.
        var vAchievements = GlobalMembers.mgrAchievements.getList();
        float fScale = GlobalMembers.g_GameState.nSpriteScale;

        // Layout - left aligned
        float fWidth = GlobalMembers.g_pEng.getScreenWidth(false) * 0.6f;

        // Fixed height for every layout that does not wrap. It must stay in step with the lines
        // render draws.
        float fDefaultHeight = 90 * fScale;
        switch (eType)
        {
            case AccoladeType.ACCOLADE_GENERIC_STRING:
                // Wrapped description height at the same 60% width render uses, plus 50 * fScale
                // for the title line. At scale 2 that adds 100.
                return GlobalMembers.mgrFont.getWrapHeight((int)GlobalMembers.mgrFont.getClass(3).nFont, sDesc, fWidth, 1.0f) + 50 * fScale;
            case AccoladeType.ACCOLADE_ACHIEVEMENT:
                // A title that wraps
                return GlobalMembers.mgrFont.getWrapHeight((int)GlobalMembers.mgrFont.getClass(3).nFont, vAchievements[nValue1].pTitleW, fWidth, 1.0f) + 50 * fScale;
            default:
                return fDefaultHeight;
        }
    }

    /// <summary>
    /// Render an accolade
    /// </summary>
    /// <param name="fAlpha">Fade factor</param>
    public void render(float fAlpha)
    {
        var vAchievements = GlobalMembers.mgrAchievements.getList();

        // State is pushed so the classes and fill applied below do not leak into later text. The
        // popState at the end must stay paired with this.
        GlobalMembers.mgrFont.pushState();

        GlobalMembers.mgrFont.setFill(true, new PColour(1.0f, 1.0f, 1.0f, fAlpha));

        float fScale = GlobalMembers.g_GameState.nSpriteScale;

        // Layout - left aligned
        float fWidth = GlobalMembers.g_pEng.getScreenWidth(false) * 0.6f;

        // The second line sits 35 * fScale below the title (negative y), for example -70 at scale
        // 2.
        float fMargin = -35 * fScale;

        switch (eType)
        {
            case AccoladeType.ACCOLADE_GENERIC_STRING:
                GlobalMembers.mgrFont.applyClass(2, fAlpha); // Orange title
                GlobalMembers.mgrFont.renderStr(-1, sTitle, 0.0f, 0.0f, (int)TextAllignment.TEXT_HLEFT); // Accolade title
                GlobalMembers.mgrFont.applyClass(3, fAlpha);
                GlobalMembers.mgrFont.renderStrWrap(-1, sDesc, 0.0f, fMargin, fWidth, (int)TextAllignment.TEXT_HLEFT); // Accolade title
                break;
            case AccoladeType.ACCOLADE_TEXT_NUMBER:
                GlobalMembers.mgrFont.applyClass(2, fAlpha); // Orange title
                GlobalMembers.mgrFont.renderStr(-1, GlobalMembers.mgrStrings.getString(nValue1), 0.0f, 0.0f, (int)TextAllignment.TEXT_HLEFT); // Accolade title

                // Format the number
                GlobalMembers.g_tmpWide.formatNumber(nValue2);
                GlobalMembers.mgrFont.applyClass(3, fAlpha);
                GlobalMembers.mgrFont.renderStr(-1, GlobalMembers.g_tmpWide.ToString(), 0.0f, fMargin, (int)TextAllignment.TEXT_HLEFT);
                break;
            // nValue2 is cast to int for formatTimeBig, so values above int.MaxValue wrap.
            case AccoladeType.ACCOLADE_TEXT_TIME:
                GlobalMembers.mgrFont.applyClass(2, fAlpha); // Orange title
                GlobalMembers.mgrFont.renderStr(-1, GlobalMembers.mgrStrings.getString(nValue1), 0.0f, 0.0f, (int)TextAllignment.TEXT_HLEFT); // Accolade title

                // Format the number
                GlobalMembers.g_tmpWide.formatTimeBig((int)nValue2);
                GlobalMembers.mgrFont.applyClass(3, fAlpha);
                GlobalMembers.mgrFont.renderStr(-1, GlobalMembers.g_tmpWide.ToString(), 0.0f, fMargin, (int)TextAllignment.TEXT_HLEFT);
                break;
            case AccoladeType.ACCOLADE_ACHIEVEMENT:
                // A title that wraps
                GlobalMembers.mgrFont.applyClass(2, fAlpha); // Orange title
                GlobalMembers.mgrFont.renderStr(-1, GlobalMembers.mgrStrings.getString(4), 0.0f, 0.0f, (int)TextAllignment.TEXT_HLEFT); // Achievements text

                GlobalMembers.mgrFont.applyClass(3, fAlpha);
                GlobalMembers.mgrFont.renderStrWrap(-1, vAchievements[nValue1].pTitleW, 0.0f, fMargin, fWidth, (int)TextAllignment.TEXT_HLEFT);
                break;
            case AccoladeType.ACCOLADE_BEST_IN:
                // g_tmpWide is one shared buffer. The title is formatted from nValue1 and consumed
                // by formatString before the buffer is overwritten with nValue2 below, so this
                // order must hold.
                GlobalMembers.g_tmpWide.printf("{0:d}", nValue1);
                GlobalMembers.mgrFont.applyClass(2, fAlpha); // Orange title
                GlobalMembers.mgrFont.renderStr(-1, GlobalMembers.mgrStrings.formatString(2 /*t_strBestIn*/, GlobalMembers.g_tmpWide.ToString(), null, null), 0.0f, 0.0f, (int)TextAllignment.TEXT_HLEFT); // Accolade title

                // Format the number
                GlobalMembers.g_tmpWide.formatNumber(nValue2);
                GlobalMembers.mgrFont.applyClass(3, fAlpha);
                GlobalMembers.mgrFont.renderStr(5, GlobalMembers.g_tmpWide.ToString(), 0.0f, fMargin, (int)TextAllignment.TEXT_HLEFT);
                break;
        }

        GlobalMembers.mgrFont.popState();
    }
} // AccoladeInfo
