/*
 * Keeps the table of achievements read from an XML layout, marks entries earned and shows up to
 * three slide-in popups for newly earned ones. init clears the three popup slots, and load then
 * fills m_vAchievements, the icon atlas data and the optional popup panels. achieve finds an entry
 * by name, records its time and claims a free slot. update animates and frees the slots each
 * frame, and renderOverlay draws them. drawIcon maps an entry's atlas cell onto a quad for the
 * popups and for any other caller. Two debug settings reach settingChanged to grant or clear every
 * entry.
 */
namespace FCArcade
{
	using Microsoft.Xna.Framework.GamerServices;
    using System;
    using System.Collections.Generic;
	using System.IO;
    using System.Xml.Linq;

    /// <summary>
    /// One achievement: earned flag and time, points, atlas coordinates already scaled to UV, and a
    /// title and description held both as string IDs and as resolved text.
    /// </summary>
    public class AchievementInfo
	{
		public bool bAchieved;
		
		public bool bSeen;
		
		/// <summary>
		/// Set from GlobalMembers.time() when earned, or to the time passed to the two-argument
		/// achieve; 0 while not earned.
		/// </summary>
		public int tAchieved;
		
		public int nPoints;
		
		/// <summary>
		/// Texture coordinates of the icon's top-left corner in the atlas, set in load as cell
		/// index times m_nIconSizeUV.
		/// </summary>
		public float u;
		
		public float v;
		
		public string pNameW;
		
		public string pTitleW;
		
		public string pDescW;
		
		/// <summary>
		/// -1 means there is no string ID, so pTitleW is never filled from the string table and
		/// stays null after load.
		/// </summary>
		public int nTitle;
		
		public int nDesc;

	    /// <summary>
	    /// Orders by earning time and breaks ties with a culture-sensitive title comparison; e.g.
	    /// an entry earned at 400 comes before one earned at 900 whatever the titles, while two
	    /// entries both earned at 500 are ordered by title.
	    /// </summary>
	    public static bool operator <(AchievementInfo self, AchievementInfo rhs)
	    {
            if (self.tAchieved == rhs.tAchieved)
                return string.Compare(self.pTitleW, rhs.pTitleW) < 0;
            else
                return self.tAchieved < rhs.tAchieved;
	    }
	    /// <summary>
	    /// Mirror of the &lt; operator, using the same time-then-title rule.
	    /// </summary>
	    public static bool operator >(AchievementInfo self, AchievementInfo rhs)
	    {
            if (self.tAchieved == rhs.tAchieved)
	            return string.Compare(self.pTitleW, rhs.pTitleW) > 0;
            else
                return self.tAchieved > rhs.tAchieved;
	    }
	}
	
	public class ManagerAchievements : Scene, SettingsHandler
	{
		/// <summary>
		/// Engine total time until which a second tap on a popup counts as a double tap; -1 after
		/// init.
		/// </summary>
		protected int m_nTapTime;
		
		/// <summary>
		/// Set by update while any slot is live; checkClick and renderOverlay do nothing while it
		/// is false.
		/// </summary>
		protected bool m_bRender;
		
		/// <summary>
		/// Icon edge in pixels: the layout's size attribute, or 32 when that is 0, multiplied by
		/// the file scale.
		/// </summary>
		protected float m_nIconSize;
		
		/// <summary>
		/// Icon edge as a fraction of the atlas width, which is the step between atlas cells in UV
		/// space.
		/// </summary>
		protected float m_nIconSizeUV;
		
		protected float m_nScale;
		
		protected int m_nImgIcons;
		
		protected int m_nImgBg;
		
		/// <summary>
		/// Width of the layout's first child, the narrowest a popup panel may become when achieve
		/// resizes it.
		/// </summary>
		protected float m_nMinSize;
		
		protected int m_nSound;
		
		/// <summary>
		/// Sum of points over all loaded entries, checked against 200 at the end of load.
		/// </summary>
		protected int m_nTotalPoints;
		
		/// <summary>
		/// Scene name used by pushAchievementsScene; while it is empty nothing is pushed.
		/// </summary>
		protected string m_sAchievementScene;

		protected List<AchievementInfo> m_vAchievements = new System.Collections.Generic.List<AchievementInfo>();
		
