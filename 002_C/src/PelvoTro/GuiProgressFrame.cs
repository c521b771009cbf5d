/*
 * Animates a GUI frame between hidden (progress 0) and shown (progress 1), and tells the owning
 * scene when each transition finishes. goIn, goOut and goQuick set the direction flag and the
 * running flag. update then moves m_nProgress each tick through updateProgress, using the chosen
 * easing and speed. When progress reaches 1 going in, GUI_FRAME_IN is sent at once; going out,
 * GUI_FRAME_OUT is sent only after a render has happened at progress 0, which m_nFinalRender
 * tracks. Each event carries the item passed to the go call, or the frame itself.
 */
using System;
using Microsoft.Xna.Framework;

namespace PelvoTro {
    public class GuiProgressFrame : GuiItem {
        /// <summary>
        /// Uses GUI_ALIGN_BL as the default alignment.
        /// </summary>
        public GuiProgressFrame(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize)
            : this(pOwner, (int)nID, sImg, (Vec2D)vPos, (Vec2D)vSize, GuiItemAlign.GUI_ALIGN_BL) {
        }

        public GuiProgressFrame(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign)
            : base(pOwner, (int)nID, (string)sImg, (Vec2D)vPos, (Vec2D)vSize, (GuiItemAlign)eAlign) {
            // Starts the frame animating in from progress 0 (see init).
            init();
        }

        public GuiProgressFrame(Scene pOwner, PFile pf, int nSaveVersion)
            : base(pOwner, pf, nSaveVersion) {
            // init runs before any reading, so fields missing from older saves keep their
            // defaults: speed is read from version 14, ease-in from 18 and ease-out from 19.
            init();
            if (nSaveVersion >= 14)
            {
                m_nSpeed = pf.getFloat();
            }
            if (nSaveVersion >= (int)18)
            {
                m_eEaseIn = (EaseType)pf.getInt();
            }
            if (nSaveVersion >= (int)19)
            {
                m_eEaseOut = (EaseType)pf.getInt();
            }
        }

        public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion) {
            return new GuiProgressFrame(pOwner, (PFile)pf, (int)nSaveVersion);
        }

        public void setSpeed(float nSpeed = 1.0f) {
            m_nSpeed = nSpeed;
        }

        public void setEaseIn(EaseType eEase) {
            m_eEaseIn = eEase;
        }

        public void setEaseOut(EaseType eEase) {
            m_eEaseOut = eEase;
        }

        public float getSpeed() {
            return m_nSpeed;
        }

        /// <summary>
        /// Returns the easing enum value cast to float.
        /// </summary>
        public float getEaseIn() {
            return (float)m_eEaseIn;
        }

        public float getEaseOut() {
            return (float)m_eEaseOut;
        }

        public virtual void setIn() {
            m_bIn = true;
            m_nProgress = 1.0f;
            m_nFinalRender = (int)0;
            m_bGo = false;
        }

        public virtual void setOut() {
            m_bIn = false;
            m_nProgress = 0.0f;
            m_nFinalRender = (int)0;
            m_bGo = false;
        }

        /// <summary>
        /// Compares against tolerances (0.9999, 0.0001) rather than exact ends, and reports false
        /// while an animation is still running.
        /// </summary>
        public bool finishedAnim() {
            if (m_bIn)
            {
                return m_nProgress >= (float)0.9999f && !m_bGo;
            }
            return m_nProgress <= 0.0001f && !m_bGo;
        }

        public bool isShowing() {
            // Counts as showing once past the halfway point, or whenever an animation is running
            // in either direction.
            return m_nProgress > 0.5f || m_bGo;
        }

        public bool isAnimatingIn() {
            return m_bGo && m_bIn;
        }

        public bool isAnimatingOut() {
            return m_bGo && !m_bIn;
        }

        public float getProgress() {
            return m_nProgress;
        }

        public override void update(int ndt) {
            if (m_bHidden) return;

            if (m_bGo) {
                updateProgress((int)ndt);
                if (m_bIn) {
                    // Going in stops at 1 and notifies the owner with the stored event item.
                    if (m_nProgress >= 1.0f) {
                        m_nProgress = 1.0f;
                        m_bGo = false;
                        m_pOwner.guiEvent(GuiEventType.GUI_FRAME_IN, (GuiItem)m_pEventItem);
                    }
                }
                else {
                    // Going out, the frame waits for a render at progress 0: this update sets
                    // m_nFinalRender to 1, render moves it to 2, and the next update clears it,
                    // stops the animation and sends GUI_FRAME_OUT.
                    if (m_nProgress <= (float)0.0f) {
                        m_nProgress = (float)0.0f;
                        if (m_nFinalRender == 0) {
                            m_nFinalRender = (int)1;
                        }
                        else if (m_nFinalRender == 2) {
                            m_nFinalRender = 0;
                            m_bGo = false;
                            m_pOwner.guiEvent(GuiEventType.GUI_FRAME_OUT, (GuiItem)m_pEventItem);
                        }
                    }
                }
            }
            base.update(ndt);
            // Clamps to [0, 1] after any step that overshot.
            MathHelpers.clampVal(ref m_nProgress, 0.0f, 1.0f);
        }

