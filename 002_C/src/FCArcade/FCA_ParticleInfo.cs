/*
 * Holds one particle's state as plain public fields. The empty constructor leaves every field at
 * its default except sprite, which starts as a new Sprite.
 */
namespace FCArcade
{
	public class ParticleInfo
	{
		public ParticleInfo()
		{
		}
		public bool bActive;
		public bool bLow;

		public ParticleType nType;
		public string sText;
		public Vec2D vPos, vVel;
		public helper.BlendMode eBlendMode;
		public FCHelpers.TexMode eTexMode;
		public float fAlpha;
		public float fScale;
		public float fAngle;
		public int nState;
		public int nTime;
		public int nValue;
		public PColour colour;
		public Sprite sprite = new Sprite();
	}
}
