using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using System.IO;

namespace PelvoTro
{
    /// <summary>
    /// Keeps every texture in a list of slots, and the int ids handed out are indexes into it.
    /// Slots are reused once they are no longer loaded and are never removed, so an id stays valid
    /// until it is unloaded.
    /// </summary>
    public class ManagerTexture
    {
        // Public Member variables
        protected List<textureInfo> m_vTextures = new List<textureInfo>();

        // Constructor / Destructor

        public ManagerTexture()
        {
            // -1 means no texture is applied. apply() compares against this value to skip
            // rebinding.
            this.curTexture = -1;
        }

        public void Dispose()
        {

        }

        // Public Member functions

        // init()
        // shutdown states and cleans up allocated texture memory
        public bool init()
        {
            // Resets the bound texture and the state flags, and sets the transparent colour back
            // to none.
            this.curTexture = -1;
            this.m_bStatePadded = false;
            this.m_bStateMipmap = false;
            this.resetTransColour();

            helper.sysLog("Init: Texture Manager");

            return true;
        }
        public void shutdown()
        {
            helper.sysLog("Shutdown: Texture Manager");

            // Any slot still loaded at this point was loaded more times than it was unloaded. It
            // is reported with its remaining count and then freed.
            for (int a = 0; a < m_vTextures.Count; ++a)
            {
                if (m_vTextures[a].loaded)
                {
                    helper.showError(string.Format("ERROR: Texture Still Loaded {0} times: [{1}]", m_vTextures[a].refCount, m_vTextures[a].fname));
                    // clear() marks the slot as free but leaves it in the list.
                    m_vTextures[a].clear(false);
                }
            }
        }

        // load()
        // loads a texture through the content manager and stores its mipmap state.
        public int load(string fname, PtoImgFormat fmt = PtoImgFormat.IMG_FORMAT_RGBA, bool bMipmaps = false, bool bKeepData = false, int nid = -1)
        {
            // Find texture ID
            if (nid == -1 && this.getID(fname, ref nid))
            {
                // this texture is loaded valid - we are done
                m_vTextures[nid].refCount++; // Increase reference count for this texture
                // This point is reached when nid is -1 and a loaded slot already has this name.
                // The existing id is shared, so callers must unload once for every successful
                // load. Otherwise getID has set nid to a free or new slot. An explicit nid skips
                // the lookup and overwrites that slot in place, keeping its refCount.
                return nid;
            }

            helper.sysLog("Loading Texture [{0}]", fname);

            // Keep a few properties here.
            m_vTextures[nid].type = fmt;

            // Now we read the picture
            if (!this.readPic(fname, m_vTextures[nid]))
            {
                return -1; // load failed
            }
            // store properies
            curTexture = -1;
            // curTexture was reset above. Without that, apply() would skip rebinding this id if it
            // was current before the slot was rewritten.
            m_vTextures[nid].bStateRepeat = false;

            m_vTextures[nid].bMipmaps = m_bStateMipmap = bMipmaps;

            // loaded and fname are set last because getID shares a slot only when it is loaded and
            // its name matches.
            m_vTextures[nid].loaded = true;
            m_vTextures[nid].fname = fname;

            return nid;
        }

