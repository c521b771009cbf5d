/*
 * Keeps a list of loaded SpriteFonts addressed by integer id: freed entries are marked invalid and
 * reused by later loads. It also holds registered font classes, each bundling fill, outline and
 * shadow settings. renderStr measures a string, shifts it by the alignment bits, then draws
 * outline copies, a shadow and the fill with an XNA SpriteBatch, under a matrix that maps the
 * engine's upward-y coordinates onto the viewport. Style setters such as setFill, setOutline,
 * setShadow and applyClass write a shared State that renderStr uses and then resets, so they must
 * be called before each string. The wrapping variants insert newlines with wrapText before
 * rendering, and the rotated variants run renderStr inside a pushed, translated and rotated
 * matrix.
 */
namespace PelvoTro
{
    
    
    using PelvoTro;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    using System.Collections.Generic;
    using System.Text;
    
    
    public class ManagerFont
    {
        
        /// <summary>
        /// Per-glyph rectangle and texture-coordinate record; loadFontTTF stores null in mCharData.
        /// </summary>
        protected class CharData
        {
            
            
            
            public short x_pos;
            
            public short y_pos;
            
            public short width;
            
            public short height;
            
            public short y_offset;
            
            public float uMin;
            
            public float uMax;
            
            public float vMin;
            
            public float vMax;
        }
        
        /// <summary>
        /// One entry of m_vFonts, whose list index is the font id returned by the load calls and
        /// accepted by the render and measure calls.
        /// </summary>
        protected class FontInfo
        {
            
            
            
            /// <summary>
            /// False for freed entries, which the load calls reuse before appending.
            /// </summary>
            public bool bValid;
            
            public int nid;
            
            public SpriteFont spriteFont;
            
            public int nFT;                //-1 if not a TTF font
            public ManagerFont.CharData mCharData;
            
            public int mCharCount;

            public int mBaseWidth;
            
            public int mBaseHeight;
            
            public int nRenderHeight;            //Height to render a newline
            
            public string fname;
            
            public string pTitle;          //Title of the font

            
        }

        /// <summary>
        /// Font used when renderStr gets id -1; set by renderStr and applyClass, and reset to
        /// FONT_TEXT when that font is freed.
        /// </summary>
        protected FontTypeEnum m_nLastFont;
        
        public System.Collections.Generic.List<PelvoTro.FontClass> m_vFontClasses = new System.Collections.Generic.List<PelvoTro.FontClass>();
        
        protected System.Collections.Generic.List<PelvoTro.ManagerFont.FontInfo> m_vFonts = new System.Collections.Generic.List<PelvoTro.ManagerFont.FontInfo>();
        
        /// <summary>
        /// Style for the next renderStr call only, because renderStr resets it after drawing.
        /// </summary>
        protected PelvoTro.State m_state = new PelvoTro.State();
        
        /// <summary>
        /// Styles saved by pushState and restored by popState, last in first out.
        /// </summary>
        protected System.Collections.Generic.List<PelvoTro.State> m_vStates = new System.Collections.Generic.List<PelvoTro.State>();
        
        //Core methods
        
        public ManagerFont()
        {
        }
        
        public void Dispose()
        {
        }
        
        public bool init()
        {
            helper.sysLog("Init: Font Manager");
            m_nLastFont = FontTypeEnum.FONT_TEXT;
            return true;
        }
        
        public void shutdown()
        {
            helper.sysLog("Shutdown: Font Manager");
        }
        
        public void update()
        {
        }
        
        //Loading
        
