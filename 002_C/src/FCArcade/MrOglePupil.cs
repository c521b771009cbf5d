/*
 * Draws a pupil that follows the pointer inside a parent eye and can sweep across it in a spin.
 * m_vLook is a look offset kept within unit length while idle. lookAt sets m_vLookTarget,
 * normalising screen coordinates against the distance to each screen edge, and update eases
 * m_vLook toward it when not spinning. Mouse drags average pointer deltas into m_vSpinVel. While
 * m_bSpinning is set, update decays that velocity and slides the look along its direction,
 * wrapping between -2 and 2. render hides the pupil beyond 1.1 and otherwise fits it inside the
 * item, shrunk to the parent eye image's scale.
 */
using System;

namespace FCArcade
{
	public class MrOglePupil : GuiItem
	{
		public override int getType() { return (int)CustomGuis.GUI_ITEM_MR_OGLE_PUPIL; }
		public override String getTypeName() { return "Mr. Ogle Pupil"; }

		protected bool m_bInGame;
		protected bool m_bSpinning;
		protected Vec2D m_vLook = new Vec2D(0);
		protected Vec2D m_vLookTarget = new Vec2D(0);
		protected Vec2D m_vSpinVel = new Vec2D(0);
		protected Vec2D m_vSpinOrigin = new Vec2D(0);

		//--------------------------------------------------------------
		public MrOglePupil(Scene pOwner,PFile pf,int nSaveVersion) : base(pOwner,pf,nSaveVersion) {
			create(pOwner);
		}
		public MrOglePupil(Scene pOwner,int nID,Vec2D vPos,Vec2D vSize,GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner,nID,null,vPos,vSize,eAlign) {
			create(pOwner);
		}

		//--------------------------------------------------------------
		public override void update(int nDT) {
			if (m_bSpinning) {
				// The decay is per call and does not depend on nDT.
				m_vSpinVel *= 0.8f;
				if (m_vSpinVel.mag() < 0.001f) {
					// end the spin
					m_bSpinning = false;
					// If the spin stops with the pupil out of view, it is placed one unit behind
					// the origin against the spin direction and eased back to the origin, so it
					// re-enters from the opposite side.
					if (m_vLook.mag() > 1.1f) {
						Vec2D dir = m_vSpinVel;
						dir.normalise(1);
						m_vLook = m_vSpinOrigin - dir;
						m_vLookTarget = m_vSpinOrigin;
					}
				}
				else {
					m_vLook += m_vSpinVel * 0.1f;
					Vec2D dir = m_vSpinVel;
					dir.normalise(1);
					float dist = m_vLook.dot(dir);
					// The wrap keeps the pupil travelling through -2..2 along the spin direction.
					// For example, dist 2.5 becomes -2 + IEEERemainder(0.5, 4) = -1.5.
					if (dist > 2.0f)
						dist = (float)(-2.0 + Math.IEEERemainder(dist - 2.0f,4.0));
					m_vLook = m_vSpinOrigin + dir * dist;
					m_vLookTarget = m_vLook;
				}
			}
			else {
				m_vSpinVel *= 0.2f;
				// Easing moves 0.01 units per millisecond toward the target.
				FCHelpers.matchV(ref m_vLook,ref m_vLookTarget,0.01f * nDT);
			}
		}

