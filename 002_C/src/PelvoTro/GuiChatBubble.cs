/*
 * Draws a speech bubble around wrapped label text: a stretched body image sized to the text, an
 * arrow image turned to point at one of six sides, and then the text centred in the body. The
 * bubble size is worked out on each render from the current string and font, so it follows text
 * changes without extra state. Both images are loaded in init and released in Dispose.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelvoTro
{
	public class GuiChatBubble : GuiLabel
	{
		public override int getType()
		{
			return 132;
		}
		
		public override string getTypeName()
		{
			return "Chat Bubble";
		}
		
		public GuiChatBubble(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign = GuiItemAlign.GUI_ALIGN_BL) : base(pOwner, nID, null, null, vPos, vSize, eAlign) { init(); }
		/// <summary>
		/// The base reads its own data first, init then sets defaults, and only after that are
		/// alignment and margin read, so the saved values win and the read order must match the
		/// file.
		/// </summary>
		public GuiChatBubble(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion) 
		{ 
			init();
			m_nAlign = pf.getInt();
			m_fMargin = pf.getFloat();	
		}
		
		public virtual void Dispose()
		{
			GlobalMembers.mgrTexture.unload(ref m_nImgBody);
			GlobalMembers.mgrTexture.unload(ref m_nImgArrow);
		}
		
		public override void render()
		{
			float fScale = GlobalMembers.g_GameState.nSpriteScale;
			
			string sText = m_pText;
			// A string-table id other than -1 overrides the literal text.
			if (m_nText != -1) sText = GlobalMembers.mgrStrings.getString(m_nText);
			
			Vec2D vTL = getScreenPos();
			Vec2D vSize = getSize();
			
			// bubble body
			Vec2D vBubbleSize = new Vec2D();
			// The bubble is the text box plus a margin on each side; its height is the height of
			// the text once wrapped to the item width.
			vBubbleSize[0] = vSize[0] + (2*m_fMargin);
			vBubbleSize[1] = GlobalMembers.mgrFont.getWrapHeight(m_nFont, sText, vSize[0], m_nScale);
			// if text is thin, make box just as wide as text..
			if (vBubbleSize[1] <= GlobalMembers.mgrFont.getFontLineHeight(m_nFont)+1.0f)
				vBubbleSize[0] = GlobalMembers.mgrFont.getStrWidth(m_nFont, sText, m_nScale) + (2*m_fMargin);
			
			// The vertical margin is added after the one-line check, since that check compares the
			// bare text height.
			vBubbleSize[1] += 2*m_fMargin;
			
			Vec2D vBubblePos = vTL;
			Vec2D vArrowPos = vTL;
			float fMargin = m_fMargin;
			
			// Values 0 to 5 pick left, right, bottom, bottom right, top and top right; any other
			// value leaves bubble and arrow at the item's top-left. The bubble is pushed out by
			// the margin toward the arrow side, and bottom or top arrows sit 40 scaled units in
			// from the matching edge.
			switch (m_nAlign)
			{
			case 0: // left
				vBubblePos = new Vec2D(vTL[0], vTL[1]+(vSize[1]-vBubbleSize[1])*0.5f) + new Vec2D(-fMargin, 0);
				vArrowPos = new Vec2D(vTL[0], vTL[1]+vSize[1]*0.5f) + new Vec2D(-fMargin, 0);
				break;
			case 1: // right
				vBubblePos = new Vec2D(vTL[0]+vSize[0]-vBubbleSize[0], vTL[1]+(vSize[1]-vBubbleSize[1])*0.5f) + new Vec2D(+fMargin, 0);
				vArrowPos = new Vec2D(vTL[0]+vSize[0], vTL[1]+vSize[1]*0.5f) + new Vec2D(+fMargin, 0);
				break;
			case 2: // bottom
				vBubblePos = new Vec2D(vTL[0], vTL[1]+vSize[1]-vBubbleSize[1]) + new Vec2D(-fMargin, fMargin);
				vArrowPos = vTL + new Vec2D(40*fScale, vSize[1]) + new Vec2D(-fMargin, +fMargin);
				break;
			case 3: // bottom right
				vBubblePos = vTL + vSize - vBubbleSize + new Vec2D(+fMargin, +fMargin);
				vArrowPos = vTL + new Vec2D(vSize[0]-40*fScale, vSize[1]) + new Vec2D(+fMargin, +fMargin);
				break;
			case 4: // top
				vBubblePos = vTL + new Vec2D(-fMargin, -fMargin);
				vArrowPos = vTL + new Vec2D(40*fScale, 0) + new Vec2D(-fMargin, -fMargin);
				break;
			case 5: // top right
				vBubblePos = vTL + new Vec2D(vSize[0]-vBubbleSize[0], 0) + new Vec2D(+fMargin, -fMargin);
				vArrowPos = vTL + new Vec2D(vSize[0]-40*fScale, 0) + new Vec2D(+fMargin, -fMargin);
				break;
			}
			
			// The body is drawn untinted, taking only the label's alpha.
			WPGL.glColor4f(1,1,1,m_Colour[3]);
			helper.drawImageStretch(m_nImgBody, vBubblePos, vBubbleSize);
			
			// bubble arrow
			WPGL.glPushMatrix();
			
			WPGL.glTranslatef(vArrowPos[0], vArrowPos[1], 0);
			// The arrow image points down by default: left alignment mirrors and rotates it, right
			// rotates it, and both top alignments flip it vertically.
			if (m_nAlign == 0) { WPGL.glScalef(-1, 1, 1); WPGL.glRotatef(-90, 0, 0, 1); }
			if (m_nAlign == 1) { WPGL.glRotatef(-90, 0, 0, 1); }
			if (m_nAlign == 4 || m_nAlign == 5) { WPGL.glScalef(1, -1, 1); }
			
			Vec2D vArrowImgSize = GlobalMembers.mgrTexture.getImgSize(m_nImgArrow);
			GlobalMembers.mgrTexture.apply(m_nImgArrow);
			// The arrow is centred across its anchor and starts 6 scaled units before it, so it
			// overlaps the body edge.
			helper.fillRect(-vArrowImgSize[0]*0.5f, -6*fScale, vArrowImgSize[0], vArrowImgSize[1]);
			
			WPGL.glPopMatrix();
			
			// text
			PColour cOutline = m_outlineColor;
			// Outline, shadow and alternate colours have their alpha multiplied by the label alpha
			// so the whole text fades together.
			cOutline[3] *= m_Colour[3];
			PColour cShadow = m_shadowColor;
			cShadow[3] *= m_Colour[3];
			PColour cAlt = m_altColour;
			cAlt[3] *= m_Colour[3];
			// Font state is pushed and later popped so these settings don't leak into other text
			// drawing.
			GlobalMembers.mgrFont.pushState();
			GlobalMembers.mgrFont.setFill(true, m_Colour);
			GlobalMembers.mgrFont.setOutline(m_nOutlineType, m_fOutlineRadius, cOutline);
			GlobalMembers.mgrFont.setShadow(m_bShadowed, m_vShadowOffset, cShadow);
			GlobalMembers.mgrFont.setAlternateFill(cAlt);
			Vec2D vPos = vBubblePos + (vBubbleSize*0.5f);
			// Text is placed at the bubble's centre and wraps at the item width, not the bubble
			// width.
			GlobalMembers.mgrFont.renderStrWrap(m_nFont, sText, vPos[0], vPos[1], vSize[0], 34, m_nScale);
			GlobalMembers.mgrFont.popState();
			
			renderKids();
		}
		
		private void init()
		{
			m_nImgBody = GlobalMembers.mgrTexture.load("buffs/tute_bubble.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			m_nImgArrow = GlobalMembers.mgrTexture.load("buffs/tute_bubble_arrow.png", PtoImgFormat.IMG_FORMAT_RGBA, false, false);
			
			m_nAlign = 0; // left
			m_fMargin = 30;
			m_nFont = 3;
			m_Colour = GlobalMembers.g_cDarkBlue;
			// Automatic sizing is turned off, so the item keeps the size it was given.
			m_bAutoSizeToData = false;
		}
		
		private int m_nAlign;
		private float m_fMargin;
		private int m_nImgBody;
		private int m_nImgArrow;
	}
}
