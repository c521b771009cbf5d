/*
 * A scene that lists tweakable settings as a tree of ValInfo entries, with headings that expand to
 * show or collapse to hide their children. mouseEvent hit-tests the click. The right 60-pixel
 * strip is the scroll bar, with an exit box in its bottom 45 pixels. A click on a row selects that
 * row: a boolean toggles at once, and a numeric value enters edit mode, where the horizontal drag
 * sets the direction and rate of steps. update then applies those steps over time, and springs the
 * scroll back inside its bounds. Three quick clicks in the reset column restore a value's default,
 * and every change is reported to the value's handler.
 */
using System;
using System.Collections.Generic;

namespace PelvoTro
{
    public class ManagerSettings : Scene
    {
        // Member fields
        protected MouseState m_nMouseState;
        /// <summary>
        /// The y position from the latest mouse event, used to draw the editor guide.
        /// </summary>
        protected float m_nMouseY;
        protected bool m_bEdited;
        /// <summary>
        /// The press position; its x is the anchor that drag distances are measured from in edit
        /// mode.
        /// </summary>
        protected Vec2D m_vMousePos = new Vec2D(0.0f);
        protected int m_nVisibleItems;
        protected int m_nItemHeight;
        /// <summary>
        /// Scroll in pixels. render places the list top at screen height − 70 − m_nScroll.
        /// </summary>
        protected float m_nScroll;
        protected float m_nMaxScroll;
        /// <summary>
        /// m_nLastIncTick is the time of the last step and m_nIncTick is the gap in milliseconds
        /// before the next one; m_nTickDir is −1, 0 or +1.
        /// </summary>
        protected int m_nLastIncTick;
        protected int m_nIncTick;
        protected int m_nTickDir;
        protected System.Collections.Generic.Dictionary<string, ValInfo> m_mValues = new System.Collections.Generic.Dictionary<string, ValInfo>();
        protected ValInfo m_pSelectedItem;

        /// <summary>
        /// The time until which a reset click counts as consecutive, the number of consecutive
        /// clicks, and the row they were on. −9999 means no row.
        /// </summary>
        protected int m_nResetTime;
        protected int m_nResetCount;
        protected int m_nResetIndex;

        //Member classes
        protected class ValList
        {
            /// <summary>
            /// A tree node: the root has a null pMe, and each child node wraps one entry.
            /// </summary>
            public ValInfo pMe;
            public List<ValList> vKids = new List<ValList>();
        };
        protected ValList m_ListRoot = new ValList();

        public ManagerSettings()
            :base("ManagerSettings")
        {
            m_nMouseState = MouseState.MOUSE_STATE_NONE;
            m_nScroll = 0.0f;
            m_Gui.disableSaveLoad(true);
        }

        public bool init()
        {
            helper.sysLog(new string[] { "Init: Settings Manager" });

            m_ListRoot.pMe = null;

            GlobalMembers.g_pEng.addScene(this);
            m_nVisibleItems = 0;
            m_bEdited = false;
            // The scene is registered with the engine before loading, and init's result is the
            // load result.
            return this.load("settings.cfg");
        }

        public void shutdown()
        {
            helper.sysLog(new string[] { "Shutdown: Settings Manager" });
            this.save("settings.cfg");
        }

        public override void showScene()
        {
            base.showScene();

            m_nMouseState = MouseState.MOUSE_STATE_NONE;

            m_nLastIncTick = 0;

            m_nResetCount = 0;
            // Reset tracking starts fresh each time the scene is shown, so clicks from a previous
            // visit never count toward a reset.
            m_nResetIndex = -9999;
            m_nResetTime = 0;
        }

        public override void hideScene()
        {
            base.hideScene();
        }

        public bool keyEvent(PtEvent ptEvent)
        {
            if (base.keyEvent(ptEvent)) { return true; }

            if (ptEvent.type == PTEventType.PTE_KEYDOWN)
            {
                if (ptEvent.val == 27 || ptEvent.val == 286)
                {
                    //back key
                    GlobalMembers.g_pEng.popScene();
                }
            }
            // Every key event is reported as handled, including those that do nothing here.
            return true;
        }

