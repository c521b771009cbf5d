/*
 * Draws an animated cloud-and-battery badge as a GUI button: the constructors load three RGBA
 * textures through init(), render() animates them from the owning scene's clock, and Dispose()
 * hands the same texture handles back to the texture manager.
 */
using System;

namespace FCArcade {
    public class GuiBotCloud : GuiButton {
        int m_nImgCloud;
        int m_nImgCloudCircle;
        int m_nImgCloudBattery;

        /// <summary>
        /// Type id and display name used by the GUI system to identify and serialize this item
        /// kind.
        /// </summary>
        public override int getType() { return (int)CustomGuis.GUI_ITEM_BOT_CLOUD; }
        public override string getTypeName() { return "Bot Cloud"; }
        public GuiBotCloud(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize)
            : this(pOwner, nID, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL) {
        }
        public GuiBotCloud(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign)
            : base(pOwner, nID, null, vPos, vSize, eAlign) {
            init();
        }
        public GuiBotCloud(Scene pOwner, PFile pf, int nSaveVersion)
            : base(pOwner, pf, nSaveVersion) {
            init();
        }
        /// <summary>
        /// Releases the three handles loaded in init(); each is passed by ref so the manager can
        /// update the stored handle.
        /// </summary>
        public virtual void Dispose() {
            GlobalMembers.mgrTexture.unload(ref m_nImgCloud);
            GlobalMembers.mgrTexture.unload(ref m_nImgCloudCircle);
            GlobalMembers.mgrTexture.unload(ref m_nImgCloudBattery);
        }

        public override void render() {
            base.render();
            // Centre of the button in screen space; every later offset is relative to this point.
            Vec2D pos = getScreenPos() + (getSize() * 0.5f);
            WPGL.glPushMatrix();
            WPGL.glTranslatef(pos.x, pos.y, 0.0f);
            float scale = GlobalMembers.g_GameState.nSpriteScale;
            float alpha = m_Colour[3];
            // Phase of a 3000-tick cycle in [0,1), e.g. scene time 4500 gives 1500 / 3000 = 0.5.
            float litDuration3s = ((m_pOwner.m_nSceneTime % 3000) / 3000.0f);
            float[] litX = { 0.0f, 1.0f, 1.0f, 0.0f };
            float[] pct = { 0.3f, 0.5f, 0.8f, 1.0f };
            float lit = FCHelpers.piecewiseLerp((float)litDuration3s, 4, litX, pct);
            // Sine of a 2000-tick cycle in [-1,1], shared by all the squash-and-stretch scales
            // below.
            float sd = (float)Math.Sin((float)(2 * Math.PI * (m_pOwner.m_nSceneTime % 2000) / 2000.0f));
            WPGL.glPushMatrix();
            // Opposite x and y scaling gives a wobble, e.g. sd = 1 gives width 1.05 and height
            // 0.95.
            WPGL.glScalef(1.0f + 0.05f * sd, 1.0f - 0.05f * sd, 1.0f);
            WPGL.glColor4f(1.0f, 1.0f, 1.0f, alpha);
            helper.drawImage(m_nImgCloud, Vec2D.vZERO, true);
            // Cubing alpha makes the glow fade faster than the cloud, e.g. alpha 0.5 gives 0.125
            // times lit.
            WPGL.glColor4f(1.0f, 1.0f, 1.0f, alpha * alpha * alpha * lit);
            GlobalMembers.mgrTexture.remove(false);
            // A 44 by 20 rectangle centred on the origin, scaled by the sprite scale.
            helper.fillRect(-22.0f * scale, -10.0f * scale, 44.0f * scale, 20.0f * scale, 0.0f);
            WPGL.glPopMatrix();
            // Drawn after the wobble matrix is popped, so the battery does not wobble; the glow
            // colour is still the current GL colour here.
            FCHelpers.drawImageAligned(m_nImgCloudBattery, new Vec2D(Vec2D.vZERO), true);
            WPGL.glColor4f(1.0f, 1.0f, 1.0f, alpha);
            WPGL.glPushMatrix();
            // The two circles sit above and to the right of the centre and wobble with larger
            // amplitudes than the cloud.
            WPGL.glTranslatef(5.0f * scale, -17.0f * scale, 0.0f);
            WPGL.glScalef(1.0f + 0.1f * sd, 1.0f - 0.05f * sd, 1.0f);
            helper.drawImage(m_nImgCloudCircle, Vec2D.vZERO, true, 0.75f);
            WPGL.glPopMatrix();
            WPGL.glPushMatrix();
            WPGL.glTranslatef(16.0f * scale, -23.0f * scale, 0.0f);
            WPGL.glScalef(1.0f + 0.1f * sd, 1.0f - 0.1f * sd, 1.0f);
            helper.drawImage(m_nImgCloudCircle, Vec2D.vZERO, true, 0.5f);
            WPGL.glPopMatrix();
            WPGL.glPopMatrix();
        }

        /// <summary>
        /// Called by both constructors, so every instance owns its own three texture handles.
        /// </summary>
        private void init() {
            m_nImgCloud = GlobalMembers.mgrTexture.load("buffs/bot_cloud.png",
                PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            m_nImgCloudCircle = GlobalMembers.mgrTexture.load("buffs/bot_cloud_circle.png",
                PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
            m_nImgCloudBattery = GlobalMembers.mgrTexture.load("ui/battery_icon.png",
                PtoImgFormat.IMG_FORMAT_RGBA, false, false, -1);
        }

    }
}
