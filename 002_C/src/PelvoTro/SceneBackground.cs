/*
 * Keeps 15 scrolling images (ground edges, planets, clouds, stars) that update drifts left at
 * index-dependent speeds and respawns off the right edge once each leaves on the left. update also
 * eases the vertical offset toward its target and fades the sky colour linearly. render fills the
 * sky, draws each layer with its own parallax depth and opacity, using additive blending for
 * clouds and stars, then the vignette, and finally the base scene. Textures and image sizes are
 * set up in showScene and released in hideScene, while setOffset, setSkyColour and setVignette
 * only store values that later updates and renders use.
 */
using System;

namespace PelvoTro
{
	/*!
	  \brief The animated sky behind the menus

	  Root scene under every menu. The menus only update it (the engine updates
	  the top scene); it draws itself below them. The offset is the height of the
	  view in screens (DefineConstants.BG_OFFSET_*), with the theme images at
	  different depths scrolling past as it moves.
	*/
	public class SceneBackground : Scene
	{
		/// <summary>
		/// m_vPos holds x in pixels and y before the offset is applied; fAlpha is a random 0..1
		/// that picks opacity within the layer's range; bFlip holds horizontal and vertical
		/// mirroring.
		/// </summary>
		protected class ScrollImg
		{
			public int nThemeImg;
			public Vec2D m_vPos = new Vec2D(0f);
			public Vec2D m_vSize = new Vec2D(0f);
			public float fAlpha;
			public bool[] bFlip = new bool[2];
		}

		/// <summary>
		/// In milliseconds: each update adds nDT / 1000 to the fade time.
		/// </summary>
		private const float SKY_FADE_TIME = 1000.0f;
		/// <summary>
		/// Pixels per millisecond, scaled by (i + 5) * 0.01, so image 0 moves 0.01 px/ms and image
		/// 14 moves 0.038 px/ms.
		/// </summary>
		private const float SCROLL_SPEED = 0.2f;

		protected Theme m_Theme = new Theme();
		/// <summary>
		/// Indices 0-1 are ground edges, 2-3 planets, 4 clouds and 5-14 stars; render relies on
		/// this order.
		/// </summary>
		protected ScrollImg[] m_ScrollImgs = helper.generateArray<ScrollImg>(15);
		protected int m_nImgVignette;

		protected PColour m_cSky;
		protected PColour m_cSkyFrom;
		protected PColour m_cSkyTo;
		protected float m_fSkyTime;

		/// <summary>
		/// Offsets are measured in screen heights.
		/// </summary>
		protected float m_fOffset;
		protected float m_fStartOffset;
		protected float m_fTargetOffset;
		protected float m_fSpeed;
		/// <summary>
		/// Runs from 0 to 1, and 1 means no move is running.
		/// </summary>
		protected float m_fProgress;

		/// <summary>
		/// The vignette's bar size, where -1 hides it.
		/// </summary>
		protected int m_nVignette;
		protected PColour m_cVignette;

		public SceneBackground(string sName) : base(sName)
		{
			m_Gui.disableSaveLoad(true);

			m_nImgVignette = -1;
			// -1 marks a theme slot with no texture loaded.
			for (int i = 0; i < 6; i++)
				m_Theme.nImgs[i] = -1;

			m_cSky = m_cSkyFrom = m_cSkyTo = GlobalMembers.g_skyColour;
			// A fade time of 1 means no fade is running.
			m_fSkyTime = 1.0f;

			m_fOffset = m_fStartOffset = m_fTargetOffset = 0.0f;
			m_fSpeed = 5.0f;
			m_fProgress = 1.0f;

			m_nVignette = -1;
		}

