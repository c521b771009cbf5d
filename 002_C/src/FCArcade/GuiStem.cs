namespace FCArcade
{
	// Public Class: GuiStem -- Top level item for all gui, used to grow tree.  Never needs to exist.
	public class GuiStem : GuiItem
	{
		protected bool m_bDisableSL;

		
		public GuiStem(Scene pOwner)
			: base(pOwner, -1, null, Vec2D.vZERO, GlobalMembers.g_pEng.getScreenSize(false), GuiItemAlign.GUI_ALIGN_ABSOLUTE)
		{
			m_bMoveable = false;
			m_bDisableSL = false;

			m_vSizeL = GlobalMembers.g_pPlatform.getLandscapeSize();
			m_vSizeP = GlobalMembers.g_pPlatform.getPortraitSize();
		}

		// Constructor:
		// owner - Which scene this gui is managed by.
		
		// Group: Gui functions
		public override int getType()
		{
			return 1;
		}
		public override string getTypeName()
		{
			return "Stem";
		}
		
		/* Function: disableSaveLoad
		 * Disables save/load in this gui, so the data used shouldn't be saved.
		 */
		public void disableSaveLoad(bool bDisabled)
		{
			m_bDisableSL = bDisabled;
		}
		
		/* Function: isSaveLoadDisabled
		 * Does this gui have save/load disabled?
		 */
		public bool isSaveLoadDisabled()
		{
			return m_bDisableSL;
		}
		
		/* Function: getFreeIds
		 * Gets an ID that is not used by this scene.  The section of IDs after the one returned are free
		 * for ID ranges of count nCount.
		*/
		public int getFreeIds(int nCount)
		{
			// Search starts at 1000 and steps in blocks of nCount; an nCount of 0 skips the check
			// and returns 1000.
			int nTestID = 1000;
			int nCur = 0;
			do
			{
				// Check for collisions
				for( nCur = 0; nCur < nCount; nCur++ )
					if( getItem( nTestID + nCur, 0 ) != null )
						break;

				// Step past the tested block even when it was free, so the result subtracts
				// nCount: with nCount 3 and 1000-1002 unused, this gives 1000.
				nTestID += nCount;
			} while( nCur < nCount );

			return nTestID - nCount;
		}
		
	}
}
