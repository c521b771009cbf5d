using System;




namespace FCArcade
{
	/* Public Class: Sprite
	 * A very simple implementation for animated images.  All data in this class is publically accessible,
	 * mainly because it is a C++ pod style struct.  The transferData function saves and loads the current
	 * animation state (used for loading/saving game progress and "goto" states in the game).
	 */
	public class Sprite
	{

		public Sprite()
		{
			// Set no image
			m_nImg = -1;

			m_nFrameWidth = 0;

            m_nStart = m_nEnd = m_nMode = m_nFrameDelay = 0;
            m_nFrame = m_nTime = 0;

            m_bDone = m_bPaused = false;
			m_sImgName = "";
			m_bImgLoaded = false;
		}

		~Sprite()
		{
			clear();
		}

        public bool isLoaded()
        {
            return m_nImg != -1;
        }

		/// <summary>
		/// Field order is the save format; loading and saving must match, and the image itself is
		/// not saved.
		/// </summary>
		public void transferData(PFile f)
		{
            f.useInt(ref m_nStart);
			f.useInt(ref m_nEnd);
			f.useInt(ref m_nMode);
			f.useInt(ref m_nFrameDelay);
			f.useInt(ref m_nDir);
			f.useInt(ref m_nFrame);
			f.useInt(ref m_nTime);
            f.useBool(ref m_bPaused);
            f.useBool(ref m_bAltAnim);

            f.useInt(ref m_nStart2);
			f.useInt(ref m_nEnd2);
			f.useInt(ref m_nMode2);
			f.useInt(ref m_nFrameDelay2);
			f.useInt(ref m_nDir2);
			f.useInt(ref m_nFrame2);
			f.useInt(ref m_nTime2);
		}

		/// <summary>
		/// The texture is not owned here: m_bImgLoaded is false, so clear will not unload it.
		/// </summary>
		public void setImage(int nImg, float fFrameWidth = -1)
		{
			m_bImgLoaded = m_bSnap = false;
			m_sImgName = "";

			m_nImg = nImg;
			m_vSize = GlobalMembers.mgrTexture.getImgSize(m_nImg, true);

			if( fFrameWidth >= 0 )
			{
				float fFW = fFrameWidth;
				// m_nFrameWidth is the share of the texture one frame takes: 256 wide with 64
				// frames gives 0.25, 4 frames and a 64 width.
				m_nFrameWidth = (float)fFrameWidth / m_vSize[0];
				m_nFrames = (int)( (float)m_vSize[0] / (float)fFW + 0.5f);
				m_vSize[0] = fFW;
				m_nMode = (int)SpriteMode.SPRITE_MODE_FRAME;
			}
			else
			{
				m_nFrames = 1;
				m_nMode = (int)SpriteMode.SPRITE_MODE_IMG;
			}

            m_nStart = m_nEnd = 0;
			m_nFrame = m_nTime = 0;
			m_nFrameDelay = 250;
		}

		public void setImage(string sImgName, float fFrameWidth = -1, bool bMipmaps = false)
		{
			// Only reload the image if we need too
			if( m_sImgName != sImgName )
			{
				clear();

				m_nImg = GlobalMembers.mgrTexture.load(sImgName, PtoImgFormat.IMG_FORMAT_RGBA, bMipmaps, false, -1);

				// This overload clears the name and loaded flag, so both are set after it.
				setImage(m_nImg, fFrameWidth);

				m_sImgName = sImgName;
				m_bImgLoaded = true;
			}
		}

		public int getImage()
		{
			return m_nImg;
		}

