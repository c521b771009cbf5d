/*
 * Provides static float helpers for angle conversion and wrapping, clamping, stepping a value
 * toward a target, and linear interpolation. The angle matchers combine the helpers: they wrap
 * both angles to 0..2π, then take the signed shortest difference and limit the step.
 */
namespace FCArcade
{
	public class MathHelpers
	{
		public static float radians(float degrees)
		{
			return degrees*0.017453292f;
		}
		public static float degrees(float radians)
		{
			return radians*57.295776f;
		}
		public static void clampDegrees(ref float f)
		{
			// Wraps into [0,360): -30 becomes 330, because C# % keeps the sign of the dividend.
			f %= 360.0f;
			if (f < 0)
				f += 360.0f;
		}
		public static void clampRadians(ref float f)
		{
			f %= (float)System.Math.PI * 2.0f;
			if (f < 0)
				f += (float)System.Math.PI * 2.0f;
		}
		public static void clampVal(ref float f, float min = 0.0f, float max = 1.0f)
		{
			if (f < min)
				f = min;
			else if (f > max)
				f = max;
		}
		public static void clampVal(ref int i, int min, int max)
		{
			if (i < min)
				i = min;
			else if (i > max)
				i = max;
		}
		public static float diffDegrees(float a1, float a2)
		{
			// Gives the signed shortest turn from a2 to a1: 350 and 10 give 340, which becomes
			// -20.
			a1 = (a1-a2) % 360.0f;
			if (a1 > 180.0f)
				a1 -= 360.0f;
			else if (a1 < -180.0f)
				a1 += 360.0f;
			return a1;
		}
		public static float diffRadians(float a1, float a2)
		{
			float pi = (float)System.Math.PI;
			a1 = (a1-a2) % (2*pi);
			if (a1 > pi)
				a1 -= pi*2;
			if (a1 < -pi)
				a1 += pi*2;
			return a1;
		}
		public static void match(ref int val, int nTarget, int nSpeed)
		{
			// Moves val by nSpeed toward nTarget without passing it. When val already equals
			// nTarget, the else branch subtracts and then clamps straight back.
			if (val < nTarget)
			{
				val += nSpeed;
				if (val > nTarget)
					val = nTarget;
			}
			else
			{
				val -= nSpeed;
				if (val < nTarget)
					val = nTarget;
			}
		}
		public static void match(ref float val, float nTarget, float nSpeed)
		{
			if (val < nTarget)
			{
				val += nSpeed;
				if (val > nTarget)
					val = nTarget;
			}
			else
			{
				val -= nSpeed;
				if (val < nTarget)
					val = nTarget;
			}
		}
		/// <summary>
		/// Turns val along the shortest arc by at most nSpeed and returns the step actually
		/// applied.
		/// </summary>
		public static float matchAngle(ref float val, float nTarget, float nSpeed)
		{
			clampRadians(ref nTarget);
			clampRadians(ref val);
			float nDiff = diffRadians(nTarget, val);
			clampVal(ref nDiff, -nSpeed, nSpeed);
			val += nDiff;
			clampRadians(ref val);
			return nDiff;
		}
		public static float matchAngleScale(ref float val, float nTarget, float nSpeed)
		{
			float pi = (float)System.Math.PI;
			clampRadians(ref nTarget);
			clampRadians(ref val);
			float nDiff = diffRadians(nTarget, val);
			// The speed is scaled by the fraction of a half-turn still to go, then capped at the
			// gap. This slows the turn near the target and prevents overshoot. The return value is
			// the full difference, not the step.
			nSpeed *= nDiff/pi;
			clampVal(ref nSpeed, -System.Math.Abs(nDiff), System.Math.Abs(nDiff));
			val += nSpeed;
			clampRadians(ref val);
			return nDiff;
		}
		public static float lerp(float vs, float ve, float nScale, bool bClamp = false)
		{
			if (bClamp)
				clampVal(ref nScale, 0.0f, 1.0f);
			return vs*(1.0f-nScale)+ve*nScale;
		}
		public static float lerp(float vs, float ve, float ts, float te, float tc, bool bClamp = false)
		{
			float ve_vs = ve-vs;
			float te_ts = te-ts;
			// Maps tc from the range ts..te onto vs..ve: vs 0, ve 10, ts 0, te 2, tc 1 gives 5.
			float ret = vs+(tc-ts)*(ve_vs/te_ts);
			if (bClamp)
			{
				if (vs < ve)
					clampVal(ref ret, vs, ve);
				else
					clampVal(ref ret, ve, vs);
			}
			return ret;
		}
		public static float max(float v1, float v2)
		{
			return (v1 > v2) ? v1 : v2;
		}
		public static float min(float v1, float v2)
		{
			return (v1 < v2) ? v1 : v2;
		}
		public static float abs(float v)
		{
			return (v < 0.0f) ? -v : v;
		}
		public static float sqrtFast(float fNum)
		{
			// Goes through System.Math.Sqrt in double precision and narrows the result to float.
			return (float)System.Math.Sqrt((float)fNum);
		}
	}
}
