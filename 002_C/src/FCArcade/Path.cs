/*
 * Holds a drawn path as up to 128 points and cleans it up step by step as it grows. resample
 * rewrites the points after the nLastResample cursor so they lie 8 units apart along the line.
 * smooth averages resampled points between nLastSmoothed and nLastResample, and trim drops points
 * from the front while shifting both cursors down. smooth only touches points before
 * nLastResample, so resample has to run first. renderTexture draws the path as a row of textured
 * dashes from its last point backward, and transferData reads or writes the point list through a
 * PFile.
 */
namespace FCArcade
{
	public class Path
	{
		public int nPathPoints;
		public int nLastResample;
		public int nLastSmoothed;
		public bool bPathSnapped;
		public float planeAngle;
		public Plane pPlane;
		public Vec2D vTouchOffset;
		/// <summary>
		/// resample stops writing at this capacity of 128 rather than growing the array.
		/// </summary>
		public PathPoint[] pathPoints = helper.generateArray<PathPoint>(128);
		private const int MAX_VERTS = 60;

		public Path()
		{
			nPathPoints = 0;
			nLastResample = 0;
			nLastSmoothed = 0;
			vTouchOffset = (Vec2D)0f;
			planeAngle = 0;
			bPathSnapped = true;
			pPlane = null;
		}
		~Path()
		{
		}
		public void resample(bool bFinal, bool bAdvance)
		{
			// A cursor at or past the end restarts resampling from the first point.
			if (nLastResample >= nPathPoints)
			{
				nLastResample = 0;
			}

			const float MAX_DIST = 8; // resample every this many pixels

			// Needs at least one segment after the cursor. fDistGame is the distance still to
			// travel before the next sample; e.g. with raw segments of 5 and 10, the first 5 is
			// used up leaving 3, a sample is placed 3 units into the 10-long segment, and its
			// remaining 7 count toward the next 8.
			if (nPathPoints > 1 && nPathPoints - nLastResample > 1)
			{
				PathPoint[] resampled = helper.generateArray<PathPoint>(128);
				PathPoint p1 = pathPoints[nLastResample];
				PathPoint p2;
				// the time of the point BEFORE the current dest point
				int nOldTime = nLastResample;
				int nCurTime = nLastResample + 1; // actual time of current destination dest point
				p2 = pathPoints[nCurTime];
				int nSegPoints = 0; // number of points made from this segment
				float fDistGame = (float)MAX_DIST; // game time distance from last point
				while (true)
				{
					Vec2D vDelta = p2.vPos - p1.vPos;
					float fDist = vDelta.mag();
					if (fDistGame < fDist)
					{
						float fRatio = fDistGame / fDist;
						p1.vPos = resampled[nSegPoints++].vPos = p1.vPos + vDelta * fRatio;
						fDistGame = MAX_DIST;
						// nOldTime records the raw point index current when the latest sample was
						// placed; the non-final tail copy starts after it.
						nOldTime = nCurTime;
						// buffer full?
						if (nSegPoints >= 128)
						{
							break;
						}
					}
					else
					{
						fDistGame -= fDist;
						nCurTime++;
						// end of segment?
						if (nCurTime >= nPathPoints)
						{
							break;
						}
						p1 = p2;
						p2 = pathPoints[nCurTime];
					}
				}

				// add the end to the buffer
				int nFinalStride = nSegPoints;
				// A final pass appends the last raw point so the path ends exactly where input
				// stopped, and counts it in the stride. A non-final pass keeps the raw tail that
				// was not sampled so a later call can resample it.
				if (bFinal)
				{
					// 'bridge' the final point
					if (nSegPoints < 128)
					{
						resampled[nSegPoints++] = pathPoints[nPathPoints - 1];
						nFinalStride++;
					}
				}
				else
				{
					// copy in the rest of the current points
					nCurTime = nOldTime + 1; // stop the last good point from being overwritten!
					while (nCurTime < nPathPoints)
					{
						// no more room in the buffer?
						if (nSegPoints >= 128)
						{
							break;
						}
						resampled[nSegPoints++] = pathPoints[nCurTime];
						nCurTime++;
					}
				}

				// copy rebuffered output back
				int i;
				for (i = 0; i < nSegPoints; i++)
				{
					// Output is written from just after the cursor, so the point at nLastResample
					// stays as the anchor for the next pass, and the new count is cut at 128.
					int nWriteTime = nLastResample + i + 1;
					// never overwrite the cursor at the end!
					if (nWriteTime >= 128)
					{
						break;
					}
					pathPoints[nWriteTime] = resampled[i];
				}
				nPathPoints = nLastResample + i + 1;

				// The cursor moves past the new samples only, never past the copied raw tail.
				if (bAdvance)
				{
					nLastResample += nFinalStride;
				}
			}
		}
		public void smooth(bool bFinal, bool bAdvance)
		{
			if (nLastSmoothed >= nLastResample)
			{
				nLastSmoothed = 0;
			}
			if (nPathPoints > 0)
			{
				// Needs at least two resampled points not yet smoothed, and nLastResample must be
				// below nPathPoints because the 5-tap kernel at i = nLastResample - 2 reads
				// pathPoints[nLastResample].
				if (nLastResample > 1 && nLastResample > nLastSmoothed + 1 && nLastResample < nPathPoints)
				{
					int nNewSmoothed;
					PathPoint[] smoothed = helper.generateArray<PathPoint>(128); // new smoothed list
					int nOutPtr = 0;
					nNewSmoothed = 0; // the number of new smoothed points made
					int i;

					// Averages read from pathPoints while results go to a separate buffer, so
					// every point is smoothed from unsmoothed neighbours. Interior points use
					// weights 1,2,4,2,1 over 10; index 1, which lacks two points on its left, uses
					// 1,2,1 over 4.
					for (i = nLastSmoothed + 1; i < nLastResample - 1; i++)
					{
						if (i >= 2 && i <= nLastResample - 2)
						{
							smoothed[nOutPtr++].vPos = (pathPoints[i - 2].vPos * 1 + pathPoints[i - 1].vPos * 2 + pathPoints[i].vPos * 4 + pathPoints[i + 1].vPos * 2 + pathPoints[i + 2].vPos) * 0.1f;
							nNewSmoothed++;
						}
						else
						{
							smoothed[nOutPtr++].vPos = (pathPoints[i - 1].vPos * 1 + pathPoints[i].vPos * 2 + pathPoints[i + 1].vPos) * 0.25f;
							if (bFinal || i < nLastResample - 1)
							{
								nNewSmoothed++;
							}
						}
					}

					// A final pass adds a one-sided average at index nLastResample - 1, with
					// weights 1,2,4 over 7 or 1,2 over 3, and counts it in nNewSmoothed.
					if (bFinal)
					{
						if (i >= 2)
						{
							smoothed[nOutPtr].vPos = (pathPoints[i - 2].vPos * 1 + pathPoints[i - 1].vPos * 2 + pathPoints[i].vPos * 4) * 0.14285715f;
						}
						else
						{
							smoothed[nOutPtr].vPos = (pathPoints[i - 1].vPos * 1 + pathPoints[i].vPos * 2) * 0.33333334f;
						}

						nNewSmoothed++;
					}

					// Buffer slot 0 corresponds to path index nLastSmoothed + 1.
					for (i = nLastSmoothed + 1; i < nLastResample - 1; i++)
					{
						pathPoints[i] = smoothed[i - 1 - nLastSmoothed];
					}

					if (bAdvance)
					{
						nLastSmoothed += nNewSmoothed;
					}
				}
			}
		}
		/// <summary>
		/// Clamps each coordinate of every point into the box between vMin and vMax, through a
		/// temporary because clampVal takes a ref.
		/// </summary>
		public void clamp(Vec2D vMin, Vec2D vMax)
		{
			int i;

			for (i = 0; i < nPathPoints; i++)
			{
				float fTemp = (float)pathPoints[i].vPos[0];
				MathHelpers.clampVal(ref fTemp, vMin[0], vMax[0]);
				pathPoints[i].vPos[0] = fTemp;

				fTemp = pathPoints[i].vPos[1];
				MathHelpers.clampVal(ref fTemp, vMin[1], vMax[1]);
				pathPoints[i].vPos[1] = fTemp;
			}
		}
		/// <summary>
		/// Shifts the points from nStart down to the front and moves both cursors back by nStart,
		/// stopping at 0; e.g. trimming 3 with nLastResample 5 and nLastSmoothed 2 leaves 2 and 0.
		/// </summary>
		public void trim(int nStart)
		{
			if (nStart <= 0)
			{
				return;
			}
			int i;
			int nOut;
			for (i = nStart; i < nPathPoints; i++)
			{
				nOut = i - nStart;
				pathPoints[nOut] = pathPoints[i];
			}

			if (nLastSmoothed - nStart > 0)
			{
				nLastSmoothed -= nStart;
			}
			else
			{
				nLastSmoothed = 0;
			}

			if (nLastResample - nStart > 0)
			{
				nLastResample -= nStart;
			}
			else
			{
				nLastResample = 0;
			}

			nPathPoints -= nStart;
		}
		/// <summary>
		/// Draws only when at least two points lie from nStart on; g_PathRenderer receives the
		/// whole path.
		/// </summary>
		public void render(float x, float y, int nStart, int nTarget) // nTarget is only used for intercepts to offload the tail
		{
			// no segments
			int nSegs = nPathPoints - nStart;
			if (nSegs < 2)
			{
				return;
			}

			GlobalMembers.g_PathRenderer.draw(this);
		}

