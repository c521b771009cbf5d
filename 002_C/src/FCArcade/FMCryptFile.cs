/*
 * Reads and writes a save as a sequence of values, each byte XORed with a repeating key and folded
 * into a running XOR parity of the plain bytes. Reading loads the whole file from isolated storage
 * into memory and starts after the 12-byte header. Writing collects bytes in a memory stream that
 * begins with 12 zero bytes, and storage is touched only when close runs. Integers are stored
 * big-endian and floats in BitConverter's machine order. Because the key position advances with
 * every byte, values must be read back in the same order and sizes they were written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;

namespace FCArcade
{
    //the player's save files: PFile's layout (12 byte header, xor key, parity), kept in the app's isolated storage
    public class FMCryptFile
    {
        /// <summary>
        /// The repeating XOR key; when null, bytes pass through unchanged but still count toward
        /// parity.
        /// </summary>
        private byte[] m_sKey;
        /// <summary>
        /// Key index for the next byte, shared by read and write and reset to 0 by close, so every
        /// open starts at the key's first byte.
        /// </summary>
        private int m_nKeyPos;
        /// <summary>
        /// The XOR of every plain byte passed through read or write since the last close.
        /// </summary>
        private byte m_nParityByte;
        private PFileMode m_nMode;
        private string m_sName;
        /// <summary>
        /// In read mode this holds the whole file, header included, and m_nPos is the cursor into
        /// it.
        /// </summary>
        private byte[] m_pData;
        private int m_nPos;
        private MemoryStream m_pOut;

        public FMCryptFile(byte[] sNewKey)
        {
            m_sKey = sNewKey;
            m_nMode = PFileMode.PMODE_NONE;
        }

        public bool openRead(string fName, bool bSilent, bool bDocs)
        {
            // Closing first flushes any pending write and resets the key position and parity
            // before the new file is loaded.
            close();
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(fName))
                {
                    helper.sysLog("FMCryptFile: openRead( %s ) failed!", fName);
                    return false;
                }
                using (IsolatedStorageFileStream fs = store.OpenFile(fName, System.IO.FileMode.Open, FileAccess.Read))
                {
                    m_pData = new byte[fs.Length];
                    fs.ReadExactly(m_pData, 0, m_pData.Length);
                }
            }
            // The 12 header bytes are skipped without being XORed, so the first data byte uses key
            // index 0.
            m_nPos = 12;
            m_nMode = PFileMode.PMODE_READ;
            return true;
        }

        public bool openWrite(string fName, bool bDocs)
        {
            // Close runs before m_sName is replaced, so a pending write still goes to its own
            // file.
            close();
            m_sName = fName;
            m_pOut = new MemoryStream();
            // The reserved header goes straight to the stream rather than through write, so it is
            // neither keyed nor counted in parity.
            m_pOut.Write(new byte[12], 0, 12);
            m_nMode = PFileMode.PMODE_WRITE;
            return true;
        }

        /// <summary>
        /// Storage changes only in write mode, and CreateFile replaces any existing file. Parity is
        /// cleared here, so getParity must be called before close.
        /// </summary>
        public void close()
        {
            if (m_nMode == PFileMode.PMODE_WRITE)
            {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                using (IsolatedStorageFileStream fs = store.CreateFile(m_sName))
                    m_pOut.WriteTo(fs);
            }
            m_nMode = PFileMode.PMODE_NONE;
            m_pData = null;
            m_pOut = null;
            m_nKeyPos = 0;
            m_nParityByte = 0;
        }

        //copies the save to <name>.bak
        public void backup(string fName, bool bDocs)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists(fName))
                    store.CopyFile(fName, fName + ".bak", true);
            }
        }

        /// <summary>
        /// Bytes are un-XORed before being added to parity, so parity covers plain data, matching
        /// write. Reading past the end makes Array.Copy throw.
        /// </summary>
        private byte[] read(int nDataSize)
        {
            byte[] pData = new byte[nDataSize];
            Array.Copy(m_pData, m_nPos, pData, 0, nDataSize);
            m_nPos += nDataSize;
            xorData(pData);
            addToParity(pData);
            return pData;
        }

        /// <summary>
        /// Parity is taken before XOR, and the XOR is done in place, so the caller's array comes
        /// back keyed.
        /// </summary>
        private void write(byte[] pData)
        {
            addToParity(pData);
            xorData(pData);
            m_pOut.Write(pData, 0, pData.Length);
        }

        private void addToParity(byte[] pData)
        {
            for (int i = 0; i < pData.Length; i++)
                m_nParityByte ^= pData[i];
        }

        /// <summary>
        /// The key wraps around: with a 3-byte key, five bytes use key indices 0, 1, 2, 0, 1.
        /// </summary>
        private void xorData(byte[] pData)
        {
            if (m_sKey == null)
                return;

            for (int i = 0; i < pData.Length; i++)
            {
                pData[i] ^= m_sKey[m_nKeyPos];
                if (++m_nKeyPos == m_sKey.Length)
                    m_nKeyPos = 0;
            }
        }

        //big endian, as PFile
        private ulong getBE(int nBytes)
        {
            // Each byte shifts into the low end, so 0x01 then 0x02 gives 0x0102, which is 258.
            ulong v = 0;
            foreach (byte b in read(nBytes))
                v = (v << 8) | b;
            return v;
        }

        /// <summary>
        /// Bytes are filled from the last slot backwards, so 258 in 2 bytes becomes {0x01, 0x02},
        /// and any bits above nBytes are dropped.
        /// </summary>
        private void setBE(ulong v, int nBytes)
        {
            byte[] pData = new byte[nBytes];
            for (int i = nBytes - 1; i >= 0; i--, v >>= 8)
                pData[i] = (byte)v;
            write(pData);
        }

        /// <summary>
        /// Only a byte of exactly 1 reads as true.
        /// </summary>
        public bool getBool() { return getChar() == 1; }
        public sbyte getChar() { return (sbyte)read(1)[0]; }
        /// <summary>
        /// The cast keeps the low 16 bits, so 0xFFFF reads back as -1.
        /// </summary>
        public short getShort() { return (short)getBE(2); }
        public int getInt() { return (int)getBE(4); }
        public ulong getLong() { return getBE(8); }
        public float getFloat() { return BitConverter.ToSingle(read(4), 0); }

        /// <summary>
        /// Reads up to and including a zero byte. Bytes beyond nMax - 1 are consumed but dropped,
        /// so the cursor always ends just past the terminator.
        /// </summary>
        public bool getStr(ref string s, int nMax)
        {
            List<byte> stringData = new List<byte>();
            for (byte c = (byte)getChar(); c != 0; c = (byte)getChar())
            {
                if (stringData.Count < nMax - 1)
                    stringData.Add(c);
            }
            s = Encoding.UTF8.GetString(stringData.ToArray());
            return true;
        }

        public void setBool(bool b) { setChar((byte)(b ? 1 : 0)); }
        public void setChar(byte c) { write(new byte[] { c }); }
        /// <summary>
        /// A negative value sign-extends to ulong, but only the low bytes are kept, so -1 writes FF
        /// FF.
        /// </summary>
        public void setShort(short s) { setBE((ulong)s, 2); }
        public void setInt(int i) { setBE((ulong)i, 4); }
        public void setLong(ulong l) { setBE(l, 8); }
        public void setFloat(float f) { write(BitConverter.GetBytes(f)); }

        public void setStr(string s)
        {
            byte[] bytesArr = Encoding.UTF8.GetBytes(s);
            // The extra element Array.Resize adds is zero and serves as the string terminator.
            Array.Resize(ref bytesArr, bytesArr.Length + 1);
            write(bytesArr);
        }

        /// <summary>
        /// Always false outside read mode.
        /// </summary>
        public bool getEof()
        {
            return m_nMode == PFileMode.PMODE_READ && m_nPos >= m_pData.Length;
        }

        public byte getParity()
        {
            return m_nParityByte;
        }
    }
}