        public bool mouseEvent(PtEvent ptEvent)
        {
            if (base.mouseEvent(ptEvent)) { return true; }

            m_nMouseY = ptEvent.ny;

            if (ptEvent.type == PTEventType.PTE_MOUSE_DOWN)
            {
                if (ptEvent.val == 4) // Mouse Wheel Up
                {
                    // The wheel scrolls by one row height per notch.
                    m_nScroll += m_nItemHeight;
                }
                else if (ptEvent.val == 5) // Mouse Wheel Down
                {
                    m_nScroll -= m_nItemHeight;
                }
                else
                {
                    m_vMousePos.set(ptEvent.nx, ptEvent.ny);
                    m_nLastIncTick = m_nSceneTime;
                    // With a huge interval, update makes no step until a drag sets a real rate.
                    m_nIncTick = 99999999; //super high - forces update on first scroll pass...
                    m_nTickDir = 0;

                    // The rightmost 60 pixels match the scroll strip and the exit box that render
                    // draws.
                    if (ptEvent.nx > GlobalMembers.g_pEng.getScreenWidth(false) - 60.0f)
                    {
                        if (ptEvent.ny < 45)
                        {
                            GlobalMembers.g_pEng.popScene();
                            return true;
                        }
                        else
                        {
                            m_nMouseState = MouseState.MOUSE_STATE_SCROLL;
                        }
                    }
                    else
                    {
                        int nCur = 0;
                        // Rows lie m_nItemHeight apart, starting at screen height − 70, and half a
                        // row is added so that the division rounds. Example: height 600, no
                        // scroll, rows of 40, ny = 490 gives (600 − 70 − 490) + 20 = 60, and 60 /
                        // 40 = 1, which is row 1.
                        int nTarget = (int)((GlobalMembers.g_pEng.getScreenHeight(false) - 70.0f - ptEvent.ny) - m_nScroll + (m_nItemHeight >> 1));
                        nTarget /= m_nItemHeight;

                        //Check to see if they have clicked the reset button...
                        if (Math.Abs(ptEvent.nx - (GlobalMembers.g_pEng.getScreenWidth(false) - (GlobalMembers.g_pEng.getScreenWidth(false) >> 3))) < 20)
                        {
                            // The reset column lies within 20 pixels of x = width − width/8, under
                            // "(Original)". A click on the same row before the 400 ms deadline
                            // adds to the count, anything else restarts it at 0, and each click
                            // pushes the deadline back.
                            if (m_nSceneTime < m_nResetTime && m_nResetIndex == nTarget)
                            {
                                m_nResetCount++;
                            }
                            else
                            {
                                m_nResetCount = 0;
                            }

                            m_nResetTime = m_nSceneTime + 400;
                            m_nResetIndex = nTarget;
                        }
                        else
                        {
                            m_nResetCount = 0;
                            m_nResetIndex = -9999;
                        }

                        m_pSelectedItem = this.getItemAtIndex(m_ListRoot, nTarget, ref nCur);
                        if (m_pSelectedItem != null)
                        {
                            m_pSelectedItem.bError = true; //on-touch to clear invlid highlights.

                            // A count above 1 needs a third quick click on the same row: the first
                            // click sets the count to 0, the second to 1, and the third to 2.
                            if (m_nResetCount > 1)
                            {
                                // Headings have no default, so only bool, int and float entries
                                // are restored.
                                switch (m_pSelectedItem.t)
                                {
                                    case ValType.VALTYPE_BOOL: m_pSelectedItem.value.b = m_pSelectedItem.defaultValue.bDefault; break;
                                    case ValType.VALTYPE_INT: m_pSelectedItem.value.i = m_pSelectedItem.defaultValue.iDefault; break;
                                    case ValType.VALTYPE_FLOAT: m_pSelectedItem.value.f = m_pSelectedItem.defaultValue.fDefault; break;
                                }

                                if (m_pSelectedItem.pHandler != null) m_pSelectedItem.pHandler.settingChanged(m_pSelectedItem);
                                m_pSelectedItem = null;
                                m_nResetCount = 0;
                                m_nResetIndex = -9999;
                            }
                            else
                            {
                                switch (m_pSelectedItem.t)
                                {
                                    case ValType.VALTYPE_HEADING:
                                        {
                                            // A heading's value.b is its expanded flag, which
                                            // getItemAtIndex checks before descending. Switching
                                            // to scroll mode lets the same press drag the list.
                                            m_pSelectedItem.value.b = !m_pSelectedItem.value.b;
                                            m_pSelectedItem = null;
                                            m_nMouseState = MouseState.MOUSE_STATE_SCROLL;
                                        }
                                        break;

                                    case ValType.VALTYPE_BOOL:
                                        {
                                            bool nVal = m_pSelectedItem.value.b;
                                            m_pSelectedItem.value.b = !m_pSelectedItem.value.b;
                                            if (m_pSelectedItem.pHandler != null) m_pSelectedItem.pHandler.settingChanged(m_pSelectedItem);
                                            m_nMouseState = MouseState.MOUSE_STATE_EDIT; //useful for consistency
                                            // The value is compared after the handler has run, so
                                            // a handler that reverts the change leaves m_bEdited
                                            // untouched.
                                            if (nVal != m_pSelectedItem.value.b) m_bEdited = true;
                                        }
                                        break;

                                    // Numeric entries only enter edit mode here; update makes the
                                    // actual changes.
                                    default: m_nMouseState = MouseState.MOUSE_STATE_EDIT; break; //Numeric
                                }
                            }
                        }
                        else
                        {
                            m_pSelectedItem = null;
                        }
                    }
                }
            }
            else if (ptEvent.type == PTEventType.PTE_MOUSE_UP)
            {
                m_nMouseState = MouseState.MOUSE_STATE_NONE;
                m_pSelectedItem = null;
            }
            else if (m_nMouseState == MouseState.MOUSE_STATE_SCROLL)
            {
                // Other events arriving while scrolling move the list by the vertical delta.
                m_nScroll -= ptEvent.dy;
                m_pSelectedItem = null;
            }
            else if (m_nMouseState == MouseState.MOUSE_STATE_EDIT)
            {
                int nDis = ptEvent.nx - (int)(this.m_vMousePos[0]);
                MathHelpers.match(ref nDis, 0, 30);

                if (nDis < 0)
                {
                    m_nTickDir = -1;
                }
                else if (nDis > 0)
                {
                    m_nTickDir = 1;
                }
                else
                {
                    // At zero distance stepping stops, and the timer restarts so that the next
                    // step waits a full interval.
                    m_nTickDir = 0;
                    m_nLastIncTick = m_nSceneTime;
                }

                // The step gap is 1000 / (distance / 10) ms. For example, 30 pixels gives 3, so
                // there is one step every 333 ms; under 10 pixels the gap is 1000 ms.
                nDis = Math.Abs(nDis) / 10; //set speed here...

                if (nDis > 0)
                {
                    m_nIncTick = 1000 / nDis;
                }
                else
                {
                    m_nIncTick = 1000;
                }
            }

            return true;
        }