		public void update(int nDT)
		{
			// Image and frame modes are static and never advance.
			if( m_nMode == (int)SpriteMode.SPRITE_MODE_IMG || m_nMode == (int)SpriteMode.SPRITE_MODE_FRAME )
				return;

			if( m_bPaused ) return;

			m_nTime += nDT;
			if( m_nTime >= m_nFrameDelay )
			{
				// Leftover time is kept, but at most one frame step is taken per update.
				m_nTime -= m_nFrameDelay;
				m_nFrame += m_nDir;
				if( m_nFrame < m_nStart || m_nFrame > m_nEnd )
				{
					if( m_nMode == (int)SpriteMode.SPRITE_MODE_ANIM_BOUNCE )
					{
						// Bounce steps back over the edge: on 0..3, frame 4 becomes 2 going
						// backwards.
						m_nDir *= -1;
						m_nFrame += m_nDir * 2;
					}
					else if( m_nMode == (int)SpriteMode.SPRITE_MODE_ANIM_LOOP )
					{
						m_nFrame = (m_nDir > 0) ? m_nStart : m_nEnd;
					}
					else
					{
						// A finished one-shot restores the saved animation; otherwise it holds the
						// last frame and turns static.
						if( m_bAltAnim )
						{
							m_bDone = m_bAltAnim = false;
                            m_nStart = m_nStart2;
							m_nEnd = m_nEnd2;
							m_nMode = m_nMode2;
							m_nFrameDelay = m_nFrameDelay2;
							m_nFrame = m_nFrame2;
							m_nTime = m_nTime2;
							m_nDir = m_nDir2;
						}
						else
						{
							m_nFrame = (m_nDir > 0) ? m_nEnd : m_nStart;
							m_nMode = (int)SpriteMode.SPRITE_MODE_FRAME;
							m_bDone = true;
						}
					}
				}
			}
		}

		public void draw(Vec2D vPos, float nAngle = 0, float nScale = 1)
		{
			updateArrays(vPos, nAngle, nScale);

			GlobalMembers.mgrTexture.remove(false);
			GlobalMembers.mgrTexture.apply(m_nImg, false);

			WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_TEXTURE);
			WPGL.glPushMatrix();
			// 0.00003051851 is about 1/32767, mapping short UVs 0..32767 to 0..1.
			WPGL.glScalef(0.00003051851f, 0.00003051851f, 0.00003051851f);

			WPGL.glDisableClientState(0);
			WPGL.glVertexPointer<float>(2, 2, 0, s_pVerts);
			WPGL.glEnableClientState(1);
			WPGL.glTexCoordPointer<short>(2, 1, 0, s_pUVs);
			WPGL.glEnableClientState(2);

			WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP, 0, 4);

			WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_TEXTURE);
			WPGL.glPopMatrix();
			WPGL.glMatrixMode(WPGL.MATRIXMODE.GL_MODELVIEW);
		}

		public float[] getVerts()
		{
			return s_pVerts;
		}

		public short[] getUVs()
		{
			return s_pUVs;
		}

		public Vec2D m_vSize = new Vec2D(0.0f, 0.0f);

		/// <summary>
		/// Results go into static arrays shared by all sprites, so getVerts and getUVs reflect the
		/// last sprite updated.
		/// </summary>
		public void updateArrays(Vec2D vPos, float nAng, float nScale)
		{
			Vec3D vSize = new Vec3D(m_vSize);
			vSize *= nScale;

			// Snapping rounds the size and puts the corner on a whole pixel: size 31 at 100.2
			// gives corner 85 and centre 100.5.
			if( m_bSnap )
			{
				vSize[0] = (float)System.Math.Floor(vSize[0] + 0.5f);
				vSize[1] = (float)System.Math.Floor(vSize[1] + 0.5f);

				Vec3D vExtents = vSize * 0.5f;

				vPos[0] = (float)System.Math.Floor(vPos[0] - vExtents[0] + 0.5f) + vExtents[0];
				vPos[1] = (float)System.Math.Floor(vPos[1] - vExtents[1] + 0.5f) + vExtents[1];
			}

			Vec3D pos1 = vSize * -0.5f;
			Vec3D pos2 = pos1;
			pos2[0] += vSize[0];
			Vec3D pos3 = pos1;
			pos3[1] += vSize[1];
			Vec3D pos4 = pos1 + vSize;

			// Rotate
			pos1.rotateZ(nAng);
			pos2.rotateZ(nAng);
			pos3.rotateZ(nAng);
			pos4.rotateZ(nAng);

			// Translate
			pos1[0] += vPos[0];
			pos1[1] += vPos[1];
			pos2[0] += vPos[0];
			pos2[1] += vPos[1];
			pos3[0] += vPos[0];
			pos3[1] += vPos[1];
			pos4[0] += vPos[0];
			pos4[1] += vPos[1];

			float[] verts = new float[8] { pos1[0], pos1[1], pos2[0], pos2[1], pos3[0], pos3[1], pos4[0], pos4[1] };

			// Frame n spans n to n+1 frame widths in shorts: width 0.25 gives 8191, so frame 2
			// spans 16382 to 24573. V is flipped, 32767 at the first two vertices.
			short x1 = 0, x2 = 32767;
			if( m_nMode != (int)SpriteMode.SPRITE_MODE_IMG )
			{
				short nFrameW = (short)(m_nFrameWidth * 32767f);
				x1 = (short)(nFrameW * m_nFrame);
				x2 = (short)(x1 + nFrameW);
			}

			short[] uvs = new short[8] { x1, 32767, x2, 32767, x1, 0, x2, 0 };

			Array.Copy(verts, 0, s_pVerts, 0, 8);
			Array.Copy(uvs, 0, s_pUVs, 0, 8);
		}

		public void clear()
		{
			// Only textures loaded by name are unloaded.
			if( m_bImgLoaded )
				GlobalMembers.mgrTexture.unload(ref m_nImg);
			m_nFrames = 0;
            m_sImgName = "";
        }

        public void setAnim( int nStart, int nEnd=-1, SpriteMode nMode=SpriteMode.SPRITE_MODE_FRAME, int nFrameDelay=200, int nDir=1 )
        {
            // Reverse animations start at the end frame.
            m_nFrame = ( nDir > 0 ) ? nStart : nEnd;

            m_nStart = nStart;
            m_nEnd = nEnd;
            m_nMode = (int)nMode;
            m_nFrameDelay = nFrameDelay;
            m_nTime = 0;
            m_nDir = (nDir > 0) ? 1 : -1;
            m_bAltAnim = m_bDone = m_bPaused = false;
        }

		public void pauseAnim( bool bPause )
		{
			m_bPaused = bPause;
		}

		/// <summary>
		/// Saves the current animation for restore when the one-shot ends; a second call during a
		/// one-shot saves the one-shot instead.
		/// </summary>
		public void playOneShotAnim( int nStart, int nEnd, int nFrameDelay=250, int nDir=1 )
		{
			m_nStart2 = (int)m_nStart;
			m_nEnd2 = (int)m_nEnd;
			m_nMode2 = (int)m_nMode;
			m_nFrameDelay2 = (int)m_nFrameDelay;
			m_nFrame2 = (int)m_nFrame;
			m_nTime2 = (int)m_nTime;
			m_nDir2 = (int)m_nDir;

			m_nFrame = (nDir > 0) ? nStart : nEnd;

			m_nStart = nStart;
			m_nEnd = nEnd;
			m_nMode = (int)SpriteMode.SPRITE_MODE_ANIM;
			m_nFrameDelay = nFrameDelay;
			m_nTime = 0;
			m_nDir = (nDir > 0) ? 1 : -1;

			m_bDone = false;
			m_bAltAnim = true;
			m_bPaused = false;
		}

        public void setSnap(bool bSnap)
        {
            m_bSnap = bSnap;
        }

        private Sprite(Sprite obj) { }



        public bool m_bImgLoaded;
        public bool m_bSnap;

        /* Public Group: Variables */

        //Image data
        public int m_nFrames;
        public int m_nImg;
        public float m_nFrameWidth;



        //Anim data
        // animMode n:x  (one-  shot),
        //		 f:x  (fixed - enough to set frame "x")
        //		 l:x~y (loop - between frames "x" and "y")
        //       p:xdy (ping (pong?) - between frames "x" and "y", "d" is for delay)
        //
        // animDir 1:x (forwards)
        //         -1:x (reverse)

        public bool m_bPaused; // Pauses the animation on its current frame
        public int m_nStart;// Index of first frame
        public int m_nEnd;// Index of last frame
        public int m_nMode;// Defines glitter_sprite_mode_ values
        public int m_nFrameDelay;// Delay per frame in milleseconds
        public int m_nFrame;// Current frame of animation, updated with time
        public int m_nTime;// Msec with respect to FPS for correct animation speed
        public int m_nDir;// -1 if animating in reverse, 1 otherwise

        public bool m_bAltAnim;// Is an alternative animation currently playing?
        public int m_nStart2;// Use these variables to play a one -shot animation
        public int m_nEnd2;
        public int m_nMode2;
        public int m_nFrameDelay2;
        public int m_nFrame2;
        public int m_nTime2;
        public int m_nDir2;

        // Misc.
        public bool m_bDone;
        

        public string m_sImgName;

        public static float[] s_pVerts = new float[8];
		public static short[] s_pUVs = new short[8];
	};
}