        public int loadFontTTF(string fName, float nSize, string pTitle = null, bool bSystemFont = false, bool bNativeRender = false)
        {
            // Reuses the first invalid entry, otherwise appends; with entries valid, invalid,
            // valid, the new font gets id 1.
            int nid = m_vFonts.Count;
            int i;
            for (i = 0; i < m_vFonts.Count; i++)
            {
                if (!m_vFonts[i].bValid)
                {
                    nid = i;
                    break;
                }
            }
            if ((nid == m_vFonts.Count))
            {
                FontInfo tmp = new FontInfo();
                m_vFonts.Add(tmp);
            }
            m_vFonts[nid].nid = -1;
            FontInfo fi = m_vFonts[nid];
            // File
            fi.spriteFont = GlobalMembers.g_ContentManager.Load<SpriteFont>(fName);
            fi.fname = fName;
            fi.mCharData = null;
            fi.pTitle = pTitle;
            fi.bValid = true;
            return nid;
        }
        
        public int loadFontCnc(string fontName, bool bColour = false, string pTitle = null)
        {
            // An empty name returns id 0 without loading anything.
            if ((fontName.Length < 1))
            {
                return 0;
            }
            int i;
            int nid = m_vFonts.Count;
            // One pass records the lowest invalid entry and returns early if a valid entry already
            // has this file name, so the same font file is loaded once.
            for (i = 0; i < m_vFonts.Count; i++)
            {
                if (!m_vFonts[i].bValid)
                {
                    if ((i < nid))
                    {
                        nid = i;
                    }
                    continue;
                }
                if ((m_vFonts[i].fname == fontName))
                {
                    return i;
                }
            }
            helper.sysLog("Loading Font [%s]", fontName);
            if ((nid == m_vFonts.Count))
            {
                FontInfo tmp = new FontInfo();
                m_vFonts.Add(tmp);
            }
            FontInfo fi = m_vFonts[nid];
            // Held invalid while the content manager loads, and marked valid only afterwards.
            fi.bValid = false;
            // nFT -1 is what setFontLineHeightScale and the other nFT checks test for.
            fi.nFT = -1;
            fi.spriteFont = GlobalMembers.g_ContentManager.Load<SpriteFont>(fontName);
            fi.fname = fontName;
            fi.pTitle = pTitle;
            fi.bValid = true;
            return nid;
        }
        
        /// <summary>
        /// Marks the entry free and writes -1 into the caller's variable; an out-of-range or
        /// already freed id is ignored.
        /// </summary>
        public void freeFont(ref int nid)
        {
            if (nid < 0 || nid >= m_vFonts.Count)
            {
                return;
            }
            if (!m_vFonts[nid].bValid)
            {
                return;
            }
            m_vFonts[nid].bValid = false;
            // Keeps renderStr's -1 fallback from pointing at a freed font.
            if (nid == (int)m_nLastFont)
            {
                m_nLastFont = FontTypeEnum.FONT_TEXT;
            }
            nid = -1;
        }
        
        public void resetFonts()
        {
        }
        
        /// <summary>
        /// Returns null only for an id outside the list.
        /// </summary>
        public SpriteFont getFontById(int nFontId)
        {
            if (nFontId < 0 || nFontId >= m_vFonts.Count)
                return null;

            return m_vFonts[nFontId].spriteFont;
        }

