namespace FCArcade
{
	/// <summary>
	/// This is a struct, so assignment copies all three fields.
	/// </summary>
	public struct SpriteData
	{
		public string sImgName;             // name of image
		public float nFrameWidth;           // width of a single frame of the sprite image
		/// <summary>
		/// This is only meaningful when the image was preloaded.
		/// </summary>
		public int nImg;                    // if we pre-loaded an image, the id that's stored in the texture mgr

		public SpriteData(string imgName, float frameWidth, int img)
		{
			sImgName = imgName;
			nFrameWidth = frameWidth;
			nImg = img;
		}
	}
}
