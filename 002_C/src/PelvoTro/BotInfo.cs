/*
 * Holds one bot's catalogue entry: its Bots value stored as an int, a cost, a valid-modes value,
 * an icon path and a text number.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelvoTro
{
	public class BotInfo
	{
		public int nIndex;
		public int nCost;
		public int nValidModes;
		public string sIcon;
		public int nText;
		
		public BotInfo(Bots index, int cost, int validModes, string icon, int text) 
		{
			nIndex = (int)index;
			nCost = cost;
			nValidModes = validModes;	
			sIcon = icon;	
			nText = text;
		}
	}
}
