/*
 * A label that has a drop shadow switched on by default. init enables it with a half-transparent
 * black colour, offsets it downward by one sprite-scale unit and turns the font outline off. The
 * setShadow overloads store a flag, colour and offset; the shorter forms default to opaque white
 * and, with one argument, a zero offset. renderText draws with the font manager. It picks the text
 * source, shifts the screen position to the anchor given by the alignment bits, and wraps to the
 * item width when m_bWrap is set.
 */
using System;

namespace FCArcade
{
	public class GuiShadowLabel : GuiLabel
	{
		public override int getType() { return (int)CustomGuis.GUI_ITEM_SHADOW_LABEL; }
		public override String getTypeName() { return "Shadow Label"; }

		//--------------------------------------------------------------
		public GuiShadowLabel(Scene pOwner,int nID,int nText,Vec2D vPos,Vec2D vSize,GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner,nID,nText,null,vPos,vSize,eAlign) {
			init();
		}

		//--------------------------------------------------------------
		public GuiShadowLabel(Scene pOwner,PFile pf,int nSaveVersion) : base(pOwner,pf,nSaveVersion) {
			init();
		}

		//--------------------------------------------------------------
		public override void render() {
			base.render();
		}

		//--------------------------------------------------------------
		public void setShadow(int bEnable,Vec2D vOffset) {
			setShadow(bEnable,vOffset,new PColour(1f,1f,1f,1f));
		}

		//--------------------------------------------------------------
		public void setShadow(int bEnable) {
			setShadow(bEnable,Vec2D.vZERO,new PColour(1f,1f,1f,1f));
		}

		//--------------------------------------------------------------
		public void setShadow(int bEnable,Vec2D vOffset,PColour colour) {
			// Any nonzero value enables the shadow.
			m_bShadowed = bEnable != 0;
			m_shadowColor = colour;
			m_vShadowOffset = vOffset;
		}

		//--------------------------------------------------------------
		protected void renderText() {
			// use str if it has one, else use text id
			String tmpStr = m_pText;

			// A text id other than -1 takes precedence over the raw string held in m_pText.
			if (m_nText != -1)
				tmpStr = GlobalMembers.mgrStrings.getString(m_nText);

			Vec2D tmpPos = getScreenPos();
			// A fresh vector is built so the alignment offsets below change only this local
			// position.
			Vec2D pos = new Vec2D(tmpPos[0],tmpPos[1]);

			// Vertical centring is tested first, so it wins if both vertical bits are set. A
			// 40-unit-high item with TEXT_VCENTER moves the anchor up 20.
			if (((uint)m_nAlign & (uint)TextAllignment.TEXT_VCENTER) == (uint)TextAllignment.TEXT_VCENTER)
				pos[1] += getSize()[1] * 0.5f;
			else if (((uint)m_nAlign & (uint)TextAllignment.TEXT_VBOTTOM) == (uint)TextAllignment.TEXT_VBOTTOM)
				pos[1] += getSize()[1]; 

			if (((uint)m_nAlign & (uint)TextAllignment.TEXT_HCENTER) == (uint)TextAllignment.TEXT_HCENTER)
				pos[0] += getSize()[0] * 0.5f;
			else if (((uint)m_nAlign & (uint)TextAllignment.TEXT_HRIGHT) == (uint)TextAllignment.TEXT_HRIGHT)
				pos[0] += getSize()[0];

			// Blend mode and colour are set right before the font call so the text picks up this
			// label's own blend and tint.
			helper.setBlend(m_eBlendMode,false);
			WPGL.glColor4f(m_Colour[0],m_Colour[1],m_Colour[2],m_Colour[3]);
			if (m_bWrap)
				GlobalMembers.mgrFont.renderStrWrap(m_nFont,tmpStr,pos[0],pos[1],getSize()[0],m_nAlign,m_nScale);
			else
				GlobalMembers.mgrFont.renderStr(m_nFont,tmpStr,pos[0],pos[1],m_nAlign,m_nScale);
		}

		//--------------------------------------------------------------
		private void init() {
			m_bShadowed = true;
			m_shadowColor.set(0,0,0,0.5f);
			// A negative y offset scaled by the sprite scale places the shadow one scaled unit
			// below the text.
			m_vShadowOffset.set(0,-1.0f * GlobalMembers.g_GameState.nSpriteScale);
			m_nOutlineType = FontOutline.OUTLINE_NONE;
		}
	};
}