        /// <summary>
        /// Builds a texture from raw stream data rather than through the content manager. Its name
        /// is still used for sharing, just as in load().
        /// </summary>
        public int create(Stream stream, string name, PtoImgFormat fmt, float scale = 1.0f, int nid = -1, bool bAlpha = true)
        {
            // Find texture ID
            if (nid == -1 && this.getID(name, ref nid))
            {
                // this texture is loaded valid - we are done
                m_vTextures[nid].refCount++; // Increase reference count for this texture
                return nid;
            }
            helper.sysLog("Loading Texture [{0}]", name);

            // Keep a few properties here.
            m_vTextures[nid].type = fmt;

            // Needs GlobalMembers.g_GraphicsDevice to exist. The result is not cached by the
            // content manager.
            m_vTextures[nid].texture2d = Texture2D.FromStream(GlobalMembers.g_GraphicsDevice, stream);
            m_vTextures[nid].nWidth = m_vTextures[nid].texture2d.Width;
            m_vTextures[nid].nHeight = m_vTextures[nid].texture2d.Height;

            m_vTextures[nid].nScale = scale;

            // Store padded width/height data.
            m_vTextures[nid].nPaddedWidth = 1;
            // Rounds up to the smallest power of two that is at least the width, e.g. 100 becomes
            // 128 and 64 stays 64.
            while (m_vTextures[nid].nPaddedWidth < m_vTextures[nid].nWidth)
            {
                m_vTextures[nid].nPaddedWidth <<= 1;
            }

            m_vTextures[nid].nPaddedHeight = 1;
            while (m_vTextures[nid].nPaddedHeight < m_vTextures[nid].nHeight)
            {
                m_vTextures[nid].nPaddedHeight <<= 1;
            }

            // Ratios give the used part of the padded size, e.g. 100x64 padded to 128x64 gives
            // 0.78125 and 1.0.
            if (m_vTextures[nid].nWidth != m_vTextures[nid].nPaddedWidth || m_vTextures[nid].nHeight != m_vTextures[nid].nPaddedHeight)
            {
                m_vTextures[nid].bPadded = true;
                m_vTextures[nid].fWidthRatio = ((float)m_vTextures[nid].nWidth) / ((float)m_vTextures[nid].nPaddedWidth);
                m_vTextures[nid].fHeightRatio = ((float)m_vTextures[nid].nHeight) / ((float)m_vTextures[nid].nPaddedHeight);
            }
            else
            {
                m_vTextures[nid].bPadded = false;
                m_vTextures[nid].fWidthRatio = 1.0f;
                m_vTextures[nid].fHeightRatio = 1.0f;
            }

            m_vTextures[nid].imageData = 0;

            // store properies
            this.curTexture = -1;
            m_vTextures[nid].bStateRepeat = false;

            m_vTextures[nid].bMipmaps = m_bStateMipmap = false;

            m_vTextures[nid].loaded = true;
            m_vTextures[nid].fname = name;
            // reloadPics() skips slots marked this way, because there is no file name to read them
            // from again.
            m_vTextures[nid].bFromStream = true;

            return nid;
        }

        /// <summary>
        /// Wraps an existing Texture2D. The empty name never matches in getID, so this always takes
        /// a free or new slot and never shares one.
        /// </summary>
        public int create(Texture2D texture, int nid = -1)
        {
            // Find texture ID
            if (nid == -1)
            {
                this.getID("", ref nid);
            }

            if (nid == -1)
            {
                return -1; // load failed
            }

            m_vTextures[nid].nWidth = texture.Width;
            m_vTextures[nid].nHeight = texture.Height;

            m_vTextures[nid].bMipmaps = false;
            m_vTextures[nid].bStateRepeat = false;

            m_vTextures[nid].bPadded = false;
            m_vTextures[nid].fWidthRatio = 1.0f;
            m_vTextures[nid].fHeightRatio = 1.0f;

            m_vTextures[nid].type = PtoImgFormat.IMG_FORMAT_RGBA;
            m_vTextures[nid].loaded = true;
            m_vTextures[nid].fname = "";
            m_vTextures[nid].imageData = 0;
            m_vTextures[nid].nScale = 1.0f;

            m_vTextures[nid].texture2d = texture;
            return nid;
        }