        public void renderStr(int nid, string str, float x, float y, int nAlign = 65, float scale = 1f)
        {
            // -1 means the last used font; any other out-of-range id falls back to font 0.
            if (nid == -1) nid = (int)m_nLastFont;
            if (nid < 0 || nid >= m_vFonts.Count) nid = 0;

            if (str == null)
            {
                return;
            }

            // Remembered only after the null check, so a null string leaves the last font
            // unchanged.
            m_nLastFont = (FontTypeEnum)nid;

            SpriteFont spriteFont = getFontById(nid);
            SpriteBatch spriteBatch = GlobalMembers.g_SpriteBatch;

            // Font id 6 is drawn at three quarters size; getStrWidth and getStrSize apply the same
            // factor so measurements match the drawing.
            float sizeScale = (nid == 6) ? 3f / 4f : 1.0f;

            Matrix modelview = WPGL.stackForModelview.Peek();
            
            Vector2 fontSize = spriteFont.MeasureString(str) * GlobalMembers.FontScale * sizeScale * scale;

            // Only bits 2 and 4 (horizontal) and 32 and 16 (vertical) are read. The default 65 has
            // none of them, so x and y are used unshifted; with bit 2 and a 100-wide string, x
            // moves left by 50.
            if ((nAlign & 2) != 0)
            {
                x -= fontSize.X * 0.5f;
            }
            else if ((nAlign & 4) != 0)
            {
                x -= fontSize.X;
            }
            if ((nAlign & 32) != 0)
            {
                y -= fontSize.Y * 0.5f;
            }
            else if ((nAlign & 16) != 0)
            {
                y -= fontSize.Y;
            }

            // Modelview first, then the scale from engine screen size to viewport (480 wide onto
            // 960 gives 2), then a Y flip and a shift by the viewport height, so the engine's
            // upward y becomes SpriteBatch's downward y. The glyphs are drawn with FlipVertically
            // to undo the mirror.
            Matrix modelviewMatrix =
                    Matrix.Multiply(
                            Matrix.Multiply(
                                    Matrix.Multiply(
                                            modelview,
                                            Matrix.CreateScale((float)GlobalMembers.g_GraphicsDevice.Viewport.Width / (float)GlobalMembers.g_pEng.getScreenWidth(false), (float)GlobalMembers.g_GraphicsDevice.Viewport.Height / (float)GlobalMembers.g_pEng.getScreenHeight(false), 1)),
                                    Matrix.CreateScale(1, -1, 1)),
                            Matrix.CreateTranslation(0, GlobalMembers.g_GraphicsDevice.Viewport.Height, 0));

            // Keeps the device rasterizer state while scissoring is on, so clipping still applies;
            // otherwise culling is switched off so the mirrored quads are drawn.
            if (GlobalMembers.g_GraphicsDevice.RasterizerState.ScissorTestEnable)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred,
                        GlobalMembers.g_GraphicsDevice.BlendState,
                        SamplerState.LinearClamp,
                        DepthStencilState.None,
                        GlobalMembers.g_GraphicsDevice.RasterizerState,
                        null, modelviewMatrix);
            }
            else
            {
                spriteBatch.Begin(SpriteSortMode.Deferred,
                        GlobalMembers.g_GraphicsDevice.BlendState,
                        SamplerState.LinearClamp,
                        DepthStencilState.None,
                        RasterizerState.CullNone,
                        null, modelviewMatrix);
            }

            // render string
            Color textColor;

            // Colours are premultiplied by alpha; without a setFill call the current BasicEffect
            // diffuse colour and alpha are used.
            if (m_state.bFillSet)
            {
                textColor = new Color(m_state.cFill.r * m_state.cFill.a,
                        m_state.cFill.g * m_state.cFill.a,
                        m_state.cFill.b * m_state.cFill.a,
                        m_state.cFill.a);
            }
            else
            {
                textColor = new Color(WPGL.mBasicEffect.DiffuseColor.X * WPGL.mBasicEffect.Alpha,
                        WPGL.mBasicEffect.DiffuseColor.Y * WPGL.mBasicEffect.Alpha,
                        WPGL.mBasicEffect.DiffuseColor.Z * WPGL.mBasicEffect.Alpha,
                        WPGL.mBasicEffect.Alpha);
            }

