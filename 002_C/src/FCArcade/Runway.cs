/*
 * A mothership landing strip drawn as a GUI item in the game. Loading from a save stream reads its
 * tag, landing point, angle, length, circular flag, optional stretch and four image names. It then
 * loads a base sprite, an arrow sprite and highlight and shine textures, and snaps the base
 * closed. open and close run the base sprite's frames forward or backward. render draws everything
 * rotated about the item centre. It highlights when a touch path's plane type carries this
 * runway's tag, and a 250 ms timer that update counts down gives the fade-out. Straight strips
 * show a pulsing stretched highlight and a bobbing arrow; circular ones show a rotating shine.
 */
using System;
using Microsoft.Xna.Framework;

namespace FCArcade
{

	public class Runway : GuiItem
	{
		//--------------------------------------------------------------
		public Runway(Scene pOwner,Vec2D vPos,Vec2D vSize,GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner,-1,"",vPos,vSize,eAlign) {
			init();
		}
		
		//--------------------------------------------------------------
		public Runway(Scene pOwner,PFile pf,int nSaveVersion,int nGameSaveVersion) : base(pOwner,pf,nSaveVersion) {
			init();
			// Fields are read in a fixed order that must match the saved layout; the stretch value
			// is present only from game save version 22.
			nTag = (RunwayTag)pf.getInt();
			vLanding = pf.getVec2D();
			fAngle = pf.getFloat();
			fLength = pf.getFloat();
			bCircular = pf.getBool();
			if (nGameSaveVersion >= 22)
				fStretchScale = pf.getFloat();
			sImgBase = pf.getStr();
			sImgHighlight = pf.getStr();
			sImgShine = pf.getStr();
			sImgArrow = pf.getStr();
			// loadImages also derives nTollerance from bCircular, so it has to run after bCircular
			// is read.
			loadImages();

			// Start landing strips closed
			close(true);
		}

		//--------------------------------------------------------------
		~Runway() {
			spriteBase.clear();
			spriteArrow.clear();

			GlobalMembers.mgrTexture.unload(ref nImgHighlight);
			GlobalMembers.mgrTexture.unload(ref nImgShine);
		}

		//--------------------------------------------------------------
		public override int getType() { return (int)CustomGuis.GUI_ITEM_MOTHERSHIP_RUNWAY; }
		public override String getTypeName() { return "Mothership Runway"; }

		//--------------------------------------------------------------
		public void open(bool bSnap = false) {
			// A base sprite in single-image mode has no frames to animate, so open and close do
			// nothing.
			if (spriteBase.m_nMode == (int)SpriteMode.SPRITE_MODE_IMG)
				return;

			if (bSnap) {
				// freeze at last frame
				spriteBase.setAnim(spriteBase.m_nFrames-1,spriteBase.m_nFrames-1,SpriteMode.SPRITE_MODE_FRAME,200,1);
				return;
			}
			
			// The forward run starts only when the strip rests closed in ANIM mode at frame 0, or
			// is running backward in bounce mode. It plays from the current frame to the last.
			if ((spriteBase.m_nMode == (int)SpriteMode.SPRITE_MODE_ANIM && spriteBase.m_nFrame == 0) ||
				(spriteBase.m_nMode == (int)SpriteMode.SPRITE_MODE_ANIM_BOUNCE && spriteBase.m_nDir == -1)) {
					spriteBase.setAnim(spriteBase.m_nFrame,spriteBase.m_nFrames-1,SpriteMode.SPRITE_MODE_ANIM,200,1);
			}
		}

