/*
 * State of one touch: validity, held, just-pressed and just-released flags, a time, a native id,
 * and the current and touch-down positions.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelvoTro
{
	public class TouchPoint
	{
		public bool		bValid = false;
		public bool		bTouching = false;
		public bool		bDown = false;
		public bool		bUp = false;
		public int		nTime = 0;
		public nint		pID;
		public Vec2D	vPos = new Vec2D(0);
		public Vec2D	vDown = new Vec2D(0);
		public int		nDownTime = 0;
	}
}