        public override void update(int nDT)
        {
            base.update(nDT);

            // Outside a drag, the scroll moves a fifth of the way back toward its bounds on each
            // update call, whatever nDT is. For example, 100 becomes 80 and then 64. The lower
            // bound is screen height − 35 − visible rows × row height.
            if (m_nMouseState == MouseState.MOUSE_STATE_NONE) //smooth scroll
            {
                if (m_nScroll > 0.0f)
                {
                    m_nScroll -= m_nScroll / 5;
                }
                else
                {
                    if (m_nScroll < GlobalMembers.g_pEng.getScreenHeight(false) - 35 - (m_nVisibleItems * m_nItemHeight))
                    {
                        float fDis = (GlobalMembers.g_pEng.getScreenHeight(false) - 35 - (m_nVisibleItems * m_nItemHeight)) - m_nScroll;
                        m_nScroll += fDis / 5;
                    }
                }
            }

            // A step fires once the gap since the last step has passed. Ints and floats move by
            // their increment times the direction, and booleans toggle.
            if (m_nMouseState == MouseState.MOUSE_STATE_EDIT &&
                m_pSelectedItem != null && m_nTickDir != 0 && m_nSceneTime > m_nLastIncTick + m_nIncTick)
            {
                switch (m_pSelectedItem.t)
                {
                    case ValType.VALTYPE_BOOL: m_pSelectedItem.value.b = !m_pSelectedItem.value.b; break;
                    case ValType.VALTYPE_INT: m_pSelectedItem.value.i += m_pSelectedItem.incrimentValue.iInc * m_nTickDir; break;
                    case ValType.VALTYPE_FLOAT: m_pSelectedItem.value.f += m_pSelectedItem.incrimentValue.fInc * m_nTickDir; break;
                }

                if (m_pSelectedItem.pHandler != null) m_pSelectedItem.pHandler.settingChanged(m_pSelectedItem);
                // Restarting the timer makes each step wait a full interval.
                m_nLastIncTick = m_nSceneTime;
                m_bEdited = true;
            }
        }

