/*
 * Holds only integer constants, one per GUI item of a detail screen, and has no fields or methods.
 * In SceneTip, IDs like these are looked up with m_Gui.getItem, so each value must equal the ID an
 * item was created or loaded with. Changing a value breaks that match unless the item's ID changes
 * too.
 */
namespace FCArcade
{
	public class SceneDetail
	{
	    public const int GUI_BACKGROUND = 210979628;
	    public const int GUI_IMG_BG = 51263147;
	    public const int GUI_SCROLL = 155531544;
	    public const int GUI_IMG_HEAD = 167075793;
	    public const int GUI_BTN_HEAD_BACK = 43055531;
	    public const int GUI_LBL_HEAD_PROFILE = 182316958;
	    public const int GUI_SIDE = 160306399;
	    public const int GUI_IMG_SIDE_BACKBROUND = 108357729;
	    public const int GUI_IMG_PHOTO = 54098432;
	    public const int GUI_LBL_TAG = 177549007;
	    public const int GUI_LAYER_RECENT_GAMES = 167984535;
	    public const int GUI_LBL_NAME = 252865029;
	    public const int GUI_LBL_NAME_TEXT = 112792368;
	    public const int GUI_LBL_MOTTO = 212758199;
	    public const int GUI_LBL_MOTTO_TEXT = 183895001;
	    public const int GUI_LBL_REGION = 60958892;
	    public const int GUI_LBL_REGION_TEXT = 223661606;
	    public const int GUI_LBL_TITLEPLAYED = 54765894;
	    public const int GUI_LBL_TITLEPLAYED_TEXT = 21592519;
	    public const int GUI_LBL_TOTAL = 221059016;
	    public const int GUI_LBL_TOTAL_TEXT = 234088940;
	    public const int GUI_LBL_SCORE = 219436960;
	    public const int GUI_LBL_SCORE_TEXT = 51695812;
	    public const int GUI_LBL_ZONE = 253311552;
	    public const int GUI_LBL_ZONE_TEXT = 121976188;
	    public const int GUI_LBL_REPUTATION = 109324246;
	    public const int GUI_LBL_REPUTATION_TEXT = 107810943;
	    public const int GUI_LOADING = 121073054;
	    public const int GUI_IMG_TITLE = 58883224;
	    public const int GUI_LBL_LDBDS = 211156845;
	    public const int GUI_BTN_CLOSE = 16611269;
    }
}
