/*
 * Loads read-only data files through the content manager and hands out integer handles, each an
 * index into a list of in-memory files. open tries every alternative directory in order, then the
 * bare name, and records the scale of whichever source succeeded. close nulls a slot, and the next
 * open reuses it. Each handle keeps its own read position, which the read methods advance using
 * BitConverter's machine byte order. open and close lock the list, while the accessors index it
 * directly.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FCArcade
{
    //read only data files by handle, whole file in memory
    public class ManagerFiles
    {
        /// <summary>
        /// One open file: its bytes, its read cursor, and the scale of the directory it came from.
        /// </summary>
        protected class FileInfo
        {
            public byte[] pData;
            public int nPos;
            public float nScale;
        }

        /// <summary>
        /// The list index is the handle, and a null entry marks a free slot.
        /// </summary>
        protected List<FileInfo> m_vFiles = new List<FileInfo>();
        /// <summary>
        /// This list and m_vAltScales are parallel by index, and addAltDir keeps them in step.
        /// </summary>
        protected List<string> m_vAltDirs = new List<string>();
        protected List<float> m_vAltScales = new List<float>();
        protected float m_nBaseScale;

        public bool init()
        {
            helper.sysLog(new string[] { "Init: Files Manager" });
            m_nBaseScale = 1.0f;
            return true;
        }

        public void shutdown()
        {
            helper.sysLog(new string[] { "Shutdown: Files Manager" });
            lock (m_vFiles)
                m_vFiles.Clear();
            m_vAltDirs.Clear();
            m_vAltScales.Clear();
        }

        //alternative dirs are tried in the order added, before the base dir
        public void addAltDir(string sDir, float nScale)
        {
            // Adding the slash means "gfx" plus "a.png" becomes "gfx/a.png".
            if (!sDir.EndsWith("/"))
                sDir += "/";
            m_vAltDirs.Add(sDir);
            m_vAltScales.Add(nScale);
        }

        public void setBaseScale(float nScale)
        {
            m_nBaseScale = nScale;
        }

        //returns a handle, or -1 if the file isn't found
        public int open(string sName, bool bSilent)
        {
            FileInfo f = new FileInfo();
            // The loop stops at the first directory that loads. nScale is set on every try, so it
            // holds the scale of the matching directory, or is replaced below when none matched.
            for (int i = 0; i < m_vAltDirs.Count && f.pData == null; i++)
            {
                f.pData = load(m_vAltDirs[i] + sName);
                f.nScale = m_vAltScales[i];
            }
            if (f.pData == null)
            {
                f.pData = load(sName);
                f.nScale = m_nBaseScale;
            }
            if (f.pData == null)
            {
                helper.sysLog("ManagerFiles: open( %s ) failed!", sName);
                return -1;
            }

            lock (m_vFiles)
            {
                // The first free slot is reused: with handles 0, 1 and 2 open and 1 closed, the
                // next open returns 1.
                int h = m_vFiles.IndexOf(null);
                if (h == -1)
                {
                    h = m_vFiles.Count;
                    m_vFiles.Add(f);
                }
                else
                    m_vFiles[h] = f;
                return h;
            }
        }

        /// <summary>
        /// A missing asset becomes null instead of an exception; other exceptions propagate.
        /// </summary>
        private byte[] load(string sName)
        {
            try
            {
                return GlobalMembers.g_ContentManager.Load<byte[]>(sName);
            }
            catch (Microsoft.Xna.Framework.Content.ContentLoadException)
            {
                return null;
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

        //also run from finalizers, so it takes the lock
        public void close(ref int h)
        {
            // Out-of-range handles, including -1, are ignored, and h is set to -1, so closing
            // twice does nothing.
            lock (m_vFiles)
            {
                if (h >= 0 && h < m_vFiles.Count)
                    m_vFiles[h] = null;
            }
            h = -1;
        }

        /// <summary>
        /// The accessors do not check the handle; a closed handle's null entry throws.
        /// </summary>
        public int getSize(int h)
        {
            return m_vFiles[h].pData.Length;
        }

        public byte[] getData(int h)
        {
            return m_vFiles[h].pData;
        }

        public float getFileScale(int h)
        {
            return m_vFiles[h].nScale;
        }

        public int getPos(int h)
        {
            return m_vFiles[h].nPos;
        }

        public void setPos(int h, int nPos)
        {
            m_vFiles[h].nPos = nPos;
        }

        public byte readChar(int h)
        {
            FileInfo f = m_vFiles[h];
            // The byte is read at the cursor, then the cursor moves one byte forward.
            return f.pData[f.nPos++];
        }

        public short readShort(int h)
        {
            FileInfo f = m_vFiles[h];
            // On a little-endian machine, the bytes 0x02 0x01 read as 258.
            short s = BitConverter.ToInt16(f.pData, f.nPos);
            f.nPos += 2;
            return s;
        }

        public uint readInt(int h)
        {
            FileInfo f = m_vFiles[h];
            uint i = BitConverter.ToUInt32(f.pData, f.nPos);
            f.nPos += 4;
            return i;
        }

        public float readFloat(int h)
        {
            FileInfo f = m_vFiles[h];
            float v = BitConverter.ToSingle(f.pData, f.nPos);
            f.nPos += 4;
            return v;
        }
    }
}
