/*
 * Collects path points into a single colour and vertex buffer and draws them all as one GL line
 * strip. Calls go in the order clear, then setColour and draw for each path, then render.
 */
using System;
namespace FCArcade
{
	// ---------------------------------------------------------------
	// \brief A class to render Paths using opengl
	// ---------------------------------------------------------------
	public class PathRenderer
	{
		/// <summary>
		/// This is the capacity in vertices. Each draw adds the uncovered points plus two, and
		/// nothing checks that the capacity is not exceeded.
		/// </summary>
		const int NUM_POINTS = 4160; // NUM_END_POINTS * EndPoint::NUM_PATH_POINTS
		uint m_nCount;
		/// <summary>
		/// Each vertex uses only two floats here, x and y.
		/// </summary>
		float[] m_verts = new float[NUM_POINTS*4];
		float[] m_pcColours = new float[NUM_POINTS*4];
		float[] m_pcCurrentColour = new float[4];

		public PathRenderer()
		{
			this.m_nCount = 0;
		}
		~PathRenderer()
		{
		}
		// XNA
		public void setOldMode(bool bOn) { }
		public void setShortVerts(bool bOn) { }
		public void setByteColours(bool bOn) { }
		public void clear() { m_nCount = 0; }
		// ----------------------------------------------------
		// \brief draws the path points that haven't been covered
		// ----------------------------------------------------
		public void draw(Path p)
		{
			// The first and last vertex of each path are repeated with an all-zero colour. This
			// makes the segments joining one path to the next invisible within the shared strip.
			float[] first = new float[4];
			int i = p.pPlane.nChasingPathPoint;
			Array.Copy(p.pathPoints[i].vPos.getVec(), 0, m_verts, (int)m_nCount * 2, 2);
			Array.Copy(first, 0, m_pcColours, (int)m_nCount * 4, 4);
			m_nCount++;
			for (; i < p.nPathPoints; i++)
			{
				Array.Copy(p.pathPoints[i].vPos.getVec(), 0, m_verts, (int)m_nCount * 2, 2);
				Array.Copy(m_pcCurrentColour, 0, m_pcColours, (int)m_nCount * 4, 4);
				m_nCount++;
			}
			// After the loop, i is one past the last point, so stepping back gives the final point
			// to duplicate.
			i--;
			Array.Copy(p.pathPoints[i].vPos.getVec(), 0, m_verts, (int)m_nCount * 2, 2);
			Array.Copy(first, 0, m_pcColours, (int)m_nCount * 4, 4);
			m_nCount++;
		}
		public void render()
		{
			// A line strip needs at least two vertices.
			if (m_nCount < 2) return;
			WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_MODELVIEW);
			WPGL.glPushMatrix();
			WPGL.glColorPointer<float>(4, 2, 0, m_pcColours);
			WPGL.glVertexPointer<float>(2, 2, 0, m_verts);
			WPGL.glEnableClientState(1);
			WPGL.glDisableClientState(2);
			WPGL.glEnableClientState(0);
			WPGL.glDisable(WPGL.GLFUNC.GL_TEXTURE_2D);
			WPGL.glDrawArrays(WPGL.GL_LINE_STRIP, 0, (int)m_nCount);
			WPGL.glPopMatrix();
		}
		public void setColour(PColour colour)
		{
			// The colour is premultiplied by alpha. For example, (1, 0.5, 0, 0.5) is stored as
			// (0.5, 0.25, 0, 0.5).
			m_pcCurrentColour[0] = colour[0] * colour[3];
			m_pcCurrentColour[1] = colour[1] * colour[3];
			m_pcCurrentColour[2] = colour[2] * colour[3];
			m_pcCurrentColour[3] = colour[3];
		}
	};
}