		//--------------------------------------------------------------
		public void close(bool bSnap = false) {
			if (spriteBase.m_nMode == (int)SpriteMode.SPRITE_MODE_IMG)
				return;

			if (bSnap) {
				// freeze at first frame
				spriteBase.setAnim(0,0,SpriteMode.SPRITE_MODE_FRAME,200,1);
				return;
			}

			// Mirror of open: the reverse run starts only when the strip rests fully open or is
			// running forward in bounce mode, and plays from the current frame back to 0.
			if ((spriteBase.m_nMode == (int)SpriteMode.SPRITE_MODE_ANIM && spriteBase.m_nFrame == spriteBase.m_nFrames - 1) ||
				(spriteBase.m_nMode == (int)SpriteMode.SPRITE_MODE_ANIM_BOUNCE && spriteBase.m_nDir == 1)) {
					spriteBase.setAnim(0,spriteBase.m_nFrame,SpriteMode.SPRITE_MODE_ANIM,200,-1);
			}
		}

		//--------------------------------------------------------------
		public override void update(int nDT) {
			spriteBase.update(nDT);
			spriteArrow.update(nDT);

			// The phase grows only while the timer runs and resets once it has run out, so each
			// highlight starts its pulse and shine from zero.
			if (nHighlightTimer > 0) {
				nHighlightTimer -= nDT;
				nHighlightPhase += nDT;
			}
			else
				nHighlightPhase = 0;
		}

