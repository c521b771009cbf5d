/*
 * Drives a support screen inside a sliding frame. showScene fits a wrapping help label's height to
 * its text, hides the close button and gives it a cancel sound. The close button, or the device
 * back button acting as a close click, slides the frame out, and the scene pops once the frame
 * reports GUI_FRAME_OUT. The support button leaves a web page request in g_WebBrowserInfo.
 */
using System;
using FCArcade;

namespace FCArcade
{


    public class SceneSupport : Scene
    {
        public const int GUI_FRAME = 220186928;
        public const int GUI_LBL_HELP_C = 221001869;
        public const int GUI_BTN_SUPPORT =150109949;
        public const int GUI_BTN_CLOSE = 16611269;
        private GuiSlideFrame m_pFrame;
        public SceneSupport (string name) : base(name) {}
        public override void showScene()
            {
            //Resize the label to be wrapped to the frame
            base.showScene();
            // The frame is cached here because guiEvent uses it for the slide-out, so showScene
            // must run before any close click.
            m_pFrame = ((GuiSlideFrame)(m_Gui.getItem(GUI_FRAME,0)));

            GuiLabel pLabel = (GuiLabel) m_Gui.getItem(GUI_LBL_HELP_C);
            if (pLabel != null)
            {
                if (pLabel.m_bWrap)
                {

                    // The width is kept as laid out, and only the height is recomputed for the
                    // wrapped text at the label's font and scale.
                    float width = pLabel.getSizeL().x;

                    //recompute the height to match the width
                    float height = GlobalMembers.mgrFont.getWrapHeight(pLabel.m_nFont, GlobalMembers.mgrStrings.getString(pLabel.getTextID()), width, pLabel.m_nScale);
                    pLabel.setSize(new Vec2D(width,height));
                }
            }

            m_Gui.getItem(GUI_BTN_CLOSE).setHidden(true);

            FCHelpers.setButtonSound(this,GUI_BTN_CLOSE,SoundConstant.SND_CANCEL);
            }
        public override void guiEvent(GuiEventType type, GuiItem pItem)
        {
            if (type == GuiEventType.GUI_BTN_CLICK)
  {
    if (pItem.getID() == GUI_BTN_CLOSE)
    {
      // The scene is not popped here; popScene waits for the frame's GUI_FRAME_OUT event tagged
      // with this same button.
      m_pFrame.slideOut(pItem);
      return;
    }
    if (pItem.getID() == GUI_BTN_SUPPORT)
    {
            GlobalMembers.g_WebBrowserInfo.needOpen = true;
            GlobalMembers.g_WebBrowserInfo.uri = new Uri("http://www.studio.example/support", UriKind.Absolute);
            GlobalMembers.g_WebBrowserInfo.usingIEBrowser = true;
      return;
    }
  }
  else if (type == GuiEventType.GUI_FRAME_OUT)
  {
    if (pItem.getID() == GUI_BTN_CLOSE)
    {
      GlobalMembers.g_pEng.popScene();
    }
  }
        }
        public override void update(int nDT)
        {
            if(GlobalMembers.g_bHandleBackButton){
                // The flag is cleared first so one back press produces exactly one close click,
                // even though the close button itself is hidden.
                GlobalMembers.g_bHandleBackButton = false;
                guiEvent(GuiEventType.GUI_BTN_CLICK, m_Gui.getItem(GUI_BTN_CLOSE));
            }
            base.update(nDT);
        }
    }
}