		/// <summary>
		/// Three popup slots; nID -1 marks a free slot, and any other value indexes
		/// m_vAchievements.
		/// </summary>
		protected ManagerAchievements.AchievementIcon[] m_Icons = new ManagerAchievements.AchievementIcon[3];

	    public ManagerAchievements() : base("ManagerAchievements")
	    {
	        this.m_sAchievementScene = "";
	    }
		
		/// <summary>
		/// Earns an achievement by name and returns its points, or 0 when the name is unknown or
		/// the entry was already earned. A popup is queued only when one of the three slots is
		/// free; otherwise the points still count, but no popup or sound appears.
		/// </summary>
		public int achieve(string nName)
		{
			int a;
			// Linear search; a ends equal to Count when no pNameW matches.
			for (a = 0;a < this.m_vAchievements.Count;a++)
			{
				if (nName == this.m_vAchievements[a].pNameW)
				{
					break;
				}
			}
			if (a == this.m_vAchievements.Count)
			{
				helper.showError(string.Format("Unknown achievement [{0:D}].", nName));
				return 0;
			}
			AchievementInfo pInfo = this.m_vAchievements[a];
			if (pInfo.bAchieved)
			{
				return 0;
			}
			pInfo.bAchieved = true;
			pInfo.tAchieved = GlobalMembers.time();
			// Claim the first slot whose nID is -1.
			int nIcon = 0;
			while (nIcon < 3)
			{
				if (this.m_Icons[nIcon].nID == -1)
				{
					break;
				}
				nIcon++;
			}
			if (nIcon == 3)
			{
				return pInfo.nPoints;
			}
			this.m_Icons[nIcon].nID = a;
			this.m_Icons[nIcon].nTime = 3000;
			// Start one icon height above the top so that update can ease the popup down into
			// view.
			this.m_Icons[nIcon].y = -this.m_nIconSize;
			if (this.m_Icons[nIcon].pGui != null)
			{
				// Fits the panel width to the new title. The label is measured before and after
				// its text is set, only the width change is kept, and that change is added to the
				// size of item 267939048. Example: the label grows from 100 to 140 wide and that
				// item is 220x36, giving 260x36.
				GuiLabel pLabel = (GuiLabel)this.m_Icons[nIcon].pGui.getItem(152743451, 0);
				if (pLabel != null)
				{
					Vec2D vSize = pLabel.getSize();
					if (pInfo.nTitle != -1)
					{
						pLabel.setText(pInfo.nTitle);
					}
					else
					{
						pLabel.setText(pInfo.pTitleW);
					}
					pLabel.sizeToData(true);
					vSize = pLabel.getSize() - vSize;
					// Zero the height change so the panel only widens or narrows.
					vSize[1] = (float)0;
					GuiItem pIcon = this.m_Icons[nIcon].pGui.getItem(267939048, 0);
					vSize = vSize + pIcon.getSize();
					// Example: the label shrinks by 30 against a 200-wide item, giving 170; with
					// m_nMinSize at 220 the label is padded by 50 and the panel is set to 220.
					if (vSize[0] < this.m_nMinSize)
					{
						float nWidthMissing = this.m_nMinSize - vSize[0];
						pLabel.setSize(pLabel.getSize() + new Vec2D((float)nWidthMissing, (float)0));
						vSize[0] = this.m_nMinSize;
					}
					pIcon.setSize(new Vec2D(vSize));
					this.m_Icons[nIcon].pGui.setSize(new Vec2D(vSize));
				}
			}
			GlobalMembers.mgrSound.play(this.m_nSound, false);
			return pInfo.nPoints;
		}
		
		/// <summary>
		/// Records an achievement with a given time and no popup or sound, and returns its points;
		/// an unknown name gives 0 with no error. An already earned entry rejects an earlier nTime
		/// and returns 0, while an equal or later nTime overwrites the stored time and still
		/// returns the points.
		/// </summary>
		public int achieve(string name, int nTime)
		{
			int a;
			for (a = 0;a < this.m_vAchievements.Count;a++)
			{
				if (name == this.m_vAchievements[a].pNameW)
				{
					break;
				}
			}
			if (a == this.m_vAchievements.Count)
			{
				return 0;
			}
			AchievementInfo pInfo = this.m_vAchievements[a];
			if (pInfo.bAchieved && nTime < pInfo.tAchieved)
			{
				return 0;
			}
			pInfo.bAchieved = true;
			pInfo.tAchieved = nTime;
			return pInfo.nPoints;
		}
		
