/*
 * Draws a circular lock gauge. It shows a background ring, a pie filled to a fraction set through
 * setFillPercent, and an animated plane sprite turned to follow the fill. Both ring textures are
 * loaded in init and released in delete. The drawing is scaled so the ring fits the item's width.
 */
namespace FCArcade
{
	class GuiPlaneLock : GuiItem
	{
		private Sprite m_spritePlane = new Sprite();
		private int m_nImgBg;
		private int m_nImgFill;
		private float m_fPercent;

		public GuiPlaneLock(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion)
		{
			init();
		}
		public GuiPlaneLock(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner, nID, null, vPos, vSize, eAlign)
		{
			init();
		}

		public override void delete()
		{
			// Unloads the two textures that init loaded, then clears the sprite, before the base
			// class deletes.
			GlobalMembers.mgrTexture.unload(ref m_nImgBg);
			GlobalMembers.mgrTexture.unload(ref m_nImgFill);
			m_spritePlane.clear();
			base.delete();
		}
		public override int getType() { return 133; }
		public override string getTypeName() { string s = "Plane Lock"; return s; }

		public override void render()
		{
			Vec2D pos = getScreenPos();
			Vec2D size = getSize();
			Vec2D center = pos+(size*0.5f);

			Vec2D img_size = GlobalMembers.mgrTexture.getImgSize(m_nImgBg, true);
			m_Colour.apply();
			helper.setBlend(m_eBlendMode, false);
			// The scale makes the background image width match the item width. The pie and sprite
			// that follow inherit this scale through the pushed matrix.
			float scale = size[0]/img_size[0];
			WPGL.glPushMatrix();
			WPGL.glTranslatef(center[0], center[1], 0);
			WPGL.glScalef(scale, scale, 1);
			GlobalMembers.mgrTexture.apply(m_nImgBg, false);
			helper.fillRect(-img_size*0.5f, img_size, 0);

			// draw fill
			img_size = GlobalMembers.mgrTexture.getImgSize(m_nImgFill, true);
			GlobalMembers.mgrTexture.apply(m_nImgFill, false);
			// The pie sweeps from 0 to m_fPercent*360 degrees, for example 0.75 gives 270 degrees.
			helper.fillPie(Vec3D.vZERO, img_size[0]*0.5f, 0, m_fPercent*360);

			// Rotates by the pie's sweep angle, negated, before the sprite is drawn at 0.44 of the
			// fill height along y.
			WPGL.glRotatef(-m_fPercent*360, 0, 0, 1);
			// draw sprite
			m_spritePlane.draw(new Vec2D(0, img_size[1]*0.44f), 180, 0.8f);

			WPGL.glPopMatrix();
			renderKids();
		}

		public void setFillPercent(float fPercent) { m_fPercent = fPercent; }
		public float getFillPercent() { return m_fPercent; }

		private void init()
		{
			setImage("ui/lock_circle.png");

			m_nImgBg = GlobalMembers.mgrTexture.load("ui/lock_circle.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_nImgFill = GlobalMembers.mgrTexture.load("ui/lock_circle_fill.png", PtoImgFormat.IMG_FORMAT_RGBA);

			m_spritePlane.setImage("planes/ship_coloured_32.png", 32*GlobalMembers.g_GameState.nSpriteScale);
			m_spritePlane.setAnim(4, 4, SpriteMode.SPRITE_MODE_FRAME, 200, 1);

			// Starting fill of three quarters until setFillPercent is called.
			m_fPercent = 0.75f;
		}
	}
}
