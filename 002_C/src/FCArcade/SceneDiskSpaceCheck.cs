/*
 * Acts as a gate scene before the splash. If isolated storage has more than 50,000,000 bytes free,
 * it moves straight on. Otherwise it shows the default image with a wrapped message and stays on
 * this scene.
 */
using System.IO.IsolatedStorage;

namespace FCArcade
{
	class SceneDiskSpaceCheck : Scene
	{
		protected int m_nImg;

		public SceneDiskSpaceCheck(string sceneName)
			: base(sceneName)
		{
			m_Gui.disableSaveLoad(true);
		}

		private bool EnoughFreeSpace()
		{
			IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
			return (store.AvailableFreeSpace > (50 * 1000 * 1000));
		}

		public override void showScene()
		{
			base.showScene();

			// This stays -1 when the scene moves on to splash, so no image is loaded in that case.
			m_nImg = -1;

			if (EnoughFreeSpace())
			{
				GlobalMembers.g_pEng.setScene("splash");
			}
			else
			{
				m_nImg = GlobalMembers.LoadDefaultPng();
			}
		}

		public override void hideScene()
		{
			base.hideScene();

			GlobalMembers.mgrTexture.unload(ref m_nImg);
		}

		public override void render(bool bTop)
		{
			GlobalMembers.mgrTexture.apply(m_nImg);

			Vec2D imgSize = GlobalMembers.mgrTexture.getImgSize(m_nImg, true);

			WPGL.glPushMatrix();

			// An image taller than it is wide is rotated a quarter turn and shifted by its width
			// so it fills a landscape screen.
			if (imgSize[0] < imgSize[1])
			{
				// Portrait
				WPGL.glTranslatef(0, imgSize[0], 0);
				WPGL.glRotatef(-90, 0, 0, 1);
			}

			helper.fillRect(0, 0, imgSize[0], imgSize[1],0);

			WPGL.glPopMatrix();
			// Render Text
			int midPointX = GlobalMembers.g_pEng.getScreenWidth(false) >> 1;
			int posY = GlobalMembers.g_pEng.getScreenHeight(false) / 5;

            GlobalMembers.mgrFont.renderStrWrap(0, GlobalMembers.mgrStrings.getString(552),
				midPointX, posY, GlobalMembers.g_pEng.getScreenWidth(false) * 7 / 8, 18, 1.0f);
		}
	}
}