		/// <summary>
		/// Both settings act as one-shot triggers: the value is set to true and bReset is raised on
		/// the setting itself. Grant all stamps the current time only on entries not yet earned, so
		/// earlier times are kept.
		/// </summary>
		public void settingChanged(ValInfo pUpdatedVersion)
		{
			if (String.Compare("achievements_grant_all", pUpdatedVersion.sName) == 0)
			{
				pUpdatedVersion.value.b = (bool)(bool)true;
				pUpdatedVersion.bReset = true;
				for (int i = 0; i < this.m_vAchievements.Count;i++)
				{
					if (!this.m_vAchievements[i].bAchieved)
					{
						this.m_vAchievements[i].bAchieved = true;
						this.m_vAchievements[i].tAchieved = GlobalMembers.time();
					}
				}
			}
			else if (String.Compare("achievements_remove_all", pUpdatedVersion.sName) == 0)
			{
				pUpdatedVersion.value.b = (bool)(bool)true;
				pUpdatedVersion.bReset = true;
				this.reset();
			}
		}
		
		/// <summary>
		/// Clears the popup slots, counters and texture handles, and registers this object for the
		/// two debug settings. Run it before load, because it nulls the popup panels that load
		/// creates.
		/// </summary>
		public bool init()
		{
			helper.sysLog("Init: Achievement Manager");
			for (int a = 0;a < 3;a++)
			{
				this.m_Icons[a].nID = -1;
				this.m_Icons[a].nTime = (int)(0);
				this.m_Icons[a].pGui = null;
			}
			this.m_nTotalPoints = 0;
			this.m_nImgBg = this.m_nImgIcons = -1;
			this.m_nSound = -1;
			this.m_nScale = 1f;
			this.m_nTapTime = -1;
			GlobalMembers.mgrSettings.getVarB("achievements_grant_all", true);
			GlobalMembers.mgrSettings.setHandler("achievements_grant_all", this);
			GlobalMembers.mgrSettings.getVarB("achievements_remove_all", true);
			GlobalMembers.mgrSettings.setHandler("achievements_remove_all", this);
			this.m_Gui.disableSaveLoad(false);
			return (bool)((bool)true);
		}
		
		public void shutdown()
		{
			helper.sysLog("Shutdown: Achievement Manager");
			this.m_Gui.removeAllChildren();
			GuiItem.finaliseRemove();
			for (var i = 0; i < this.m_vAchievements.Count; i++)
			{
				this.m_vAchievements[i].pTitleW = null;
				this.m_vAchievements[i].pDescW = null;
			}
			GlobalMembers.mgrTexture.unload(ref this.m_nImgIcons);
			GlobalMembers.mgrTexture.unload(ref this.m_nImgBg);
		}
		
