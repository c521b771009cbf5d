/*
 * Holds an id, a name, integers w and h and a float s, with no behaviour.
 */
namespace FCArcade
{
	public class Setup
	{
		public Setup()
		{
		}
		public int id;
		public string name;
		public int w,h;
		public float s;
	}
}
