/*
 * Base class for the application object, whose lifecycle hooks (init, update, render, save, pause,
 * shutdown and the rest) are empty virtuals for a subclass to fill in. createApplication always
 * builds an FCApp, so that subclass is the one the program runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PelvoTro
{
	public class FCApplication
	{
		// The app tick rate !
		public static int s_nTickTime = 1000/58;
		
		public static FCApplication createApplication() 
		{
			return new FCApp();
		}
		
		public FCApplication() { }
		
		public virtual void delete() { }
		
		/// <summary>
		/// The base returns an empty string, so a subclass that skips this override has no name.
		/// </summary>
		public virtual string getAppName() { return ""; } //must override
		
		public virtual void registerScenes() { }
		
		public virtual void init() { }
		public virtual void shutdown() { }
		
		/// <summary>
		/// save runs before pause, so an overridden save still happens when the app is suspended.
		/// </summary>
		public virtual void suspend() { save(); pause(); }
		public virtual void resume() { }
		
		public virtual void save() { }
		
		public virtual void pause()	{ }
		
		public virtual void update(int nDt) { }
		
		public virtual void render() { }
		
		public virtual int getGuiVersion() { return 20; }
		
		/// <summary>
		/// Both item hooks return null here, meaning the base knows no user item types.
		/// </summary>
		public virtual GuiItem createUserItem(int nType, Scene owner, Vec2D vPos) { return null; }
		
		public virtual GuiItem loadUserItem(int nType, Scene owner, PFile fp, int nSaveVersion, int nGameSaveVersion) { return null; }
		
		public virtual bool isPaused() { return false; }
	}
}
