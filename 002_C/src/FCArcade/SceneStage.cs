/*
 * A short stage-intro overlay shown over the game scene. On show it looks up the game scene, loads
 * the bar texture, plays the stage sound, validates bot choices and sets each equipped bot's
 * sprite; on hide it unloads the texture. While shown, it forwards input and updates to the game
 * scene and pops itself once its scene time passes 2500 ms. render draws a full-width bar tinted
 * with the game's edge colour, with randomly mirrored texture coordinates. It adds a title chosen
 * by game mode and state, and outside the bonus state the equipped bots fly across on a sine path.
 */
using System;

namespace FCArcade
{
	public class SceneStage : Scene
	{
		//--------------------------------------------------------------
		public SceneStage(String sName) : base(sName) {
			// This overlay's GUI is excluded from save and load.
			m_Gui.disableSaveLoad(true);
		}

		//--------------------------------------------------------------
		public virtual void Dispose() {}

		//--------------------------------------------------------------
		public override void showScene() {
			base.showScene();

			m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game",false);
			m_nImg = GlobalMembers.mgrTexture.load("ui/stage_bar.png",PtoImgFormat.IMG_FORMAT_RGBA,false,false,-1);
			GlobalMembers.mgrSound.playOnce((int)SoundConstant.SND_STAGE);

            m_nFlipTimer = 0;

			// Validate current bot choices
			GlobalMembers.g_GameState.validateAllBots(true);

			// A slot holding -1 has no bot equipped and gets no sprite.
			for (int nSlot = 0; nSlot < 3; ++nSlot) {
				if (GlobalMembers.g_GameState.nBotEquip[nSlot] != -1)
					// setup Bot Sprite
					m_pGame.m_pBotSprite[nSlot].setImage(GlobalMembers.g_pBotInfo[GlobalMembers.g_GameState.nBotEquip[nSlot]].sIcon, -1, true);
			}
		}

		//--------------------------------------------------------------
		public override void hideScene() {
			base.hideScene();

			GlobalMembers.mgrTexture.unload(ref m_nImg);
		}

		//--------------------------------------------------------------
		public override bool mouseEvent(PtEvent evt) {
			// All input is handed to the game scene, and its result is returned as this scene's.
			return m_pGame.mouseEvent(evt);
		}

		//--------------------------------------------------------------
		public override void update(int nDT) {
			base.update(nDT);
			m_pGame.update(nDT);
			m_nFlipTimer -= nDT;
			if (m_nFlipTimer <= 0) {
				m_nFlipTimer = 75;
				// Every 75 ms each flip bit is re-rolled to 0 or 1, which render uses to mirror
				// the bar texture on each axis.
				m_nFlip[0] = RandomNumbers.NextNumber() & 1;
				m_nFlip[1] = RandomNumbers.NextNumber() & 1;
			}

			// The overlay lasts 2500 ms of scene time, matching the fade-out end and the flyby
			// duration used in render.
			if (m_nSceneTime > 2500)
				GlobalMembers.g_pEng.popScene();
		}

		//--------------------------------------------------------------
		public override void render(bool bTop) {
			base.render(bTop);

			// Only the topmost instance draws the bar and text.
			if (!bTop)
				return;

			float scale = GlobalMembers.g_GameState.nSpriteScale;

			GlobalMembers.mgrTexture.apply(m_nImg);
			Vec2D imgSize = GlobalMembers.mgrTexture.getImgSize(m_nImg);
			// The shift halves the leftover screen height, centring the bar vertically.
			int y = (GlobalMembers.g_pEng.getScreenHeight() - (int)imgSize[1]) >> 1;

			// Set Bar transparency
			float barAlpha = 0.0f;
			// Alpha is 0 until 100 ms, ramps to 1 by 200 ms and fades back to 0 between 1500 and
			// 2500 ms; at 2000 ms it is 0.5.
			if (m_nSceneTime > 1500)
				barAlpha = MathHelpers.lerp(1.0f, 0.0f,1500.0f,2500.0f,(float)m_nSceneTime,true);
			else if (m_nSceneTime > 100)
				barAlpha = MathHelpers.lerp(0.0f,1.0f,100.0f,200.0f,(float)m_nSceneTime,true);

			m_pGame.getEdgeColour().apply(barAlpha);

			float[] v = new float[] {
				0, y, 0,
				0, y, 0,
				0, y, 0,
				0, y, 0
			};
			short[] t = new short[] { 0,0, 1,0, 0,1, 1,1 } ;

			// move bars a bit to account for frame and padding in PNG
			Vec2D barOffset = GlobalMembers.g_GameState.vGameOffset * m_pGame.m_fBarsOffset;
			float x = barOffset[0];
			float w = (float)GlobalMembers.g_pEng.getScreenWidth() - barOffset[0] * 2.0f;
			float h = imgSize[1];
			v[0] = x;				v[1] = y;
			v[3] = x + w;			v[4] = y;
			v[6] = x;				v[7] = y + h;
			v[9] = x + w;			v[10] = y + h;

			// XOR with the flip bits swaps 0 and 1 in every u or v coordinate, mirroring the
			// texture horizontally or vertically.
			for (int i = 0; i < 4; ++i) {
				int j = i << 1;
				t[j]   ^= (short)m_nFlip[0];
				t[j+1] ^= (short)m_nFlip[1];
			}

			// The four vertices go left-top, right-top, left-bottom, right-bottom, which a
			// triangle strip turns into one quad.
			WPGL.glDisableClientState(WPGL.GL_COLOR_ARRAY);
			WPGL.glVertexPointer<float>(3,2,0,v);
			WPGL.glEnableClientState(WPGL.GL_VERTEX_ARRAY);
			WPGL.glTexCoordPointer<short>(2,1,0,t);
			WPGL.glEnableClientState(WPGL.GL_TEXTURE_COORD_ARRAY);
			WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP,0,4);

