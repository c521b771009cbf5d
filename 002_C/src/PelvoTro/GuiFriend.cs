/*
 * Shows one ranked score row: FriendModeInfo carries a rank, name, score and picture stream, and
 * GuiFriend is a label with child name, score, photo, detail-button and loading-wheel items. The
 * init taking FriendModeInfo only sets the name and score text. The init taking a LeaderboardEntry
 * reads the gamertag and the "BestScore" column. It then either reuses the owning
 * SceneLeaderboard's cached gamerIcon for the signed-in player or starts an asynchronous profile
 * request. When that request completes, getProfileCallback turns the gamer picture into a texture,
 * hides the wheel and, for the signed-in player, hands the picture to the scene.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace PelvoTro
{
    public struct FriendModeInfo
    {
        public int ranking; public string name; public int score;
        public System.IO.Stream photoStream;
        public FriendModeInfo(int r, string n, int s, System.IO.Stream stream) { ranking = r; name = n; score = s; photoStream = stream; }

    }
    public class GuiFriend : GuiLabel
    {
        /// <summary>
        /// score item which will be added in the friends ranking list
        /// </summary>
        public LeaderboardEntry leaderboardEntry;
        public GamerProfile profile;
        GuiItem m_photo;
        GuiLabel m_name;
        GuiLabel m_score;
        GuiButton m_detail;
        GuiLoadingWheel m_loading;

        /// <summary>
        /// The fixed code 134 sets this row kind apart from other GUI item types, such as the list
        /// box's 12.
        /// </summary>
        public override int getType()
        {
            return 134;
        }

        public override string getTypeName()
        {
            return "Friend item";
        }

        public GuiFriend(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize)
            : this(pOwner, nID, vPos, vSize, GuiItemAlign.GUI_ALIGN_BL)
        {
        }

        public GuiFriend(Scene pOwner, int nID, Vec2D vPos, Vec2D vSize, GuiItemAlign eAlign)
            : base(pOwner, nID, "", "", vPos, vSize, eAlign)
        {
            // One colour is shared by the name and score labels.
            PColour color = new PColour(34, 127, 233, 255);

            m_name = new GuiLabel(pOwner, 0x0F126A05, "Name", null, new Vec2D(150, 20), new Vec2D(60, 20), GuiItemAlign.GUI_ALIGN_BL);
            m_name.setColour(color);
            m_name.m_nAlign = (int)TextAllignment.TEXT_HCENTER | (int)TextAllignment.TEXT_VCENTER;

            // The photo and the loading wheel sit at nearly the same offset from the row's right
            // edge, so the wheel marks where the picture will appear. For example, a 480-wide row
            // puts both at x 240.
            m_photo = new GuiItem(pOwner, 0x03397A00, "Icon@2x.png", new Vec2D(vSize[0] - 240, 16), new Vec2D(32, 32), GuiItemAlign.GUI_ALIGN_BL);

            m_score = new GuiLabel(pOwner, 0x0D1457A0, "Score", null, new Vec2D(vSize[0] - 140, 20), new Vec2D(60, 20), GuiItemAlign.GUI_ALIGN_BL);
            m_score.setColour(color);
            m_score.m_nAlign = (int)TextAllignment.TEXT_HRIGHT | (int)TextAllignment.TEXT_VCENTER;
            
            m_detail = new GuiButton(pOwner, 0x05906F79, "ui/btn_detail.png", new Vec2D(vSize[0] - 100, 20), new Vec2D(30, 30), GuiItemAlign.GUI_ALIGN_BL);
            // The detail button starts hidden. The wheel stays visible until setGamerIcon, the
            // profile callback or a fallback image hides it.
            m_detail.setHidden(true);
            m_loading = new GuiLoadingWheel(pOwner, -1, null, new Vec2D(vSize[0] - 240, 20), new Vec2D(32, 32));
            m_loading.setHidden(false);

            addChild(m_name, null);
            addChild(m_score, null);
            addChild(m_detail, null);
            addChild(m_photo, null);
            addChild(m_loading, null);
        }
        public virtual void Dispose()
        {
        }
        public void init(ref FriendModeInfo modeinfo)
        {
            m_name.setText(modeinfo.name);
            // The score goes through g_tmpWide.formatNumber, unlike the LeaderboardEntry path,
            // which prints the raw Int32.
            m_score.setText(GlobalMembers.g_tmpWide.formatNumber(modeinfo.score, false).ToString());
        }
        /// <summary>
        /// Runs when BeginGetProfile completes. AsyncState is the Gamer passed in init, and if it
        /// isn't a Gamer the method does nothing and the wheel keeps spinning.
        /// </summary>
        public void getProfileCallback(IAsyncResult result)
        {
            Gamer gamer = result.AsyncState as Gamer;
            if (gamer != null)
            {
                try
                {
                    profile = gamer.EndGetProfile(result);

                    System.IO.Stream stream = profile.GetGamerPicture();
                    // Builds a texture from the gamer picture stream and shows the returned handle
                    // in the photo slot.
                    int image = GlobalMembers.mgrTexture.create(stream, gamer.Gamertag, PtoImgFormat.IMG_FORMAT_RGBA, 0.5f, -1, true);
                    m_photo.setImage(image);
                    m_loading.setHidden(true);

                    // When the fetched gamer is the player signed in on PlayerIndex.One, the
                    // picture also goes to the owning scene, which copies it into that player's
                    // other rows through setPhotoImg.
                    if (gamer.Gamertag == Gamer.SignedInGamers[PlayerIndex.One].Gamertag)
                    {
                        SceneLeaderboard pScene = m_pOwner as SceneLeaderboard;

                        pScene.setPhotoImg(image);
                    }
                }
                catch (Exception)
                {
                    //load default img
                    int image = GlobalMembers.mgrTexture.load("Icon.png", PtoImgFormat.IMG_FORMAT_RGBA);
                    // Any exception while ending the profile request, reading the picture or
                    // creating the texture lands here, and the row then shows Icon.png instead.
                    m_photo.setImage(image);

                    //not show loading wheel
                    m_loading.setHidden(true);
                }
            }
        }
        public void init(LeaderboardEntry entry)
        {
            leaderboardEntry = entry;
            m_name.setText(entry.Gamer.Gamertag);
            
            var clmReader = entry.Columns; 
            // The score is read as an Int32 from the entry's "BestScore" column and printed with
            // plain ToString.
            m_score.setText(clmReader.GetValueInt32("BestScore").ToString());
            //get photo
            m_photo.setImage(-1);
            // The player's own row takes the scene's cached gamerIcon. While that is still -1, the
            // photo stays cleared and the wheel keeps showing.
            if (entry.Gamer.Gamertag == Gamer.SignedInGamers[PlayerIndex.One].Gamertag)
            {
                SceneLeaderboard pScene = m_pOwner as SceneLeaderboard;
                if (pScene.gamerIcon != -1)
                {
                    m_photo.setImage(pScene.gamerIcon);
                    m_loading.setHidden(true);
                }
            }
            else
            {
                // Other players' pictures are fetched asynchronously. The gamer is passed as the
                // state so the callback can end the call on the same object.
                try
                {
                    //try to get profile
                    entry.Gamer.BeginGetProfile(getProfileCallback, entry.Gamer);
                }
                catch (Exception)
                {
                    //load default img
                    int image = GlobalMembers.mgrTexture.load("Icon.png", PtoImgFormat.IMG_FORMAT_RGBA);
                    m_photo.setImage(image);

                    //not show loading wheel
                    m_loading.setHidden(true);
                }
            }
        }
        /// <summary>
        /// Sets the row's own label image, not the photo.
        /// </summary>
        public void setNormalImg(string sImg)
        {
            setImage(sImg);
        }
        public string getName()
        {
            return m_name.getText();
        }
        /// <summary>
        /// SceneLeaderboard calls this to give one shared picture to many rows, and it also stops
        /// the loading wheel.
        /// </summary>
        public void setGamerIcon(int nImg)
        {
            m_photo.setImage(nImg);
            m_loading.setHidden(true);
        }
    }
}
