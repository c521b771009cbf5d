/*
 * A GUI item that limits drawing to its own rectangle: render clips to the item's screen position
 * and size, draws through GuiItem, then clears the clip.
 */
namespace FCArcade
{
	public class GuiClipFrame : GuiItem
	{
		public override int getType(){return 13;}		//!< return type of object (cast to derived class)
		public override string getTypeName(){return "Clip Frame";}						//!< return name of type, for debugging
		
		public GuiClipFrame(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize) : this(pOwner, nID, sImg, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
		{
		}
		public GuiClipFrame(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign) : base(pOwner, nID, sImg, vPos, vSize, eAlign)
		{
		}
		public GuiClipFrame(Scene pOwner, PFile pf, int nSaveVersion) : base(pOwner, pf, nSaveVersion)
		{
		}

		public static GuiItem createItem(Scene pOwner, PFile pf, int nSaveVersion)
		{
			return new GuiClipFrame(pOwner, pf, nSaveVersion);
		}

		public override void  render()
		{
			Vec2D pos = getScreenPos();
			Vec2D size = getSize();
			// The clip must be reset after base.render, or everything drawn later stays cut to
			// this frame.
			helper.setClip2D(pos[0], pos[1], size[0], size[1]);
			base.render();
			helper.resetClip2D();
		}
	}
}
