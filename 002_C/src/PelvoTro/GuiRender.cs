/*
 * Lets a scene replace this item's drawing with a delegate that receives the item and a
 * caller-supplied object; when no delegate is set, GuiItem's own drawing is used.
 */
using System;

namespace PelvoTro
{
    public class GuiRender : GuiItem
    {
        protected Action<GuiRender, object> m_pRenderFunc;
        protected object m_pRenderPointer;

        public override int getType() { return (int)CustomGuis.GUI_ITEM_RENDER; }
        public override string getTypeName() { return "Render"; }

        public GuiRender(Scene pOwner, PFile pf, int nSaveVersion)
            : base(pOwner, pf, nSaveVersion)
        {
            m_pRenderFunc = null;
            m_pRenderPointer = null;
        }

        /// <summary>
        /// Passing null as the function brings back the default drawing on the next render.
        /// </summary>
        public void setRenderFunc(Action<GuiRender, object> pFunc, object pPointer)
        {
            m_pRenderFunc = pFunc;
            m_pRenderPointer = pPointer;
        }

        public override void render()
        {
            if (m_pRenderFunc != null)
            {
                m_pRenderFunc(this, m_pRenderPointer);
            }
            else
            {
                renderBase();
            }
        }

        /// <summary>
        /// Gives the delegate access to GuiItem's default drawing. A delegate that called render
        /// instead would invoke itself again without end.
        /// </summary>
        public void renderBase()
        {
            base.render();
        }
    }
}