			// Text is centred horizontally on the screen and vertically on the bar.
			Vec2D vText = new Vec2D((float)(GlobalMembers.g_pEng.getScreenWidth() >> 1), y + imgSize[1] * 0.5f);
			PColour colour = m_pGame.getEdgeColour();
			colour[3] *= barAlpha;

			GlobalMembers.mgrFont.setShadow(true, new Vec2D(1.5f*scale, -1.5f*scale), colour);

			// Debug mode shows string 301. A normal stage shows the mode title, plus the one-based
			// stage number unless the mode has a single stage. Bonus shows string 276, and game
			// over wraps the title text in string 652.
			if (GlobalMembers.g_GameState.nMode == GameMode.GAME_MODE_DEBUG) {
				WPGL.glColor4f(1,1,1,barAlpha);
				GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TITLE,GlobalMembers.mgrStrings.getString(301),vText.x,vText.y,(int)((TextAllignment.TEXT_HCENTER) | (TextAllignment.TEXT_VCENTER)),1);
			}
			else if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_NORMAL) {
				String modeTitle = GlobalMembers.mgrStrings.getString(GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].nTitle);
				int curStage = GlobalMembers.g_GameState.nCurStage;

				// set Position
				WPGL.glColor4f(1,1,1,barAlpha);

				if (GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].bOneStage)
					GlobalMembers.g_tmpWide.strcpy(modeTitle);
				else
					GlobalMembers.g_tmpWide.printf("{0:s} {1:d}",modeTitle,curStage+1);

				GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TITLE, GlobalMembers.g_tmpWide.getBuffer(), vText[0], vText[1], (int)(TextAllignment.TEXT_HCENTER | TextAllignment.TEXT_VCENTER), 1.0f);
			}
			else if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_BONUS) {
				WPGL.glColor4f(1,1,1,barAlpha);
				GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TITLE,GlobalMembers.mgrStrings.getString(276),vText.x,vText.y,(int)((TextAllignment.TEXT_HCENTER) | (TextAllignment.TEXT_VCENTER)),1);
			}
			else if (GlobalMembers.g_GameState.nState == GameStateEnum.GAME_STATE_OVER) {
				WPGL.glColor4f(1,1,1,barAlpha);
				String modeTitle = GlobalMembers.mgrStrings.getString(GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].nTitle);
				if (GlobalMembers.g_pGameModes[(int)GlobalMembers.g_GameState.nMode].bOneStage) {
					GlobalMembers.g_tmpWide.printf("{0:L}",modeTitle);
				}
				else {
					GlobalMembers.g_tmpWide.printf("{0:L} {1:D}",modeTitle,GlobalMembers.g_GameState.nCurStage+1);
				}
				GlobalMembers.mgrFont.renderStr((int)FontTypeEnum.FONT_TITLE,GlobalMembers.mgrStrings.formatString(652, GlobalMembers.g_tmpWide.ToString(), null, null),vText.x,vText.y,(int)((TextAllignment.TEXT_HCENTER) | (TextAllignment.TEXT_VCENTER)),1);
			}

			// The font shadow is switched off so later text drawn with the shared font manager is
			// unaffected.
			GlobalMembers.mgrFont.setShadow(false);

			// Setup for Bot Flyby
			if (GlobalMembers.g_GameState.nState != GameStateEnum.GAME_STATE_BONUS) {
				float timePercent = (float)m_nSceneTime / 2500.0f;
				float screenHeight = (float)GlobalMembers.g_pEng.getScreenHeight();
				float botScale = 0.8f;
				float botBegPos = -50.0f * scale;
				float botEndPos = GlobalMembers.g_pEng.getScreenWidth() + 200.0f * scale;

				int u = 0;
				for (int i = 0; i <= 2; ++i) {
					if (GlobalMembers.g_GameState.nBotEquip[i] != -1) {
						// Bots move linearly from -50 to screen width +200 (times scale) over 2500
						// ms. Each further bot trails 80 * scale behind, and the path waves 20 *
						// scale around 30% of screen height with a period of 300 * scale.
						float botX = (float)u + botBegPos + timePercent * (botEndPos - botBegPos);
						Vec2D botPos = new Vec2D(botX,screenHeight*0.3f + (float)Math.Sin(2*Math.PI*(botX/(300.0f*scale))) * 20.0f * scale);
						WPGL.glColor4f(1,1,1,1);
						m_pGame.m_pBotSprite[i].draw(new Vec2D(botPos),0.0f,botScale);
						u-= (int)(80 * scale);
					}
				}
			}
		}

		protected SceneGame m_pGame;
		protected int m_nImg;
		protected int m_nFlipTimer;
		protected int[] m_nFlip = new int[2];
	};
}
