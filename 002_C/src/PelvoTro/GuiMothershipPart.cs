using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelvoTro
{
	/* ============================================ * 
	 * === MOTHERSHIP FLAME PART GUI ITEM BEGIN === * 
	 * ============================================ */
	
	public class GuiMothershipPart : GuiItem
	{
		// lists of flames we have control over
		public int				m_nFlames;		// how many flames are there
		
		// animation timings, scales, etc
		private int				m_nEntryTime;	// how long should the in anim take
		private int				m_nExitTime;	// how long should the out anim take
		private float			m_fFlameEntryScale;	// what flame size should we be at on entry
		private float			m_fFlameExitScale;	// what flame size should we end at on exit
		private bool			m_bFlameAnimScale;	// should the flames scale at all (false = no animation)
		private bool			m_bFlameSpeedScale;	// the the flames scale with the main game's scroll speed

		// animation states
		private MothershipPartAnimState m_nAnimState;	// 0 = going in, 1 = coming out
		private int				m_nAnimTime;		// how far into coming in/out anim we are
		private float			m_fAnimSpeed;		// animation speed multiplier

		// flame manipulations
		public GuiFlame[] m_pFlames = new GuiFlame[3] {null, null, null};	// flames for the piece
		private bool			m_bFlamesFound;		// have we found the flames

		// entry/exit points
		private Vec2D	m_vEntryPos = new Vec2D(0,0);	// world position to enter from
		private Vec2D	m_vExitPos = new Vec2D(0,0);	// world position to end up at

		// pointers to other classes
		private SceneGame		m_pGame;			// pointer to the game
		
		// return what item type this is for fill, copy, etc
		public override int getType() { return 127; }
		public override string getTypeName() { return "Mothership Part"; }

		// Default constructor
		public GuiMothershipPart(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL)
		: base(pOwner, nID, sImg, vPos, vSize, eAlign)
		{
			init();
		}

		// Load from file constructor
		public GuiMothershipPart(Scene pOwner, PFile pf, int nSaveVersion, int nGameSaveVersion)
		: base(pOwner, pf, nSaveVersion)
		{
			// Sets defaults first so the reads below overwrite them; the base constructor has
			// already loaded m_nID, which the pre-25 fallback compares against.
			init();

			// get entry/exit ports
			m_vEntryPos = pf.getVec2D();
			m_vExitPos = pf.getVec2D();
			m_nEntryTime = pf.getInt();
			m_nExitTime = pf.getInt();

			// get flame animation related data
			m_fFlameEntryScale = pf.getFloat();
			m_fFlameExitScale = pf.getFloat();
			m_bFlameAnimScale = pf.getBool();

			// NOTE: this only added in game save version 25, and should not be saved with versions before that
			if (nGameSaveVersion >= 25)
			{
				m_bFlameSpeedScale = pf.getBool();
			}
			else
			{
				// old behavior was to scale just the fill flame by game speed
				m_bFlameSpeedScale = (m_nID == helper.hashStr("MAIN_PART"));
			}
		}

		// update the piece for animation
		public override void update(int nDT)
		{
			// update the rest of the gui
			base.update(nDT);
			
			// is the in/out animation active
			if (m_nAnimTime >= 0)
			{
				// is it the right state and does time remain
				if (((m_nAnimState == MothershipPartAnimState.MOTHERSHIP_PART_IN && m_nAnimTime < m_nEntryTime) || 
					 (m_nAnimState == MothershipPartAnimState.MOTHERSHIP_PART_OUT && m_nAnimTime < m_nExitTime)))
				{
					// update the complete animation state
					m_nAnimTime += (int) (nDT * m_fAnimSpeed);
				}
				else
				{
					// stop animating if we were going out
					m_nAnimTime = -1;
				}
			}

			// find our flames
			if (m_bFlamesFound == false)
			{
				// Only the first update searches; flames added after that are not picked up, and
				// at most 3 are kept.
				findFlames();
			}
		}

		// do any needed rendering steps
		public override void render()
		{
			// check for when we're trying to render something off screen
			if (m_nAnimState == MothershipPartAnimState.MOTHERSHIP_PART_OUT && m_nAnimTime < 0)
			{
				// skip this, we're not in
				return;
			}

			// get our world center, simpler math and readability
			Vec2D vWC = getScreenPos();
			Vec2D vWS = getSize();
			// Centre of the item, where the part rests once fully in.
			Vec2D vWP = vWC + vWS * 0.5f;

			// mothership start and delta positions
			Vec2D vStart = new Vec2D(0, 0);
			Vec2D vAngle = new Vec2D(0, 0);

			// get the animation progress and set some data just in case we're coming in or out
			float fProgress = getAnimProgress();
			float fFlameScale = 1.0f;
			switch (m_nAnimState)
			{
				case MothershipPartAnimState.MOTHERSHIP_PART_IN:
					vStart = m_vEntryPos;
					vAngle = (vWP - vStart);
					fFlameScale = m_fFlameEntryScale;
					break;

				case MothershipPartAnimState.MOTHERSHIP_PART_OUT:
					vStart = m_vExitPos;
					// Reversed against the entry case so that in both directions the angle points
					// the way the part is travelling.
					vAngle = (vStart - vWP);
					fFlameScale = m_fFlameExitScale;
					break;
			}
			// Progress runs 0 to 1 going in and 1 to 0 going out, so the same lerps from vStart to
			// vWP below carry the part from its entry point to rest, and from rest to its exit
			// point.
			fProgress = FCHelpers.easeOut(fProgress);

			// calc flame scales from the mode
			float fFlameLenScale = 1.0f;
			if (m_bFlameAnimScale)
				fFlameLenScale *= MathHelpers.lerp(fFlameScale, 1.0f, 0.83f, 1.0f, fProgress, true);
			// m_pGame is looked up once in init; without an active game scene no speed scaling
			// applies.
			if (m_bFlameSpeedScale && m_pGame != null && m_pGame.m_bActive == true)
				fFlameLenScale *= (0.25f + 3.0f * m_pGame.m_nScrollSpeed);

			// apply flame scale to all flames of this part
			for (int i = 0; i < m_nFlames; i++)
			{
				// set the flame's length on each flame
				m_pFlames[i].setLengthScale(fFlameLenScale);
			}

			// lerp between the positions where we can
			Vec2D vWPos = new Vec2D(0, 0);
			vWPos[0] = MathHelpers.lerp(vStart[0], vWP[0], 0, 1, fProgress, true);
			vWPos[1] = MathHelpers.lerp(vStart[1], vWP[1], 0, 1, fProgress, true);

			// center of item for rotation
			Vec2D vHalfSize = vWS * 0.5f;

			// calc our rotation
			float fRot = vAngle.get2DAngle();

			// do the rotation
			WPGL.glPushMatrix();
			WPGL.glTranslatef(vWPos[0], vWPos[1], 0);
			// Maps progress 0.66..1 onto fRot..0, so the part faces along its path for most of the
			// move and only turns level over the last third.
			WPGL.glRotatef(MathHelpers.lerp(fRot, 0.0f, 0.66f, 1.0f, fProgress, true), 0, 0, 1);
			// Translate to the lerped position, rotate, then shift back by the item's centre; this
			// order makes the rotation pivot on the item centre, and swapping the steps would
			// swing it around the screen origin.
			WPGL.glTranslatef(-vWC[0] - vHalfSize[0], -vWC[1] - vHalfSize[1], 0);

			// Draw the image
			base.render();

			// reset for the next item
			WPGL.glPopMatrix();
		}

		// call the animate in function
		public void animateIn(float fSpeed = 1.0f, bool bRestart = false)
		{
			// are we forcing the state
			if (fSpeed < 0.0f)
			{
				// set the anim state
				m_nAnimState = MothershipPartAnimState.MOTHERSHIP_PART_IN;
				// A negative speed snaps straight to the end state; time -1 makes isIn true at
				// once.
				m_nAnimTime = -1;
				return;
			}

			// restart the animation if we were already done with the anim or if we want to
			if (m_nAnimState == MothershipPartAnimState.MOTHERSHIP_PART_OUT || bRestart)
			{
				// set the anim state
				m_nAnimState = MothershipPartAnimState.MOTHERSHIP_PART_IN;
				// Only a direction change or bRestart resets the clock, so repeated animateIn
				// calls while already going in keep their progress.
				m_nAnimTime = 0;
				m_fAnimSpeed = fSpeed;
			}
		}

		// call the animate out function
		public void animateOut(float fSpeed = 1.0f, bool bRestart = false)
		{
			// are we forcing the state
			if (fSpeed < 0.0f)
			{
				// set the anim state
				m_nAnimState = MothershipPartAnimState.MOTHERSHIP_PART_OUT;
				// Time -1 while out makes isOut true and render skip drawing entirely.
				m_nAnimTime = -1;
				return;
			}

			// restart the animation if we were already done with the anim or if we want to
			if (m_nAnimState == MothershipPartAnimState.MOTHERSHIP_PART_IN || bRestart)
			{
				// set the anim state
				m_nAnimState = MothershipPartAnimState.MOTHERSHIP_PART_OUT;
				// Same rule as animateIn: repeated animateOut calls don't restart a running exit.
				m_nAnimTime = 0;
				m_fAnimSpeed = fSpeed;
			}
		}

		// see if we're not animating
		public bool finishedAnim() { return m_nAnimTime < 0; }
		
		// see if animating in
		public bool isAnimatingIn()
		{
			// see if we're going in and still have time to finish
			return m_nAnimState == MothershipPartAnimState.MOTHERSHIP_PART_IN && !finishedAnim();
		}
		
		// see if animating out
		public bool isAnimatingOut()
		{
			// see if we're going out and still have time to finish
			return m_nAnimState == MothershipPartAnimState.MOTHERSHIP_PART_OUT && !finishedAnim();
		}
		
		// see if we're in
		public bool isIn()
		{
			// see if we're going  and there is no time left
			return m_nAnimState == MothershipPartAnimState.MOTHERSHIP_PART_IN && finishedAnim();
		}

		// see if we're out
		public bool isOut()
		{
			// see if we're going out and there is no time left
			return m_nAnimState == MothershipPartAnimState.MOTHERSHIP_PART_OUT && finishedAnim();
		}
		
		// get the overall animation progress
		public float getAnimProgress()
		{
			// switch on in or out
			switch (m_nAnimState)
			{
				case MothershipPartAnimState.MOTHERSHIP_PART_IN:
				{
					// must be animating in and where are we at
					if (m_nAnimTime >= 0)
						return (float) m_nAnimTime / m_nEntryTime;
					// Time -1 going in means fully arrived, so progress is 1.
					return 1.0f;
				}
				case MothershipPartAnimState.MOTHERSHIP_PART_OUT:
				{
					// must be animating out and where are we at
					if (m_nAnimTime >= 0)
						return 1.0f - (float) m_nAnimTime / m_nExitTime;
					// Time -1 going out means fully gone; render already returns early in this
					// state.
					return 0.0f;
				}
				default:
					return 0.0f;
			}
		}

		// transfer data to/from a save file
		public void transferData(ref PFile f, int nSaveVersion)
		{
			// use integer for the animation state
			int nAnimState = 0;
			// The state, time and speed must be read and written in this same order; the enum goes
			// through an int because the file only handles primitives.
			f.useInt(ref nAnimState);
			m_nAnimState = (MothershipPartAnimState) nAnimState;
			f.useInt(ref m_nAnimTime);
			f.useFloat(ref m_fAnimSpeed);
		}

		// all the initializer functions for the flame peice
		private void init()
		{
			// default to no entry/exit ports
			m_vEntryPos.set(0, 0);
			m_vExitPos.set(480, 320);
			m_nEntryTime = 3000;
			m_nExitTime = 3000;

			// flame you'll see for this peice
			m_fFlameEntryScale = 1.0f;
			m_fFlameExitScale = 1.0f;
			m_bFlameAnimScale = false;	// default not to animate scale at all
			m_bFlameSpeedScale = true;	// default to scale based on game speed

			// animate in
			m_nAnimState = MothershipPartAnimState.MOTHERSHIP_PART_IN;
			// Starts in the IN state with no time left, so a new part counts as already in and
			// draws at rest.
			m_nAnimTime = -1;
			m_fAnimSpeed = 1.0f;

			// default to having no flames
			m_nFlames = 0;

			// not found yet
			m_bFlamesFound = false;
			
			// force the GUI item to not autosize in gui triggers
			m_bAutoSizeToData = false;

			// find our game scene
			m_pGame = (SceneGame)GlobalMembers.g_pEng.getScene("game", false);
		}

		// find the flame instances that we own
		private void findFlames()
		{
			// start with zero
			m_nFlames = 0;

			// get the flame pieces
			FCHelpers.findAllItemsOfClass<GuiFlame>(this, m_pFlames, ref m_nFlames, 3);

			// remember we found the flames
			m_bFlamesFound = true;
		}
	};
}
