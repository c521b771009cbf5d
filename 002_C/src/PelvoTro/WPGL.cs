/*
 * Emulates a subset of the OpenGL ES fixed-function API on top of an XNA GraphicsDevice and
 * BasicEffect. Callers enable client arrays and register their data through the pointer methods.
 * glDrawArrays and glDrawElements then convert that data into one shared vertex buffer, load the
 * effect from the tops of three matrix stacks, and draw user primitives. Matrix calls act on
 * whichever stack glMatrixMode last selected. Enable, disable, blend, depth and scissor calls
 * build fresh XNA state objects and bind them to the device. init must run first, because every
 * other call uses mGraphicDevice and mBasicEffect, and the stacks need their first entries.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PelvoTro
{
	/// <summary>
	/// All state is static and shared by every caller, so a draw uses whatever arrays, matrices and
	/// render states the most recent calls left behind.
	/// </summary>
	static public class WPGL
	{
		/// <summary>
		/// Client-array ids double as indexes into mArrayEnabled, mArrayUnitSize and
		/// mArrayUnitType: 0 is color, 1 is vertex position and 2 is texture coordinate. The draw
		/// methods read these slots by those literal numbers.
		/// </summary>
		public const int GL_COLOR_ARRAY			= 0;
		public const int GL_VERTEX_ARRAY		= 1;
		public const int GL_TEXTURE_COORD_ARRAY = 2;
		
		/// <summary>
		/// Element-type codes are stored by the pointer methods and compared during draws. GL_INT
		/// and GL_SHORT also select the index array type in glDrawElements.
		/// </summary>
		public const int GL_UNSIGNED_BYTE		= 0;
		public const int GL_SHORT				= 1;
		public const int GL_FLOAT				= 2;
		public const int GL_INT					= 3;
				
		private const int ARRAY_NUM = 3; // vertex position, texture coordinate, diffuse color
		/// <summary>
		/// Capacity of mVertexData, so a draw's vertex count must not exceed 1024 or the conversion
		/// loops index past the buffer.
		/// </summary>
		private const int MAX_VERTICE = 1024;

		public enum GLFUNC
		{
			GL_BLEND,				
			GL_DEPTH_TEST,			
			GL_SCISSOR_TEST,		
			GL_TEXTURE_2D
		};

		/// <summary>
		/// glBlendFunc casts these values straight to XNA's Blend, so each number has to equal the
		/// matching Blend member's value. For example, One is 0, SourceAlpha is 4 and
		/// SourceAlphaSaturation is 12. The order of declaration here does not matter.
		/// </summary>
		public enum GLBlend
		{
			GL_ONE = 0,
			GL_ZERO = 1,
			GL_SRC_ALPHA = 4,
			GL_ONE_MINUS_SRC_ALPHA = 5,
			GL_DST_ALPHA = 8,
			GL_ONE_MINUS_DST_ALPHA = 9,
			GL_SRC_COLOR = 2,
			GL_ONE_MINUS_SRC_COLOR = 3,
			GL_DST_COLOR = 6,
			GL_ONE_MINUS_DST_COLOR = 7,
			GL_SRC_ALPHA_SATURATE = 12,
		};

		public enum MATRIXMODE
		{
		  GL_MODELVIEW,
		  GL_TEXTURE,
		  GL_PROJECTION
		};

		/// <summary>
		/// GL_TEXTURE_WRAP is a shorthand that glTexParameteri expands into both the S and the T
		/// setting.
		/// </summary>
		public enum TextureParameter
		{
			GL_TEXTURE_WRAP,
			GL_TEXTURE_WRAP_S,
			GL_TEXTURE_WRAP_T
		};

		/// <summary>
		/// Wrap values for glTexParameteri: GL_REPEAT selects TextureAddressMode.Wrap and GL_CLAMP
		/// selects Clamp. Any other value leaves the sampler untouched.
		/// </summary>
		public const int GL_REPEAT = 0;
		public const int GL_CLAMP = 1;

		static public BasicEffect mBasicEffect;
		static public GraphicsDevice mGraphicDevice;
		/// <summary>
		/// Global texturing switch set by glEnable and glDisable with GL_TEXTURE_2D. A draw
		/// textures only when this flag and the texture-coordinate array are both enabled.
		/// </summary>
		static public bool textureEnable = true;

		/// <summary>
		/// Per-array state indexed by client-array id. Unit size is the number of components per
		/// vertex, which the position path checks for 2 or 3. Unit type holds one of the
		/// element-type codes.
		/// </summary>
		static private bool[]			mArrayEnabled		 = new bool[ARRAY_NUM];
		static private int[]			mArrayUnitSize		 = new int[ARRAY_NUM];
		static private int[]			mArrayUnitType		 = new int[ARRAY_NUM];

		/// <summary>
		/// The caller's arrays are held as untyped Array references, not copies. Each draw tests
		/// their runtime type to choose a conversion, so contents are read at draw time rather than
		/// when the pointer was set.
		/// </summary>
		static private Array			mColorPointer		 = null;
		static private Array			mVertexPointer		 = null;
		static private Array			mTexCoordPointer	 = null;

		/// <summary>
		/// The top of each stack is the current matrix. Transform calls replace the top entry, and
		/// glPushMatrix duplicates it.
		/// </summary>
		public static Stack<Matrix> stackForModelview = new Stack<Matrix>();// modelview matrix
		public static Stack<Matrix> stackForTexture = new Stack<Matrix>();// texture matrix
		public static Stack<Matrix> stackForProj = new Stack<Matrix>();// projection matrix

		// common
		static public VertexPositionColorTexture[] mVertexData = new VertexPositionColorTexture[MAX_VERTICE];

		static readonly VertexDeclaration VD_P2F = new VertexDeclaration(new VertexElement[]{
			new VertexElement(0, VertexElementFormat.Vector2, VertexElementUsage.Position, 0)});

		static readonly VertexDeclaration VD_P3F = new VertexDeclaration(new VertexElement[]{
			new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0)});

		static readonly VertexDeclaration VD_C4B = new VertexDeclaration(new VertexElement[]{
			new VertexElement(0, VertexElementFormat.Byte4, VertexElementUsage.Color, 0)});

		static readonly VertexDeclaration VD_C4F = new VertexDeclaration(new VertexElement[]{
			new VertexElement(0, VertexElementFormat.Vector4, VertexElementUsage.Color, 0)});

		static readonly VertexDeclaration VD_T3F = new VertexDeclaration(new VertexElement[]{
			new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.TextureCoordinate, 0)});

		static readonly VertexDeclaration VD_T2F = new VertexDeclaration(new VertexElement[]{
			new VertexElement(0, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0)});

		static readonly VertexDeclaration VD_T2S = new VertexDeclaration(new VertexElement[]{
			new VertexElement(0, VertexElementFormat.Short2, VertexElementUsage.TextureCoordinate, 0)});

		/// <summary>
		/// Records the blend state most recently bound by glEnable, glDisable or glBlendFunc.
		/// glBlendEnabled is changed only by glEnable and glDisable.
		/// </summary>
		public static BlendState CurrentBlendState;
		public static Color CurrentBlendFactor;
		public static bool glBlendEnabled = false;
		public static int GL_TEXTURE_ENV = 0;

		/// <summary>
		/// Maps GL primitive names onto XNA's four primitive types. Points and line loops are drawn
		/// as line lists, and fans and quads as triangle lists. So six vertices sent as
		/// GL_TRIANGLE_FAN form the separate triangles 0-1-2 and 3-4-5.
		/// </summary>
		public static PrimitiveType GL_POINTS		 = PrimitiveType.LineList;
		public static PrimitiveType GL_LINES		 = PrimitiveType.LineList;
		public static PrimitiveType GL_LINE_LOOP	 = PrimitiveType.LineList;
		public static PrimitiveType GL_LINE_STRIP	 = PrimitiveType.LineStrip;
		public static PrimitiveType GL_TRIANGLES	 = PrimitiveType.TriangleList;
		public static PrimitiveType GL_TRIANGLE_STRIP= PrimitiveType.TriangleStrip;
		public static PrimitiveType GL_TRIANGLE_FAN = PrimitiveType.TriangleList;
		public static PrimitiveType GL_QUAD			 = PrimitiveType.TriangleList;

		/// <summary>
		/// Chooses which stack glLoadIdentity, glPushMatrix, glPopMatrix, glTranslatef, glRotatef
		/// and glScalef operate on.
		/// </summary>
		public static MATRIXMODE curMatrixMode = MATRIXMODE.GL_MODELVIEW;

		/// <summary>
		/// Must be called before any other method here. Calling it again pushes another entry onto
		/// each stack and replaces the effect.
		/// </summary>
		static public void init(GraphicsDevice gd)
		{
			mGraphicDevice = gd;
			mBasicEffect = new BasicEffect(mGraphicDevice);
			
			mBasicEffect.FogEnabled = false;
			mBasicEffect.VertexColorEnabled = false;
			mBasicEffect.TextureEnabled = false;

			// Culling is switched off so triangles draw whatever their winding. Sampler slot 0
			// starts with linear filtering and clamped addressing.
			mGraphicDevice.RasterizerState = RasterizerState.CullNone;
			mGraphicDevice.SamplerStates[0] = SamplerState.LinearClamp;
			// Seeds the stacks so that Peek in the draw methods and Pop in the transform methods
			// always find an entry.
			stackForModelview.Push(Matrix.Identity);
			stackForTexture.Push(Matrix.Identity);

			// XNA uses row vectors, so Multiply(offset, ortho) applies the offset first. For
			// example, the point (400, 240) becomes (399.5, 240.5), and the 0..800 orthographic
			// range then maps its x to -0.00125.
			Matrix matOffset = Matrix.CreateTranslation(-0.5f, 0.5f, 0);
						
			// Direct3D 9 renders correct features to projection
			matOffset = Matrix.Multiply(matOffset, Matrix.CreateOrthographicOffCenter(0, 800, 0, 480, 0, 1));
			
			// Starts from a default-constructed blend state while glBlendEnabled is still false.
			mGraphicDevice.BlendState = new BlendState();

			// Until glOrthof, gluPerspective or glLoadIdentity replaces it, projected coordinates
			// are pixels in an 800 by 480 space with y growing upward from the bottom edge.
			stackForProj.Push(matOffset);
		}

		/// <summary>
		/// Converts the first count vertices of every enabled array, reading from the start of each
		/// array, and draws them as non-indexed primitives.
		/// </summary>
		static public void glDrawArrays(PrimitiveType mode, int first, int count)
		{			
			// The effect's TextureEnabled flag also steers the texture assignment further down.
			mBasicEffect.TextureEnabled = (textureEnable && mArrayEnabled[2]);
			if( mBasicEffect.TextureEnabled )
			{
				Matrix matTex = stackForTexture.Peek();
				// The identity check avoids allocating and transforming arrays on every draw.
				// Otherwise each coordinate becomes a Vector3 with Z 0 and goes through the full
				// matrix. For example, a texture translation of 0.5 in x turns (0.25, 0.5) into
				// (0.75, 0.5).
				if( matTex != Matrix.Identity )
				{
					Vector3[] originals = new Vector3[count];
					if( mArrayUnitSize[2] == 2 )
					{
						if( mArrayUnitType[2] == GL_FLOAT )
						{
							float[] texCoords = mTexCoordPointer as float[];
							for( int i = 0; i < count; ++i )
							{
								originals[i].X = texCoords[i*2];
								originals[i].Y = texCoords[i*2+1];
							}
						}
						else if( mArrayUnitType[2] == GL_SHORT )
						{
							short[] texCoords = mTexCoordPointer as short[];
							for( int i = 0; i < count; ++i )
							{
								originals[i].X = texCoords[i*2];
								originals[i].Y = texCoords[i*2+1];
							}
						}
					}
					
					Vector3[] results = new Vector3[count];
					// The array overload of Vector3.Transform writes each transformed coordinate
					// into results. Only X and Y are kept as texture coordinates.
					Vector3.Transform( originals, ref matTex, results );
					for( int i = 0; i < count; ++i )
					{
						mVertexData[i].TextureCoordinate.X = results[i].X;
						mVertexData[i].TextureCoordinate.Y = results[i].Y;
					}
				}
				else
				{
					// Short coordinates are copied without scaling, so a stored 1 becomes 1.0 and
					// a stored 32767 becomes 32767.0.
					if( mArrayUnitType[2] == GL_SHORT )
					{
						if( mTexCoordPointer is short[] )
						{				
							for( int i = 0; i < count; ++i )
							{
								mVertexData[i].TextureCoordinate.X = ((short[])mTexCoordPointer)[i*2];
								mVertexData[i].TextureCoordinate.Y = ((short[])mTexCoordPointer)[i*2+1];
							}
						}
					}
					else if( mArrayUnitType[2] == GL_FLOAT )
					{
						if( mTexCoordPointer is float[] )
						{				
							for( int i = 0; i < count; ++i )
							{
								mVertexData[i].TextureCoordinate.X = ((float[])mTexCoordPointer)[i*2];
								mVertexData[i].TextureCoordinate.Y = ((float[])mTexCoordPointer)[i*2+1];
							}
						}
						else  if( mTexCoordPointer is Vec2D[] )
						{				
							for( int i = 0; i < count; ++i )
							{
								// Relies on Vec2D's explicit conversion to Vector2.
								mVertexData[i].TextureCoordinate = (Vector2)((Vec2D[])mTexCoordPointer)[i];
							}
						}
					}
				}
			}						
			
			// Positions with 2 components get Z 0, and positions with 3 components are copied
			// whole. Float arrays are read as tightly packed, at index i*2 or i*3.
			if( mArrayEnabled[(int)WPGL.GL_VERTEX_ARRAY] )
			{
				if( mArrayUnitSize[1] == 2 )
				{
					if( mVertexPointer is Vec2D[] )
					{		
						for( int i = 0; i < count; ++i )
						{
							mVertexData[i].Position.X = ((Vec2D[])mVertexPointer)[i].x;
							mVertexData[i].Position.Y = ((Vec2D[])mVertexPointer)[i].y;
							mVertexData[i].Position.Z = 0;
						}
					}	
					else if( mVertexPointer is float[] )
					{
						float[] fVertex = mVertexPointer as float[]; // on GLES platform, spritex2d drawing immediately needs float
						for( int i = 0; i < count; ++i )
						{
							mVertexData[i].Position.X = fVertex[i*2];
							mVertexData[i].Position.Y = fVertex[i*2+1];
							mVertexData[i].Position.Z = 0;
						}
					}
				}
				else if( mArrayUnitSize[1] == 3 )
				{
					if( mVertexPointer is Vec3D[] )
					{		
						for( int i = 0; i < count; ++i )
						{
							mVertexData[i].Position = (Vector3)((Vec3D[])mVertexPointer)[i];							
						}
					}					
					else if( mVertexPointer is float[] )
					{
						float[] fVertex = mVertexPointer as float[]; // on GLES platform, spritex2d drawing immediately needs float
						for( int i = 0; i < count; ++i )
						{
							mVertexData[i].Position.X = fVertex[i*3];
							mVertexData[i].Position.Y = fVertex[i*3+1];
							mVertexData[i].Position.Z = fVertex[i*3+2];
						}
					}
				}						
			}

			if( mArrayEnabled[(int)WPGL.GL_COLOR_ARRAY] )
			{			
				// Float colors are expected in 0..1 and are scaled by 255 and truncated. For
				// example, 0.5 gives 127.5, which becomes 127.
				if( mArrayUnitType[0] == GL_FLOAT )
				{
					if( mColorPointer is float[] )
					{
						float[] fColor = mColorPointer as float[]; // on GLES platform, spritex2d drawing immediately needs float
						for( int i = 0; i < count; ++i )
						{
							mVertexData[i].Color.R = (byte)( fColor[i*4] * 255.0f );
							mVertexData[i].Color.G = (byte)( fColor[i*4+1] * 255.0f );
							mVertexData[i].Color.B = (byte)( fColor[i*4+2] * 255.0f );
							mVertexData[i].Color.A = (byte)( fColor[i*4+3] * 255.0f );
						}
					}
					else if( mColorPointer is Vec3D[] )
					{				
						for( int i = 0; i < count; ++i )
						{
							mVertexData[i].Color.R = (byte)( ((Vec3D[])mColorPointer)[i].x  * 255.0f );
							mVertexData[i].Color.G = (byte)( ((Vec3D[])mColorPointer)[i].y  * 255.0f );
							mVertexData[i].Color.B = (byte)( ((Vec3D[])mColorPointer)[i].z  * 255.0f );
							mVertexData[i].Color.A = 255;
						}
					}
					else if( mColorPointer is PColour[] )
					{				
						for( int i = 0; i < count; ++i )
						{
							mVertexData[i].Color.R = (byte)( ((PColour[])mColorPointer)[i].r  * 255.0f );
							mVertexData[i].Color.G = (byte)( ((PColour[])mColorPointer)[i].g  * 255.0f );
							mVertexData[i].Color.B = (byte)( ((PColour[])mColorPointer)[i].b  * 255.0f );
							mVertexData[i].Color.A = (byte)( ((PColour[])mColorPointer)[i].a  * 255.0f );
						}
					}
				}
				else if( mArrayUnitType[0] == GL_UNSIGNED_BYTE )
				{
					// Byte colors are copied unchanged, four bytes per vertex in R, G, B, A order.
					for( int i = 0; i < count; ++i )
					{
						mVertexData[i].Color.R = ((byte[])mColorPointer)[i*4];
						mVertexData[i].Color.G = ((byte[])mColorPointer)[i*4+1];
						mVertexData[i].Color.B = ((byte[])mColorPointer)[i*4+2];
						mVertexData[i].Color.A = ((byte[])mColorPointer)[i*4+3];
					}
				}
			}

			// View is held at identity, so the modelview top serves as World and carries the whole
			// camera and model transform.
			mBasicEffect.World = stackForModelview.Peek();
			mBasicEffect.View = Matrix.Identity;
			mBasicEffect.Projection = stackForProj.Peek();
			// With vertex colors on, BasicEffect combines each vertex color with the DiffuseColor
			// and Alpha set by glColor4f or glColor3f.
			mBasicEffect.VertexColorEnabled = mArrayEnabled[(int)WPGL.GL_COLOR_ARRAY];
			
			if( mBasicEffect.TextureEnabled )
			{
				// The texture is fetched from the texture manager at draw time, so whatever
				// texture it currently reports is the one sampled.
				mBasicEffect.Texture = GlobalMembers.mgrTexture.getCurrentTexture();
			}
			else
			{
				mBasicEffect.Texture = null;
			}

			// Converts the vertex count into a primitive count for XNA. For example, 6 vertices
			// give 2 triangles as a TriangleList, 4 as a TriangleStrip, 3 lines as a LineList and
			// 5 segments as a LineStrip.
			int primCount = count;
			switch (mode)
			{
			case PrimitiveType.LineList:
				primCount /= 2;
				break;
			case PrimitiveType.LineStrip:
				primCount --;
				break;
			case PrimitiveType.TriangleList:
				primCount /= 3;
				break;
			case PrimitiveType.TriangleStrip:
				primCount -= 2;
				break;
			}
			// Draws once per pass of the effect's current technique, applying that pass's state
			// before each draw.
			foreach (EffectPass pass in mBasicEffect.CurrentTechnique.Passes) 
			{
				pass.Apply();
				mGraphicDevice.DrawUserPrimitives(mode, mVertexData, 0, primCount);			
			}
		}

		/// <summary>
		/// Converts verticeCount vertices the same way glDrawArrays does and draws them through an
		/// index array. The primitive count comes from indiceCount, and each index must be below
		/// verticeCount.
		/// </summary>
		static public void glDrawElements(PrimitiveType mode, int verticeCount,int indiceType,
			Array indice,int indiceCount)
		{
			// Texture coordinates are copied without the texture-matrix step that glDrawArrays
			// performs.
			mBasicEffect.TextureEnabled = (textureEnable  && mArrayEnabled[2]);
			if( mBasicEffect.TextureEnabled )
			{
				if( mArrayUnitType[2] == GL_SHORT )
				{
					if( mTexCoordPointer is short[] )
					{				
						for( int i = 0; i < verticeCount; ++i )
						{
							mVertexData[i].TextureCoordinate.X = ((short[])mTexCoordPointer)[i*2];
							mVertexData[i].TextureCoordinate.Y = ((short[])mTexCoordPointer)[i*2+1];
						}
					}
				}
				else if( mArrayUnitType[2] == GL_FLOAT )
				{
					if( mTexCoordPointer is float[] )
					{				
						for( int i = 0; i < verticeCount; ++i )
						{
							mVertexData[i].TextureCoordinate.X = ((float[])mTexCoordPointer)[i*2];
							mVertexData[i].TextureCoordinate.Y = ((float[])mTexCoordPointer)[i*2+1];
						}
					}
					else if( mTexCoordPointer is Vec2D[] )
					{				
						for( int i = 0; i < verticeCount; ++i )
						{
							mVertexData[i].TextureCoordinate = (Vector2)((Vec2D[])mTexCoordPointer)[i];
						}
					}
				}
			}						

			if( mArrayEnabled[(int)WPGL.GL_VERTEX_ARRAY] )
			{
				if( mArrayUnitSize[1] == 2 )
				{
					if( mVertexPointer is Vec2D[] )
					{		
						for( int i = 0; i < verticeCount; ++i )
						{
							mVertexData[i].Position.X = ((Vec2D[])mVertexPointer)[i].x;
							mVertexData[i].Position.Y = ((Vec2D[])mVertexPointer)[i].y;
							mVertexData[i].Position.Z = 0;
						}
					}	
					else if( mVertexPointer is float[] )
					{
						float[] fVertex = mVertexPointer as float[]; // on GLES platform, spritex2d drawing immediately needs float
						for( int i = 0; i < verticeCount; ++i )
						{
							mVertexData[i].Position.X = fVertex[i*2];
							mVertexData[i].Position.Y = fVertex[i*2+1];
							mVertexData[i].Position.Z = 0;
						}
					}
				}
				else if( mArrayUnitSize[1] == 3 )
				{
					if( mVertexPointer is Vec3D[] )
					{		
						for( int i = 0; i < verticeCount; ++i )
						{
							mVertexData[i].Position = (Vector3)((Vec3D[])mVertexPointer)[i];							
						}
					}					
					else if( mVertexPointer is float[] )
					{
						float[] fVertex = mVertexPointer as float[]; // on GLES platform, spritex2d drawing immediately needs float
						for( int i = 0; i < verticeCount; ++i )
						{
							mVertexData[i].Position.X = fVertex[i*3];
							mVertexData[i].Position.Y = fVertex[i*3+1];
							mVertexData[i].Position.Z = fVertex[i*3+2];
						}
					}
				}						
			}

			if( mArrayEnabled[(int)WPGL.GL_COLOR_ARRAY] )
			{			
				if( mArrayUnitType[0] == GL_FLOAT )
				{
					if( mColorPointer is float[] )
					{
						float[] fColor = mColorPointer as float[]; // on GLES platform, spritex2d drawing immediately needs float
						for( int i = 0; i < verticeCount; ++i )
						{
							mVertexData[i].Color.R = (byte)( fColor[i*4] * 255.0f );
							mVertexData[i].Color.G = (byte)( fColor[i*4+1] * 255.0f );
							mVertexData[i].Color.B = (byte)( fColor[i*4+2] * 255.0f );
							mVertexData[i].Color.A = (byte)( fColor[i*4+3] * 255.0f );
						}
					}
					else if( mColorPointer is Vec3D[] )
					{				
						for( int i = 0; i < verticeCount; ++i )
						{
							mVertexData[i].Color.R = (byte)( ((Vec3D[])mColorPointer)[i].x  * 255.0f );
							mVertexData[i].Color.G = (byte)( ((Vec3D[])mColorPointer)[i].y  * 255.0f );
							mVertexData[i].Color.B = (byte)( ((Vec3D[])mColorPointer)[i].z  * 255.0f );
							mVertexData[i].Color.A = 255;
						}
					}
					else if( mColorPointer is PColour[] )
					{				
						for( int i = 0; i < verticeCount; ++i )
						{
							mVertexData[i].Color.R = (byte)( ((PColour[])mColorPointer)[i].r  * 255.0f );
							mVertexData[i].Color.G = (byte)( ((PColour[])mColorPointer)[i].g  * 255.0f );
							mVertexData[i].Color.B = (byte)( ((PColour[])mColorPointer)[i].b  * 255.0f );
							mVertexData[i].Color.A = (byte)( ((PColour[])mColorPointer)[i].a  * 255.0f );
						}
					}
				}
				else if( mArrayUnitType[0] == GL_UNSIGNED_BYTE )
				{
					for( int i = 0; i < verticeCount; ++i )
					{
						mVertexData[i].Color.R = ((byte[])mColorPointer)[i*4];
						mVertexData[i].Color.G = ((byte[])mColorPointer)[i*4+1];
						mVertexData[i].Color.B = ((byte[])mColorPointer)[i*4+2];
						mVertexData[i].Color.A = ((byte[])mColorPointer)[i*4+3];
					}
				}
			}

			mBasicEffect.World = stackForModelview.Peek();
			mBasicEffect.View = Matrix.Identity;
			mBasicEffect.Projection = stackForProj.Peek();
			mBasicEffect.VertexColorEnabled = mArrayEnabled[(int)WPGL.GL_COLOR_ARRAY];

			if( mBasicEffect.TextureEnabled )
			{
				mBasicEffect.Texture = GlobalMembers.mgrTexture.getCurrentTexture();
			}
			else
			{
				mBasicEffect.Texture = null;
			}

			// For example, 6 indices as a TriangleList give 2 triangles, even when only 4 distinct
			// vertices were converted.
			int primCount = indiceCount;
			switch (mode)
			{
			case PrimitiveType.LineList:
				primCount /= 2;
				break;
			case PrimitiveType.LineStrip:
				primCount --;
				break;
			case PrimitiveType.TriangleList:
				primCount /= 3;
				break;
			case PrimitiveType.TriangleStrip:
				primCount -= 2;
				break;
			}

			foreach (EffectPass pass in mBasicEffect.CurrentTechnique.Passes) 
			{
				pass.Apply();
				// The index array is cast to the type its code names. With any type code other
				// than GL_INT or GL_SHORT, the pass is applied but nothing is drawn.
				if( indiceType == GL_INT )
				{
					mGraphicDevice.DrawUserIndexedPrimitives(mode, mVertexData, 0, verticeCount, (int[])indice, 0, primCount);			
				}
				else if( indiceType == GL_SHORT )
				{
					mGraphicDevice.DrawUserIndexedPrimitives(mode, mVertexData, 0, verticeCount, (short[])indice, 0, primCount);					
				}
			}
		}

		static public void glEnableClientState(int array)
		{
			// Only ids 0 to 2 are valid. Any other value throws an IndexOutOfRangeException from
			// the array access.
			mArrayEnabled[array] = true;
		}

		static public void glDisableClientState(int array)
		{
			mArrayEnabled[array] = false;
		}

		static public void glTexCoordPointer<T>(int size,int type,int stride,T[] pointer)
		{
			// Only records the component count, type code and array reference for slot 2. The data
			// is not read until a draw.
			mArrayUnitSize[2] = size;
			mArrayUnitType[2] = type;
			mTexCoordPointer = pointer;
		}

		static public void glColorPointer<T>(int size, int type, int stride, T[] pointer)
		{
			// Same as glTexCoordPointer, but for the color slot 0.
			mArrayUnitSize[0] = size;
			mArrayUnitType[0] = type;
			mColorPointer = pointer;
		}

		static public void glVertexPointer<T>(int size,int type,int stride,T[] pointer)
		{
			// Same as glTexCoordPointer, but for the vertex slot 1.
			mArrayUnitSize[1] = size;
			mArrayUnitType[1] = type;
			mVertexPointer = pointer;
		}

		/// <summary>
		/// Replaces the top of the selected stack with identity instead of pushing, so the stack
		/// depth stays the same. On an empty stack it just pushes identity.
		/// </summary>
		static public void glLoadIdentity()
		{
			if( curMatrixMode == MATRIXMODE.GL_MODELVIEW )
			{
				if( stackForModelview.Count > 0 ) stackForModelview.Pop();
				stackForModelview.Push(Matrix.Identity);
			}
			else if( curMatrixMode == MATRIXMODE.GL_PROJECTION )
			{
				if( stackForProj.Count > 0 ) stackForProj.Pop();
				stackForProj.Push(Matrix.Identity);
			}
			else if( curMatrixMode == MATRIXMODE.GL_TEXTURE )
			{
				if( stackForTexture.Count > 0 ) stackForTexture.Pop();
				stackForTexture.Push(Matrix.Identity);
			}
		}

		static public void glMatrixMode(MATRIXMODE mm)
		{
			curMatrixMode = mm;
		}

		/// <summary>
		/// Duplicates the current top so later transforms can be undone by glPopMatrix. On an empty
		/// stack it pushes identity instead.
		/// </summary>
		static public void glPushMatrix()
		{
			if( curMatrixMode == MATRIXMODE.GL_MODELVIEW )
			{
				if( stackForModelview.Count == 0 )
				{
					stackForModelview.Push(Matrix.Identity);
				}
				else
				{
					stackForModelview.Push(stackForModelview.Peek());
				}
			}
			else if( curMatrixMode == MATRIXMODE.GL_TEXTURE )
			{
				if( stackForTexture.Count == 0 )
				{
					stackForTexture.Push(Matrix.Identity);
				}
				else
				{
					stackForTexture.Push(stackForTexture.Peek());
				}
			}
			else if( curMatrixMode == MATRIXMODE.GL_PROJECTION) 
			{
				if( stackForProj.Count == 0 )
				{
					stackForProj.Push(Matrix.Identity);				
				}
				else
				{
					stackForProj.Push(stackForProj.Peek());	
				}
			}
		}

		/// <summary>
		/// Always replaces the projection top, whatever matrix mode is selected.
		/// </summary>
		static public void glOrthof(float left, float right, float bottom, float top,float near,float far)
		{
			Matrix orthograph = Matrix.CreateOrthographicOffCenter(left, right, bottom, top, near, far);
			stackForProj.Pop();
			stackForProj.Push(orthograph);	
		}

		/// <summary>
		/// Pushes and pops must balance. Stack.Pop throws InvalidOperationException on an empty
		/// stack. Popping the seed entry also leaves the next draw's Peek with nothing to read.
		/// </summary>
		static public void glPopMatrix()
		{
			if( curMatrixMode == MATRIXMODE.GL_MODELVIEW )
			{				
				stackForModelview.Pop();
			}
			else if( curMatrixMode == MATRIXMODE.GL_TEXTURE )
			{
				stackForTexture.Pop();
			}
			else if( curMatrixMode == MATRIXMODE.GL_PROJECTION )
			{
				stackForProj.Pop();
			}
		}

		static public void glTranslatef(float x,float y,float z)
		{
			if( curMatrixMode == MATRIXMODE.GL_MODELVIEW )
			{
				Matrix mat = stackForModelview.Pop();
				Matrix transMatrix = Matrix.Identity;
				Vector3 trans = new Vector3(x, y, z);
				Matrix.CreateTranslation(ref trans, out transMatrix);		
				// With row vectors, placing the new matrix on the left applies it to vertices
				// before the existing transform, as OpenGL's post-multiply does. For example, with
				// a scale of 2 on top, glTranslatef(5,0,0) sends x=1 to 6 and then to 12.
				mat = transMatrix * mat;
				stackForModelview.Push(mat);
			}
			else if( curMatrixMode == MATRIXMODE.GL_TEXTURE )
			{
				Matrix mat = stackForTexture.Pop();
				Matrix transMatrix = Matrix.Identity;
				Vector3 trans = new Vector3(x, y, z);
				Matrix.CreateTranslation(ref trans, out transMatrix);		
				mat = transMatrix * mat;
				stackForTexture.Push(mat);
			}
			else if( curMatrixMode == MATRIXMODE.GL_PROJECTION )
			{
				Matrix mat = stackForProj.Pop();
				Matrix transMatrix = Matrix.Identity;
				Vector3 trans = new Vector3(x, y, z);
				Matrix.CreateTranslation(ref trans, out transMatrix);		
				mat = transMatrix * mat;
				stackForProj.Push(mat);
			}
		}

		/// <summary>
		/// The angle is in degrees. Each non-zero axis component scales it into a separate rotation
		/// about that axis, composed in X, then Y, then Z order. For example, glRotatef(90,0,0,1)
		/// is a 90 degree Z rotation, and glRotatef(45,0,0,2) is also 90 degrees about Z.
		/// </summary>
		static public void glRotatef(float angle,float x,float y,float z)
		{
			if( curMatrixMode == MATRIXMODE.GL_MODELVIEW )
			{
				Matrix mat = stackForModelview.Pop();
				Matrix rotation = Matrix.Identity;

				// X
				if( x != 0 )
				{
					rotation = Matrix.Multiply(rotation, Matrix.CreateRotationX(MathHelper.ToRadians(angle * x)));
				}

				// Y
				if( y != 0 )
				{
					rotation = Matrix.Multiply(rotation, Matrix.CreateRotationY(MathHelper.ToRadians(angle * y)));
				}

				// Z
				if( z != 0 )
				{
					rotation = Matrix.Multiply(rotation, Matrix.CreateRotationZ(MathHelper.ToRadians(angle * z)));
				}
				// The rotation goes on the left for the same reason as in glTranslatef: it acts on
				// vertices before the transform already on the stack.
				mat = rotation * mat;
				stackForModelview.Push(mat);
			}
			else if( curMatrixMode == MATRIXMODE.GL_TEXTURE )
			{
				Matrix mat = stackForTexture.Pop();
				Matrix rotation = Matrix.Identity;

				// X
				if( x != 0 )
				{
					rotation = Matrix.Multiply(rotation, Matrix.CreateRotationX(MathHelper.ToRadians(angle * x)));
				}

				// Y
				if( y != 0 )
				{
					rotation = Matrix.Multiply(rotation, Matrix.CreateRotationY(MathHelper.ToRadians(angle * y)));
				}

				// Z
				if( z != 0 )
				{
					rotation = Matrix.Multiply(rotation, Matrix.CreateRotationZ(MathHelper.ToRadians(angle * z)));
				}
				mat = rotation * mat;
				stackForTexture.Push(mat);
			}
			else if( curMatrixMode == MATRIXMODE.GL_PROJECTION )
			{
				Matrix mat = stackForProj.Pop();
				Matrix rotation = Matrix.Identity;
				// X
				if( x != 0 )
				{
					rotation = Matrix.Multiply(rotation, Matrix.CreateRotationX(MathHelper.ToRadians(angle * x)));
				}

				// Y
				if( y != 0 )
				{
					rotation = Matrix.Multiply(rotation, Matrix.CreateRotationY(MathHelper.ToRadians(angle * y)));
				}

				// Z
				if( z != 0 )
				{
					rotation = Matrix.Multiply(rotation, Matrix.CreateRotationZ(MathHelper.ToRadians(angle * z)));
				}
				mat = rotation * mat;
				stackForProj.Push(mat);
			}
		}

		/// <summary>
		/// Scales the selected stack's top, again with the new matrix applied to vertices first.
		/// For example, glScalef(2,2,1) doubles x and y before any earlier translation.
		/// </summary>
		static public void glScalef(float x,float y,float z)
		{
			if( curMatrixMode == MATRIXMODE.GL_MODELVIEW )
			{
				Matrix mat = stackForModelview.Pop();

				Vector3 scale = new Vector3(x, y, z);
				Matrix scaleMatrix = Matrix.Identity;
				Matrix.CreateScale(ref scale, out scaleMatrix);
				mat = scaleMatrix * mat;
				stackForModelview.Push(mat);
			}
			else if( curMatrixMode == MATRIXMODE.GL_TEXTURE )
			{
				Matrix mat = stackForTexture.Pop();

				Vector3 scale = new Vector3(x, y, z);
				Matrix scaleMatrix = Matrix.Identity;
				Matrix.CreateScale(ref scale, out scaleMatrix);
				mat = scaleMatrix * mat;
				stackForTexture.Push(mat);
			}
			else if( curMatrixMode == MATRIXMODE.GL_PROJECTION )
			{
				Matrix mat = stackForProj.Pop();

				Vector3 scale = new Vector3(x, y, z);
				Matrix scaleMatrix = Matrix.Identity;
				Matrix.CreateScale(ref scale, out scaleMatrix);
				mat = scaleMatrix * mat;
				stackForProj.Push(mat);
			}
		}

		static public void glColor4f(float r, float g, float b, float a)
		{
			// Sets effect-wide diffuse color and alpha, which stay in force for every later draw
			// until changed.
			mBasicEffect.Alpha = a;
			mBasicEffect.DiffuseColor = new Vector3(r, g, b);
		}

		static public void glColor3f(float r, float g, float b)
		{
			// Like glColor4f, but resets alpha to fully opaque.
			mBasicEffect.Alpha = 1.0f;						
			mBasicEffect.DiffuseColor = new Vector3(r, g, b);
		}

		/// <summary>
		/// Replaces the projection top whatever the matrix mode. XNA's CreatePerspectiveFieldOfView
		/// takes the field of view in radians.
		/// </summary>
		static public void gluPerspective(float fov, float aspect, float zNear, float zFar)
		{			
			Matrix orthograph = Matrix.CreatePerspectiveFieldOfView(fov, aspect, zNear, zFar);
			stackForProj.Pop();
			stackForProj.Push(orthograph);	
		}

		static public void glEnable(GLFUNC func)
		{
			switch (func)
			{
			case GLFUNC.GL_BLEND:
				{
					// Acts only when blending goes from off to on, binding standard alpha
					// blending. A glBlendFunc made while the flag is false is therefore
					// overwritten by the next glEnable(GL_BLEND), so call glBlendFunc after
					// enabling.
					if( !glBlendEnabled )
					{						
						BlendState newState = BlendState.AlphaBlend;
						mGraphicDevice.BlendState = newState;
						CurrentBlendState = newState;
						glBlendEnabled = true;
					}		
				}
				break;
			case GLFUNC.GL_DEPTH_TEST:
				{
					// XNA state objects cannot be changed once bound, so a new one is built. It
					// copies the depth enable and write flags from the current state and sets the
					// comparison to LessEqual.
					DepthStencilState state = new DepthStencilState();
					state.DepthBufferEnable = mGraphicDevice.DepthStencilState.DepthBufferEnable;
					state.DepthBufferFunction = CompareFunction.LessEqual;
					state.DepthBufferWriteEnable = mGraphicDevice.DepthStencilState.DepthBufferWriteEnable;

					mGraphicDevice.DepthStencilState = state;

				}
				break;
			case GLFUNC.GL_SCISSOR_TEST:
				{
					// Copies the current cull mode, fill mode and depth biases into a new
					// rasterizer state so that only the scissor flag changes.
					RasterizerState state = new RasterizerState();
					state.CullMode = mGraphicDevice.RasterizerState.CullMode;
					state.DepthBias = mGraphicDevice.RasterizerState.DepthBias;
					state.FillMode = mGraphicDevice.RasterizerState.FillMode;
					state.SlopeScaleDepthBias = mGraphicDevice.RasterizerState.SlopeScaleDepthBias;
					state.ScissorTestEnable = true;

					mGraphicDevice.RasterizerState = state;
				}
				break;
			case GLFUNC.GL_TEXTURE_2D:
				{
					textureEnable = true;
				}
				break;
			default:
				break;
			}
		}

		static public void glDisable( GLFUNC func)
		{
			switch (func)
			{
			case GLFUNC.GL_BLEND:
				{
					if( glBlendEnabled )
					{
						// Acts only when blending goes from on to off, binding the opaque state.
						BlendState newState = BlendState.Opaque ;
						mGraphicDevice.BlendState = newState;
						CurrentBlendState = newState;
						glBlendEnabled = false;
					}		
				}
				break;
			case GLFUNC.GL_DEPTH_TEST:
				{
					DepthStencilState state = new DepthStencilState();
					state.DepthBufferEnable = mGraphicDevice.DepthStencilState.DepthBufferEnable;
					// Disabling depth testing keeps the depth buffer settings but makes every
					// fragment pass the comparison.
					state.DepthBufferFunction = CompareFunction.Always;
					state.DepthBufferWriteEnable = mGraphicDevice.DepthStencilState.DepthBufferWriteEnable;

					mGraphicDevice.DepthStencilState = state;

				}
				break;
			case GLFUNC.GL_SCISSOR_TEST:
				{
					RasterizerState state = new RasterizerState();
					state.CullMode = mGraphicDevice.RasterizerState.CullMode;
					state.DepthBias = mGraphicDevice.RasterizerState.DepthBias;
					state.FillMode = mGraphicDevice.RasterizerState.FillMode;
					state.SlopeScaleDepthBias = mGraphicDevice.RasterizerState.SlopeScaleDepthBias;
					state.ScissorTestEnable = false;

					mGraphicDevice.RasterizerState = state;
				}
				break;
			case GLFUNC.GL_TEXTURE_2D:
				{
					textureEnable = false;
				}
				break;
			default:
				break;
			}
		}

		static public void glDepthMask(bool enabled)
		{
			// Builds a new depth state that keeps the current enable flag and comparison and
			// changes only whether depth is written.
			DepthStencilState state = new DepthStencilState();
			state.DepthBufferEnable = mGraphicDevice.DepthStencilState.DepthBufferEnable;
			state.DepthBufferFunction = mGraphicDevice.DepthStencilState.DepthBufferFunction;
			state.DepthBufferWriteEnable = enabled;
			
			mGraphicDevice.DepthStencilState = state;
		}

		static public void	glBlendFunc(GLBlend srcBlend,GLBlend dstBlend)
		{
			BlendState newState = new BlendState();		
			// Color and alpha share the same factors and are added together. For example,
			// GL_SRC_ALPHA with GL_ONE_MINUS_SRC_ALPHA gives the usual source-over alpha blending.
			newState.AlphaBlendFunction = newState.ColorBlendFunction = BlendFunction.Add;
			newState.ColorSourceBlend = newState.AlphaSourceBlend = (Blend)(srcBlend);
			newState.ColorDestinationBlend = newState.AlphaDestinationBlend = (Blend)(dstBlend);
			// Reads the blend factor from the device held by GlobalMembers rather than from
			// mGraphicDevice.
			newState.BlendFactor = GlobalMembers.g_GraphicsDevice.BlendFactor;
			mGraphicDevice.BlendState = newState;
			
			CurrentBlendState = newState;
		}

		static public void glScissor(float left, float top, float width, float height)
		{
			// Coordinates are truncated toward zero, so 10.9 becomes 10, and passed as X, Y, width
			// and height. The rectangle clips only while GL_SCISSOR_TEST is enabled.
			mGraphicDevice.ScissorRectangle = new Rectangle((int)left,(int) top, (int)width, (int)height);
		}

		/// <summary>
		/// Accepts its arguments and changes no state.
		/// </summary>
		static public void glTexEnvf(int target, int pname, float param)
		{
		}

		static public void glTexEnvi()
		{
		}

		/// <summary>
		/// Only GL_TEXTURE_2D is handled, and it always acts on sampler slot 0 of the device held
		/// by GlobalMembers.
		/// </summary>
		static public void glTexParameteri(GLFUNC func,TextureParameter param,int value)
		{
			switch (func)
			{
			case GLFUNC.GL_TEXTURE_2D:
				{
					switch (param)
					{
					case TextureParameter.GL_TEXTURE_WRAP:
						{
							// Expands into the S and T cases, so each axis is set in turn and the
							// second call keeps the mode the first call wrote.
							glTexParameteri(GLFUNC.GL_TEXTURE_2D, TextureParameter.GL_TEXTURE_WRAP_S, value);
							glTexParameteri(GLFUNC.GL_TEXTURE_2D, TextureParameter.GL_TEXTURE_WRAP_T, value);
						}
						break;
					case TextureParameter.GL_TEXTURE_WRAP_S:
						{
							switch (value)
							{
							case GL_REPEAT:
								{
									// Each case builds a new sampler that copies the other axis's
									// address mode from slot 0. Any other sampler settings come
									// from the new object's defaults rather than the previously
									// bound state.
									SamplerState newState = new SamplerState();
									newState.AddressU = TextureAddressMode.Wrap;
									newState.AddressV = GlobalMembers.g_GraphicsDevice.SamplerStates[0].AddressV;
									GlobalMembers.g_GraphicsDevice.SamplerStates[0] = newState;
									
								}
								break;
							case GL_CLAMP:
								{
									SamplerState newState = new SamplerState();
									newState.AddressU = TextureAddressMode.Clamp;
									newState.AddressV = GlobalMembers.g_GraphicsDevice.SamplerStates[0].AddressV;
									GlobalMembers.g_GraphicsDevice.SamplerStates[0] = newState;
								}
								break;
							default:
								break;
							}
						}
						break;
					case TextureParameter.GL_TEXTURE_WRAP_T:
						{
							switch (value)
							{
							case GL_REPEAT:
								{
									SamplerState newState = new SamplerState();
									newState.AddressU = GlobalMembers.g_GraphicsDevice.SamplerStates[0].AddressU;
									newState.AddressV = TextureAddressMode.Wrap;
									GlobalMembers.g_GraphicsDevice.SamplerStates[0] = newState;
								}
								break;
							case GL_CLAMP:
								{
									SamplerState newState = new SamplerState();
									newState.AddressU = GlobalMembers.g_GraphicsDevice.SamplerStates[0].AddressU;
									newState.AddressV = TextureAddressMode.Clamp;
									GlobalMembers.g_GraphicsDevice.SamplerStates[0] = newState;
								}
								break;
							default:
								break;
							}
						}
						break;
					default:
						break;
					}
				}
				break;
			default:
				break;
			}
		}

		static public void glGenTextures()
		{

		}

		static public void glBindTexture()
		{

		}

		static public void glTexCoord2f()
		{
			
		}

		static public void glTexImage2D()
		{
				
		}
		static public void glTexSubImage2D()
		{
		}
	}
}