		//--------------------------------------------------------------
		public override void render() {
			// nothing draws if game is gone
			if (!bActive)
				return;

			float scale = GlobalMembers.g_GameState.nSpriteScaleInv;
			WPGL.glColor4f(1,1,1,1);

			// calc landing spot
			Vec2D hSize = getSize() * 0.5f;
			WPGL.glPushMatrix();
			WPGL.glTranslatef(getScreenPos()[0]+hSize[0],getScreenPos()[1]+hSize[1],0);
			WPGL.glRotatef(fAngle,0,0,1);

			// see if it should highlight
			bool bHighlight = false;
			bool bArrow = false;

			if (m_pGame != null && m_pGame.m_bActive) {
				// Up to three shared touch paths are scanned. Paths whose plane has become invalid
				// are cleared from the global array here as a side effect.
				for (int nTouch = 0; nTouch < 3; ++nTouch) {
					if (GlobalMembers.pTouchPaths[nTouch] != null) {
						if (GlobalMembers.pTouchPaths[nTouch].pPlane.m_State == PlaneState.STATE_INVALID) {
							GlobalMembers.pTouchPaths[nTouch] = null;
							continue;
						}

						if (GlobalMembers.pTouchPaths[nTouch].pPlane.m_pType.nRunwayTag == this.nTag) {
							bHighlight = true;
							PlaneCast pCast = GlobalMembers.pTouchPaths[nTouch].pPlane.m_pType.cast;
							// The arrow is withheld when the plane's cast is outside 0..27, or
							// when this tag's count for that cast has reached 8. The tag minus one
							// is the row index.
							if ((int)pCast >= 28 || (int)pCast < 0 || m_pGame.runwayArrowCount[((int)nTag-1),(int)pCast] >= 8)
								break;

							bArrow = true;
							break;
						}
					}
				}
			}
			else if (GlobalMembers.g_pVal.bDrawDebug) {
				bHighlight = true;
				bArrow = true;
			}

			// The timer is refreshed to 250 every frame a match is found. bHighlight is then
			// redefined as the timer running, so the highlight lingers and fades for 250 ms after
			// the match ends.
			if (bHighlight)
				nHighlightTimer = 250;

			bHighlight = nHighlightTimer > 0;

			// Render Orient Lines
			if (nTollerance < 180.0f) {
				// The asymmetric stretch draw is used only when fStretchScale differs from 1 by
				// more than 0.001; otherwise the sprite draws normally.
				if (Math.Abs(fStretchScale - 1.0f) > 0.001f) {
					WPGL.glPushMatrix();
					WPGL.glTranslatef(-vLanding[0],-vLanding[1],0);
					WPGL.glScalef(scale,scale,1);

					Vec2D bcSize = spriteBase.m_vSize;
					Vec2D tmpSize = new Vec2D(bcSize[0] * fStretchScale,bcSize[1]);

					helper.drawImageStretchAsym(spriteBase.getImage(),Vec2D.vZERO,tmpSize,bcSize[0] * 0.5f,bcSize[1] * 0.5f);
					WPGL.glPopMatrix();
				}
				else {
					Vec2D vSize = spriteBase.m_vSize * scale;
					spriteBase.draw(vSize * 0.5f - vLanding,0.0f,scale);
				}

				if (bHighlight) {
					// Calc alpha
					float flash = 1.0f;
					if (nHighlightTimer < 250)
						flash = nHighlightTimer / 250.0f;
					// The pulse (sin(phase/75)+2)/3 swings between 1/3 and 1. It is multiplied by
					// the fade factor, so with 125 ms left on the timer the peak alpha is 0.5.
					WPGL.glColor4f(1,1,1,((float)Math.Sin(nHighlightPhase / 75.0f)+2)/3 * flash);

					WPGL.glPushMatrix();
					WPGL.glTranslatef(-vLanding[0],-vLanding[1],0);
					WPGL.glScalef(scale,scale,1);

					Vec2D cSize = GlobalMembers.mgrTexture.getImgSize(nImgHighlight);
					Vec2D tmpSize = new Vec2D(cSize[0] * fStretchScale,cSize[1]);

					helper.drawImageStretchAsym(nImgHighlight,Vec2D.vZERO,tmpSize,cSize[0] * 0.5f,cSize[1] * 0.5f);
					WPGL.glPopMatrix();

					if (bArrow) {
						// The arrow sits 13 units behind the landing point and bobs ±5 along x
						// with scene time.
						spriteArrow.draw(new Vec2D(-vLanding[0]-13 + (float)Math.Sin((float)(m_pOwner.m_nSceneTime*0.01))*5, 0), 0, scale);
					}
				}
			}
			// Radial Landing Ring
			else {
				Vec2D vSize = spriteBase.m_vSize * scale;
				spriteBase.draw(vSize * 0.5f - vLanding,0.0f,scale);

				if (bHighlight) {
					// The phase doubles as the shine's rotation in degrees, so it is wrapped at
					// 360.
					if (nHighlightPhase >= 360)
						nHighlightPhase = 0;

					if (nHighlightTimer < 250)
						WPGL.glColor4f(1,1,1,nHighlightTimer/250.0f);

					// Fade into highlight
					vSize = GlobalMembers.mgrTexture.getImgSize(nImgHighlight) * scale;
					GlobalMembers.mgrTexture.apply(nImgHighlight);
					helper.fillRect(-vLanding,vSize);

					// Draw arrow
					WPGL.glColor4f(1,1,1,1);
					spriteArrow.draw(Vec2D.vZERO,0,scale);

					// Shine
					WPGL.glRotatef(nHighlightPhase,0,0,1);

					vSize = GlobalMembers.mgrTexture.getImgSize(nImgShine) * scale;
					GlobalMembers.mgrTexture.apply(nImgShine);
					helper.fillRect(vSize * -0.5f, vSize);
					// The shine rotation is undone so the outer pop below restores the state from
					// before the runway draw.
					WPGL.glRotatef(-nHighlightPhase,0,0,1);
				}
			}
			WPGL.glPopMatrix();

			base.render();

			if (GlobalMembers.g_pVal.bDrawDebug) {
				// Debug, show angle
				WPGL.glColor4f(1,1,1,1);
				GlobalMembers.mgrTexture.remove();
				// Debug overlay: a line from the centre along fAngle, fLength long, a cross at the
				// centre, and two arrowhead strokes 30 degrees either side of the reversed
				// direction at the end.
				Vec2D dir = new Vec2D((float)Math.Cos(MathHelpers.radians(fAngle)) ,(float)Math.Sin(MathHelpers.radians(fAngle)));
				Vec2D tStart = getScreenPos() + getSize() * 0.5f;
				Vec2D tEnd = tStart + dir * fLength;
				helper.drawLine(new Vec3D(tStart),new Vec3D(tEnd));

				float tSize = 2 * GlobalMembers.g_GameState.nSpriteScale;
				helper.drawLine(new Vec3D(tStart[0]-tSize,tStart[1]-tSize,0),new Vec3D(tStart[0]+tSize,tStart[1]+tSize,0));
				helper.drawLine(new Vec3D(tStart[0]+tSize,tStart[1]-tSize,0),new Vec3D(tStart[0]-tSize,tStart[1]+tSize,0));

				Vec2D tDirNeg = -dir;
				Vec2D tDirPos = -dir;

				tDirNeg.rotate(-30);
				tDirPos.rotate(30);

				helper.drawLine(new Vec3D(tEnd),new Vec3D(tEnd + tDirNeg * tSize * 2));
				helper.drawLine(new Vec3D(tEnd),new Vec3D(tEnd + tDirPos * tSize * 2));
			}
		}