        public override void render() {
            // Marks that a frame has been drawn at progress 0, which lets update finish the out
            // animation.
            if (m_nFinalRender == 1) {
                m_nFinalRender = (int)2;
            }

            base.render();
        }

        public override bool mouseEvent(PtEvent ptEvent) {
            // Input reaches the frame's children only while isShowing holds.
            return isShowing()
                && base.mouseEvent((PtEvent)ptEvent);
        }

        protected void init() {
            m_eEaseIn = EaseType.EASE_NONE;
            m_eEaseOut = EaseType.EASE_NONE;
            m_nSpeed = 1.0f;
            // Events name the frame itself until a go call supplies another item.
            m_pEventItem = this;
            // Calling setOut and then goIn makes every new frame play its entrance from progress
            // 0.
            setOut();
            goIn((GuiItem)null);
        }

        protected virtual bool goIn(GuiItem pEventItem = null) {
            // Starts or redirects an animation in, unless the frame is already fully in and idle.
            // In that case goQuick sees m_bGo false and progress above 0.5, drops progress to 0.5
            // and replays the second half.
            if (m_nProgress < 0.9999f || m_bGo) {
                m_pEventItem = (pEventItem != null) ? pEventItem : (GuiItem)this;
                m_nFinalRender = (int)0;
                m_bGo = true;
                m_bIn = true;
                return true;
            }

            return goQuick((GuiItem)pEventItem);
        }

        protected virtual bool goOut(GuiItem pEventItem = null) {
            // Returns false and sends no event when the frame is already out and idle.
            if (m_nProgress > 0.0001f || m_bGo) {
                m_pEventItem = (pEventItem != null) ? pEventItem : (GuiItem)this;
                m_bGo = true;
                m_bIn = false;
                return true;
            }
            return false;
        }

        protected virtual bool goQuick() {
            return goQuick((GuiItem)null);

        }

        protected virtual bool goQuick(GuiItem pEventItem) {
            // Acts only when idle and more than half in, and restarts the entrance from 0.5.
            if (!m_bGo && m_nProgress > 0.5f) {
                m_pEventItem = (pEventItem != null) ? pEventItem : (GuiItem)this;
                m_bGo = true;
                m_bIn = true;
                m_nProgress = 0.5f;
                return true;
            }
            return false;
        }

        protected virtual void updateProgress(int ndt) {
            // Step sizes scale with elapsed ms and speed. With ndt 16 and speed 1, nConst is 0.016
            // (about 1000 ms for a full linear pass) and nOut is 0.032.
            float nConst = 0.001f * ndt * m_nSpeed;
            float nOut = 0.002f * ndt * m_nSpeed;
            EaseType eEase;
            float nStart, nEnd;
            if (m_bIn) {
                eEase = m_eEaseIn;
                nStart = (float)0.0f;
                nEnd = (float)1.0f;
            }
            else {
                eEase = m_eEaseOut;
                nStart = (float)1.0f;
                nEnd = (float)0.0f;
            }

            // EASE_START scales the step by the distance already travelled from nStart, with a
            // floor of 0.001, so it starts slow and speeds up. EASE_END scales by the distance
            // left, e.g. 0.5 left times 0.032 gives 0.016, so it slows near the end. Any other
            // easing uses the constant step.
            if (eEase == EaseType.EASE_START) {
                MathHelpers.match(ref m_nProgress, nEnd, System.Math.Max(Math.Abs(m_nProgress - nStart) * nOut, 0.001f));
            }
            else if (eEase == EaseType.EASE_END) {
                MathHelpers.match(ref m_nProgress, nEnd, System.Math.Max(Math.Abs(nEnd - m_nProgress) * nOut, 0.001f));
            }
            else {
                MathHelpers.match(ref m_nProgress, nEnd, nConst);
            }
        }

        /// <summary>
        /// Direction of the current or last animation; true means toward 1.
        /// </summary>
        protected bool m_bIn;
        /// <summary>
        /// True while an animation is running.
        /// </summary>
        protected bool m_bGo;
        /// <summary>
        /// 0 is idle, 1 means progress reached 0 while going out, and 2 means a render happened at
        /// 0; see update.
        /// </summary>
        protected int m_nFinalRender;
        /// <summary>
        /// Kept in [0, 1], where 0 is fully out and 1 fully in.
        /// </summary>
        protected float m_nProgress;
        protected float m_nSpeed;
        protected EaseType m_eEaseIn;
        protected EaseType m_eEaseOut;
        /// <summary>
        /// Item passed with GUI_FRAME_IN and GUI_FRAME_OUT.
        /// </summary>
        protected GuiItem m_pEventItem;
    }
}
