/*
 * Forwards button clicks from GuiFMWidget children: it records the clicked button's ID in the
 * widget, notifies the widget's owner scene, and then opens the chosen menu unless the owner
 * called delayMenu during that notification.
 */
using FCArcade;

namespace FCArcade{
    public class SceneFMWidget:Scene{
        public SceneFMWidget(string sName):base(sName){}
        
        public override void guiEvent(GuiEventType type, GuiItem pItem){
            if (type == GuiEventType.GUI_BTN_CLICK)
            {
                GuiFMWidget pFMWidget = (pItem.getParent() as GuiFMWidget);
                if (!(pFMWidget==null))
                {
                    pFMWidget.m_nMenu = pItem.getID();
                    // The delay flag is cleared before the owner is notified, so only a delayMenu
                    // call made during this click can postpone showMenu.
                    pFMWidget.m_bDelay = false;

                    //notify button pressed
                    pFMWidget.m_pOwner.guiEvent(GuiEventType.GUI_BTN_CLICK, pFMWidget);

                    if (!pFMWidget.m_bDelay)
                    {
                        pFMWidget.showMenu();
                    }
                }
            }
        }
    }
}
