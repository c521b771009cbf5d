/*
 * Wraps a byte source for PFile. Read mode loads a whole content asset as a byte array through the
 * XNA content manager into an in-memory stream, and write mode creates a file in the application's
 * isolated storage. The mode string decides which one of the reader and writer is set, and seek,
 * getEof and getLength test the mode the same way to pick which one to use.
 */
using System;
using System.Linq;
using System.IO;
using System.IO.IsolatedStorage;

namespace FCArcade
{
    public class PFileStream
    {
        public BinaryReader m_fileStreamReader;
        public BinaryWriter m_fileStreamWriter;

        private uint m_iPos;
        private string m_sMode;

        /// <summary>
        /// Turns a content load failure or a missing file into null so callers can test for it;
        /// other exceptions pass through.
        /// </summary>
        public static PFileStream open(string fName, string mode)
        {
            try
            {
                return new PFileStream(fName, mode);
            }
            catch (Microsoft.Xna.Framework.Content.ContentLoadException e)
            {
                string error = e.Message;

                return null;
            }
            catch (FileNotFoundException e)
            {
                string error = e.Message;

                return null;
            }
        }

        public PFileStream(string fName, string mode)
        {
            string sOut = "";
            sOut += fName;

            // "r" is tested first, so a mode containing both letters opens for reading; a mode
            // with neither letter leaves both streams null.
            if (mode.Contains("r"))
            {
                m_fileStreamReader = new BinaryReader(
                new MemoryStream(
                    GlobalMembers.g_ContentManager
                    .Load<byte[]>(fName)
                    )
                );
            }
            else if (mode.Contains("w"))
            {
                m_fileStreamWriter = new BinaryWriter(
                IsolatedStorageFile.GetUserStoreForApplication().CreateFile(fName)
                );
            }

            m_sMode = mode;
        }

        public void Close()
        {
            if (m_fileStreamReader != null)
                m_fileStreamReader.Close();
            if (m_fileStreamWriter != null)
                m_fileStreamWriter.Close();
        }

        /// <summary>
        /// ReadBytes returns a new array, shorter than requested if the stream ends first.
        /// </summary>
        public void read(ref byte[] pData, int nDataSize)
        {
            pData = m_fileStreamReader.ReadBytes(nDataSize);
        }

        /// <summary>
        /// origin is cast to SeekOrigin, so 0 means from the start; seek is the one place that
        /// updates m_iPos.
        /// </summary>
        public void seek(uint offset, uint origin)
        {
            if (m_sMode.Contains("r"))
            {
                m_fileStreamReader.BaseStream.Seek(offset, (SeekOrigin)origin);
                m_iPos = (uint)m_fileStreamReader.BaseStream.Position;
            }
            else if (m_sMode.Contains("w"))
            {
                m_fileStreamWriter.BaseStream.Seek(offset, (SeekOrigin)origin);
                m_iPos = (uint)m_fileStreamWriter.BaseStream.Position;
            }
        }

        public bool getEof()
        {
            if (m_sMode.Contains("r"))
            {
                return (m_fileStreamReader.BaseStream.Length) == (m_fileStreamReader.BaseStream.Position);
            }
            else if (m_sMode.Contains("w"))
            {
                return (m_fileStreamWriter.BaseStream.Length) == (m_fileStreamWriter.BaseStream.Position);
            }
            return false;
        }

        public uint getLength()
        {
            if (m_sMode.Contains("r"))
            {
                return (uint)(m_fileStreamReader.BaseStream.Length);
            }
            else if (m_sMode.Contains("w"))
            {
                return (uint)(m_fileStreamWriter.BaseStream.Length);
            }
            return 0;
        }

        /// <summary>
        /// Reads count chunks of size bytes and packs them back to back into data from index 0,
        /// returning the bytes copied; size 4 and count 3 give 12 when the stream has enough. data
        /// must be large enough to hold them.
        /// </summary>
        public int fRead(ref byte[] data, uint tsize, uint size, uint count)
        {
            int j = 0;
            for (int i = 0; i < count; i++)
            {
                byte[] tmpData = null;
                this.read(ref tmpData, (int)size);
                Array.Copy(tmpData, 0, data, j, tmpData.Length);
                j += tmpData.Length;
            }
            return j;
        }

        public uint Pos{get{return m_iPos;}}
    }
}