        public override void render(bool bTop)
        {
            helper.set2DViewport();

            GlobalMembers.mgrFont.pushState();
            GlobalMembers.mgrFont.setFill(true, new PColour(1.0f, 1.0f, 1.0f, 1.0f));

            GlobalMembers.mgrTexture.remove(false);
            // The list is drawn over a black overlay at 0.8 alpha.
            WPGL.glColor4f(0.0f, 0.0f, 0.0f, 0.8f);
            helper.fillRect(0.0f, 0.0f,
                (float)GlobalMembers.g_pEng.getScreenWidth(false),
                (float)GlobalMembers.g_pEng.getScreenHeight(false), 0.0f);
            WPGL.glColor4f(1.0f, 1.0f, 1.0f, 1.0f);

            // The row height is refreshed every frame, and mouseEvent divides by the value stored
            // here.
            m_nItemHeight = this.getVarI("Setting Spacing", 40);
            float fCurY = GlobalMembers.g_pEng.getScreenHeight(false) - 70.0f - m_nScroll;
            Vec2D vStart = new Vec2D(16.0f, fCurY);
            GlobalMembers.mgrFont.renderStr(0, "Tweakables!", vStart[0], vStart[1] + m_nItemHeight, 33, 1.6f);
            // The "(Current)" and "(Original)" columns sit at three quarters and seven eighths of
            // the width; the second matches the reset hit column.
            GlobalMembers.mgrFont.renderStr(0, "(Current)", GlobalMembers.g_pEng.getScreenWidth(false) - (GlobalMembers.g_pEng.getScreenWidth(false) >> 2), vStart[1] + m_nItemHeight, 18, 1.0f);
            GlobalMembers.mgrFont.renderStr(0, "(Original)", GlobalMembers.g_pEng.getScreenWidth(false) - (GlobalMembers.g_pEng.getScreenWidth(false) >> 3), vStart[1] + m_nItemHeight, 18, 1.0f);
            // Cleared before drawSet, which works with this count; update uses it for the scroll
            // bound.
            m_nVisibleItems = 0;
            this.drawSet(m_ListRoot, ref vStart, 0);

            //editor line...
            if (m_nMouseState == MouseState.MOUSE_STATE_EDIT)
            {
                // The guide is centred on the press x and the current y, and reaches 230 pixels to
                // each side.
                vStart = m_vMousePos;
                vStart[1] = m_nMouseY;
                float h = 230.0f;
                float[] afVerts = new float[] { vStart[0] - h, vStart[1], vStart[0] - (30.0f), vStart[1] - (30.0f), vStart[0] - (30.0f), vStart[1] + (30.0f), vStart[0] - (30.0f), vStart[1] - (30.0f), vStart[0] - (30.0f), vStart[1] + (30.0f), vStart[0] - (30.0f), vStart[1] - (30.0f), vStart[0] + (30.0f), vStart[1] + (30.0f), vStart[0] + (30.0f), vStart[1] - (30.0f), vStart[0] + (30.0f), vStart[1] + (30.0f), vStart[0] + (30.0f), vStart[1] - (30.0f), vStart[0] + (30.0f), vStart[1] + (30.0f), vStart[0] + h, vStart[1] };
                float[] pcCol = new float[] { 1.0f, 0f, 0f, 0.4f, 0.4f, 0f, 0.4f, 0.4f, 0.4f, 0f, 0.4f, 0.4f, 0.4f, 0f, 0.4f, 0.4f, 0f, 0.4f, 0f, 0.4f, 0f, 0.4f, 0f, 0.4f, 0f, 0.4f, 0f, 0.4f, 0f, 0.4f, 0f, 0.4f, 0.4f, 0f, 0.4f, 0.4f, 0.4f, 0f, 0.4f, 0.4f, 0.4f, 0f, 0.4f, 0.4f, 1.0f, 0f, 0f, 0.4f };
                WPGL.glVertexPointer<float>(2, 2, 0, afVerts);
                WPGL.glEnableClientState(WPGL.GL_VERTEX_ARRAY);
                WPGL.glColorPointer<float>(4, 2, 0, pcCol);
                WPGL.glEnableClientState(WPGL.GL_COLOR_ARRAY);
                WPGL.glDisableClientState(WPGL.GL_TEXTURE_COORD_ARRAY);

                WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP, 0, 12);
            }

