/*
 * Declares integer constants naming GUI item IDs, such as a frame, user and message labels, and
 * post, logout and back buttons, for a Facebook scene's layout lookups.
 */
namespace FCArcade
{
	public class SceneFacebook
	{
		public const int GUI_FRAME = 220186928;
		public const int GUI_POST = 160205632;
		public const int GUI_LBL_USER = 253135939;
		public const int GUI_MESSAGE_BG = 121791263;
		public const int GUI_MESSAGE_FRAME = 25981816;
		public const int GUI_LBL_MESSAGE = 158651390;
		public const int GUI_BTN_POST = 17724480;
		public const int GUI_IMG_FACEBOOK = 125133395;
		public const int GUI_LOADING = 121073054;
		public const int GUI_BTN_LOGOUT = 142238083;
		public const int GUI_USER_INVALID = 89207909;
		public const int GUI_BTN_BACK = 17205579;
	}
}
