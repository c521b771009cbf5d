using System;
using FCArcade;

namespace FCArcade
{
    // Gui that displays scores for last 50 games
    public class GuiGraph : GuiItem
    {
        /// <summary>
        /// Bar and separator sizes below are multiplied by the sprite scale, so these are in
        /// unscaled pixels.
        /// </summary>
        internal static class GuiGraphConstants{
            public const int GRAPH_MARGIN = 2;
            public const int TOP_MARGIN = 5;
            public const int COLUMN_GAP = 1;
            public const int MIN_HEIGHT = 1;
        };
  
        private int m_nMode = 0;        // Mode of data to display
        private int m_nColumns = 0;     // Number of columns to display

        // Since scores are always displayed for all positions, we can use indirection to
        // change the position of each column.
        private int[] m_nColumnIndex=new int[20]; // Score indices

        /// <summary>
        /// -1 when no history entry is dated; otherwise always below m_nColumns.
        /// </summary>
        private int m_nMaxColumn = 0;  // Maximum (highest) score
        private int m_nSelection = 0;  // Current selection

        public override int getType (){return 104;}
        public override string getTypeName (){return "Score Graph";}
          
        public GuiGraph(Scene pOwner, PFile pf, int nSaveVersion):base( pOwner, pf, nSaveVersion) 
        { 
            init(); 
        }
        public GuiGraph(Scene pOwner, int nID, string sImg, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign= GuiItemAlign.GUI_ALIGN_BL):base( pOwner, nID, sImg, vPos, vSize, eAlign) 
        { 
            init(); 
        }
        public static GuiGraph createItem (Scene pOwner, PFile pf, int nSaveVersion)
        { 
            return (new GuiGraph(pOwner, pf, nSaveVersion)); 
        }
   
        public void init ()
        {
            m_nMode = 0;
            // -1 means no selection; updateColumns sets it to 0 whenever at least one column
            // exists.
            m_nSelection = -1;
            updateColumns();
        }
   
        // Change graph mode
        public void setMode(int nMode)
        {
            m_nMode = nMode;
            m_nSelection = -1;
            updateColumns();
        }
   
        // Return number of columns being displayed
        public int getNumColumns()
        {
            return m_nColumns;
        }

        // Return the maximum column
        public int getMaxCoumn()
        {
            return m_nMaxColumn;
        }
   
        // Return the currently selected column
        public int getSelection()
        {
            return m_nSelection;
        }
   
        // Return index of specific column
        public int getColumnIndex (int nColumn)
        {
            if( nColumn<0 || nColumn>=m_nColumns)
                return 0;
            return m_nColumnIndex[nColumn];
        }

        // Return X offset of indexed column
        public float getColumnOffset (int nColumn)
        {
            if( nColumn<0 || nColumn>m_nColumns)
                return 0.0f;
            // Determine granularity (min 6 columns)
            float nScale = GlobalMembers.g_GameState.nSpriteScale;
            Vec2D vSize = getSize() - (new Vec2D((GuiGraphConstants.GRAPH_MARGIN*2)*nScale));
            // With fewer than 6 games bars keep a sixth of the width, e.g. 100 px at scale 1 gives
            // (100-5)/6, about 15.8 px per bar.
            int nGran = (int) MathHelpers.max(6.0f,m_nColumns);
            float fColW = (vSize[0]-(nGran-1)*nScale)/nGran;
            // Matches the border offset render adds only while GRAPH_MARGIN is 2.
            float fGap = 2.0f*nScale;
            // Column 0 is the rightmost bar, as in render; the result is the bar centre relative
            // to the item's screen position.
            return fGap+(m_nColumns-nColumn-1)*(fColW+GuiGraphConstants.COLUMN_GAP*nScale) + (0.5f*fColW);
        }
   