        /// <summary>
        /// Records only size and format for the slot; no Texture2D is assigned here. bAlpha chooses
        /// RGBA or RGB.
        /// </summary>
        public int create(Vec2D vSize, Byte[] pData = null, int nid = -1, bool bAlpha = true)
        {
            // Find texture ID
            if (nid == -1)
            {
                this.getID("", ref nid);
            }

            if (nid == -1)
            {
                return -1; // load failed
            }

            // Store important properties.
            this.curTexture = -1;

            // Set width/height
            if (vSize[0] <= 0 || vSize[1] <= 0)
            {
                // If either axis is zero or negative, both axes are replaced by the screen size
                // times the screen scale, truncated to int. For example, a width of 480 at scale 2
                // gives 960.
                m_vTextures[nid].nWidth = (int)(GlobalMembers.g_pEng.getScreenWidth(true) * GlobalMembers.g_pEng.getScreenScale());
                m_vTextures[nid].nHeight = (int)(GlobalMembers.g_pEng.getScreenHeight(true) * GlobalMembers.g_pEng.getScreenScale());
            }
            else
            {
                m_vTextures[nid].nWidth = (int)vSize[0];
                m_vTextures[nid].nHeight = (int)vSize[1];
            }

            // Set padded width/height
            m_vTextures[nid].nPaddedWidth = 1;
            while (m_vTextures[nid].nPaddedWidth < m_vTextures[nid].nWidth)
            {
                m_vTextures[nid].nPaddedWidth <<= 1;
            }

            m_vTextures[nid].nPaddedHeight = 1;
            while (m_vTextures[nid].nPaddedHeight < m_vTextures[nid].nHeight)
            {
                m_vTextures[nid].nPaddedHeight <<= 1;
            }

            if (m_vTextures[nid].nWidth != m_vTextures[nid].nPaddedWidth || m_vTextures[nid].nHeight != m_vTextures[nid].nPaddedHeight)
            {
                m_vTextures[nid].bPadded = true;
                m_vTextures[nid].fWidthRatio = ((float)m_vTextures[nid].nWidth) / ((float)m_vTextures[nid].nPaddedWidth);
                m_vTextures[nid].fHeightRatio = ((float)m_vTextures[nid].nHeight) / ((float)m_vTextures[nid].nPaddedHeight);
            }
            else
            {
                m_vTextures[nid].bPadded = false;
                m_vTextures[nid].fWidthRatio = 1.0f;
                m_vTextures[nid].fHeightRatio = 1.0f;
            }

            // Set states
            m_vTextures[nid].bStateRepeat = false;
            m_vTextures[nid].bMipmaps = m_bStateMipmap = false;

            // store properties
            if (bAlpha == true)
            {
                m_vTextures[nid].type = PtoImgFormat.IMG_FORMAT_RGBA;
            }
            else
            {
                m_vTextures[nid].type = PtoImgFormat.IMG_FORMAT_RGB;
            }
            m_vTextures[nid].loaded = true;
            m_vTextures[nid].fname = "";
            m_vTextures[nid].imageData = 0;
            m_vTextures[nid].nScale = 1.0f;
            return nid;
        }

        // unload()
        // This function should be called to unload a texture from memory.
        public void unload(ref int nOldID)
        {
            // The caller's id is set to -1 before any check, so even an invalid or already freed
            // id comes back as -1. This stops the same variable from being unloaded twice.
            int nid = nOldID;
            nOldID = -1;

            // is this a valid nid?
            if (nid < 0 || nid >= m_vTextures.Count)
            {
                return;
            }

            // skip invalid textures also
            if (m_vTextures[nid].loaded == false)
            {
                return;
            }

            // decrease reference count (This function, by default should remove textures from memory)
            m_vTextures[nid].refCount--;
            // At zero references the slot is freed. clear() sets refCount back to 1 for the slot's
            // next owner.
            if (m_vTextures[nid].refCount <= 0)
            {
                // unload texture from memory, it contains no references.
                m_vTextures[nid].clear(false);
            }
        }

