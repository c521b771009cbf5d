/*
 * Pairs two integer fields, nTitle and nDesc, set by the constructor.
 */
namespace FCArcade
{
	public class TipInfo
	{
		public int nTitle;
		public int nDesc;
		public TipInfo(int title, int desc)
		{
			nTitle = title;
			nDesc = desc;
		}
	}
}