		//--------------------------------------------------------------
		public override void render() {
			if (m_vLook.mag() > 1.1f)
				return;

			float fxScale = 1.0f;
			float fyScale = 1.0f;

			GuiItem pOwner = this.getParent();
			if (pOwner != null && pOwner.getType() == (int)CustomGuis.GUI_ITEM_MR_OGLE) {
				Vec2D vChildSize = pOwner.getSize();
				Vec2D vImgSize = GlobalMembers.mgrTexture.getImgSize(pOwner.getImage());
				float fxRatio = vChildSize[0] / vImgSize[0];
				float fyRatio = vChildSize[1] / vImgSize[1];
				// The pupil only ever shrinks. An eye drawn at 50x100 over a 100x100 image gives
				// ratios 0.5 and 1, so the scale is 0.5; an eye drawn larger than its image keeps
				// scale 1.
				float fRatio = (fxRatio < 1 || fyRatio < 1) ? Math.Min(fxRatio,fyRatio) : 1;
				fxScale = fRatio;
				fyScale = fRatio;
			}

			if (m_bInGame) {
				// In the game scene the inverse sprite scale is applied as well.
				fxScale *= GlobalMembers.g_GameState.nSpriteScaleInv;
				fyScale *= GlobalMembers.g_GameState.nSpriteScaleInv;
			}

			Vec2D pos = getScreenPos() + (getSize() * 0.5f);
			Vec2D si = GlobalMembers.mgrTexture.getImgSize(getImage());
			si[0] = si[0] * fxScale;
			si[1] = si[1] * fyScale;

			// Per axis, the offset is look times half the free space between item and pupil, so a
			// look of ±1 puts the pupil's edge on the item's edge.
			Vec2D lookVec = pos + (m_vLook * (getSize() - si) * 0.5f);
			
			m_Colour.apply();
			GlobalMembers.mgrTexture.apply(getImage());
			helper.fillRect(lookVec - (si * 0.5f), si);
		}

		//--------------------------------------------------------------
		public void create(Scene pOwner) {
			if (getImage() == -1) {
				m_bAutoSizeToData = false;
				setImage("ui/helper_pupil.png");
			}

			m_bDown = false;
			m_bSpinning = false;
			m_vLook = m_vLookTarget = new Vec2D(0.8f,0);

			// The in-game flag depends only on the owning scene being named "game".
			m_bInGame = String.Compare(pOwner.m_sName,"game") == 0;
		}

		//--------------------------------------------------------------
		public virtual void Dispose() {}

		//--------------------------------------------------------------
		public void globalMouseEvent(ref PtEvent e) {
			// update look
			lookAt(new Vec2D(e.nx,e.ny),true);

			// handle spin events
			if (e.type == PTEventType.PTE_MOUSE_DOWN) {
				m_bSpinning = false;
				m_vSpinVel.set(0,0);
				m_bDown = true;
			}
			else if (e.type == PTEventType.PTE_MOUSE_MOVE) {
				if (m_bDown) {
					// Each drag delta is averaged with the previous velocity, smoothing jittery
					// moves.
					m_vSpinVel = (m_vSpinVel + new Vec2D(e.dx,e.dy)) * 0.5f;
				}
			}
			else if (e.type == PTEventType.PTE_MOUSE_UP) {
				m_bDown = false;
			}
		}
		//--------------------------------------------------------------
		public void lookAt(Vec2D vTarget,bool bScreenSpace = false) {
			m_vLookTarget = vTarget;

			// screen space input
			if (bScreenSpace) {
				// find center of control
				Vec2D center = getScreenPos() + (getSize() * 0.5f);
				// The centre is mapped into screen space with the game scale and offset so it
				// matches event coordinates.
				if (m_bInGame) {
					// compensate for game offset
					center[0] = center[0] * GlobalMembers.g_GameState.nGameScale;
					center[1] = center[1] * GlobalMembers.g_GameState.nGameScale;
					center += GlobalMembers.g_GameState.vGameOffset;
				}

				// look should go from center %50 from edge of center to screen edge
				m_vLookTarget -= center;
				// Each axis is divided by the distance from the centre to that screen edge. With
				// centre x 100 on a 500-wide screen, a pointer at x 300 gives 200 / 400 = 0.5, and
				// the pointer at either edge gives ±1.
				if (m_vLookTarget[0] > 0)
					m_vLookTarget[0] /= (GlobalMembers.g_pEng.getScreenWidth() - center[0]);
				else
					m_vLookTarget[0] /= center[0];
				if (m_vLookTarget[1] > 0)
					m_vLookTarget[1] /= (GlobalMembers.g_pEng.getScreenHeight() - center[1]);
				else
					m_vLookTarget[1] /= center[1];
			}

			float fMag = m_vLookTarget.mag();
			// Targets longer than one are scaled back to unit length, keeping the pupil inside the
			// eye.
			if (fMag > 1)
				m_vLookTarget *= (1 / fMag);
		}

		//--------------------------------------------------------------
	};
}