        // apply()
        // Applies the texture to the global States.
        public bool apply(int nid, bool bRepeat = false)
        {
            // check for needed change
            if (this.curTexture == nid)
            {
                // Returns false both when the texture is already current and when the id is
                // invalid. true means a switch happened.
                return false;
            }

            // is nid valid?
            if (nid < 0 || nid >= m_vTextures.Count)
            {
                return false;
            }

            // is this texture loaded?
            if (m_vTextures[nid].loaded == false)
            {
                return false;
            }

            // textureInfo is a class, so changes made through pInfo write into the slot in the
            // list.
            textureInfo pInfo = m_vTextures[nid];

            // Step 1: Select state / texture
            // Enable TEXTURING
            WPGL.glEnable(WPGL.GLFUNC.GL_TEXTURE_2D);

            // Repeat state
            if (pInfo.bStateRepeat != bRepeat)
            {
                pInfo.bStateRepeat = bRepeat;
            }

            // The wrap parameter is set only when repeating.
            if (pInfo.bStateRepeat)
            {
                WPGL.glTexParameteri(WPGL.GLFUNC.GL_TEXTURE_2D, WPGL.TextureParameter.GL_TEXTURE_WRAP, 0);
            }

            // Step 2: Update Parameter states
            // Padded state
            if (pInfo.bPadded || m_bStatePadded != pInfo.bPadded)
            {
                // Only records the padded state.
                m_bStatePadded = pInfo.bPadded;
                // Do nothing, as OpenGL ES is very limited on its GL_TEXTURE_WRAP support
            }

            // Step 3: Store current texture nid
            this.curTexture = nid;
            return true;
        }

        public Texture2D getCurrentTexture()
        {
            // null means no texture is applied.
            if (curTexture == -1)
            {
                return null;
            }

            return m_vTextures[curTexture].texture2d;
        }
        public Texture2D getTexture(int id)
        {
            // May also return null for a slot that has no Texture2D, such as one made from a size
            // alone.
            if (id >= 0 && id < m_vTextures.Count)
                return m_vTextures[id].texture2d;
            else return null;
        }

        // remove()
        // Removes any remaining texture from use. By default, does nothing and does not unapply textures
        // until a new texture is applied.
        public void remove(bool bForce = false)
        {
            // bForce disables texturing even when nothing is current.
            if (bForce || this.curTexture != -1)
            {
                this.curTexture = -1;

                // Disable texturing
                WPGL.glDisable(WPGL.GLFUNC.GL_TEXTURE_2D);
            }
        }

        // setFiltering()
        public void setFiltering(int nId, int nMinFilter, int nMagFilter)
        {
            // apply texture
            this.apply(nId, false);
        }

        // getImgSize()
        // Gets the currently loaded Image width/height.
        public Vec2D getImgSize(int nid, bool bScaled = true)
        {
            Vec2D vSize = new Vec2D(0);
            if (nid < 0 || nid >= m_vTextures.Count)
            {
                // Out-of-range ids report a size of 0x0.
                vSize = (Vec2D)0f;
            }
            else
            {
                vSize[0] = m_vTextures[nid].nWidth;
                vSize[1] = m_vTextures[nid].nHeight;

                if (bScaled == true)
                {
                    // For example, 100x50 at scale 0.5 reports 50x25.
                    vSize[0] *= m_vTextures[nid].nScale;
                    vSize[1] *= m_vTextures[nid].nScale;
                }
            }
            return vSize;
        }
        // getTrueSize()
        // Gets the currently loaded Image width/height (as padded)
        public Vec2D getTrueSize(int nid)
        {
            Vec2D vSize = new Vec2D(0);
            // sanity check for id range
            if (nid < 0 || nid >= m_vTextures.Count)
            {
                vSize = (Vec2D)0f;
            }
            else
            {
                // Returns the power-of-two size worked out at load time.
                vSize[0] = m_vTextures[nid].nPaddedWidth;
                vSize[1] = m_vTextures[nid].nPaddedHeight;
            }
            return vSize;
        }