		/// <summary>
		/// Walks from the last point toward nStart and places a dash centre every 9.5 units of path
		/// length. Each dash is a quad of two triangles, 4 units half-length along the direction
		/// and 6.5 × w half-width across it.
		/// </summary>
		public void renderTexture(int nTex, int nStart, float w)
		{
			if (nPathPoints <= 0)
			{
				return;
			}

			GlobalMembers.mgrTexture.apply(nTex);
			const float dist = 9.5f;
			const float along = 4;
			float nacross = 6.5f;
			const float trail = 0.5f;
			nacross *= w;

			WPGL.glEnableClientState(1);
			WPGL.glEnableClientState(2);
			WPGL.glDisableClientState(0);
			WPGL.glVertexPointer(2, 2, 0, vertices);
			WPGL.glTexCoordPointer(2, 2, 0, texcords);

			Vec2D delta2 = new Vec2D(0, 0);
			Vec2D delta = new Vec2D(0, 0);
			Vec2D offset = new Vec2D(0, 0);
			Vec2D pos = new Vec2D(pathPoints[nPathPoints - 1].vPos);
			float remaining = dist;
			int vtx = 0;
			int tex = 0;
			int cnt = 0;

			bool st = bPathSnapped;

			int i;
			for (i = nPathPoints - 1; i >= nStart; i--)
			{
				delta2 = pathPoints[i].vPos;
				while (true)
				{
					delta = delta2 - pos;
					// normalise leaves delta as a unit direction and returns the length, so the
					// step below moves exactly remaining units.
					float mag = delta.normalise(1);

					if (mag < remaining)
					{
						remaining -= mag;
						pos = delta2;
						break;
					}
					else
					{
						pos += delta * remaining;
						remaining = dist;

						// cross for offset to expand into segment
						offset = delta;
						offset.cross();

						// multiply by desired size
						delta *= along;
						offset *= nacross;

						// tween?
						float talong = 0;

						// When the path is snapped, the first dash is twice as long, its width
						// loses the w factor, and the gap to the next one grows by 2. It samples
						// texture rows 0.5 to 1, and every later dash samples rows 0 to 0.5.
						if (st)
						{
							st = false;
							delta *= 2f;
							offset *= (float)(1 / w);
							remaining += 2f;
						}
						else
						{
							talong = (float)trail;
						}

						// output buffer
						// top right
						vertices[vtx++] = pos.x + delta.x + offset.x;
						vertices[vtx++] = pos.y + delta.y + offset.y;
						// bottom left
						vertices[vtx++] = pos.x - delta.x - offset.x;
						vertices[vtx++] = pos.y - delta.y - offset.y;
						// top left
						vertices[vtx++] = pos.x + delta.x - offset.x;
						vertices[vtx++] = pos.y + delta.y - offset.y;
						// top right
						vertices[vtx++] = pos.x + delta.x + offset.x;
						vertices[vtx++] = pos.y + delta.y + offset.y;
						// bottom right
						vertices[vtx++] = pos.x - delta.x + offset.x;
						vertices[vtx++] = pos.y - delta.y + offset.y;
						// bottom left
						vertices[vtx++] = pos.x - delta.x - offset.x;
						vertices[vtx++] = pos.y - delta.y - offset.y;

						// right
						texcords[tex++] = 1;
						texcords[tex++] = 1 - trail - talong;
						// left
						texcords[tex++] = 0;
						texcords[tex++] = 1 - talong;
						// top
						texcords[tex++] = 0;
						texcords[tex++] = 1 - trail - talong;
						// right
						texcords[tex++] = 1;
						texcords[tex++] = 1 - trail - talong;
						// bottom
						texcords[tex++] = 1;
						texcords[tex++] = 1 - talong;
						// left
						texcords[tex++] = 0;
						texcords[tex++] = 1 - talong;

						// Each dash adds 6 vertices, 12 floats; flushing at 60 vertices keeps 120
						// floats within the 122-float static buffers that all paths share.
						cnt += 6;
						if (cnt >= 60)
						{
							// flush
							WPGL.glDrawArrays(WPGL.GL_TRIANGLES, 0, cnt);

							// reset
							vtx = tex = cnt = 0;
						}
					}
				}
			}

			// flush
			if (cnt > 0)
			{
				WPGL.glDrawArrays(WPGL.GL_TRIANGLES, 0, cnt);
			}
		}

		private static float[] vertices = new float[122];
		private static float[] texcords = new float[122];

		/// <summary>
		/// The same call order serves both reading and writing through PFile. When the count is 0
		/// or less nothing else is transferred and the other fields keep their values.
		/// </summary>
		public void transferData(PFile f)
		{
			f.useInt(ref nPathPoints);
			if (nPathPoints <= 0)
			{
				return;
			}
			f.useInt(ref nLastResample);
			f.useInt(ref nLastSmoothed);
			f.useFloat(ref planeAngle);
			f.useVec2D(ref vTouchOffset);
			for (int i = 0; i < nPathPoints; i++)
			{
				f.useVec2D(ref pathPoints[i].vPos);
				f.useChar(ref pathPoints[i].nFlags);
			}
		}
		/// <summary>
		/// Unlike the constructor, leaves bPathSnapped false, and swaps in a new point array rather
		/// than clearing the old one.
		/// </summary>
		public void clear()
		{
			bPathSnapped = false;
			nLastResample = 0;
			nLastSmoothed = 0;
			nPathPoints = 0;
			pathPoints = helper.generateArray<PathPoint>(128);
			planeAngle = 0;
			pPlane = null;
			vTouchOffset.x = vTouchOffset.y = 0;
		}
	}
}