            //Render the outline
            if (m_state.eOutline != FontOutline.OUTLINE_NONE)
            {
                Color outlineColour = new Color(m_state.cOutline.r * m_state.cOutline.a,
                        m_state.cOutline.g * m_state.cOutline.a,
                        m_state.cOutline.b * m_state.cOutline.a,
                        m_state.cOutline.a);

                // The radius is capped at 1, so 3 becomes 1; a radius of 0 draws all eight copies
                // at x, y.
                float radius = Math.Min(m_state.fOutline, 1f);


                // Eight copies offset toward the neighbouring directions form the outline, drawn
                // first so the shadow and fill sit on top.
                Vector2[] ouLineLocations = new Vector2[8];
                ouLineLocations[0] = new Vector2(x - radius, y - radius);
                ouLineLocations[1] = new Vector2(x + 0, y - radius);
                ouLineLocations[2] = new Vector2(x + radius, y - radius);
                ouLineLocations[3] = new Vector2(x - radius, y + 0);
                ouLineLocations[4] = new Vector2(x + radius, y + 0);
                ouLineLocations[5] = new Vector2(x - radius, y + radius);
                ouLineLocations[6] = new Vector2(x + 0, y + radius);
                ouLineLocations[7] = new Vector2(x + radius, y + radius);
                int i;
                for (i = 0; i < 8; i++)
                    spriteBatch.DrawString(spriteFont, str, ouLineLocations[i], outlineColour, 0, Vector2.Zero, scale * GlobalMembers.FontScale * sizeScale, SpriteEffects.FlipVertically, 0);
            }
            //Render the shadow
            if (m_state.bShadow)
            {
                // render shadow
                Color shadowColour = new Color(m_state.cShadow.r * m_state.cShadow.a,
                        m_state.cShadow.g * m_state.cShadow.a,
                        m_state.cShadow.b * m_state.cShadow.a,
                        m_state.cShadow.a);
                // The shadow is drawn after the outline and before the fill, so the fill stays on
                // top.
                spriteBatch.DrawString(spriteFont, str, new Vector2(x + m_state.vShadowOffset.x,
                                y + m_state.vShadowOffset.y),
                        shadowColour, 0, Vector2.Zero,
                        scale * GlobalMembers.FontScale * sizeScale, SpriteEffects.FlipVertically, 0);
            }

            //Render the actual text
            if (m_state.bFill)
            {
                // With bFill false only the outline and shadow appear.
                spriteBatch.DrawString(spriteFont, str, new Vector2(x, y),
                        textColor, 0, Vector2.Zero,
                        scale * GlobalMembers.FontScale * sizeScale, SpriteEffects.FlipVertically, 0);
            }

            spriteBatch.End();