        // getImgScale()
        // Gets the currently loaded Image scale.
        public float getImgScale(int nid)
        {
            // sanity check for id range
            if (nid < 0 || nid >= m_vTextures.Count)
            {
                // Out-of-range ids return 1, so callers that multiply by the result are
                // unaffected.
                return 1.0f;
            }
            return m_vTextures[nid].nScale;
        }
        // getImgName()
        // Gets the currently loaded Image name.
        public String getImgName(int nid)
        {
            // sanity check for id range
            if (nid < 0 || nid >= m_vTextures.Count)
            {
                // Returns a message instead of an empty name, because an empty name belongs to
                // textures created without one.
                return "Can't get name of invalid texture";
            }
            return m_vTextures[nid].fname;
        }

        // destroyPics()
        public void destroyPics()
        {
            for (int a = 0; a < m_vTextures.Count; ++a)
            {
                if (m_vTextures[a].loaded == true) { return; }
            }
        }

        // reloadPics()
        // Reloads every loaded texture, from its file name when it has one,
        // otherwise by recreating it at its stored size. Textures created from a stream are kept as they are.
        public void reloadPics()
        {
            for (int a = 0; a < m_vTextures.Count; ++a)
            {
                // Stream textures cannot be read again, so they are left as they are.
                if (m_vTextures[a].loaded == true && !m_vTextures[a].bFromStream)
                {
                    // load texture from file name if available
                    if (m_vTextures[a].fname.Length > 3)
                    {
                        // Names of 3 characters or fewer are treated as unnamed. Passing the slot
                        // index skips the name lookup, which would otherwise find this same slot
                        // and only raise its count. The id and refCount are kept, so ids held
                        // elsewhere stay valid.
                        load(m_vTextures[a].fname, m_vTextures[a].type, m_vTextures[a].bMipmaps, false, a);
                    }
                    else
                    {
                        // Recreated at its stored size. A stored size of 0 falls back to the
                        // screen size in create().
                        Vec2D size = new Vec2D(m_vTextures[a].nWidth, m_vTextures[a].nHeight);
                        create(size, null, a);
                    }
                }
            }
        }
        // Legacy Commands:
        // getGLid()
        public uint getGLid(int nid)
        {
            if (nid < 0)
            {
                // uint.MaxValue is the same "no id" value that clear() stores.
                return uint.MaxValue;
            }
            return m_vTextures[nid].glID;
        }
        // forceCurrent()
        public void forceCurrent(int nCurrent)
        {
            // Makes no GL call. A following apply() of the same id returns false without binding.
            this.curTexture = nCurrent;
        }

        // setTransColour()
        // will set a colour image that will become transparent when loading an RGBA texture
        public void setTransColour(int r, int g, int b)
        {
            // Only stored here.
            this.tR = r;
            this.tG = g;
            this.tB = b;
        }
        // resetTransColour()
        // reset this colour to -1, etc.

        public void resetTransColour()
        {
            // -1 on each channel means no transparent colour.
            this.tR = -1; this.tG = -1; this.tB = -1;
        }

        // Protected Member Variables
        protected int curTexture;
        protected bool m_bStatePadded;
        protected bool m_bStateMipmap;
        protected int tR;
        protected int tG;
        protected int tB;

        // Protected Member Functions

        // readPic()
        // Reads the picture that must be loaded into memory
        protected bool readPic(string fname, textureInfo pInfo)
        {
            // ContentManager.Load caches by asset name and throws if the asset cannot be loaded.
            pInfo.texture2d = GlobalMembers.g_ContentManager.Load<Texture2D>(fname);
            pInfo.nWidth = pInfo.texture2d.Width;
            pInfo.nHeight = pInfo.texture2d.Height;



            pInfo.nScale = 1.0f;

            // Store padded width/height data.
            pInfo.nPaddedWidth = 1;
            while (pInfo.nPaddedWidth < pInfo.nWidth)
            {
                pInfo.nPaddedWidth <<= 1;
            }

            pInfo.nPaddedHeight = 1;
            while (pInfo.nPaddedHeight < pInfo.nHeight)
            {
                pInfo.nPaddedHeight <<= 1;
            }

            if (pInfo.nWidth != pInfo.nPaddedWidth || pInfo.nHeight != pInfo.nPaddedHeight)
            {
                pInfo.bPadded = true;
                pInfo.fWidthRatio = ((float)pInfo.nWidth) / ((float)pInfo.nPaddedWidth);
                pInfo.fHeightRatio = ((float)pInfo.nHeight) / ((float)pInfo.nPaddedHeight);
            }
            else
            {
                pInfo.bPadded = false;
                pInfo.fWidthRatio = 1.0f;
                pInfo.fHeightRatio = 1.0f;
            }

            pInfo.imageData = 0;
            return true; // image load was successful!
        }