        // Render
        public override void render()
        {
            // Abort if hidden
            if( m_bHidden)
                return;

            // Get info
            float nScale = GlobalMembers.g_GameState.nSpriteScale;
            float fAlpha = m_Colour[3]; 
            Vec2D vPos = new Vec2D(getScreenPos());
            Vec2D vSize = new Vec2D(getSize());

            // Colors
            PColour clUsed = new PColour(0,144,255,255);
            PColour clNow = new PColour(255,255,139,255);
            PColour clSelected = new PColour(255,255,255,255);

            // Skip border
            vPos += new Vec2D(GuiGraphConstants.GRAPH_MARGIN*nScale);
            vSize -= new Vec2D(GuiGraphConstants.GRAPH_MARGIN*2*nScale);

            // Determine score with maximum bar height
            int i;
            int nMaxIndex = 0;
            // With no dated entry the scale comes from history entry 0.
            if( m_nMaxColumn>=0)
                nMaxIndex = m_nColumnIndex[m_nMaxColumn];
            float fMaxScore = (float) GlobalMembers.g_pProfile.m_pScoreHistory[m_nMode, nMaxIndex].nScore;
            // The floor keeps low scores from filling the full height, e.g. a best of 250 draws at
            // half height.
            if( fMaxScore<500.0f)
                fMaxScore = 500.0f;
          
            // Determine granularity and column width (min 6 columns)
            int nGran = (int) MathHelpers.max(6.0f,m_nColumns);
            float fColW = (vSize[0]-(nGran-1)*nScale)/nGran;

            float nTopMargin = GuiGraphConstants.TOP_MARGIN*nScale;
            float fHeightPixels = vSize[1]-nTopMargin;

            // Step through all columns, drawing the bars
            int j;
            float fX = 0.0f;
            GlobalMembers.mgrTexture.remove(false);
            // Drawn from the last column down, so column 0 ends up rightmost; getColumnOffset
            // assumes this order.
            for ( j=m_nColumns-1;j>=0;j--)
            {
                // Lookup score to display
                int nScore = m_nColumnIndex[j];

                // Determine height of bar for this datapoint
                ulong nDataScore = GlobalMembers.g_pProfile.m_pScoreHistory[m_nMode, nScore].nScore;
                // A zero score still gets a bar MIN_HEIGHT scaled pixels tall.
                float fHeight = MathHelpers.max(GuiGraphConstants.MIN_HEIGHT*nScale, (float)nDataScore/fMaxScore*fHeightPixels);

                // Set bar colour
                if( j==m_nSelection)
                {
                    // The selection colour takes priority over the highest-score colour on the
                    // same column.
                    clSelected.apply(fAlpha);
                }
                else
                {
                    if( j==m_nMaxColumn)
                            clNow.apply(fAlpha);
                        else
                        clUsed.apply(fAlpha);
                }
                // Draw bar
                helper.fillRect(vPos[0]+fX,vPos[1],fColW,fHeight);
                fX += fColW+GuiGraphConstants.COLUMN_GAP*nScale;
            }
            

            // Draw column separators
            fX = 0.0f;
            // Separators are drawn for all nGran slots, so empty slots are marked too, and
            // overhang the area by 2 scaled pixels top and bottom.
            for ( i=0;i<nGran;i++)
            {
                PColour clColSep = new PColour(34,37,120,255);
                clColSep.apply(fAlpha);
                helper.fillRect(vPos[0]+fX+fColW,vPos[1]-2*nScale,(GuiGraphConstants.COLUMN_GAP*nScale),vSize[1]+4*nScale);
                fX += fColW+GuiGraphConstants.COLUMN_GAP*nScale;
            }
            // And draw children
            base.render();
        }
        // Handle touch event
        public override bool mouseEvent(PtEvent e)
        {
            // Let children receive the event - if it is take, then we are done
            if( base.mouseEvent(e))
                return true;

            // Only touch slot 1, the first finger in InputTouch, selects columns.
            if( e.val!=1)
                return false;
        
            // Only allow mouse down (i.e. not hover etc.)
            if( e.type!=PTEventType.PTE_MOUSE_DOWN)
                return false;

            if( !pointOver(new Vec2D(e.nx,e.ny)))
                return false;

            // Find closest datapoint
            Vec2D vPos = getScreenPos();
            float fBestDist = -1.0f;
            int nBest = -1;
            int i;
            // Nearest column by horizontal distance only.
            for ( i=0;i<m_nColumns;i++)
            {
                float fX = vPos[0] + getColumnOffset(i);
                float fDist = Math.Abs(e.nx-fX);
                if( fBestDist<0.0f || fDist<fBestDist)
                {
                    fBestDist = fDist;
                    nBest = i;
                }
            }
        
            // Select it?
            if( nBest>=0 && nBest!=m_nSelection)
            {
                m_nSelection = nBest;
                GlobalMembers.mgrSound.play(SoundConstant.SND_BUTTON,false);
            }

            // Returns false even after a selection change, so the event is not reported as taken.
            return false;
        }

        private void updateColumns ()
        {
            // Determine number of columns
            m_nColumns = 0;
            int i;


            // History holds 50 entries; the newest dated index sets the column count, capped at 20
            // to fit m_nColumnIndex.
            for(i = 49; i >= 0; i--)
            {
                if(GlobalMembers.g_pProfile.m_pScoreHistory[m_nMode, i].nDate > 0)
                {
                    m_nColumns = (int)MathHelpers.min((float)i + 1, 20.0f);
                    break;
                }
            }

            // Determine highest score
            ulong nCurrentScore = 0;
            int nCurrentIndex = 0;
            m_nMaxColumn = -1;
            // Continues from the index found above; if nothing was dated i is already -1 and this
            // loop is skipped. '>=' lets ties go to the lower index.
            for(; i >= 0; i--)
            {
                ulong nScore = GlobalMembers.g_pProfile.m_pScoreHistory[m_nMode, i].nScore;
                if(nScore >= nCurrentScore)
                {
                    // A best score older than column 19 is shown in the last column, e.g. a best
                    // at entry 35 puts entry 35 in column 19 in place of entry 19.
                    m_nMaxColumn = (int)MathHelpers.min((float)i, 19.0f);
                    nCurrentIndex = i;
                    nCurrentScore = nScore;
                }
            }

            // Update score indices
            for(i = m_nColumns - 1; i >= 0; i--)
            {
                if(i == m_nMaxColumn)
                {
                    m_nColumnIndex[i] = nCurrentIndex;
                }
                else
                {
                    // Every other column shows the history entry of the same index.
                    m_nColumnIndex[i] = i;
                }
            }

            // Select most recent column, if there is one
            if(m_nColumns > 0)
                m_nSelection = 0;
        }
    }
}
