/*
 * Static drawing and math helpers for a renderer that issues GL-style calls through WPGL while
 * reading and setting state on the XNA GraphicsDevice held in GlobalMembers. The viewport helpers
 * load the projection and modelview matrices. setClip2D reads the tops of WPGL's matrix stacks to
 * project a rectangle into a scissor box, so it must run after the transforms it should respect,
 * and resetClip2D turns the scissor off again. Most draw helpers fill fresh arrays or the shared
 * GlobalMembers.squareVertices and squareColors buffers, toggle client states 0, 1 and 2, and draw
 * with whatever texture was last applied through mgrTexture. setBlend caches the last requested
 * mode in GlobalMembers.s_nLastMode to skip redundant state changes.
 */
using System;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PelvoTro
{
	public class helper
	{
		/// <summary>
		/// Modes accepted by setBlend. NORMAL, ADD and NON_PREALPHA map to the XNA built-in
		/// AlphaBlend, Additive and NonPremultiplied states. NONE only disables GL_BLEND. CUSTOM
		/// has no case in setBlend's switch.
		/// </summary>
		public enum BlendMode {
			BLEND_NONE,

			BLEND_NORMAL,
			BLEND_ADD,
			BLEND_NON_PREALPHA,

			BLEND_CUSTOM
		};

		public static void	dlog( params string[] msg ) {
			
		}
		
		public static void	showError( params string[] msg ) {
		}
		
		public static void sysLog( params string[] msg )
		{
			// msg[0] is the format text, so calling with no arguments throws
			// IndexOutOfRangeException.
			string  str    = msg[0];								// Store the string.
			
			str = buildDebugString( str );
			
			// The arguments after the format text, for example 2 when three strings are passed.
			int argLen = msg.GetLength(0)-1;
			
			if ( argLen >0 ) {
				object[] arr1= new object[argLen];
				for ( int i=0; i<argLen ; i++ ) {
					arr1[i] = msg[i+1];
				}
			}
		}
		
		/// <summary>
		/// Turns printf-style "%s" markers into .NET "{n}" placeholders; c is the placeholder index
		/// to use. A null str throws on IndexOf, and text without "%s" is returned unchanged.
		/// </summary>
		private static string buildDebugString( string str, int c = 0 )
		{
            string buf = null;

			int p  = str.IndexOf( "%s" );											// Search for "%s"
			if ( p!=-1 ) {
				string format = "{"+ c +"}";		                                // Create format string.
				// String.Replace swaps every occurrence at once, so "x=%s y=%s" becomes "x={0}
				// y={0}", both with the same index c.
				buf    = str.Replace( "%s", format );								// Replace invalid format
				p  = buf.IndexOf( "%s" );											// Look for further "%s"
				if ( p!=-1 )		                                                // Not all replaced?
					buildDebugString( buf, ++c);		                        // Recursively call again.
                else
                    return buf;
			}

			return str;
		}
		
		/// <summary>
		/// Edges count as inside because only strictly smaller or larger values reject. For
		/// example, a point (10,5) against coords (0,0) and size (10,10) returns true.
		/// </summary>
		public static bool containsPoint( Vec2D vPoint, Vec2D vCoords, Vec2D vSize )
		{
			if ( vPoint[0] < vCoords[0] ) return false;
			if ( vPoint[1] < vCoords[1] ) return false;
			if ( vPoint[0] > vCoords[0] + vSize[0] ) return false;
			if ( vPoint[1] > vCoords[1] + vSize[1] ) return false;

			return true;
		}
		
		/// <summary>
		/// Sets an orthographic projection with y = 0 at the bottom and y = Height at the top, and
		/// depth 0..1. Depth testing and depth writes are switched off so 2D quads draw in call
		/// order.
		/// </summary>
		public static void set2DViewport() {
			WPGL.glMatrixMode( WPGL.MATRIXMODE.GL_PROJECTION );
			WPGL.glLoadIdentity();
			WPGL.glOrthof( 0, GlobalMembers.g_GraphicsDevice.Viewport.Width, 0, GlobalMembers.g_GraphicsDevice.Viewport.Height, 0, 1 );
			// Shifts everything by half a pixel so integer coordinates land on pixel centres
			// rather than pixel edges.
			WPGL.glTranslatef( -0.5f, 0.5f, 0 );
		    WPGL.glMatrixMode( WPGL.MATRIXMODE.GL_MODELVIEW );
		    WPGL.glLoadIdentity();

		    WPGL.glDisable( WPGL.GLFUNC.GL_DEPTH_TEST );
		    WPGL.glDepthMask( false );
		}
		
		/// <summary>
		/// Sets a perspective projection from the current viewport's aspect ratio and enables depth
		/// testing and depth writes. The modelview is left as identity for the caller to build on.
		/// </summary>
		public static void set3DViewport( float fFov, float nNear, float nFar ) {
			
			WPGL.glMatrixMode( WPGL.MATRIXMODE.GL_PROJECTION );
			WPGL.glLoadIdentity();
            ptoPerspective( fFov, (float)GlobalMembers.g_GraphicsDevice.Viewport.AspectRatio, nNear, nFar );
		    WPGL.glMatrixMode( WPGL.MATRIXMODE.GL_MODELVIEW );
		    WPGL.glLoadIdentity();

		    WPGL.glEnable( WPGL.GLFUNC.GL_DEPTH_TEST );
		    WPGL.glDepthMask( true );
		}
		
		/// <summary>
		/// The projection itself comes from WPGL.gluPerspective with the caller's field of view,
		/// aspect ratio and clip distances.
		/// </summary>
		public static void ptoPerspective( float fovy, float aspect, float zNear, float zFar) {
			float left, right, bottom, top;
			top   = zNear * (float) Math.Tan( MathHelpers.radians( fovy ) );
			bottom= -top;
			WPGL.gluPerspective( fovy, aspect, zNear, zFar );
		}
		
		/// <summary>
		/// Maps an object-space point to window coordinates through modelview, projection,
		/// perspective divide and viewport mapping. Always returns 1.
		/// </summary>
		public static int ptoProjectDevice( Vec3D obj, Matrix ModelView, Matrix Projection, Rectangle Viewport, ref Vec3D win ) {
			Vector4 input = new Vector4( obj[0], obj[1], obj[2], 1.0f );
			Vector4 temp;
			
			transform_point( out temp, ModelView, input );				// Modelview
            transform_point( out input, Projection, temp );				// Projection
		
			// Perspective divide: after it, visible points have X, Y and Z in -1..1.
			input /= input.W;
			
			// Maps -1..1 onto the viewport. With Left 0 and Width 480, X = 0 lands at 240 and X =
			// 1 at 480.
			win[0] = Viewport.Left + (1 + input.X) * Viewport.Width / 2.0f;
		    win[1] = Viewport.Top + (1 + input.Y) * Viewport.Height / 2.0f;
		    // Window depth runs from 0 at the near plane to 1 at the far plane.
		    win[2] = (1 + input.Z) / 2.0f;
			
            return 1;
		}
		
		/// <summary>
		/// Same mapping as ptoProjectDevice but without dividing by W, so both agree only when the
		/// transformed W is 1. setClip2D uses this one.
		/// </summary>
		public static int ptoProjectWorld( Vec3D obj, Matrix ModelView, Matrix Projection, Rectangle Viewport, ref Vec3D win ) {
			Vector4 input = new Vector4( obj[0], obj[1], obj[2], 1.0f );
			Vector4 temp;
			
			transform_point( out temp, ModelView, input );				// Modelview
            transform_point( out input, Projection, temp );				// Projection
			
			win[0] = Viewport.Left + (1 + input.X) * Viewport.Width / 2.0f;
		    win[1] = Viewport.Top + (1 + input.Y) * Viewport.Height / 2.0f;
		    win[2] = (1 + input.Z) / 2.0f;
			
            return 1;
		}
		
		/// <summary>
		/// XNA's Vector4.Transform treats input as a row vector multiplied by m.
		/// </summary>
		public static void transform_point( out Vector4 output, Matrix m, Vector4 input ) {
			output = Vector4.Transform( input, m );
		}
		
		public static void matmul( out Matrix product, Matrix a, Matrix b ) {
			product = Matrix.Multiply( a, b );
		}

		/// <summary>
		/// m is a copy, so passing it by ref to Invert cannot change the caller's matrix. Any
		/// exception from Invert is reported as false, and output then keeps whatever Invert had
		/// written.
		/// </summary>
		public static bool invert_matrix( Matrix m, ref Matrix output ) {
			try {
				Matrix.Invert( ref m, out output );
			}catch {
				return false;
			}

			return true;
		}
		
		public static void takeScreenShot()
		{
			DateTime dt = DateTime.Now;
			
			string srcPath = "";
			GlobalMembers.g_pPlatform.getDocPath( ref srcPath, 256 );
			// The name is built from local time parts without zero padding, so 9:05:03 gives
			// "__9_5_3". Two shots in the same second produce the same path.
			srcPath += string.Format( "/screenshots_{0}_{1}_{2}__{3}_{4}_{5}.png", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second );
			
			dlog( "Taking Screen Capture "+srcPath );
			
			int w = (int)(GlobalMembers.g_GraphicsDevice.Viewport.Width +0.5f);
			int h = (int)(GlobalMembers.g_GraphicsDevice.Viewport.Height+0.5f);
			
			// Reads the first bound render target. If no render target is set, the returned array
			// is empty and indexing it throws.
			Texture2D tex2D = (Texture2D)GlobalMembers.g_GraphicsDevice.GetRenderTargets()[0].RenderTarget as Texture2D;
			
			System.IO.IsolatedStorage.IsolatedStorageFile storagefile;
			storagefile = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication();

			System.IO.IsolatedStorage.IsolatedStorageFileStream m_downloadFileStream;
			m_downloadFileStream = storagefile.CreateFile( srcPath );
			
			// Writes the texture as PNG at the viewport's size into isolated storage. The stream
			// and the store are closed afterwards.
			tex2D.SaveAsPng( m_downloadFileStream, w, h );

			m_downloadFileStream.Close();
			storagefile.Dispose();
		}
		
		/// <summary>
		/// Clips a negative origin back to zero by shrinking the size. For example, x = -10 and w =
		/// 50 become x = 0 and w = 40. Negative sizes become 0, and all values are then truncated
		/// to int.
		/// </summary>
		public static void setClip2D( float x, float y, float w, float h ) {
			if ( x < 0 ) {
				w += x;
				x =0;
			}
			if ( y<0 ) {
				h += y;
				y =0;
			}
			if ( w<=0 ) w=0;
			if ( h<=0 ) h=0;
			
			setClip2D( (int)x, (int)y, (int)w, (int)h );
		}
		
		/// <summary>
		/// Projects the rectangle's two corners through the current modelview and projection stack
		/// tops, so any translation or scale pushed by the caller moves the scissor box with it.
		/// The result is clamped to the viewport and handed to glScissor.
		/// </summary>
		public static void setClip2D( int x, int y, int w, int h ) {
			
			Matrix _MvMat  = WPGL.stackForModelview.Peek();
			Matrix _ProjMat= WPGL.stackForProj.Peek();
			Rectangle _Vp  = GlobalMembers.g_GraphicsDevice.Viewport.Bounds;
			
			Vec3D vStart = new Vec3D( x, y, 0 );
			Vec3D vEnd   = new Vec3D( x+w, y+h, 0 );
			Vec3D vPoint1 = new Vec3D(0);
			Vec3D vPoint2 = new Vec3D(0);
			
			ptoProjectWorld( vStart, _MvMat, _ProjMat, _Vp, ref vPoint1 );
			ptoProjectWorld( vEnd, _MvMat, _ProjMat, _Vp, ref vPoint2 );
			
			// Projected corners left of or above the origin are pulled to 0.
			int x1 = (int)(vPoint1.x<0 ? 0:vPoint1.x);
			int y1 = (int)(vPoint1.y<0 ? 0:vPoint1.y);
			int x2 = (int)(vPoint2.x<0 ? 0:vPoint2.x);
			int y2 = (int)(vPoint2.y<0 ? 0:vPoint2.y);
			int W  = 0;
			int H  = 0;
			
			if ( x1<0 ) {x1 = 0; }
			
			// A start corner beyond the viewport yields an empty 0x0 scissor box, which clips
			// everything drawn until resetClip2D.
			if ( y1>GlobalMembers.g_GraphicsDevice.Viewport.Height || x1>GlobalMembers.g_GraphicsDevice.Viewport.Width ) {
				x1 = 0;
				y1 = 0;
				W  = 0;
				H  = 0;
			}else {
				if ( y2>GlobalMembers.g_GraphicsDevice.Viewport.Height ) {
					y2 = GlobalMembers.g_GraphicsDevice.Viewport.Height;
				}
				if ( x2 > GlobalMembers.g_GraphicsDevice.Viewport.Width ) {
					x2 = GlobalMembers.g_GraphicsDevice.Viewport.Width;
				}
				
				W = x2 - x1;
				H = y2 - y1;
			
				// Invert y1
				y1 =  GlobalMembers.g_GraphicsDevice.Viewport.Height - y2;
			}

			WPGL.glEnable( WPGL.GLFUNC.GL_SCISSOR_TEST );
			WPGL.glScissor( x1, y1, W, H );
		}
		
		/// <summary>
		/// Undoes setClip2D; until this runs, every draw stays limited to the last scissor box.
		/// </summary>
		public static void resetClip2D() {
			WPGL.glDisable( WPGL.GLFUNC.GL_SCISSOR_TEST );
		}
		
		/// <summary>
		/// Skips the state change unless bForce is set, the mode differs from the cached one, or
		/// the device's current BlendState no longer matches the cached mode (for example, after
		/// other code changed it directly).
		/// </summary>
		public static void setBlend( BlendMode nMode, bool bForce=false ) {
			bool bNeedUpdate = false;
			if ( bForce || nMode != GlobalMembers.s_nLastMode ) {
				bNeedUpdate = true;
			}else {
				BlendMode c = BlendMode.BLEND_NONE;
				// The comparison is by reference against XNA's shared built-in BlendState objects.
				// Any other state, such as Opaque or a custom object, reads back as BLEND_NONE.
				if ( GlobalMembers.g_GraphicsDevice.BlendState == BlendState.AlphaBlend ) {
					c = BlendMode.BLEND_NORMAL;
				}else if ( GlobalMembers.g_GraphicsDevice.BlendState == BlendState.Additive ) {
					c = BlendMode.BLEND_ADD;
				}else if ( GlobalMembers.g_GraphicsDevice.BlendState == BlendState.NonPremultiplied ) {
					c = BlendMode.BLEND_NON_PREALPHA;
				}
				
				if ( c != nMode ) {
					bNeedUpdate = true;
				}
			}
			
			if ( bNeedUpdate ) {
				// The cache is updated before the switch, so BLEND_CUSTOM only records the mode
				// and changes no device state.
				GlobalMembers.s_nLastMode = nMode;
				
				switch ( nMode ) {
					
					case BlendMode.BLEND_NONE:
						// Leaves the device BlendState untouched and only turns blending off.
						WPGL.glDisable( WPGL.GLFUNC.GL_BLEND );
						break;
					case BlendMode.BLEND_NORMAL:
						WPGL.glEnable( WPGL.GLFUNC.GL_BLEND );
						// Both WPGL's copy and the device get the same state object, keeping the
						// mismatch check above consistent.
						WPGL.CurrentBlendState
						= GlobalMembers.g_GraphicsDevice.BlendState = BlendState.AlphaBlend;
						
						break;
					case BlendMode.BLEND_ADD:
						WPGL.glEnable( WPGL.GLFUNC.GL_BLEND );
						WPGL.CurrentBlendState
						=GlobalMembers.g_GraphicsDevice.BlendState = BlendState.Additive;
						break;
					case BlendMode.BLEND_NON_PREALPHA:
						WPGL.glEnable( WPGL.GLFUNC.GL_BLEND );
						WPGL.CurrentBlendState
						= GlobalMembers.g_GraphicsDevice.BlendState = BlendState.NonPremultiplied;
						break;
				}
			}
			
		}
		
		public static void drawImageStretch( int nTexture, Vec2D pos, Vec2D size, float cw=0, float ch=0, bool bCentered=false ) {
			drawImageStretch( nTexture, pos[0], pos[1], size[0], size[1], cw, ch, bCentered );
		}
		/// <summary>
		/// Draws a texture stretched to w by h on a 6x6 vertex grid. Fixed borders and a centre
		/// strip of cw by ch keep native size, and the two gaps between them stretch a single texel
		/// line. Example: texture 64 wide, w = 200, cw = 16 gives sx = 24 and dx = 68, columns 0,
		/// 24, 92, 108, 176, 200, and u = 0, .375, .375, .625, .625, 1.
		/// </summary>
		public static void drawImageStretch( int nTexture, float x, float y, float w, float h, float cw=0, float ch=0, bool bCentered=false ) {

			Vec2D vTexSize = GlobalMembers.mgrTexture.getImgSize( nTexture, true );

			// When the target is smaller than the texture, the texture size is treated as the
			// target size, so dx and dy become 0 and nothing stretches.
			if ( w < vTexSize[0] ) {
				vTexSize[0] = w;
			}
			if ( h < vTexSize[1] ) {
				vTexSize[1] = h;
			}

			if ( cw > vTexSize[0] ) cw = vTexSize[0];
			if ( ch > vTexSize[1] ) ch = vTexSize[1];

			if ( bCentered ) {
				x -= w*.5f;
				y -= h*.5f;
			}

			// Width of each fixed border. The last column, x + w, leaves exactly sx for the right
			// border as well.
			float sx = (vTexSize[0] - cw)*.5f;
			float sy = (vTexSize[1] - ch)*.5f;

			float dx = (w-vTexSize[0]) *.5f;
			float dy = (h-vTexSize[1]) *.5f;
			
			float[] xVert = new float[6];
			float[] yVert = new float[6];

			float[] xTexC = new float[6];
			float[] yTexC = new float[6];

			xVert[0] = x;
			xVert[1] = xVert[0] + sx;
			xVert[2] = xVert[1] + dx;
			xVert[3] = xVert[2] + cw;
			xVert[4] = xVert[3] + dx;
			xVert[5] = x + w;
			
			yVert[0] = y;
			yVert[1] = yVert[0] + sy;
			yVert[2] = yVert[1] + dy;
			yVert[3] = yVert[2] + ch;
			yVert[4] = yVert[3] + dy;
			yVert[5] = y + h;

			// Equal texture coordinates at columns 1 and 2, and at columns 3 and 4, make each
			// stretched gap sample one texel column.
			xTexC[0] = 0f;
			xTexC[1] = xTexC[2] = xTexC[0] + sx/vTexSize[0];
			xTexC[3] = xTexC[4] = xTexC[1] + cw/vTexSize[0];
			xTexC[5] = 1f;

			// V runs from 1 at y to 0 at y + h, so the image is flipped vertically relative to the
			// vertex y order.
			yTexC[0] = 1f;
			yTexC[1] = yTexC[2] = yTexC[0] - sy/vTexSize[1];
			yTexC[3] = yTexC[4] = yTexC[1] - ch/vTexSize[1];
			yTexC[5] = 0f;
			
			float[] vTexCoords = new float[72];
			float[] vVertCoords= new float[72];

			for ( int i=0; i<6; i++ ) {
				for ( int j=0; j<6; j++ ) {
					// Vertex i*6+j is column i, row j. GlobalMembers.stretchIndices must index
					// this column-major order to form the strip.
					vVertCoords[(i*6+j)*2 + 0] = xVert[i];
					vVertCoords[(i*6+j)*2 + 1] = yVert[j];
					
					vTexCoords[(i*6+j)*2 + 0] = xTexC[i];
					vTexCoords[(i*6+j)*2 + 1] = yTexC[j];
				}

			}

			GlobalMembers.mgrTexture.apply( nTexture, false );
			WPGL.glDisableClientState( 0 );
			WPGL.glVertexPointer<float>( 2, 2, 0, vVertCoords );
			WPGL.glEnableClientState( 1 );
			WPGL.glTexCoordPointer<float>( 2, 2, 0, vTexCoords );
			WPGL.glEnableClientState( 2 );
			WPGL.glDrawElements( WPGL.GL_TRIANGLE_STRIP, 36, 1, GlobalMembers.stretchIndices, GlobalMembers.stretchIndices.Length );
		}

		public static void drawImageStretchAsym( int nTexture, Vec2D pos, Vec2D size, float sx=0, float sy=0, bool bCentered=false ) {
			drawImageStretchAsym( nTexture, pos[0], pos[1], size[0], size[1], sx, sy, bCentered);
		}

		/// <summary>
		/// Like drawImageStretch but on a 4x4 grid. A fixed part of sx by sy sits at the start, one
		/// stretched line follows, and the remaining texture - sx stays native at the end. Example:
		/// texture 64, w = 200, sx = 20 gives dx = 136, columns 0, 20, 156, 200, and u = 0, .3125,
		/// .3125, 1.
		/// </summary>
		public static void drawImageStretchAsym( int nTexture, float x, float y, float w, float h, float sx=0, float sy=0, bool bCentered=false ) {

			Vec2D vTexSize = GlobalMembers.mgrTexture.getImgSize( nTexture, true );

			if ( w < vTexSize[0] ) {
				vTexSize[0] = w;
			}
			if ( h < vTexSize[1] ) {
				vTexSize[1] = h;
			}

			if ( sx > vTexSize[0] ) sx = vTexSize[0];
			if ( sy > vTexSize[1] ) sy = vTexSize[1];
			
			if ( bCentered ) {
				x -= w*.5f;
				y -= h*.5f;
			}
			
			float dx = (w-vTexSize[0]);
			float dy = (h-vTexSize[1]);
			
			float[] xVert = new float[6];
			float[] yVert = new float[6];

			float[] xTexC = new float[6];
			float[] yTexC = new float[6];

			xVert[0] = x;
			xVert[1] = xVert[0] + sx;
			xVert[2] = xVert[1] + dx;
			xVert[3] = x + w;
			
			yVert[0] = y;
			yVert[1] = yVert[0] + sy;
			yVert[2] = yVert[1] + dy;
			yVert[3] = y + h;

			xTexC[0] = 0f;
			xTexC[1] = xTexC[2] = xTexC[0] + sx/vTexSize[0];
			xTexC[3] = 1f;

			yTexC[0] = 1f;
			yTexC[3] = 0f;
			yTexC[1] = yTexC[2] = yTexC[0] - sy/vTexSize[1];

			// 16 vertices of two floats each. The 16 passed to glDrawElements and
			// GlobalMembers.stretchIndicesAsym rely on this count.
			float[] vTexCoords = new float[32];
			float[] vVertCoords= new float[32];

			for ( int i=0; i<4; i++ ) {
				for ( int j=0; j<4; j++ ) {
					vVertCoords[(i*4+j)*2 + 0] = xVert[i];
					vVertCoords[(i*4+j)*2 + 1] = yVert[j];

					vTexCoords[(i*4+j)*2 + 0] = xTexC[i];
					vTexCoords[(i*4+j)*2 + 1] = yTexC[j];
				}

			}

			GlobalMembers.mgrTexture.apply( nTexture, false );
			WPGL.glDisableClientState( 0 );
			WPGL.glVertexPointer<float>( 2, 2, 0, vVertCoords );
			WPGL.glEnableClientState( 1 );
			WPGL.glTexCoordPointer<float>( 2, 2, 0, vTexCoords );
			WPGL.glEnableClientState( 2 );
			WPGL.glDrawElements( WPGL.GL_TRIANGLE_STRIP, 16, 1, GlobalMembers.stretchIndicesAsym, GlobalMembers.stretchIndicesAsym.Length );
		}

		/// <summary>
		/// Draws the texture at its size times nScale. bCentered places pos at the image's centre:
		/// a 64x32 image at scale 2 starts 64,32 before pos.
		/// </summary>
		public static void drawImage( int nTexture, Vec2D pos, bool bCentered, float nScale=1.0f ) {
			
			Vec2D s = GlobalMembers.mgrTexture.getImgSize( nTexture, true );
			Vec2D vPos = pos;
			if ( bCentered ) {
				vPos-=s*nScale*.5f;
			}

			GlobalMembers.mgrTexture.apply( nTexture, false );
			fillRect( vPos, s*nScale, 0 );
		}
		
		/// <summary>
		/// Overwrites the first nine floats of the shared squareVertices buffer, so its contents do
		/// not survive between helper calls.
		/// </summary>
		public static void fillTri( Vec3D p1, Vec3D p2, Vec3D p3 ) {
			GlobalMembers.squareVertices[0] = p1[0];
			GlobalMembers.squareVertices[1] = p1[1];
			GlobalMembers.squareVertices[2] = p1[2];

			GlobalMembers.squareVertices[3] = p2[0];
			GlobalMembers.squareVertices[4] = p2[1];
			GlobalMembers.squareVertices[5] = p2[2];

			GlobalMembers.squareVertices[6] = p3[0];
			GlobalMembers.squareVertices[7] = p3[1];
			GlobalMembers.squareVertices[8] = p3[2];
			
			WPGL.glVertexPointer<float>( 3, 2, 0, GlobalMembers.squareVertices );
			WPGL.glEnableClientState( 1 );
			WPGL.glDisableClientState( 0 );
			WPGL.glTexCoordPointer<float>( 2, 1, 0, GlobalMembers.spriteTexcoords );
			WPGL.glEnableClientState( 2 );
			WPGL.glDrawArrays( WPGL.GL_TRIANGLE_STRIP, 0, 3 );
			
		}
		
		/// <summary>
		/// Texture coordinates are disabled, so the line uses the current colour without sampling a
		/// texture.
		/// </summary>
		public static void drawLine( Vec3D p1, Vec3D p2 ) {
			GlobalMembers.squareVertices[0] = p1[0];
			GlobalMembers.squareVertices[1] = p1[1];
			GlobalMembers.squareVertices[2] = p1[2];

			GlobalMembers.squareVertices[3] = p2[0];
			GlobalMembers.squareVertices[4] = p2[1];
			GlobalMembers.squareVertices[5] = p2[2];

			WPGL.glVertexPointer<float>( 3, 2, 0, GlobalMembers.squareVertices );
			WPGL.glEnableClientState( 1 );
			WPGL.glDisableClientState( 0 );
			WPGL.glDisableClientState( 2 );
			WPGL.glDrawArrays( WPGL.GL_LINES, 0, 2 );
		}

		public static void fillLine( Vec2D p1, Vec2D p2, float w ) {
			Vec3D vP1 = new Vec3D (p1);
			Vec3D vP2 = new Vec3D (p2);
			fillLine( vP1, vP2, w );
		}
		
		/// <summary>
		/// Builds a strip quad around the segment. The direction (dx, dy) is rotated to (dy, -dx),
		/// then perp.normalise(w) sets its size. The corners p1+perp, p1-perp, p2+perp, p2-perp
		/// follow strip order.
		/// </summary>
		public static void fillLine( Vec3D p1, Vec3D p2, float w ) {
			Vec3D perp = p2 - p1;
			float t = perp[0];
			perp[0] = perp[1];
			perp[1] = -t;
			
			perp.normalise( w );
			
			Vec3D xy = p1+perp;
			GlobalMembers.squareVertices[0] = xy[0];
			GlobalMembers.squareVertices[1] = xy[1];
			GlobalMembers.squareVertices[2] = xy[2];
			
			xy = p1-perp;
			GlobalMembers.squareVertices[3] = xy[0];
			GlobalMembers.squareVertices[4] = xy[1];
			GlobalMembers.squareVertices[5] = xy[2];
			
			xy = p2+perp;
			GlobalMembers.squareVertices[6] = xy[0];
			GlobalMembers.squareVertices[7] = xy[1];
			GlobalMembers.squareVertices[8] = xy[2];
			
			xy = p2-perp;
			GlobalMembers.squareVertices[9] = xy[0];
			GlobalMembers.squareVertices[10] = xy[1];
			GlobalMembers.squareVertices[11] = xy[2];

			WPGL.glVertexPointer<float>( 3, 2, 0, GlobalMembers.squareVertices );
			WPGL.glEnableClientState( 1 );
			WPGL.glDisableClientState( 0 );
			WPGL.glTexCoordPointer<float>( 2, 2, 0, GlobalMembers.spriteTexcoords );
			WPGL.glEnableClientState( 2 );
			WPGL.glDrawArrays( WPGL.GL_TRIANGLE_STRIP, 0, 4 );
		}

		public static void fillCircle( Vec3D vPos, float radius ) {
			drawCircle( vPos, radius, true );
		}
		
		/// <summary>
		/// Approximates the circle with 20 points at 18 degree steps. Sin feeds x and cos feeds y,
		/// so the first point is straight up along +y from vPos. The 40-float array holds exactly
		/// those 20 x,y pairs.
		/// </summary>
		public static void drawCircle( Vec3D vPos, float radius, bool bFilled ) {
			int nIndex = 0;
			float[] cVert = new float[40];
			float tRad;
			for ( float t=0; t<360; t+=18 ) {
				
				tRad = MathHelpers.radians(t);
				
				cVert[nIndex++] = vPos[0] + radius * (float)Math.Sin( tRad );
				cVert[nIndex++] = vPos[1] + radius * (float)Math.Cos( tRad );
			}
			
			WPGL.glVertexPointer<float>( 2, 2, 0, cVert );
			WPGL.glEnableClientState( 1 );
			WPGL.glDisableClientState( 0 );
			WPGL.glDisableClientState( 2 );
			if ( bFilled ) {
				// The fan starts at the first rim point rather than the centre, which still covers
				// the convex 20-gon.
				WPGL.glDrawArrays( WPGL.GL_TRIANGLE_FAN, 0, 20 );	
			}else {
				WPGL.glDrawArrays( WPGL.GL_LINE_LOOP, 0, 20 );	
			}
		}
		public static void fillRect( Vec2D pos, Vec2D size, float z=0 ) {
			fillRect( pos.x, pos.y, size.x, size.y, z );
		}
		
		/// <summary>
		/// Corner order is (x,y), (x+w,y), (x,y+h), (x+w,y+h), forming two triangles in a strip.
		/// Texture coordinates come from GlobalMembers.spriteTexcoords.
		/// </summary>
		public static void fillRect( float x, float y, float w, float h, float z=0 ) {
			GlobalMembers.squareVertices[0] = x;
			GlobalMembers.squareVertices[1] = y;
			GlobalMembers.squareVertices[2] = z;
			
			GlobalMembers.squareVertices[3] = x+w;
			GlobalMembers.squareVertices[4] = y;
			GlobalMembers.squareVertices[5] = z;

			GlobalMembers.squareVertices[6] = x;
			GlobalMembers.squareVertices[7] = y+h;
			GlobalMembers.squareVertices[8] = z;
			
			GlobalMembers.squareVertices[9] = x+w;
			GlobalMembers.squareVertices[10] = y+h;
			GlobalMembers.squareVertices[11] = z;

			WPGL.glDisableClientState( 0 );
			WPGL.glVertexPointer<float>( 3, 2, 0, GlobalMembers.squareVertices );
			WPGL.glEnableClientState( 1 );
			WPGL.glTexCoordPointer<float>( 2, 2, 0, GlobalMembers.spriteTexcoords );
			WPGL.glEnableClientState( 2 );
			WPGL.glDrawArrays( WPGL.GL_TRIANGLE_STRIP, 0, 4 );
		}
		
		/// <summary>
		/// Draws an untextured rectangle in one colour. Components in 0..1 become bytes by
		/// truncation, so 0.5 gives 127.
		/// </summary>
		public static void fillRectColor( PColour colour, float x, float y, float w, float h, float z=0 ) {
			GlobalMembers.squareVertices[0] = x;
			GlobalMembers.squareVertices[1] = y;
			GlobalMembers.squareVertices[2] = z;
			
			GlobalMembers.squareVertices[3] = x+w;
			GlobalMembers.squareVertices[4] = y;
			GlobalMembers.squareVertices[5] = z;

			GlobalMembers.squareVertices[6] = x;
			GlobalMembers.squareVertices[7] = y+h;
			GlobalMembers.squareVertices[8] = z;
			
			GlobalMembers.squareVertices[9] = x+w;
			GlobalMembers.squareVertices[10] = y+h;
			GlobalMembers.squareVertices[11] = z;
			
			for ( int i=0; i<4; i++ ) {
				GlobalMembers.squareColors[i*4+0] = (byte)(colour.r*255);
				GlobalMembers.squareColors[i*4+1] = (byte)(colour.g*255);
				GlobalMembers.squareColors[i*4+2] = (byte)(colour.b*255);
				GlobalMembers.squareColors[i*4+3] = (byte)(colour.a*255);
			}

			// Texture coordinates are off and the colour array on only for this draw. The two
			// calls after it restore the state the other helpers expect.
			WPGL.glDisableClientState( 2 );
			WPGL.glColorPointer<byte>( 4, 0, 0, GlobalMembers.squareColors );
			WPGL.glEnableClientState( 0 );
			WPGL.glVertexPointer<float>( 3, 2, 0, GlobalMembers.squareVertices );
			WPGL.glEnableClientState( 1 );
			WPGL.glDrawArrays( WPGL.GL_TRIANGLE_STRIP, 0, 4 );
			WPGL.glEnableClientState( 2 );
			WPGL.glDisableClientState( 0 );
		}
		
		/// <summary>
		/// nAxis 0 shrinks the width, 1 shrinks the height, and any other value changes neither.
		/// Texture coordinates shrink with the size, so the image is cropped rather than squeezed.
		/// With nPercent 0.25 on axis 0, u runs 0 to 0.25.
		/// </summary>
		public static void fillRectPercent( float x, float y, float w, float h, int nAxis, float nPercent ) {
			w = nAxis==0 ? w*nPercent : w;
			h = nAxis==1 ? h*nPercent : h;
			
			int z = 0;
			GlobalMembers.squareVertices[0] = x;
			GlobalMembers.squareVertices[1] = y;
			GlobalMembers.squareVertices[2] = z;
			
			GlobalMembers.squareVertices[3] = x+w;
			GlobalMembers.squareVertices[4] = y;
			GlobalMembers.squareVertices[5] = z;

			GlobalMembers.squareVertices[6] = x;
			GlobalMembers.squareVertices[7] = y+h;
			GlobalMembers.squareVertices[8] = z;
			
			GlobalMembers.squareVertices[9] = x+w;
			GlobalMembers.squareVertices[10] = y+h;
			GlobalMembers.squareVertices[11] = z;
			float[] texC = new float[8];
			
			texC[0] = 0;
			texC[1] = 1;
			
			texC[2] = nAxis==0 ? nPercent : 1;
			texC[3] = 1;
			
			texC[4] = 0;
			// On axis 1, v runs from 1 at y down to 1 - nPercent at y + h.
			texC[5] = nAxis==1 ? (1-nPercent) : 0;
			
			texC[6] = nAxis==0 ? nPercent : 1;
			texC[7] = nAxis==1 ? (1-nPercent) : 0;

			WPGL.glDisableClientState( 0 );
			WPGL.glEnableClientState( 1 );
			WPGL.glVertexPointer<float>( 3, 2, 0, GlobalMembers.squareVertices );
			WPGL.glEnableClientState( 2 );
			WPGL.glTexCoordPointer<float>( 2, 2, 0, texC );
			WPGL.glDrawArrays( WPGL.GL_TRIANGLE_STRIP, 0, 4 );
		}
		
		public static void fillRectFlip( Vec2D pos, Vec2D size, bool bFlipX, bool bFlipY ) {
			GlobalMembers.squareVertices[0] = pos[0];
			GlobalMembers.squareVertices[1] = pos[1];
			GlobalMembers.squareVertices[2] = 0;
			
			GlobalMembers.squareVertices[3] = pos[0]+size[0];
			GlobalMembers.squareVertices[4] = pos[1];
			GlobalMembers.squareVertices[5] = 0;

			GlobalMembers.squareVertices[6] = pos[0];
			GlobalMembers.squareVertices[7] = pos[1]+size[1];
			GlobalMembers.squareVertices[8] = 0;
			
			GlobalMembers.squareVertices[9] = pos[0]+size[0];
			GlobalMembers.squareVertices[10] = pos[1]+size[1];
			GlobalMembers.squareVertices[11] = 0;
			
			short[] texC = new short[] {
				0, 1,
				1, 1,
				0, 0,
				1, 0
			};
			// Flipping replaces each 0/1 coordinate with its complement, mirroring the image on
			// that axis.
			for ( int i=0; i<4; i++ ) {
				if ( bFlipX )
					texC[i*2+0] = (short)(1-texC[i*2+0]);
				if ( bFlipY )
					texC[i*2+1] = (short)(1-texC[i*2+1]);
			}

			WPGL.glDisableClientState( 0 );
			WPGL.glEnableClientState( 1 );
			WPGL.glVertexPointer<float>( 3, 2, 0, GlobalMembers.squareVertices );
			WPGL.glTexCoordPointer<short>( 2, 1, 0, texC );
			WPGL.glEnableClientState( 2 );
			WPGL.glDrawArrays( WPGL.GL_TRIANGLE_STRIP, 0, 4 );
		}
		
		public static void fillPie( Vec2D vPos, float radius, float fStartDegrees, float fEndDegrees ) {
			Vec3D vNewPos = new Vec3D( vPos );
			fillPie( vNewPos, radius, fStartDegrees, fEndDegrees );
		}
		
		/// <summary>
		/// Draws a textured pie slice in chunks of at most 20 degrees. Reversed angles are swapped
		/// and the arc is capped at 360. Example: 0 to 50 gives ceil(2.5) = 3 chunks covering 0-20,
		/// 20-40 and 40-50.
		/// </summary>
		public static void fillPie( Vec3D vPos, float radius, float fStartDegrees, float fEndDegrees ) {
			float arc = fEndDegrees-fStartDegrees;
			if ( arc < 0 ) {
				float fSwp = fStartDegrees;
				fStartDegrees = fEndDegrees;
				fEndDegrees = fSwp;
				arc = -arc;
			}
			if ( arc > 360 ) arc = 360;
			
			int nSegs = (int)Math.Ceiling(arc/20.0);
			// A zero-length arc draws nothing.
			if ( nSegs == 0 ) return;
			
			// Each chunk stores three vertices (centre, start rim point, end rim point) of two
			// floats each.
			int nCount= 3*nSegs*2;
			int nIndex = 0;
			int nTexC  = 0;
			float[] cVert = new float[nCount];
			float[] cTex  = new float[nCount];
			
			for ( int i=0; i<nSegs; i++ ) {
				cVert[nIndex++] = vPos[0];
				cVert[nIndex++] = vPos[1];
				
				cTex[nTexC++] = 0.5f;
				cTex[nTexC++] = 0.5f;
				
				float tRad = Microsoft.Xna.Framework.MathHelper.ToRadians( fStartDegrees + i*20 );

			    float nSin = (float)Math.Sin( tRad );
			    float nCos = (float)Math.Cos( tRad );

				// Rim points and their texture coordinates reach 5% beyond radius. The texture is
				// centred on (0.5, 0.5), with angle 0 pointing along +y.
				cVert[nIndex++] = vPos[0] + radius * nSin * 1.05f;
				cVert[nIndex++] = vPos[1] + radius * nCos * 1.05f;
				
				cTex[nTexC++]	= 0.5f + nSin * .5f  * 1.05f;
				cTex[nTexC++]	= 0.5f + nCos * .5f  * 1.05f;
				
				// The last chunk ends exactly at fEndDegrees rather than at a full 20 degree step.
				if ( i == nSegs-1 ) {
					tRad = Microsoft.Xna.Framework.MathHelper.ToRadians( fEndDegrees );
				}else {
					tRad = Microsoft.Xna.Framework.MathHelper.ToRadians( fStartDegrees + i*20 + 20 );
				}
				nSin = (float)Math.Sin( tRad );
			    nCos = (float)Math.Cos( tRad );
			
				cVert[nIndex++] = vPos[0] + radius * nSin * 1.05f;
				cVert[nIndex++] = vPos[1] + radius * nCos * 1.05f;
				
				cTex[nTexC++]	= 0.5f + nSin * .5f * 1.05f;
				cTex[nTexC++]	= 0.5f + nCos * .5f * 1.05f;
			}
			
			
			WPGL.glEnableClientState( 1 );
			WPGL.glVertexPointer<float>( 2, 2, 0, cVert );

			WPGL.glEnableClientState( 2 );
			WPGL.glTexCoordPointer<float>( 2, 2, 0, cTex );

			WPGL.glDisableClientState( 0 );
			// As a fan anchored on the first centre vertex, the repeated centre vertices between
			// chunks produce zero-area triangles, so only the chunk triangles show.
			WPGL.glDrawArrays( WPGL.GL_TRIANGLE_FAN, 0, nIndex/2 );
		}
		
		/// <summary>
		/// Mixes each UTF-16 code unit into the hash. Arithmetic wraps modulo 2^32, and the final
		/// modulo keeps the result below 275604541. A null string throws.
		/// </summary>
		public static UInt32 hashStr( string str )
		{
			UInt32 hash = 5381;
			for ( int i=0; i<str.Length; i++ ) {
				// Round-trips the char through its two bytes as a signed short, so code units from
				// 0x8000 upward become negative before the uint cast.
				int c = BitConverter.ToInt16( BitConverter.GetBytes( str[i] ), 0 );
			    hash = ((hash << 5) + hash) + (uint)c; // hash * 33 + c
			}
		    return hash % 275604541;
		}
		
		/// <summary>
        /// Generates an array filled with an instance of the T class
        /// </summary>
		public static T[] generateArray<T>( int arrayLength ) where T : new()
		{
            // Each slot gets its own new T instance. Zero length returns an empty array, and a
            // negative length throws OverflowException.
            T[] array = new T[arrayLength];
            for (int i = 0; i < arrayLength; i++)
            {
                array[i] = new T();
            }
            return array;
        }
	
	}
}