            WPGL.glColor4f(0.2f, 0.2f, 0.5f, 1.0f);
            GlobalMembers.mgrTexture.remove(false);
            // The strip, exit box and labels drawn here match the hit regions in mouseEvent: 60
            // pixels wide, with the exit box 45 pixels high.
            helper.fillRect(GlobalMembers.g_pEng.getScreenWidth(false) - 60.0f, 0.0f, 60.0f, (float)GlobalMembers.g_pEng.getScreenHeight(false), 0.0f);

            GlobalMembers.mgrFont.setFill(true, new PColour(1.0f, 1.0f, 1.0f, 1.0f));
            GlobalMembers.mgrFont.renderStr(0, "Scroll", GlobalMembers.g_pEng.getScreenWidth(false) - 30, ((int)(GlobalMembers.g_pEng.getScreenHeight(false) + 45.0f)) >> 1, 34, 1.0f);

            WPGL.glColor4f(0.0f, 0.0f, 0.0f, 1.0f);
            GlobalMembers.mgrTexture.remove(false);
            helper.fillRect(GlobalMembers.g_pEng.getScreenWidth(false) - 60.0f, 0.0f, 60.0f, 45.0f, 0.0f);

            GlobalMembers.mgrFont.setFill(true, new PColour(1.0f, 0.0f, 0.0f, 1.0f));
            GlobalMembers.mgrFont.renderStr(0, "Exit", GlobalMembers.g_pEng.getScreenWidth(false) - 30, 22.0f, 34, 1.0f);

            // This pop pairs with the pushState at the start of render.
            GlobalMembers.mgrFont.popState();
        }

        public bool save(string fname = "settings.cfg")
        {
            return true;
        }

        public bool load(string fname = "settings.cfg")
        {
            return true;
        }

        // Gets value based on variable name.
        public ValInfo getValue(string v)
        {
            // An unknown name gives null, which isValid relies on.
            if (m_mValues.ContainsKey(v))
            {
                return m_mValues[v];
            }
            return null;
        }

        // Sets the settingsHandler object that is associated with this variable.
        public void setHandler(string var, SettingsHandler pHandler)
        {
        }

        public bool getVarB(string var, bool def)
        {
            return def;
        }

        public int getVarI(string var, int def)
        {
            return def;
        }

        public float getVarF(string var, float def)
        {
            return def;
        }

        public bool isValid(string var)
        {
            ValInfo info = this.getValue(var);
            if (info != null)
                return true;
            return false;
        }

        public void printValues()
        {
        }

        /// <summary>
        /// A depth-first walk in which nCur counts the visible rows in order, descending only into
        /// expanded headings. Example: if the root holds an expanded heading A with children x and
        /// y, followed by z, the indices are A = 0, x = 1, y = 2, z = 3. A negative or too-large
        /// target returns null.
        /// </summary>
        protected ValInfo getItemAtIndex(ValList vValues, int nTarget, ref int nCur)
        {
            if (vValues == null) return null;
            int i;
            ValInfo pFound;
            for (i = 0; i < vValues.vKids.Count; i++)
            {
                if (nCur == nTarget)
                {
                    return vValues.vKids[i].pMe;
                }
                nCur++;
                // Each child node must have a non-null pMe, because its type is read here.
                if (vValues.vKids[i].pMe.t == ValType.VALTYPE_HEADING && vValues.vKids[i].pMe.value.b)
                {
                    pFound = this.getItemAtIndex(vValues.vKids[i], nTarget, ref nCur);
                    if (pFound != null) return pFound;
                }
            }
            return null;
        }

        protected void drawSet(ValList vValues, ref Vec2D vPos, int nDepth) { }
        protected void printValues(PFile fp, ValList vValues) { }
    }
}