            // Styles last for one call, so they have to be set again before the next string.
            m_state.reset();
        }

        /// <summary>
        /// Wraps in two passes: the text is split on spaces, then words are placed on lines by
        /// measured width, and lines are joined with '\n'.
        /// </summary>
        private string wrapText(SpriteFont font, string text, float wrapWidth, float scale)
        {
            StringBuilder line = new StringBuilder(text.Length);
            StringBuilder wrappedText = new StringBuilder(text.Length);

            text.Replace("\r\n", "\n").ToCharArray();

            char[] s = { ' ' };
		    string[] wordsplit = text.Split(s);
		
		    float lineWidth = 0.0f;
            float newWidth = 0.0f;

            List<string> words = new List<string>();
            foreach (string part in wordsplit)
            {
                
                newWidth = font.MeasureString(part).X * GlobalMembers.FontScale * scale;
                // A word wider than the wrap width by itself is broken into single characters so
                // it can break mid-word; other words keep their trailing space.
                if (newWidth > wrapWidth)
                {
                    for (int i = 0; i < part.Length; i++)
                        words.Add(part[i].ToString());
                }
                else
                {
                    words.Add(part + " ");
                }
                
            }

		    foreach (string wordOrig in words)
            {
                // A word holding "\r\n" ends the current line after its first part, puts any
                // middle parts on lines of their own, and starts the next line with its last part.
                if (wordOrig.Contains("\r\n"))
			    {
                    const string search = "\r\n";
				    string[] wordparts = wordOrig.Split(new string[] { search }, StringSplitOptions.None);
				
				    newWidth = font.MeasureString(wordparts[0]).X * GlobalMembers.FontScale * scale;
			
				    if (lineWidth + newWidth > wrapWidth)
				    {
					    wrappedText.Append(line);
					    wrappedText.Append('\n');
					    line.Clear();
					    lineWidth = 0;
				    }
			
				    line.Append(wordparts[0]);
				    lineWidth += newWidth;
			
				    wrappedText.Append(line);
				    wrappedText.Append('\n');
				    line.Clear();
				    lineWidth = 0;

				    for (int k = 1; k < wordparts.Length - 1; k++)
				    {
					    wrappedText.Append(wordparts[k]);
					    wrappedText.Append('\n');
				    }
				
				    // Measured so that the width update at the end of the loop counts the last
				    // part, which now starts the new line.
				    newWidth = font.MeasureString(wordparts[wordparts.Length - 1]).X * GlobalMembers.FontScale * scale;
				
				    line.Append(wordparts[wordparts.Length - 1]);
			    }
			    else
			    {
				    // A word that is just "\r" is dropped, and one that is just "\n" ends the
				    // line.
				    if (wordOrig.CompareTo("\r") == 0)
					    continue;
				
				    if (wordOrig.CompareTo("\n") == 0)
				    {
					    wrappedText.Append(line);
					    wrappedText.Append('\n');
					    line.Clear();
					    lineWidth = 0;
				    }
				    else
				    {
                        newWidth = font.MeasureString(wordOrig).X * GlobalMembers.FontScale * scale;
					
					    // With wrap width 100 and a line already 60 wide, a 50-wide word makes
					    // 110, so the line is flushed and the word starts the next one.
					    if (lineWidth + newWidth > wrapWidth)
					    {
						    wrappedText.Append(line);
						    wrappedText.Append('\n');
						    line.Clear();
						    lineWidth = 0;
					    }

					    line.Append(wordOrig);
				    }
			    }
			    // Adds the most recently measured width to the current line's width.
			    lineWidth += newWidth;
		    }

		    // The last line is added without a trailing newline.
		    wrappedText.Append(line);
		
		    return wrappedText.ToString();
	    }
        
        public void renderStrWrap(int nid, string str, float x, float y, float nWrapWidth, int nAlign = 65, float scale = 1)
        {
            if (nid == -1) nid = (int)m_nLastFont;
            if (nid < 0 || nid >= m_vFonts.Count) nid = 0;
            if (str == null)
            {
                return;
            }

            SpriteFont spriteFont = getFontById(nid);

            // SpriteFont draws the '\n' breaks as separate lines, and renderStr's alignment then
            // uses the size of the whole block.
            str = wrapText(spriteFont, str, nWrapWidth, scale);

            renderStr(nid, str, x, y, nAlign, scale);
        }
        
        public void renderStrRot(int nid, string str, float x, float y, float rot, int nAlign = 65, float scale = 1, bool bSnap = true)
        {
            //Rotate and render!
            WPGL.glPushMatrix();

            // The text is drawn at 0, 0 inside a pushed matrix that is translated to x, y and
            // rotated by rot about z, then the matrix is popped.
            WPGL.glTranslatef(x, y, 0);
            WPGL.glRotatef(rot, 0, 0, 1);

            renderStr(nid, str, 0, 0, nAlign, scale);

            WPGL.glPopMatrix();
        }
        
        public void renderStrRotWrap(int nid, string str, float x, float y, float nWidth, float rot, int nAlign = 65, float scale = 1, bool bSnap = true)
        {
            //Rotate and render!
            WPGL.glPushMatrix();

            // Same transform as renderStrRot, with wrapping to nWidth inside it.
            WPGL.glTranslatef(x, y, 0);
            WPGL.glRotatef(rot, 0, 0, 1);

            renderStrWrap(nid, str, 0, 0, nWidth, nAlign, scale);

            WPGL.glPopMatrix();
        }
        
        //State
        
        public void setFill(bool bFill)
        {
            // Plain setFill uses opaque white.
            this.setFill(bFill, new PColour(1f, 1f, 1f, 1f));
        }
        
        public void setFill(bool bFill, PColour colour)
        {
            this.m_state.bFill = bFill;
            this.m_state.cFill = colour;
            // bFillSet makes renderStr use cFill instead of the BasicEffect colour.
            this.m_state.bFillSet = true;
        }
        
        public void setOutline(FontOutline eOutline)
        {
            // The default radius of 0 stacks all the outline copies under the text.
            this.setOutline(eOutline, 0f, new PColour(1f, 1f, 1f, 1f));
        }
        
        public void setOutline(FontOutline eOutline, float fRadius)
        {
            this.setOutline(eOutline, fRadius, new PColour(1f, 1f, 1f, 1f));
        }
        
        public void setOutline(FontOutline eOutline, float fRadius, PColour colour)
        {
            this.m_state.eOutline = eOutline;
            this.m_state.fOutline = fRadius;
            this.m_state.cOutline = colour;
        }
        
        public void setShadow(bool bShadow)
        {
            // The default offset is zero and the default colour is white.
            this.setShadow(bShadow, Vec2D.vZERO);
        }
        
        public void setShadow(bool bShadow, PelvoTro.Vec2D vOffset)
        {
            this.setShadow(bShadow, vOffset, new PColour(1f, 1f, 1f, 1f));
        }
        
        public void setShadow(bool bShadow, PelvoTro.Vec2D vOffset, PColour colour)
        {
            this.m_state.bShadow = bShadow;
            this.m_state.cShadow = colour;
            this.m_state.vShadowOffset = vOffset;
        }
        
        public void setAlternateFill()
        {
            this.setAlternateFill(new PColour(1f, 1f, 1f, 1f));
        }
        
        public void setAlternateFill(PColour colour)
        {
            return;
        }
        
        public void pushState()
        {
            // Stores a copy, so later setters do not change the saved style.
            this.m_vStates.Add(new PelvoTro.State(this.m_state));
        }
        
        public void popState()
        {
            int nLast = (this.m_vStates.Count - 1);
            // Restores the style from the most recent pushState; each call needs a matching
            // earlier push.
            this.m_state.Set(this.m_vStates[nLast]);
            this.m_vStates.RemoveAt(nLast);
        }

        public void setFontLineHeightScale(int nid, float nScale)
        {
            if (nid < 0 || nid >= m_vFonts.Count)
                return;
            if (m_vFonts[nid].nFT != -1)
                return;
            // Scales and truncates, so 20 at 1.5 becomes 30; it applies only to entries whose nFT
            // is -1.
            m_vFonts[nid].nRenderHeight = (int)((m_vFonts[nid].nRenderHeight) * nScale);
        }

        public void scaleFontSpaceWidth(int nid, float nSpaceScale)
        {
            if (nid < 0 || nid >= m_vFonts.Count)
                return;
            //TrueType doesn't have a mono space width, so this cannot be done
            if (m_vFonts[nid].nFT != -1)
            {
                // Fonts with nFT other than -1 get an error instead of a change.
                helper.showError("You can't scale the space size of a TTF font!");
                return;
            }
        }

        public void setFontAscenderChar(int nid)
        {
            this.setFontAscenderChar(nid, -1);
        }
        
        public void setFontAscenderChar(int nid, int nChar = -1)
        {
        }
        
        public void setFontDescenderChar(int nid, int nChar = -1)
        {
        }
        
        //Helpers
        
        public float getFontLineHeight(int nid)
        {
            // -2 flags a bad id; otherwise SpriteFont.LineSpacing is returned whatever nFT holds.
            if (nid < 0 || nid >= m_vFonts.Count)
            {
                return -2;
            }
            if (m_vFonts[nid].nFT != -1)
            {
                return m_vFonts[nid].spriteFont.LineSpacing;
            }
            return m_vFonts[nid].spriteFont.LineSpacing;
        }
        
        public float getFontAscender(int nid)
        {
            // Returns -2 for a bad id and 0 for any loaded font; getFontDescender below behaves
            // the same.
            if (nid < 0 || nid >= m_vFonts.Count)
            {
                return -2;
            }
            if (m_vFonts[nid].nFT != -1)
            {
                return 0;
            }
            return 0;
        }
        
        public float getFontDescender(int nid)
        {
            if (nid < 0 || nid >= m_vFonts.Count)
            {
                return -2;
            }
            if (m_vFonts[nid].nFT != -1)
            {
                return 0;
            }
            return 0;
        }
        
        public float getStrWidth(int nid, string str, float scale = 1)
        {
            if (nid < 0 || nid >= m_vFonts.Count)
            {
                return 0;
            }
            if (str == null)
            {
                return 0;
            }
            // Measured with FontScale, reduced for font 6, then scaled: a measured 100 at
            // FontScale 1 for font 6 with scale 2 gives 150.
            Vector2 fontSize = m_vFonts[nid].spriteFont.MeasureString(str) * GlobalMembers.FontScale;
            if ((nid == 6))
                fontSize *= 3f / 4f;

            float width = fontSize.X;

            return width * scale;
        }
        
        public Vector2 getStrSize(int nid, string str, float scale = 1)
        {
            // Same sizing as getStrWidth but for both axes; a bad id or a null string gives 0, 0.
            if (nid < 0 || nid >= m_vFonts.Count)
            {
                return new Vector2(0, 0);
            }
            if (str == null)
            {
                return new Vector2(0, 0);
            }
            Vector2 fontSize = m_vFonts[nid].spriteFont.MeasureString(str) * GlobalMembers.FontScale * scale;
            if ((nid == 6))
                fontSize *= 3f / 4f;

            return fontSize;
        }

        public float getWrapHeight(int nid, string str, float nWrapWidth, float scale = 1)
        {
            // Height of the wrapped block, using the same wrapping that renderStrWrap draws.
            string wrapped = wrapText(m_vFonts[nid].spriteFont, str, nWrapWidth, scale);

            Vector2 fontSize = m_vFonts[nid].spriteFont.MeasureString(wrapped) * GlobalMembers.FontScale * scale;

            return fontSize.Y;
        }

        public int registerClass(FontClass fc)
        {
            // Ids are list indexes. The same class can be registered twice, and clearClasses makes
            // every earlier id invalid.
            int nId = m_vFontClasses.Count;
            m_vFontClasses.Add(fc);
            return nId;
        }

        public FontClass getClass(int nId)
        {
            if (nId < 0 || nId >= m_vFontClasses.Count)
            {
                return null;
            }
            return m_vFontClasses[nId];
        }

        public void applyClass(int nId, float fAlpha = 1.0f)
        {
            if (nId < 0 || nId >= m_vFontClasses.Count)
            {
                return;
            }

            FontClass fc = m_vFontClasses[nId];
            // Sets the font that a following renderStr with id -1 uses, along with the fill,
            // outline and shadow state.
            m_nLastFont = fc.nFont;
            PColour fill = fc.cFill;
            // fAlpha multiplies the fill alpha, so 1.0 at 0.5 gives 0.5.
            fill[3] *= fAlpha;
            PColour outline = fc.cOutline;
            // A negative first component means the outline takes the already faded fill colour;
            // the shadow below follows the same rule.
            if (outline[0] < 0.0f)
            {
                outline = fill;
            }
            else
            {
                outline[3] *= fAlpha;
            }
            PColour shadow = fc.cShadow;
            if (shadow[0] < 0.0f)
            {
                shadow = fill;
            }
            else
            {
                shadow[3] *= fAlpha;
            }

            this.setFill(fc.bFill, fill);
            this.setOutline(fc.eOutline, fc.fOutline, outline);
            this.setShadow(fc.bShadow, fc.vShadowOffset, shadow);
        }

        public void clearClasses()
        {
            m_vFontClasses.Clear();
        }
        
        public int getNumFonts()
        {
            return m_vFonts.Count;
        }
        
        public string getFontTitle(int nIndex)
        {
            // Returns the title if set, else the file name when it is longer than three
            // characters, else null.
            if (m_vFonts[nIndex].pTitle != null)
            {
                return m_vFonts[nIndex].pTitle;
            }
            else if ((int)m_vFonts[nIndex].fname.Length > 3)
            {
                return m_vFonts[nIndex].fname;
            }
            return null;
        }
    }


    /// <summary>
    /// One set of text style settings. The constructor and reset give the same defaults: fill on in
    /// black, no outline, no shadow, and a shadow offset of 1, -1 in black with alpha 128.
    /// </summary>
    public class State
    {
        public bool bFill;

        public PColour cFill = new PColour();

        public PColour cAltFill = new PColour();

        public bool bFillSet;

        public FontOutline eOutline = 0;

        public float fOutline;

        public PColour cOutline = new PColour();

        public bool bShadow;

        public PColour cShadow = new PColour();

        public Vec2D vShadowOffset = new Vec2D();

        public State()
        {
            bFill = true;
            cFill.set(0, 0, 0, 255);
            cAltFill.set(0, 0, 0, 255);
            bFillSet = false;
            eOutline = FontOutline.OUTLINE_NONE;
            fOutline = 0.0f;
            cOutline.set(0, 0, 0, 255);
            bShadow = false;
            vShadowOffset.set(1.0f, -1.0f);
            cShadow.set(0, 0, 0, 128);
        }

        public State(State v)
        {
            Set(v);
        }

        /// <summary>
        /// Copies values into this state's own colour and vector objects, so a pushed copy shares
        /// none of them with the live state.
        /// </summary>
        public void Set(State v)
        {
            bFill = v.bFill;
            cFill.set(v.cFill.r, v.cFill.g, v.cFill.b, v.cFill.a);
            cAltFill.set(v.cAltFill.r, v.cAltFill.g, v.cAltFill.b, v.cAltFill.a);
            bFillSet = v.bFillSet;
            eOutline = v.eOutline;
            fOutline = v.fOutline;
            cOutline.set(v.cOutline.r, v.cOutline.g, v.cOutline.b, v.cOutline.a);
            bShadow = v.bShadow;
            vShadowOffset.set(v.vShadowOffset.x, v.vShadowOffset.y);
            cShadow.set(v.cShadow.r, v.cShadow.g, v.cShadow.b, v.cShadow.a);
        }

        public void reset()
        {
            bFill = true;
            cFill.set(0, 0, 0, 255);
            cAltFill.set(0, 0, 0, 255);
            bFillSet = false;
            eOutline = FontOutline.OUTLINE_NONE;
            fOutline = 0f;
            cOutline.set(0, 0, 0, 255);
            bShadow = false;
            vShadowOffset.set(1.0f, -1.0f);
            cShadow.set(0, 0, 0, 128);
        }
    }

    /// <summary>
    /// Named style that applyClass copies into the font state.
    /// </summary>
    public class FontClass
    {
        public string sName;//The name of the class... something like "small".

        public FontTypeEnum nFont;//What font do we use?

        public bool bFill;//Do we fill?
        public PColour cFill = new PColour(1f, 1f, 1f, 1f);

        public float fOutline;
        public FontOutline eOutline;
        /// <summary>
        /// Outline and shadow default to white with a positive first component, so applyClass uses
        /// them as given instead of copying the fill.
        /// </summary>
        public PColour cOutline = new PColour(1f, 1f, 1f, 1f);

        public bool bShadow;
        public Vec2D vShadowOffset = new Vec2D(0f);
        public PColour cShadow = new PColour(1f, 1f, 1f, 1f);

        //Constructor.
        public FontClass()
        {
            sName = null;
            nFont = FontTypeEnum.FONT_TEXT;
            bFill = true;
            // The constructor sets cFill to 255, 255, 255, 255, replacing the field's 1, 1, 1, 1.
            cFill = new PColour(255, 255, 255, 255);
            eOutline = FontOutline.OUTLINE_NONE;
            bShadow = false;
        }
    }
}
