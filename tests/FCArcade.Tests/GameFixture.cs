using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using FCArcade;
using PelvoTro;
using Xunit;

namespace FCArcade.Tests
{
    // One running game for all tests: the start's host, stepped frame by frame under Xvfb.
    public sealed class GameFixture : IDisposable
    {
        public readonly FCArcadeHost Host;
        private int frameCount;

        public GameFixture()
        {
            Host = new FCArcadeHost();
            Host.RunOneFrame();
        }

        public void Dispose()
        {
            Host.Dispose();
        }

        public static string Top
        {
            get
            {
                Scene top = GlobalMembers.g_pEng.getTopScene();
                // null while no scene is pushed.
                return top == null ? null : top.m_sName;
            }
        }

        // frames of 16 ms, as the host runs them (every fourth one drawn)
        public void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
                frame();
        }

        private void frame()
        {
            Host.frame(16);
            if (++frameCount % 4 == 0)
                Host.render();
        }

        public bool StepUntil(Func<bool> done, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                    return true;
                frame();
            }
            // One last check after the final frame, so a condition met on that frame still counts;
            // maxFrames 0 checks once.
            return done();
        }

        // a touch on the window at (x, y), y from the top, as the mouse sends it
        public void Touch(int x, int y)
        {
            FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_DOWN, x, y);
            // Two frames between down and up, so the press and the release arrive in separate
            // frames.
            Step(2);
            FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_UP, x, y);
            Step(2);
        }

        // a touch on the centre of an item
        public void TouchItem(GuiItem item)
        {
            Vec2D pos = item.getScreenPos();
            Vec2D size = item.getSize();
            // Item y counts from the bottom of a 480-pixel window; Touch wants y from the top.
            Touch((int)(pos.x + size.x / 2), (int)(480 - (pos.y + size.y / 2)));
        }

        // a touch on the centre of the top scene's item
        public void Press(int id)
        {
            GuiItem item = GlobalMembers.g_pEng.getTopScene().m_Gui.getItem(id);
            Assert.NotNull(item);
            TouchItem(item);
        }

        // a touch on one button of the top scene's help widget
        public void PressWidget(WidgetPart part)
        {
            GuiFMWidget widget = (GuiFMWidget)Item((int)helper.hashStr("WIDGET"));
            Vec2D pos = widget.m_pButtons[(int)part].getScreenPos();
            // Aims 32 pixels right of and above the button's screen position.
            Touch((int)pos.x + 32, (int)(480 - pos.y - 32));
        }

        // a finger drawn sideways across the middle of the screen, dx a frame for ten frames
        public void Swipe(int dx)
        {
            FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_DOWN, 400, 240);
            for (int i = 1; i <= 10; i++)
            {
                FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_MOVE, 400 + dx * i, 240);
                Step(1);
            }
            FCArcadeHost.touchEvent(PTEventType.PTE_MOUSE_UP, 400 + dx * 10, 240);
            // 90 frames after the release let the scroll snap.
            Step(90);
        }

        // the window losing or regaining focus, as the desktop sends it to the host
        public void Focus(string handler)
        {
            // The handler is non-public and found by name; Host itself is passed as the sender.
            typeof(FCArcadeHost).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Host, new object[] { Host, EventArgs.Empty });
        }

        public static GuiItem Item(int id)
        {
            return GlobalMembers.g_pEng.getTopScene().m_Gui.getItem(id, 0);
        }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        public static bool Loaded(string name)
        {
            return Top == name && GlobalMembers.g_pEng.getTopScene().m_nLoadState == SceneLoadState.SCENE_LOAD_COMPLETE;
        }

        public void Wait(string name, int frames = 1200)
        {
            Assert.True(StepUntil(() => Loaded(name), frames), name + " not reached, top: " + Top);
            // 60 more frames after loading, before the scene is touched.
            Step(60);
        }

        public void Open(Action press, string scene)
        {
            press();
            Wait(scene, 600);
        }

        public void Back()
        {
            Host.backKeyPress();
            Step(2);
        }

        // back on the main menu, as the pause scene's exit leaves the game
        public void ToMenu()
        {
            // A fresh root plus menu replaces whatever stack is up; skipped when the menu is
            // already on top or the globals are not initialized.
            if (Top != "menu" && GlobalMembers.isInitialized)
            {
                GlobalMembers.g_pEng.setRootScene("background", null, true);
                GlobalMembers.g_pEng.pushScene("menu", null, true);
            }
            Assert.True(StepUntil(() => Top == "menu" && GlobalMembers.g_pEng.getTopScene().m_nLoadState == SceneLoadState.SCENE_LOAD_COMPLETE, 1200), "menu not reached, top: " + Top);
            Step(60);
        }
    }

    /// <summary>
    /// Every class in the "game" collection shares one GameFixture, and xUnit runs them one after
    /// another, never in parallel.
    /// </summary>
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
