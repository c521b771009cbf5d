/*
 * Converts the touch panel's state into engine mouse events, tracking up to three touches in fixed
 * slots. Each touch is matched to its slot by touch ID. Positions are flipped to a bottom-left
 * origin and scaled to the engine's screen size before being sent to g_pEng.mouseEvent. reset
 * empties the slots.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;


namespace FCArcade
{
    // Helper class used to pass touches to engine
    public static class InputTouch
    {
        // Maximum number of supported touches
        public static int[] mIds = {0, 0, 0};
        /// <summary>
        /// Last converted position per slot, kept so that move events can report deltas.
        /// </summary>
        public static int[] mLx = {0, 0, 0};
        public static int[] mLy = {0, 0, 0};

        /// <summary>
        /// Meant to be called once per frame; each Pressed, Moved or Released touch becomes a down,
        /// move or up event.
        /// </summary>
        public static void update()
        {
            // Get current touch locations
            TouchCollection touchLocations = TouchPanel.GetState();
            
            // Process touches
            foreach(TouchLocation touch_location in touchLocations){

                // A new touch takes the first slot whose ID is 0. If all three slots are in use,
                // the touch gets no slot, and its later moves and release match nothing and are
                // dropped.
                if(touch_location.State == TouchLocationState.Pressed)
                {
                    // Check if we haven't allocated all touch slots
                    for(int i=0; i<3; i++)
                    {
                        // Free slot?
                        if(mIds[i]==0)
                        {
                            // Assign this touch to the slot
                            mIds[i] = touch_location.Id;
                            // Send down notifcation
                            int px = (int) (touch_location.Position.X);
                            int py = (int) (touch_location.Position.Y);
                            // The y value is flipped against the viewport height first, then both
                            // axes are scaled. For example, a viewport 480 wide with an engine
                            // width of 320 maps x = 240 to 160.
                            py = (int)(GlobalMembers.g_GraphicsDevice.Viewport.Height - py);
                            px = (int)(px * ((float)GlobalMembers.g_pEng.getScreenWidth(false) / (float)GlobalMembers.g_GraphicsDevice.Viewport.Width));
                            py = (int)(py * ((float)GlobalMembers.g_pEng.getScreenHeight(false) / (float)GlobalMembers.g_GraphicsDevice.Viewport.Height));
                            PtEvent e = new PtEvent();
                            e.type = PTEventType.PTE_MOUSE_DOWN;
                            e.nx = mLx[i] = px;
                            e.ny = mLy[i] = py;
                            // val is the slot number plus one, so the first finger is 1; GuiGraph,
                            // for instance, reacts only to val 1.
                            e.val = i + 1;
                            e.dx = e.dy = 0;
                            GlobalMembers.g_pEng.mouseEvent(e);
                            break;
                        }
                    }
                }
                else if(touch_location.State == TouchLocationState.Moved)
                {
                    // Only the slot holding this touch ID gets the event.
                    for(int i=0; i<3; i++)
                    {
                        if(mIds[i] == touch_location.Id)
                        {
                            int px = (int) (touch_location.Position.X);
                            int py = (int) (touch_location.Position.Y);
							py = (int)(GlobalMembers.g_GraphicsDevice.Viewport.Height - py);
							px = (int)(px * ((float)GlobalMembers.g_pEng.getScreenWidth(false) / (float)GlobalMembers.g_GraphicsDevice.Viewport.Width));
                            py = (int)(py * ((float)GlobalMembers.g_pEng.getScreenHeight(false) / (float)GlobalMembers.g_GraphicsDevice.Viewport.Height));
                            PtEvent e = new PtEvent();
                            e.type = PTEventType.PTE_MOUSE_MOVE;
                            // Deltas are taken against the stored position before that position is
                            // overwritten.
                            e.dx = px - mLx[i];
                            e.dy = py - mLy[i];
                            e.nx = mLx[i] = px;
                            e.ny = mLy[i] = py;
                            e.val = i + 1;
                            GlobalMembers.g_pEng.mouseEvent(e);
                        }
                    }
                }
                else if(touch_location.State == TouchLocationState.Released)
                {
                    // The slot is freed before the up event is sent, so a new press can reuse it
                    // in the same pass.
                    for(int i=0; i<3; i++)
                    {
                        // Check if this was the touch
                        if(mIds[i] == touch_location.Id)
                        {
                            // Clear it's entry
                            mIds[i] = 0;
                            int px = (int) (touch_location.Position.X);
                            int py = (int) (touch_location.Position.Y);
                            py = (int)(GlobalMembers.g_GraphicsDevice.Viewport.Height - py);
                            px = (int)(px * ((float)GlobalMembers.g_pEng.getScreenWidth(false) / (float)GlobalMembers.g_GraphicsDevice.Viewport.Width));
                            py = (int)(py * ((float)GlobalMembers.g_pEng.getScreenHeight(false) / (float)GlobalMembers.g_GraphicsDevice.Viewport.Height));
                            PtEvent e = new PtEvent();
                            e.type = PTEventType.PTE_MOUSE_UP;
                            e.nx = mLx[i] = px;
                            e.ny = mLy[i] = py;
                            e.val = i + 1;
                            e.dx = e.dy = 0;
                            GlobalMembers.g_pEng.mouseEvent(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the IDs are cleared; stale positions in mLx and mLy are overwritten by the next
        /// press.
        /// </summary>
        public static void reset()
        {
            // Reset info
            for( int i=0;i<3;i++)
            {
                mIds[i] = 0;
            }
            // Both reads discard their results, so no pending touch is turned into an event.
            TouchPanel.GetState();
            TouchPanel.GetState();
        }
    }
}