		/// <summary>
		/// Reads the layout named pFile. An absent file returns true with no entries, and a missing
		/// achievements root returns false. Items whose uid is not positive are reported through
		/// showError and skipped.
		/// </summary>
		public bool load(string pFile)
		{
			helper.sysLog("Loading Achievements [%s]", pFile);
			int hFile;
			hFile = GlobalMembers.mgrFiles.open(pFile, false);
            if (hFile == -1) // Didn't find achievements.xml
                return true;
            
			// The file's scale multiplies the icon size further down.
			this.m_nScale = GlobalMembers.mgrFiles.getFileScale(hFile);
			GlobalMembers.mgrFiles.getData(hFile);
			// The XML itself is read through the content manager under the same name.
			MemoryStream stream = new MemoryStream(GlobalMembers.g_ContentManager.Load<byte[]>(pFile));
			XDocument doc = XDocument.Load(stream);
			XElement nodes = doc.Element("achievements");
			if (nodes == null)
			{
				helper.showError("Achievements file doesn't contain a valid layout.");
				return false;
			}
			// img is read without a null check, while bg and gui are optional.
			this.m_nImgIcons = GlobalMembers.mgrTexture.load(nodes.Attribute("img").Value, PtoImgFormat.IMG_FORMAT_RGBA_4444, false, false, -1);
			if (nodes.Attribute("bg") != null)
			{
				this.m_nImgBg = GlobalMembers.mgrTexture.load(nodes.Attribute("bg").Value, PtoImgFormat.IMG_FORMAT_RGBA_4444, false, false, -1);
			}
			else
			{
				this.m_nImgBg = -1;
			}
			if (nodes.Attribute("gui") != null)
			{
				// Each of the three slots gets its own panel built from the same layout. Its size
				// comes from the layout's first child, and m_nMinSize ends up as that width.
				for (int i = 0;i < 3;i++)
				{
					this.m_Icons[i].pGui = new GuiItem(this, -1, null, Vec2D.vZERO, new Vec2D(220f, 36f), GuiItemAlign.GUI_ALIGN_BL);
					this.m_Icons[i].pGui.loadLayout(nodes.Attribute("gui").Value);
					this.m_Gui.addChild(this.m_Icons[i].pGui, null);
					GuiItem pSizeItem = this.m_Icons[i].pGui.getChildren();
					if (pSizeItem != null)
					{
						this.m_Icons[i].pGui.setSize(pSizeItem.getSize());
						this.m_nMinSize = this.m_Icons[i].pGui.getSize()[0];
					}
				}
			}
			string sValue = nodes.Attribute("size").Value;
			this.m_nIconSize = int.Parse(sValue);
			// A size of 0 falls back to 32 before scaling; e.g. 0 at scale 1.5 gives 48.
			this.m_nIconSize = this.m_nIconSize == 0 ? 32f : this.m_nIconSize;
			this.m_nIconSize *= this.m_nScale;
			Vec2D vSize = GlobalMembers.mgrTexture.getImgSize(this.m_nImgIcons, true);
			if (Math.Abs(vSize[0] - vSize[1]) > 0.5f)
			{
				helper.showError("Achievements image file isn't square - fail!");
			}
			// Example: a 32-pixel icon in a 256-pixel atlas gives 0.125 per cell.
			this.m_nIconSizeUV = this.m_nIconSize / vSize[0];
			IEnumerable<XElement> items = nodes.Elements();
			int x;
			AchievementInfo pItem;
			string sVal;
		    foreach (XElement el in items)
		    {
		        pItem = new AchievementInfo();
		        sVal = el.Attribute("uid").Value;
		        // uid must parse to a positive integer; any other value skips the element with an
		        // error.
		        x = int.Parse(sVal);
		        if (x > 0)
		        {
		            pItem.bAchieved = (bool)(bool)false;
		            pItem.bSeen = (bool)(bool)false;
		            pItem.tAchieved = (int)(0);
		            sVal = el.Attribute("x").Value;
		            pItem.u = (float)int.Parse(sVal);
		            sVal = el.Attribute("y").Value;
		            pItem.v = (float)int.Parse(sVal);
		            sVal = el.Attribute("points").Value;
		            pItem.nPoints = int.Parse(sVal);
		            this.m_nTotalPoints += pItem.nPoints;
		            // x and y are cell indices, so x=3 at 0.125 per cell puts u at 0.375.
		            pItem.u *= this.m_nIconSizeUV;
		            pItem.v *= this.m_nIconSizeUV;
		            pItem.pTitleW = null;
		            pItem.pDescW = null;
		            pItem.nTitle = GlobalMembers.getStrID(el.Attribute("title").Value);
		            pItem.nDesc = GlobalMembers.getStrID(el.Attribute("desc").Value);
		            // Added for XBL achievements
		            pItem.pNameW = el.Attribute("name").Value;
		            // Text is resolved here and resolved again later by updateStrings.
		            if (pItem.nTitle != -1)
		            {
		                pItem.pTitleW = GlobalMembers.mgrStrings.getString(pItem.nTitle);
		            }
		            if (pItem.nDesc != -1)
		            {
		                pItem.pDescW = GlobalMembers.mgrStrings.getString(pItem.nDesc);
		            }
		            this.m_vAchievements.Add(pItem);
		        }
		        else
		        {
		            helper.showError("Invalid achievements xml.  Item without a valid nid.");
		        }
		    }
		    // Only a warning; load still returns true.
		    if (this.m_nTotalPoints > 200)
			{
				string sMsg = "Total Achievement points ";
				sMsg += this.m_nTotalPoints.ToString();
				sMsg += "are over 200 by ";
				sMsg += (this.m_nTotalPoints - 200).ToString();
				sMsg += " (you probably don't want this)";
				helper.showError(sMsg);
			}
			return (bool)(true);
		}
		