		//--------------------------------------------------------------
		private void init() {
			nTag = RunwayTag.RUNWAY_TAG_RED;
			fAngle = 0;
			fLength = 100;
			bCircular = false;
			nTollerance = 45;
			fStretchScale = 1.0f;
			spriteBase.clear();
			spriteArrow.clear();
			nImgHighlight = -1;
			nImgShine = -1;
			bActive = true;
			nHighlightTimer = 0;
			nHighlightPhase = 0;
			nLastLandTime = -9999;
			m_bAutoSizeToData = false;
			m_pNextRunway = null;
			// The game scene is fetched once here; render checks it for null before reading touch
			// paths.
			m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game",false);
		}

		//--------------------------------------------------------------
		private void loadImages() {
			nTollerance = bCircular ? 360 : 45;
			// Image names of three characters or fewer are treated as not set.
			if (sImgBase.Length > 3)
				loadSprite(spriteBase,sImgBase,SpriteMode.SPRITE_MODE_ANIM_LOOP,100);
			if (sImgHighlight.Length > 3)
				nImgHighlight = GlobalMembers.mgrTexture.load(sImgHighlight,PtoImgFormat.IMG_FORMAT_RGBA,false,false);
			if (sImgShine.Length > 3)
				nImgShine = GlobalMembers.mgrTexture.load(sImgShine,PtoImgFormat.IMG_FORMAT_RGBA,false,false);
			if (sImgArrow.Length > 3)
				loadSprite(spriteArrow,sImgArrow,SpriteMode.SPRITE_MODE_ANIM_LOOP,100);
		}

		//--------------------------------------------------------------
		private void loadSprite(Sprite sprite,String sImg,SpriteMode nMode,int nDelay) {
			int nSize = -1;
			// A name ending in an underscore, digits and ".png" gives the frame size. For
			// "strip_64.png" that is 64 times the sprite scale, and the sprite then loops over all
			// its frames. Any other name loads as a single whole image.
			int u = sImg.LastIndexOf('_');
			if (u != -1)
			{
				String cur = sImg.Substring(u);
				System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"_\d+\.png");
				if (regex.IsMatch(cur))
				{
					nSize = int.Parse(cur.Substring(1,cur.Length - 5));
					nSize = (int)(nSize * GlobalMembers.g_GameState.nSpriteScale);
				}
			}
			if (nSize > 0) {
				sprite.setImage(sImg,nSize,false);
				sprite.setAnim(0,sprite.m_nFrames-1,nMode,nDelay,1);
			}
			else
				sprite.setImage(sImg,-1,false);
		}

		// Config
		public RunwayTag nTag;
		public float fAngle;
		public float fLength;
		public bool bCircular;
		public float nTollerance;	// in degrees
		public float fStretchScale;
		public String sImgBase;
		public String sImgHighlight;
		public String sImgShine;
		public String sImgArrow;
		public Vec2D vLanding = new Vec2D(0);
		public Sprite spriteBase = new Sprite();
		public Sprite spriteArrow = new Sprite();

		// Runtime
		public int nImgHighlight;
		public int nImgShine;
		public bool bActive;
		public Vec2D vStart = new Vec2D(0);
		public Vec2D vEnd = new Vec2D(0);
		public int nHighlightTimer;
		public int nHighlightPhase;
		public int nLastLandTime;
		public Runway m_pNextRunway;

		private SceneGame m_pGame;
	};
}