        // getID()
        // checks for given fname or a valid blank position to obtain available textureInfo id.
        protected bool getID(string fname, ref int nid)
        {
            // Check for non blank string
            if (fname.Length > 0)
            {
                // Step 0: Check to see if any currently loaded texture name matches this one
                for (int a = 0; a < m_vTextures.Count; ++a)
                {
                    // Only loaded slots can match, so a freed slot whose name is still stored is
                    // never shared.
                    if (m_vTextures[a].loaded && m_vTextures[a].fname.CompareTo(fname) == 0)
                    {
                        nid = a;
                        return true; // This textureInfo ID is already loaded.
                    }

                }
            }

            // Step 1: Locate Empty texture slot
            for (int a = 0; a < m_vTextures.Count; ++a)
            {
                // Free slots are reused before the list grows. The caller must fill the slot and
                // set loaded.
                if (m_vTextures[a].loaded == false)
                {
                    nid = a;
                    // the listed ID is blank and can be set currently.
                    return false;
                }
            }

            // Step 2: Allocate new struct for textures
            textureInfo tmpInfo = new textureInfo();
            // clear(true) also zeroes imageData and starts the slot with refCount 1 and loaded
            // false.
            tmpInfo.clear(true);
            m_vTextures.Add(tmpInfo);
            nid = m_vTextures.Count - 1;
            return false;
        }

        // Protected Structures: textureInfo
        // C_textureInfo
        // This structure is used within the class to hold data relavent to the texture 
        // currently stored in video memory. 
        protected class textureInfo
        {
            /// <summary>
            /// Slot record. Being a class, it is changed in place through m_vTextures[nid].
            /// </summary>
            public uint glID;
            public Texture2D texture2d;
            public int refCount; // How many other nodes is this texture referenced by
            public string fname; // name of texture file
            public bool loaded; // flag if texture is loaded or not
            public bool bPadded; // flag to see the image padding matches the width/height exactly
            public bool bMipmaps; // flag to see if this texture has mipmaps applied
            public bool bStateRepeat; // repeat state
            public bool bFromStream; // flag if texture was created from a stream
            public float nScale; // scale factor
            public PtoImgFormat type; // format
            public int nWidth; // width
            public int nHeight; // height
            public int nPaddedWidth; // width x texture padding
            public int nPaddedHeight; // height x texture padding
            public float fWidthRatio; // wR
            public float fHeightRatio; // hR
            // image data:
            public int rowSpan;
            // Image data pointer
            public Byte imageData;
            public void clear(bool bInit)
            {
                // imageData is reset only when the slot is first made.
                if (bInit == true)
                {
                    imageData = 0;
                }

                this.loaded = false;
                this.nScale = 1.0f;

                this.glID = uint.MaxValue;
                this.type = PtoImgFormat.IMG_FORMAT_UNKNOWN;
                this.fname = "";
                this.bFromStream = false;
                // 1 means whoever fills the slot next holds the single reference.
                this.refCount = 1;

                this.fWidthRatio = this.fHeightRatio = 1.0f;
                this.bPadded = false;
                this.bMipmaps = false;
                this.bStateRepeat = false;
                this.texture2d = null;
            }
        }
    }
}
