/*
 * Runs a fixed pool of short-lived screen effects, either animated sprites or floating text.
 * Callers spawn one with addParticle, then call update with elapsed time and render once per layer
 * each frame. A slot goes inactive as soon as update leaves its alpha at or below 0.01, so each
 * type's fade curve also decides its lifetime. Sprite types index a shared global table of ten
 * textures, which load must fill before any sprite type is spawned, and which free and the
 * finalizer unload again. The pause flag only stops update, so paused particles are still drawn.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using System.IO.IsolatedStorage;

namespace FCArcade
{
	public class Particles
	{
		public bool m_bPaused;
		/// <summary>
		/// Slots are reused in place and never grown; bActive marks which ones update and render
		/// touch.
		/// </summary>
		private ParticleInfo[] m_pParticles = helper.generateArray<ParticleInfo>(DefineConstants.MAX_PARTICLES);
		public Particles()
		{
			// Marks all ten shared sprite entries as not loaded until load assigns real texture
			// handles.
			for (int i = 0; i < 10; i++)
			{
				GlobalMembers.g_pParticleSprites[i].nImg = -1;
			}
			clear();
			
		}
		~Particles()
		{
			free();
		}
		public void load()
		{
			for (int i = 0; i < 10; i++)
			{
				// Sprite types take their image handle from here when spawned, so spawning before
				// load leaves them with the -1 handle.
				GlobalMembers.g_pParticleSprites[i].nImg = GlobalMembers.mgrTexture.load(GlobalMembers.g_pParticleSprites[i].sImgName, PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			}
		}
		public void free()
		{
			for (int i = 0; i < 10; i++)
			{
				GlobalMembers.mgrTexture.unload(ref GlobalMembers.g_pParticleSprites[i].nImg);
			}
		}
		public void clear()
		{
			for (int i = 0; i < DefineConstants.MAX_PARTICLES; i++)
			{
				m_pParticles[i].bActive = false;
			}
			m_bPaused = false;
		}

		/// <summary>
		/// Shortcut for a plain white particle with a count value of zero.
		/// </summary>
		public void addParticle(ParticleType nType, Vec2D vPos, string pText = "")
		{
			PColour colour = new PColour(1.0f, 1.0f, 1.0f, 1.0f);
			addParticle(nType, vPos, pText, colour);
		}
		/// <summary>
		/// pColour null also means white. nValue is the target that score, money and gem counters
		/// climb to in update.
		/// </summary>
		public void addParticle(ParticleType nType, Vec2D vPos, string pText, PColour? pColour, int nValue = 0)
		{
			 int i;
			 // find oldest available particle slot
			int oldest = DefineConstants.MAX_PARTICLES;
			 float oldest_alpha = 100000000.0f;
			 // The scan stops at the first free slot. While every slot it passes is active, it
			 // tracks the faintest one so it can be evicted when the pool is full.
			 for(i=0; i<DefineConstants.MAX_PARTICLES; i++)
			 {
				 if(!m_pParticles[i].bActive)
					 break;
				 if(m_pParticles[i].fAlpha < oldest_alpha)
				 {
					 oldest = i;
					 oldest_alpha = m_pParticles[i].fAlpha;
				 }
			 }
			 if(i == DefineConstants.MAX_PARTICLES)
			 {
				 // If the pool is full and no active alpha is below the sentinel, nothing is
				 // spawned.
				 if(oldest == DefineConstants.MAX_PARTICLES)
					return;
				 i = oldest;
			 }
			 // Resets every field, because a reused slot still holds the previous particle's
			 // state.
			 m_pParticles[i].bActive = true;
			 m_pParticles[i].bLow = false;
			 m_pParticles[i].nType = nType;
			 m_pParticles[i].vPos = vPos;
			 m_pParticles[i].vVel = (Vec2D)0.0f;
			 m_pParticles[i].fAlpha = 1.0f;
			 m_pParticles[i].fScale = 1.0f;
			 m_pParticles[i].fAngle = 0.0f;
			 m_pParticles[i].nState = 0;
			 m_pParticles[i].nTime = 0;
			 m_pParticles[i].nValue = nValue;
			 m_pParticles[i].eBlendMode = helper.BlendMode.BLEND_NORMAL;
			 m_pParticles[i].eTexMode = FCHelpers.TexMode.TEX_MODE_MASK;
			 if (pColour == null)
				 m_pParticles[i].colour = new PColour(1.0f, 1.0f, 1.0f, 1.0f);
			 else
				 m_pParticles[i].colour = (PColour)pColour;

			 // Types below 10 draw from the shared sprite table, whose frame width is scaled by
			 // the global sprite scale. Other types carry text instead.
			 if((int)nType < 10)
			 {
				m_pParticles[i].sprite.setImage(GlobalMembers.g_pParticleSprites[(int)nType].nImg,GlobalMembers.g_pParticleSprites[(int)nType].nFrameWidth * GlobalMembers.g_GameState.nSpriteScale);
			 }
			 else
			 {

                 m_pParticles[i].sText = "";
				 // Longer text is reported, then cut to MAX_PARTICLE_TEXT - 1 characters.
				 if(pText.Length >= DefineConstants.MAX_PARTICLE_TEXT)
				 {
					 helper.showError(new string[]{"Text for particle too long [%s]", pText});
					 m_pParticles[i].sText = pText.Substring(0,DefineConstants.MAX_PARTICLE_TEXT - 1);
				 }
				 else
				 {
				 	m_pParticles[i].sText = pText;
				 }
			 }
			 switch (nType)
			 {
				 case ParticleType.PTCL_EXP:
				 {
                     // Picks a random still frame. Next(65536) >> 5 gives 0..2047, which is then
                     // reduced modulo the frame count.
                     int r = (GlobalMembers.g_Random.Next(65536) >> 5) % m_pParticles[i].sprite.m_nFrames;
					  m_pParticles[i].sprite.setAnim(r, -1, SpriteMode.SPRITE_MODE_FRAME, 200, 1);
					  m_pParticles[i].fAlpha = 1.0f;
					  m_pParticles[i].fScale = 0.1f;

					  /* create smoke particle */
					  addParticle(ParticleType.PTCL_EXP_SMOKE, vPos, "");

				 }
				 break;
				 case ParticleType.PTCL_EXP_SMOKE:
				 {
					 m_pParticles[i].sprite.setAnim(0,m_pParticles[i].sprite.m_nFrames - 1, SpriteMode.SPRITE_MODE_ANIM, 125, 1);
				 }
				 break;
				 case ParticleType.PTCL_IMP:
				 case ParticleType.PTCL_IMP_CARGO:
				 	{
                        int r = (GlobalMembers.g_Random.Next(65536) >> 5) % m_pParticles[i].sprite.m_nFrames;
						m_pParticles[i].sprite.setAnim(r, -1, SpriteMode.SPRITE_MODE_FRAME, 200, 1);
				 		m_pParticles[i].fAlpha = 1.0f;
						// Starts large and shrinks in update; at 0.005 per ms it reaches scale 0
						// after about 600 ms.
						m_pParticles[i].fScale = 3.0f;
				 	}
					break;
				 case ParticleType.PTCL_WARP:
				 	{
						m_pParticles[i].sprite.setAnim(0, m_pParticles[i].sprite.m_nFrames - 1, SpriteMode.SPRITE_MODE_ANIM, 100, 1);
				 		// Starts above 1; update resets it to 1 on the first tick.
				 		m_pParticles[i].fAlpha = 2.0f;
				 	}
					break;
				 case ParticleType.PTCL_CRASH:
				 	{
						m_pParticles[i].fScale = 0.0f;
						// A non-zero start alpha stops the first update from culling it. bLow puts
						// it in the low render pass.
						m_pParticles[i].fAlpha = 0.1f;
						m_pParticles[i].bLow = true;
				 	}
					break;
				 case ParticleType.PTCL_COIN_SPARK_1:
				 case ParticleType.PTCL_COIN_SPARK_2:
				 case ParticleType.PTCL_COIN_SPARK_3:
				 	{
				 		// Spark 1 starts at 0 degrees and sparks 2 and 3 at 90. Only sparks 1 and
				 		// 2 use additive blending and the coin colour; spark 3 keeps the caller's
				 		// colour.
				 		m_pParticles[i].fAngle = (nType == ParticleType.PTCL_COIN_SPARK_1) ? 0.0f: 90.0f;
                        m_pParticles[i].fScale = 0.0f;
				 		m_pParticles[i].fAlpha = 0.1f;
				 		m_pParticles[i].bLow = true;
				 		if(nType != ParticleType.PTCL_COIN_SPARK_3)
						{
							m_pParticles[i].eBlendMode = helper.BlendMode.BLEND_ADD;
							m_pParticles[i].eTexMode = FCHelpers.TexMode.TEX_MODE_MASK;
							m_pParticles[i].colour = GlobalMembers.g_cCoins;
						}
				 	}
					break;
				 case ParticleType.PTCL_SCORE_SPARK:
				 {
					 	m_pParticles[i].eBlendMode = helper.BlendMode.BLEND_ADD;
				 }
				 break;
				 case ParticleType.PTCL_SCORE:
				 	{
				 		m_pParticles[i].vVel[1] = 0.3f;
				 		// Counter types start with empty text, because update writes the climbing
				 		// number into it.
				 		m_pParticles[i].sText = "";
                        m_pParticles[i].fScale = 0.8f;
				 	}
					break;
				 case ParticleType.PTCL_SCORE_CRIT:
				 	{
				 		m_pParticles[i].sText = "";
				 		m_pParticles[i].colour.set(255, 255, 0, 255);
				 	}
					break;
				 case ParticleType.PTCL_MONEY:
				 case ParticleType.PTCL_GEM:
				 	{
				 		m_pParticles[i].vVel[1] = 0.3f;
			            m_pParticles[i].sText = "";
						m_pParticles[i].fScale = 0.8f;
				 	}
					break;
				 case ParticleType.PTCL_CONGRATS:
				 	{
				 		m_pParticles[i].vVel[1] = 0.3f;
				 	}
					break;
				 case ParticleType.PTCL_TEXT_START:
					break;
			}
		}
		public void pause(bool bPause)
		{
			m_bPaused = bPause;
		}
		public void update(int nDT)
		{
			// Pausing freezes timers, motion and fades, but render still draws the particles.
			if(m_bPaused)
				return;
			for(int i=0; i<DefineConstants.MAX_PARTICLES; i++)
			{
				if(m_pParticles[i].bActive)
				{
					switch(m_pParticles[i].nType)
					{
						case ParticleType.PTCL_EXP:
							// Growth is driven by time, and alpha follows scale: MathHelpers.lerp
							// is given the scale range 2 to 3, so the fade is tied to size rather
							// than to nTime.
							m_pParticles[i].fScale += nDT * 0.005f;
							m_pParticles[i].fAlpha = MathHelpers.lerp(1.0f, 0.0f, 2, 3, m_pParticles[i].fScale, true);
							break;
						case ParticleType.PTCL_EXP_SMOKE:
							if(m_pParticles[i].sprite.m_bDone)
							{
								m_pParticles[i].fAlpha = 0.0f;
							}
							break;
						case ParticleType.PTCL_IMP:
						case ParticleType.PTCL_IMP_CARGO:
							m_pParticles[i].fScale -= nDT * 0.005f;
				 			m_pParticles[i].fAlpha = MathHelpers.lerp(1.0f, 0.0f, 1, 0, m_pParticles[i].fScale, true);
							break;
						case ParticleType.PTCL_WARP:
							m_pParticles[i].fAlpha = 1.0f;
					        if(m_pParticles[i].sprite.m_bDone)
							{
								m_pParticles[i].fAlpha = 0.0f;
							}
							break;
						case ParticleType.PTCL_CRASH:
							// A zero timer jumps to 200, so the first tick counts as 200 ms in.
							if(m_pParticles[i].nTime <= 0)
							{
								m_pParticles[i].nTime = 200;
							}
							// Before 4800 ms the scale eases toward 1.5; after that it settles
							// toward 0.8 while alpha fades over 4800 to 5000 ms.
							if(m_pParticles[i].nTime < 4800)
							{
								MathHelpers.match(ref m_pParticles[i].fScale, 1.5f, (1.5f - m_pParticles[i].fScale) * nDT * 0.005f);
							}
							else
							{
								MathHelpers.match(ref m_pParticles[i].fScale, 0.8f, (m_pParticles[i].fScale) * nDT * 0.001f);
							}
							// nState starts at 0, so the sprite turns 90 degrees on the first tick
							// and then every 75 ms.
							m_pParticles[i].nState -= nDT;
							if(m_pParticles[i].nState <= 0)
							{
								m_pParticles[i].nState = 75;
								m_pParticles[i].fAngle += 90.0f;
								if(m_pParticles[i].fAngle > 360.0f)
									m_pParticles[i].fAngle -= 360.0f;
							}
							m_pParticles[i].fAlpha = MathHelpers.lerp(1.0f, 0.0f, 4800.0f, 5000.0f, m_pParticles[i].nTime, true);
							break;
						case ParticleType.PTCL_SCORE_SPARK:
							{
								// Fades linearly while growing over 800 ms. At nTime 400, alpha is
								// 0.5 and scale is 0.3 + 0.5*0.7 = 0.65.
								int dt = 800 - m_pParticles[i].nTime;
								m_pParticles[i].fAlpha = (float)dt / (float)800;
								MathHelpers.clampVal(ref m_pParticles[i].fAlpha, 0.0f, 1.0f);
								m_pParticles[i].fScale = 0.3f + ((float)m_pParticles[i].nTime / (float)800) * 0.7f;
							}
							break;
						case ParticleType.PTCL_COIN_SPARK_1:
						case ParticleType.PTCL_COIN_SPARK_2:
							{
								float frac = (float)m_pParticles[i].nTime / 800.0f;
								MathHelpers.clampVal(ref frac, 0.0f, 1.0f);
								// Cubic ease-out for size: scale = 1.5*(1-(1-frac)^3). At frac 0.6
								// that is 1.5*(1-0.064) = 1.404.
								float f = (1.0f - frac);
								f = f * f * f;
								f = 1.0f - f;
								float alpha;
								if(frac < 0.2f)
								{
									alpha = frac / 0.2f;
									// The 0.02 floor keeps alpha above the 0.01 cull threshold at
									// nTime 0; without it the spark would be removed before it
									// appeared.
									alpha = Math.Max(alpha, 0.02f);
								}
								else
								{
									// After the 20% fade-in, alpha falls quadratically. At frac
									// 0.6: 1-0.5 = 0.5, squared gives 0.25.
									alpha = 1.0f - (frac - 0.2f) / 0.8f;
									alpha *= alpha;
								}
								m_pParticles[i].fScale = f * 1.5f;
								m_pParticles[i].fAlpha = alpha;
							}
							break;
						case ParticleType.PTCL_COIN_SPARK_3:
							{
								float frac = (float)m_pParticles[i].nTime / 800.0f;
								MathHelpers.clampVal(ref frac, 0.0f, 1.0f);
								float alpha;
								if(frac < 0.2f)
								{
									alpha = frac / 0.2f;
								}
								else
								{
									// Here alpha only shapes size, which grows over the first 20%
									// and then shrinks on an inverted cubic. Opacity stays at 1
									// until frac passes 0.99, and then the 0 kills it.
									alpha = (frac - 0.2f) / 0.8f;
									alpha = alpha * alpha * alpha;
									alpha = 1.0f - alpha;
								}
								m_pParticles[i].fScale = 0.2f + (1.6f) * alpha;
								m_pParticles[i].fAngle = frac * -180;
								m_pParticles[i].fAlpha = 1.0f;
								if(frac > 0.99f)
									m_pParticles[i].fAlpha = 0.0f;
							}
							break;

						case ParticleType.PTCL_SCORE:
						case ParticleType.PTCL_SCORE_CRIT:
						case ParticleType.PTCL_MONEY:
						case ParticleType.PTCL_GEM:
							{
								if(m_pParticles[i].nType == ParticleType.PTCL_SCORE_CRIT)
								{
									// Next(65536) & 128 is either 0 or 128, so critical text
									// flickers between scale 0.9 and 1.0.
									m_pParticles[i].fScale = 0.9f + (GlobalMembers.g_Random.Next(65536) & 128)/128.0f*0.1f;
								}
								if(m_pParticles[i].nState != m_pParticles[i].nValue)
								{
									m_pParticles[i].fAlpha = 1.0f;
									// Counts up toward nValue in steps of (remaining >> 4) + 5.
									// From 0 to 100 the first step is 6 + 5 = 11, so the count
									// slows near the end.
									MathHelpers.match(ref m_pParticles[i].nState, m_pParticles[i].nValue, ((m_pParticles[i].nValue - m_pParticles[i].nState) >> 4) + 5);
									string mode = string.Format("{0}", m_pParticles[i].nState);
									if(m_pParticles[i].nType == ParticleType.PTCL_GEM)
										mode = string.Format("+{0}", m_pParticles[i].nState);
									m_pParticles[i].sText = mode;

									// Resets nTime at the moment the count finishes, so both the
									// fade below and the burst in render are timed from
									// completion.
									if(m_pParticles[i].nState >= m_pParticles[i].nValue)
										m_pParticles[i].nTime = 0;
								}
								else
								{
									// The computed alpha stays above 1 until 1000 ms after
									// completion, then fades to 0 at 1500 ms. render clamps
									// opacity to 1.
									int dt = 1500 - m_pParticles[i].nTime;
									m_pParticles[i].fAlpha = (float)dt / (float)500;
								}

							}
							break;
						case ParticleType.PTCL_CONGRATS:
							{
								int dt = 1500 - m_pParticles[i].nTime;
							    m_pParticles[i].fAlpha = (float)dt / (float)500;
							}
							break;
					}
					if((int)m_pParticles[i].nType < 10)
					{
						m_pParticles[i].sprite.update(nDT);
					}
					// Velocity is added once per update, not scaled by nDT, so drift speed depends
					// on the frame rate.
					m_pParticles[i].vPos += m_pParticles[i].vVel;
					m_pParticles[i].nTime += nDT;
					// Culling after the timer advance is the only way a particle ends; clear is
					// the only other way.
					if(m_pParticles[i].fAlpha <= 0.01f)
					{
						m_pParticles[i].bActive = false;
					}
				}
			}
		}
		/// <summary>
		/// Callers draw twice, once with each bLow value, so particles with bLow set can be layered
		/// separately.
		/// </summary>
		public void render(bool bLow)
		{
			PColour cBlack = new PColour(0, 0x91, 0xff, 255);
			PColour cBlackA = new PColour(0, 0x91, 0xff, 255);
			PColour cBlue = new PColour(0xff, 0x89, 0, 255);
			PColour cBlueA = GlobalMembers.g_cCoins;
			PColour cPink = new PColour(255, 0, 255, 255);
			PColour cPinkA = new PColour(255, 0, 255, 255);
			// Text outline width, scaled by the global sprite scale.
			float fOutlineSize = 3.0f / 2.0f * GlobalMembers.g_GameState.nSpriteScale;
			for(int i = 0; i < DefineConstants.MAX_PARTICLES; i++)
			{
				if(m_pParticles[i].bActive && m_pParticles[i].bLow == bLow)
				{
					helper.setBlend(m_pParticles[i].eBlendMode, false);
					FCHelpers.setTexMode(m_pParticles[i].eTexMode, 1.0f);
					// Overwrites the stored colour's alpha with the particle's fade, capped at 1
					// because some types run alpha above 1.
					m_pParticles[i].colour[3] = m_pParticles[i].fAlpha;
					if(m_pParticles[i].colour[3] > 1.0f)
						m_pParticles[i].colour[3] = 1.0f;
					m_pParticles[i].colour.apply();
					if((int)m_pParticles[i].nType > 10)
					{
						int iAlign = 1;
						switch(m_pParticles[i].nType)
						{
							case ParticleType.PTCL_SCORE:
								{
									iAlign = 3;
									// Each text type carries its own fade into its outline colour,
									// so the stroke fades together with the fill.
									cBlack[3] = m_pParticles[i].fAlpha;
									GlobalMembers.mgrFont.setOutline(FontOutline.OUTLINE_STROKE, fOutlineSize, cBlack);
								}
								break;
							case ParticleType.PTCL_SCORE_CRIT:
								{
									iAlign = 3;
									GlobalMembers.mgrFont.setOutline(FontOutline.OUTLINE_STROKE, fOutlineSize, new PColour(220, 0, 0, (int)(m_pParticles[i].fAlpha * 255.0f)));
								}
								break;
							case ParticleType.PTCL_MONEY:
								{
									iAlign = 3;
									cBlue[3] = m_pParticles[i].fAlpha;
									GlobalMembers.mgrFont.setOutline(FontOutline.OUTLINE_STROKE, fOutlineSize, cBlue);
								}
								break;
							case ParticleType.PTCL_GEM:
								{
									iAlign = 3;
									cPink[3] = m_pParticles[i].fAlpha;
									GlobalMembers.mgrFont.setOutline(FontOutline.OUTLINE_STROKE, fOutlineSize, cPink);
								}
								break;
							case ParticleType.PTCL_CONGRATS:
								{
									iAlign = 3;
									m_pParticles[i].fScale = 0.7f;
									GlobalMembers.mgrFont.setOutline(FontOutline.OUTLINE_STROKE, fOutlineSize, new PColour(0.0f, 0.0f, 0.0f, m_pParticles[i].fAlpha));
								}
								break;
						}
						GlobalMembers.mgrFont.renderStr(iAlign, m_pParticles[i].sText, m_pParticles[i].vPos[0], m_pParticles[i].vPos[1], 34, m_pParticles[i].fScale * GlobalMembers.g_GameState.nGameScaleInv);
						// Once a counter has finished, a second copy is drawn over the first,
						// growing from 1x to 3x and fading out over 500 ms. At nTime 250 it is
						// drawn at 2x with alpha 0.5.
						if(m_pParticles[i].nType != ParticleType.PTCL_CONGRATS && m_pParticles[i].nState == m_pParticles[i].nValue)
						{
								float fFrac = (float)m_pParticles[i].nTime / 500.0f;
								MathHelpers.clampVal(ref fFrac, 0.0f, 1.0f);
								float fScale = 1.0f + (fFrac * 2.0f);
                                float fAlpha = 1.0f - fFrac;
                                m_pParticles[i].colour.apply(fAlpha);
								switch(m_pParticles[i].nType)
								{
									case ParticleType.PTCL_SCORE:
										cBlackA[3] = fAlpha;
										GlobalMembers.mgrFont.setOutline(FontOutline.OUTLINE_STROKE, fOutlineSize, cBlackA);
										break;
									case ParticleType.PTCL_SCORE_CRIT:
										GlobalMembers.mgrFont.setOutline(FontOutline.OUTLINE_STROKE, fOutlineSize, new PColour(144, 0, 0, (int)(fAlpha * 255.0f)));
										break;
									case ParticleType.PTCL_MONEY:
										cBlueA[3] = fAlpha;
										GlobalMembers.mgrFont.setOutline(FontOutline.OUTLINE_STROKE, fOutlineSize, cBlueA);
										break;
									case ParticleType.PTCL_GEM:
										cPinkA[3] = fAlpha;
										GlobalMembers.mgrFont.setOutline(FontOutline.OUTLINE_STROKE, fOutlineSize, cPinkA);
										break;
								}
                                GlobalMembers.mgrFont.renderStr(iAlign, m_pParticles[i].sText, m_pParticles[i].vPos[0], m_pParticles[i].vPos[1], 34, fScale * m_pParticles[i].fScale * GlobalMembers.g_GameState.nGameScaleInv);

						}
						// Clears the outline so later font calls are not stroked.
						GlobalMembers.mgrFont.setOutline(FontOutline.OUTLINE_NONE);
					}
					else
					{
						m_pParticles[i].sprite.draw(m_pParticles[i].vPos, m_pParticles[i].fAngle, m_pParticles[i].fScale * GlobalMembers.g_GameState.nGameScaleInv);
					}
				}
			}
			// Restores normal blending and modulate texturing, since each particle changed them
			// for itself.
			helper.setBlend(helper.BlendMode.BLEND_NORMAL, false);
			FCHelpers.setTexMode(FCHelpers.TexMode.TEX_MODE_MODULATE, 1.0f);
		}
	}
}