		/// <summary>
		/// Re-reads the title and description from the string table for every entry that has a
		/// string ID; entries with -1 keep their current text.
		/// </summary>
		public void updateStrings()
		{
			for (int i = 0; i < this.m_vAchievements.Count;i++)
			{
				AchievementInfo pInfo = this.m_vAchievements[i];
				if (pInfo.nTitle != -1)
				{
					pInfo.pTitleW = GlobalMembers.mgrStrings.getString(pInfo.nTitle);
				}
				if (pInfo.nDesc != -1)
				{
					pInfo.pDescW = GlobalMembers.mgrStrings.getString(pInfo.nDesc);
				}
			}
		}
		
		/// <summary>
		/// Returns true on a double tap over a live popup. A tap must fall inside the centred panel
		/// width. The first tap in a slot's vertical band only sets m_nTapTime to 1000 engine time
		/// units ahead, and a second tap inside that window returns true. The width comes from slot
		/// 0's panel, then from the bg image, and otherwise defaults to 220x36.
		/// </summary>
		public bool checkClick(float x, float y)
		{
			if (!this.m_bRender)
			{
				return false;
			}
			Vec2D vSize = new Vec2D(220f, 36f);
			if (this.m_Icons[0].pGui != null)
			{
				vSize = this.m_Icons[0].pGui.getSize();
			}
			else if (this.m_nImgBg != -1)
			{
				vSize = GlobalMembers.mgrTexture.getImgSize(this.m_nImgBg, true);
			}
			float nX = (GlobalMembers.g_pEng.getScreenWidth(false) - vSize[0]) * 0.5f;
			if (x < nX || x > (nX + vSize[0]))
			{
				return false;
			}
			for (int i = 0;i < 3;i++)
			{
				if (this.m_Icons[i].nID != -1 && y >= this.m_Icons[i].y && y <= (this.m_Icons[i].y + vSize[1]))
				{
					int nTotal = GlobalMembers.g_pEng.getTotalTime();
					if (this.m_nTapTime > nTotal)
					{
						return true;
					}
					this.m_nTapTime = (int)(nTotal + 1000);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Clears the earned flag, seen flag and time on every entry, leaving popups already on
		/// screen untouched.
		/// </summary>
		public void reset()
		{
			for (int i = 0;i < this.m_vAchievements.Count;i++)
			{
				this.m_vAchievements[i].bAchieved = (bool)(bool)false;
				this.m_vAchievements[i].bSeen = (bool)(bool)false;
				this.m_vAchievements[i].tAchieved = (int)(0);
			}
		}

	    public void transferData(ref PFile pf)
		{
		}
		
		/// <summary>
		/// Advances each live slot. nTime counts down by nDT; while it is positive the popup eases
		/// toward its target y, and after that toward -h, with the slot freed once it is within 1
		/// of -h. Each step keeps 11/12 of the old y; e.g. moving from -32 toward 4, the first
		/// frame gives -29.
		/// </summary>
		public void update(int nDT)
		{
			// Target y for the next visible slot. It moves down by h+4 for each popup already near
			// its own target, which stacks the popups; with h at 36 the second one settles at 44.
			float spacer = 4f;
			float h = 36f;
			if (this.m_Icons[0].pGui != null)
			{
				Vec2D vSize = this.m_Icons[0].pGui.getSize();
				h = vSize[1];
			}
			else if (this.m_nImgBg != -1)
			{
				h = GlobalMembers.mgrTexture.getImgSize(this.m_nImgBg, true)[1];
			}
			// Stays true for the frame in which a slot is freed, so that final slide-out frame
			// still renders.
			this.m_bRender = false;
			for (int i = 0;i < 3;i++)
			{
				if (this.m_Icons[i].nID != -1)
				{
					ref AchievementIcon icon = ref this.m_Icons[i];
					icon.nTime = (int)(icon.nTime - nDT);
					if (this.m_Icons[i].nTime > 0)
					{
						this.m_Icons[i].y = (this.m_Icons[i].y * 11f + spacer) / 12f;
					}
					else
					{
						this.m_Icons[i].y = (this.m_Icons[i].y * 11f - h) / 12f;
						if (Math.Abs((double)(this.m_Icons[i].y + h)) < 1f)
						{
							this.m_Icons[i].nID = -1;
						}
					}
					this.m_bRender = true;
					if (Math.Abs((double)(this.m_Icons[i].y - spacer)) < h)
					{
						spacer += h + 4f;
					}
				}
			}
		}
		
		/// <summary>
		/// Draws live popups centred horizontally at their y. A slot with a panel renders that
		/// panel translated into place, then draws the icon into item 83685344's rectangle. Without
		/// a panel, a box is drawn from the bg texture, or as a black border around a grey fill,
		/// and the icon, the title and a yellow caption are drawn on top.
		/// </summary>
		public void renderOverlay()
		{
			if (!this.m_bRender)
			{
				return;
			}
			helper.set2DViewport();
			WPGL.glColor4f(1f, 1f, 1f, 1);
			Vec2D vSize = new Vec2D(220f, 36f);
			if (this.m_nImgBg != -1)
			{
				vSize = GlobalMembers.mgrTexture.getImgSize(this.m_nImgBg, true);
			}
			float nX = (GlobalMembers.g_pEng.getScreenWidth(false) - vSize[0]) * 0.5f;
			for (int i = 0; i < 3; i++)
			{
				if (this.m_Icons[i].nID == -1)
				{
					continue;
				}
				if (this.m_Icons[i].pGui != null)
				{
					vSize = this.m_Icons[i].pGui.getSize();
					nX = (GlobalMembers.g_pEng.getScreenWidth(false) - vSize[0]) * 0.5f;
					WPGL.glPushMatrix();
					WPGL.glTranslatef(nX, this.m_Icons[i].y, 0);
					this.m_Icons[i].pGui.render();
					GuiItem pItem = this.m_Icons[i].pGui.getItem(83685344, 0);
					if (pItem != null)
					{
						WPGL.glColor4f(1, 1, 1, 1);
						this.drawIcon(this.m_Icons[i].nID, pItem.getPos()[0], pItem.getPos()[1], pItem.getSize()[0], pItem.getSize()[1]);
					}
					WPGL.glPopMatrix();
				}
				else
				{
					if (this.m_nImgBg == -1)
					{
						GlobalMembers.mgrTexture.remove(false);
						WPGL.glColor4f(0f, 0f, 0f, 1);
						helper.fillRect(nX, this.m_Icons[i].y, vSize[0], vSize[1], 0);
						WPGL.glColor4f(0.3f, 0.3f, 0.3f, 1);
						helper.fillRect(nX + 1, this.m_Icons[i].y + 1, vSize[0] - 2, vSize[1] - 2, 0);
					}
					else
					{
						GlobalMembers.mgrTexture.apply(this.m_nImgBg, false);
						WPGL.glColor4f(1f, 1f, 1f, 1);
						helper.fillRect(nX, this.m_Icons[i].y, vSize[0], vSize[1], 0);
					}
					WPGL.glColor4f(1f, 1f, 1f, 1);
					this.drawIcon(this.m_Icons[i].nID, nX + 3, this.m_Icons[i].y + 2);
					GlobalMembers.mgrFont.renderStr(0, this.m_vAchievements[this.m_Icons[i].nID].pTitleW, nX + this.m_nIconSize + 8, this.m_Icons[i].y + 5, 65, 1f);
					WPGL.glColor4f(1f, 1f, 0.3f, 1);
					GlobalMembers.mgrFont.renderStr(0, "Achievement", nX + this.m_nIconSize + 8, this.m_Icons[i].y + vSize[1] - 4, 16, 1f);
				}
			}
		}
		
		/// <summary>
		/// The shorter overloads pass -1 for the missing sizes, which the full form replaces with
		/// m_nIconSize.
		/// </summary>
		public void drawIcon(int nid, float x, float y, float w)
		{
			this.drawIcon(nid, x, y, w, -1f);
		}
		
		public void drawIcon(int nid, float x, float y)
		{
			this.drawIcon(nid, x, y, -1f, -1f);
		}
		
		/// <summary>
		/// Fills the shared GlobalMembers vertex and texcoord arrays as a four-vertex strip
		/// (top-left, top-right, bottom-left, bottom-right) and draws it with the atlas bound. An
		/// unearned entry, or any nid below 0, uses the cell at column 0, row 7. The v coordinates
		/// run opposite to y, so v plus one cell maps to the top edge.
		/// </summary>
		public void drawIcon(int nid, float x, float y, float w, float h)
		{
			if (w < 0)
			{
				w = this.m_nIconSize;
			}
			if (h < 0)
			{
				h = this.m_nIconSize;
			}
			GlobalMembers.mgrTexture.apply(this.m_nImgIcons, false);
			GlobalMembers.iconVerts[0] = (float)x;
			GlobalMembers.iconVerts[1] = (float)y;
			GlobalMembers.iconVerts[2] = (float)(x + w);
			GlobalMembers.iconVerts[3] = (float)y;
			GlobalMembers.iconVerts[4] = (float)x;
			GlobalMembers.iconVerts[5] = (float)(y + h);
			GlobalMembers.iconVerts[6] = (float)(x + w);
			GlobalMembers.iconVerts[7] = (float)(y + h);
			if (nid < 0 || !this.m_vAchievements[nid].bAchieved)
			{
				float nY = 7f * this.m_nIconSizeUV;
				GlobalMembers.iconTexcoords[0] = (float)(0);
				GlobalMembers.iconTexcoords[1] = (float)(nY + this.m_nIconSizeUV);
				GlobalMembers.iconTexcoords[2] = (float)(0 + this.m_nIconSizeUV);
				GlobalMembers.iconTexcoords[3] = (float)(nY + this.m_nIconSizeUV);
				GlobalMembers.iconTexcoords[4] = (float)(0);
				GlobalMembers.iconTexcoords[5] = (float)(nY);
				GlobalMembers.iconTexcoords[6] = (float)(0 + this.m_nIconSizeUV);
				GlobalMembers.iconTexcoords[7] = (float)(nY);
			}
			else
			{
				AchievementInfo pAchievement = this.m_vAchievements[nid];
				GlobalMembers.iconTexcoords[0] = pAchievement.u;
				GlobalMembers.iconTexcoords[1] = (float)(pAchievement.v + this.m_nIconSizeUV);
				GlobalMembers.iconTexcoords[2] = pAchievement.u + this.m_nIconSizeUV;
				GlobalMembers.iconTexcoords[3] = (float)(pAchievement.v + this.m_nIconSizeUV);
				GlobalMembers.iconTexcoords[4] = pAchievement.u;
				GlobalMembers.iconTexcoords[5] = pAchievement.v;
				GlobalMembers.iconTexcoords[6] = pAchievement.u + this.m_nIconSizeUV;
				GlobalMembers.iconTexcoords[7] = pAchievement.v;
			}
			WPGL.glVertexPointer<float>(2, 2, 0, GlobalMembers.iconVerts);
			WPGL.glTexCoordPointer<float>(2, 2, 0, GlobalMembers.iconTexcoords);
			WPGL.glDrawArrays(WPGL.GL_TRIANGLE_STRIP, 0, 4);
		}
		
		public int getIconSize()
		{
			return (int)this.m_nIconSize;
		}
		
		public void setSound(int nSound)
		{
			this.m_nSound = nSound;
		}
		
		/// <summary>
		/// Counts earned entries by scanning the whole list.
		/// </summary>
		public int getCompletedCount()
		{
		    int nCount = 0;
		    for (int i = 0; i < this.m_vAchievements.Count; i++)
			{
			    if (this.m_vAchievements[i].bAchieved)
			        nCount++;
			}
		    return nCount;
		}
		
		/// <summary>
		/// Returns the manager's own list, so any change the caller makes affects the manager
		/// directly.
		/// </summary>
		public List<AchievementInfo> getList()
		{
			return this.m_vAchievements;
		}
		
		/// <summary>
		/// Does nothing until setAchievementScene supplies a non-empty name.
		/// </summary>
		public void pushAchievementsScene()
		{
			if (this.m_sAchievementScene.Length > 0)
			{
				GlobalMembers.g_pEng.pushScene(this.m_sAchievementScene, null, false);
			}
		}
		
		public void setAchievementScene(string sName)
		{
			this.m_sAchievementScene = sName;
		}

		static int update_it = -100;
		
		/// <summary>
		/// State of one popup slot: the achievement index or -1, the time left on screen, the
		/// current y and the optional layout panel.
		/// </summary>
		protected struct AchievementIcon
		{
			public int nID;
			
			public int nTime;
			
			public float y;
			
			public GuiItem pGui;
		}
	}

}