		//-----------------------------------------------------------------------------
		public override void showScene()
		{
			base.showScene();

			m_Theme.nImgs[0] = GlobalMembers.mgrTexture.load("level/theme/edge_a_00.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_Theme.nImgs[1] = GlobalMembers.mgrTexture.load("level/theme/edge_b_00.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_Theme.nImgs[2] = GlobalMembers.mgrTexture.load("level/theme/planet_a_00.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_Theme.nImgs[3] = GlobalMembers.mgrTexture.load("level/theme/planet_b_00.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_Theme.nImgs[4] = GlobalMembers.mgrTexture.load("level/theme/clouds.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_Theme.nImgs[5] = GlobalMembers.mgrTexture.load("level/theme/stars.png", PtoImgFormat.IMG_FORMAT_RGBA);
			m_nImgVignette = GlobalMembers.mgrTexture.load("vignette.png", PtoImgFormat.IMG_FORMAT_RGBA);

			float fWidth = GlobalMembers.g_pEng.getScreenWidth(false);
			for (int n = 0; n < 15; n++)
			{
				// Indices 0-3 map straight onto theme images edge_a, edge_b, planet_a and
				// planet_b.
				if (n < 4) m_ScrollImgs[n].nThemeImg = n;
				else if (n < 5) m_ScrollImgs[n].nThemeImg = 4; // clouds
				else m_ScrollImgs[n].nThemeImg = 5; // stars

				// The size has to be known before placeImg, because the y range depends on the
				// image height.
				m_ScrollImgs[n].m_vSize = GlobalMembers.mgrTexture.getImgSize(m_Theme.nImgs[m_ScrollImgs[n].nThemeImg]);
				placeImg(n);
				// This replaces placeImg's off-screen x with a random x in [0, width), so the sky
				// is already full when first shown.
				m_ScrollImgs[n].m_vPos[0] = RandomNumbers.NextNumber() % (int)fWidth;
			}
		}

		//-----------------------------------------------------------------------------
		public override void hideScene()
		{
			base.hideScene();

			for (int i = 0; i < 6; i++)
				GlobalMembers.mgrTexture.unload(ref m_Theme.nImgs[i]);
			GlobalMembers.mgrTexture.unload(ref m_nImgVignette);
		}

		//-----------------------------------------------------------------------------
		public override void update(int nDT)
		{
			base.update(nDT);

			// move the view to the target offset
			if (m_fProgress < 1.0f)
			{
				// At the default speed of 5, progress grows by 0.001 per ms, so a move takes 1000
				// ms.
				m_fProgress += nDT * m_fSpeed * 0.0002f;
				MathHelpers.clampVal(ref m_fProgress, 0.0f, 1.0f);
				m_fOffset = FCHelpers.cosineInterpolate(m_fStartOffset, m_fTargetOffset, 0.0f, 1.0f, m_fProgress, true);
			}

			// fade the sky
			if (m_fSkyTime < 1.0f)
			{
				m_fSkyTime += nDT / SKY_FADE_TIME;
				MathHelpers.clampVal(ref m_fSkyTime, 0.0f, 1.0f);
				// Each frame starts again from m_cSkyFrom because interpPerc changes the colour in
				// place; halfway from black to white gives 0.5 grey.
				m_cSky = m_cSkyFrom;
				m_cSky.interpPerc(m_cSkyTo, m_fSkyTime);
			}

			// drift the theme images, nearer ones faster
			for (int i = 0; i < 15; i++)
			{
				m_ScrollImgs[i].m_vPos[0] -= SCROLL_SPEED * nDT * (i + 5) * 0.01f;
				// An image respawns only after it is fully past the left edge, that is, once x is
				// below minus its width.
				if (m_ScrollImgs[i].m_vPos[0] < -m_ScrollImgs[i].m_vSize[0])
					placeImg(i);
			}
		}

		//-----------------------------------------------------------------------------
		public override void render(bool bTop)
		{
			helper.set2DViewport();

			float fWidth = GlobalMembers.g_pEng.getScreenWidth(false);
			float fHeight = GlobalMembers.g_pEng.getScreenHeight(false);

			// sky
			GlobalMembers.mgrTexture.remove(false);
			helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);
			m_cSky.apply(1.0f);
			helper.fillRect(0, 0, fWidth, fHeight, 0.0f);

			int i = 0;

			// edges: the ground, left behind as the view climbs
			for (; i < 2; i++)
			{
				GlobalMembers.mgrTexture.apply(m_Theme.nImgs[m_ScrollImgs[i].nThemeImg], false);
				WPGL.glColor4f(1, 1, 1, 1);
				// Edges ignore their own y and wrap: they sit at the top and leave by one full
				// screen height per unit of offset.
				helper.fillRectFlip(new Vec2D(m_ScrollImgs[i].m_vPos[0], -m_fOffset * fHeight), m_ScrollImgs[i].m_vSize, m_ScrollImgs[i].bFlip[0], false);
			}

			// planets
			for (; i < 4; i++)
			{
				GlobalMembers.mgrTexture.apply(m_Theme.nImgs[m_ScrollImgs[i].nThemeImg], false);
				// Planets get 0.5 to 1 alpha, depending on each image's random fAlpha.
				WPGL.glColor4f(1, 1, 1, MathHelpers.lerp(0.5f, 1.0f, m_ScrollImgs[i].fAlpha, false));
				renderImg(i, 0.5f);
			}

			// Additive blending means clouds and stars only brighten what is under them.
			helper.setBlend(helper.BlendMode.BLEND_ADD, false);

			// clouds
			for (; i < 5; i++)
			{
				GlobalMembers.mgrTexture.apply(m_Theme.nImgs[m_ScrollImgs[i].nThemeImg], false);
				WPGL.glColor4f(1, 1, 1, MathHelpers.lerp(0.05f, 0.5f, m_ScrollImgs[i].fAlpha, false));
				renderImg(i, 0.75f);
			}

			// stars
			for (; i < 15; i++)
			{
				GlobalMembers.mgrTexture.apply(m_Theme.nImgs[m_ScrollImgs[i].nThemeImg], false);
				// Star alpha depends on index, not fAlpha: index 5 gets 0.1 and index 14 gets
				// 0.46.
				WPGL.glColor4f(1, 1, 1, MathHelpers.lerp(0.1f, 0.5f, (i - 5) / 10.0f, false));
				renderImg(i, 0.25f);
			}

			helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);

			if (m_nVignette >= 0)
			{
				m_cVignette.apply();
				FCHelpers.drawVignette(m_nImgVignette, m_nVignette);
			}

			// The scene's own content is drawn after, and so over, the background.
			base.render(bTop);
		}

		//-----------------------------------------------------------------------------
		/*!
		  \brief Set the sky colour, faded to over a second unless bInstant
		*/
		public void setSkyColour(PColour c, bool bInstant = false)
		{
			// The target is always updated. A non-instant change fades from the current colour, so
			// a fade that is interrupted carries on from where it is.
			m_cSkyTo = c;
			if (bInstant)
			{
				m_cSky = m_cSkyFrom = c;
				m_fSkyTime = 1.0f;
			}
			else
			{
				m_cSkyFrom = m_cSky;
				m_fSkyTime = 0.0f;
			}
		}

		/*!
		  \brief Move the view to fOffset (in screens), at fSpeed (the move takes 5000 / fSpeed ms)
		*/
		public void setOffset(float fOffset, float fSpeed)
		{
			// The speed is stored even for an unchanged target, so it alters a move already
			// running. The same target does not restart it.
			m_fSpeed = fSpeed;
			if (fOffset == m_fTargetOffset)
				return;

			// Starting from the current offset lets a new target, set mid-move, continue without a
			// jump.
			m_fStartOffset = m_fOffset;
			m_fTargetOffset = fOffset;
			m_fProgress = 0.0f;
		}

		/*!
		  \brief Progress (0..1) of the last move started by setOffset
		*/
		public float getProgress()
		{
			return m_fProgress;
		}

		public bool isMoving()
		{
			return m_fProgress < 1.0f;
		}

		/*!
		  \brief Draw the vignette in colour c over bars of nBarSize; -1 hides it
		*/
		public void setVignette(int nBarSize, PColour c)
		{
			m_nVignette = nBarSize;
			m_cVignette = c;
		}

		//-----------------------------------------------------------------------------
		protected void placeImg(int i)
		{
			float fWidth = GlobalMembers.g_pEng.getScreenWidth(false);
			float fHeight = GlobalMembers.g_pEng.getScreenHeight(false);
			ScrollImg p = m_ScrollImgs[i];

			p.fAlpha = (float)GlobalMembers.g_Random.NextDouble();
			// x falls between width and 2 * width - 1, so the image scrolls in from off screen to
			// the right.
			p.m_vPos[0] = fWidth + RandomNumbers.NextNumber() % (int)fWidth;
			// y falls between 0 and the screen height minus the image height. Math.Max avoids a
			// modulo by zero, so an image taller than the screen always gets y = 0.
			p.m_vPos[1] = RandomNumbers.NextNumber() % Math.Max(1, (int)(fHeight - p.m_vSize[1]));
			p.bFlip[0] = (RandomNumbers.NextNumber() & 1) != 0;
			p.bFlip[1] = (RandomNumbers.NextNumber() & 1) != 0;
		}

		protected void renderImg(int i, float fDepth)
		{
			float fHeight = GlobalMembers.g_pEng.getScreenHeight(false);
			ScrollImg p = m_ScrollImgs[i];

			// wrap round vertically, so the sky stays full at any height
			float fSpan = fHeight + p.m_vSize[1];
			// C#'s % keeps the dividend's sign. With height 800, image height 200, y 100, offset 2
			// and depth 0.5: 100 - 800 = -700, and -700 % 1000 = -700.
			float y = (p.m_vPos[1] - m_fOffset * fHeight * fDepth) % fSpan;
			// A result fully above the top moves down by one span, so the example's -700 becomes
			// 300.
			if (y < -p.m_vSize[1])
				y += fSpan;

			helper.fillRectFlip(new Vec2D(p.m_vPos[0], y), p.m_vSize, p.bFlip[0], p.bFlip[1]);
		}
	}
}
