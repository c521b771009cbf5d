/*
 * Shows a wait scene over a frozen background, made of one button centred on screen and scaled by
 * the game scale. GUI events are ignored, and update and render defer to Scene.
 */
namespace FCArcade
{
    public class SceneWait : Scene
    {
        public const int GUI_B_WAIT = 74809081;

        public SceneWait(string sName)
            : base(sName)
        {

        }

        public override void showScene()
        {
	        base.showScene();
	        m_bFreezeBackground = true;

	        Vec2D vSize = new Vec2D(250, 100);
	        vSize *= GlobalMembers.g_GameState.nGameScale;

            Vec2D v = default(Vec2D);
            // Centres the button: with scale 1 and an 800-wide screen, x = (800 - 250) * 0.5 =
            // 275.
            v[0] = (GlobalMembers.g_pEng.getScreenWidth(false) - vSize[0]) * 0.5f;
	        v[1] = (GlobalMembers.g_pEng.getScreenHeight(false) - vSize[1]) * 0.5f;
            GuiButton b = new GuiButton(this, GUI_B_WAIT, null, v, vSize);
            m_Gui.addChild(b);
        }

        public override void guiEvent(GuiEventType type, GuiItem pItem)
        {
        }

        public override void update(int nDT)
        {
            base.update(nDT);
        }

        public override void render(bool bTop)
        {
            base.render(bTop);
        }
    }
}
