/*
 * Reads and writes a binary record file that starts with a 12-byte header followed by a stream of
 * typed values, each XOR-masked with a repeating key. openRead or openWrite picks the mode. The
 * get and set methods then pass bytes through read or write, which apply xorData and addToParity,
 * and the use methods route to get or set by mode so one routine can both load and save. Key
 * position and both parity values are shared running state reset on every open and close, so
 * values must be read back in exactly the order and sizes they were written. Integers are stored
 * big-endian and floats in host byte order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace FCArcade
{
    //serializing a file to read/write
    public class PFile
    {

        /// <summary>
        /// In openRead and openWrite every root yields the same path, fName unchanged.
        /// </summary>
        public enum PFileRoot
        {
            PROOT_RES,
            PROOT_DOCS,
            PROOT_CACHE
        }

        /// <summary>
        /// Running hash of every plaintext byte since open: it starts at 5381 and each byte turns h
        /// into h*33 + byte, wrapping in uint, so a single byte 65 gives 5381*33 + 65 = 177638.
        /// </summary>
        private uint m_nSafeParityInt;
        /// <summary>
        /// Next index into m_sKey; it carries over between calls so the mask continues across
        /// consecutive values.
        /// </summary>
        private uint m_nKeyPos;
        /// <summary>
        /// XOR of every plaintext byte since open.
        /// </summary>
        private byte m_nParityByte;
        private uint m_nKeyLen;
        /// <summary>
        /// Private copy made by setCryptKey; while it is null, xorData leaves data unmasked.
        /// </summary>
        private byte[] m_sKey;
        private PFileMode m_nMode;
        /// <summary>
        /// Underlying stream, null when no file is open.
        /// </summary>
        private PFileStream fp;

        /// <summary>
        /// A null key means data is stored and read unmasked.
        /// </summary>
        public PFile(byte[] sNewKey)
        {
            m_sKey = null;
            m_nKeyLen = 0;
            m_nMode = PFileMode.PMODE_NONE;
            clear();
            if (sNewKey == null)
                return;
            setCryptKey(sNewKey);
        }

        public virtual void delete()
        {
            setCryptKey(null);
            clear();
        }

        public PFileMode getMode()
        {
            return m_nMode;
        }

        /// <summary>
        /// Closing first matters because in write mode close() runs writeSafeValues before the
        /// stream goes away; the key is kept, so it applies to the next open.
        /// </summary>
        public void clear()
        {
            if (m_nMode != PFileMode.PMODE_NONE)
                close();

            m_nKeyPos = 0;
            m_nParityByte = 0;
            m_nSafeParityInt = 5381;
            fp = null;
        }

        /// <summary>
        /// Copies the key so later changes to the caller's array don't alter masking; a null
        /// argument leaves the current key as it is.
        /// </summary>
        public void setCryptKey(byte[] sKey)
        {
            if (sKey != null) {
                m_sKey = null;
            }
            if (sKey != null)
            {
                m_nKeyLen = (uint)sKey.GetLength(0);
                m_sKey = new byte[m_nKeyLen];
                Array.Copy(sKey, m_sKey, m_nKeyLen);
            }
        }

        /// <summary>
        /// Moves the reader to offset 12, past the three 4-byte header words openWrite emits, so
        /// the first get reads payload; it returns true.
        /// </summary>
        public bool checkSafeValues()
        {
            fp.seek(12, 0);

            return true;
        }

        /// <summary>
        /// Does nothing when no file is open; otherwise it resets the same state the open methods
        /// reset, so a later open starts masking at key index 0.
        /// </summary>
        public void close()
        {
            if (fp != null)
            {
                if (m_nMode == PFileMode.PMODE_WRITE)
                    writeSafeValues();

                fp.Close();
                fp = null;

                m_nMode = PFileMode.PMODE_NONE;
                m_nKeyPos = 0;
                m_nParityByte = 0;
                m_nSafeParityInt = 5381;
            }

        }

        /// <summary>
        /// Called from close() in write mode before the stream is closed; it moves the writer to
        /// offset 12, the end of the header.
        /// </summary>
        public void writeSafeValues()
        {
            uint fileSafeCrypt = (uint)GlobalMembers.SAFE_CRYPT_FILE;
            fp.seek(12, 0);
        }

        /// <summary>
        /// Appending fName to a null string yields fName, so every root opens the same path.
        /// bSilent sends failures to the system log instead of the error display. State is reset
        /// only after the header seek, so header bytes never enter the mask or the parity.
        /// </summary>
        public bool openRead(string fName, bool bSilent = false, PFileRoot nPFileRootEnum = PFileRoot.PROOT_DOCS)
        {
            clear();
            string sOut = null;
            switch (nPFileRootEnum)
            {
                case PFileRoot.PROOT_RES:
                    sOut += fName;
                    break;

                case PFileRoot.PROOT_DOCS:
                    sOut += fName;
                    break;

                case PFileRoot.PROOT_CACHE:
                    sOut += fName;
                    break;
            }

            fp = PFileStream.open(sOut, "r");
            if (fp == null)
            {
                if (bSilent)
                {
                    helper.sysLog("PFile: openRead( %s ) failed!", fName);
                }
                else
                {
                    helper.showError("PFile: openRead( %s ) failed!", fName);
                }
                return false;
            }

            if (!checkSafeValues())
            {
                if (bSilent)
                {
                    helper.sysLog("PFile: openRead( %s ) safe failed!", fName);
                }
                else
                {
                    helper.showError("PFile: openRead( %s ) safe failed!", fName);
                }

                fp.Close();
                return false;
            }

            m_nMode = PFileMode.PMODE_READ;
            m_nKeyPos = 0;
            m_nParityByte = 0;
            m_nSafeParityInt = 5381;
            return true;
        }

        /// <summary>
        /// Bytes are unmasked before parity is added, so parity covers plaintext, matching write,
        /// which adds parity before masking.
        /// </summary>
        private void read(ref byte[] pData, uint nDataSize)
        {
            fp.read(ref pData, (int)nDataSize);

            xorData(pData, nDataSize);
            addToParity(pData, nDataSize);
        }

        /// <summary>
        /// Masks through a 64-byte scratch buffer so the caller's array is not changed; for example
        /// 150 bytes go out as blocks of 64, 64 and 22.
        /// </summary>
        private void write(byte[] pData, uint nDataSize)
        {
            addToParity(pData, nDataSize);
            int blockSizeIter = 0;
            byte[] tmpData = new byte[64];
            for (uint i = 0; i < nDataSize; i += 64)
            {
                blockSizeIter = (int)(nDataSize - i);
                blockSizeIter = blockSizeIter > 64 ? 64 : blockSizeIter;
                Array.Copy(pData, (int)i, tmpData, 0, blockSizeIter);
                xorData(tmpData, (uint)blockSizeIter);
                fp.m_fileStreamWriter.Write(tmpData, 0, blockSizeIter);
            }
        }

        private void addToParity(byte[] pData, uint nDataSize)
        {
            for (uint i = 0; i < nDataSize; i++)
            {
                m_nParityByte ^= pData[i];
                m_nSafeParityInt = (m_nSafeParityInt << 5) + m_nSafeParityInt + pData[i];
            }
        }

        /// <summary>
        /// The key index wraps to 0 on reaching m_nKeyLen; with a 3-byte key, five bytes use
        /// indices 0,1,2,0,1 and leave m_nKeyPos at 2 for the next call.
        /// </summary>
        private void xorData(byte[] pData, uint nDataSize)
        {
            if (m_sKey == null)
                return;

            for (uint i = 0; i < nDataSize; i++)
            {
                pData[i] ^= m_sKey[m_nKeyPos];
                if (++m_nKeyPos == m_nKeyLen)
                    m_nKeyPos = 0;
            }
        }

        /// <summary>
        /// Only a stored byte of 1 reads as true; setBool writes 1 or 0.
        /// </summary>
        public bool getBool()
        {
            return getChar() == 1;
        }

        public sbyte getChar()
        {
            byte[] c = null;
            read(ref c, 1);
            return (sbyte)c[0];
        }

        /// <summary>
        /// Bytes on disk are big-endian and are reversed on little-endian hosts before conversion,
        /// so stored bytes 01 02 give 258.
        /// </summary>
        public short getShort()
        {
            short s;
            byte[] c = null;
            read(ref c, 2);
            if (BitConverter.IsLittleEndian)
            {
                c = ReverseBytes(c);
            }
            s = BitConverter.ToInt16(c, 0);
            return s;
        }

        public int getInt()
        {
            int i;
            byte[] c = null;
            read(ref c, 4);
            if (BitConverter.IsLittleEndian)
            {
                c = ReverseBytes(c);
            }
            i = BitConverter.ToInt32(c, 0);
            return i;
        }

        private ulong getLong()
        {
            ulong l;
            byte[] c = null;
            read(ref c, 8);
            if (BitConverter.IsLittleEndian)
            {
                c = ReverseBytes(c);
            }
            l = BitConverter.ToUInt64(c, 0);
            return l;
        }

        /// <summary>
        /// No byte swap here, matching setFloat, so floats stay in host order.
        /// </summary>
        public float getFloat()
        {
            float f;
            byte[] c = null;
            read(ref c, 4);
            f = (float)BitConverter.ToSingle(c, 0);
            return f;
        }

        /// <summary>
        /// Reads one byte at a time until a zero terminator, which is dropped, then decodes the
        /// collected bytes as UTF-8.
        /// </summary>
        public string getStr()
        {
            string s = null;
            List<byte> stringData = new List<byte>();
            byte c = (byte)getChar();
            for (; c != 0; c = (byte)getChar())
            {
                stringData.Add(c);
                if (getEof())
                {
                    helper.showError("File Ended, its corrupt!");
                }
            }
            var stringDataArray = stringData.ToArray<byte>();
            s = Encoding.UTF8.GetString(stringDataArray, 0, stringDataArray.Length);
            return s;
        }

        public Vec2D getVec2D()
        {
            Vec2D v = new Vec2D(0f);
            v[0] = getFloat();
            v[1] = getFloat();

            return v;
        }

        public Vec3D getVec3D()
        {
            Vec3D v = new Vec3D(0f);
            v[0] = getFloat();
            v[1] = getFloat();
            v[2] = getFloat();

            return v;
        }

        public PColour getColour()
        {
            PColour c = new PColour(1f,1f,1f,1f);
            c[0] = getFloat();
            c[1] = getFloat();
            c[2] = getFloat();
            c[3] = getFloat();

            return c;
        }

        /// <summary>
        /// Unlike openRead there is no silent option, so a failed open always goes to showError.
        /// </summary>
        public bool openWrite(string fName, PFileRoot nPFileRootEnum = PFileRoot.PROOT_DOCS)
        {
            clear();
            
            string sOut = null;
            switch (nPFileRootEnum)
            {
                case PFileRoot.PROOT_RES:
                    sOut += fName;
                    break;

                case PFileRoot.PROOT_DOCS:
                    sOut += fName;
                    break;

                case PFileRoot.PROOT_CACHE:
                    sOut += fName;
                    break;
            }

            fp = PFileStream.open(sOut, "w");
            if (fp == null)
            {
                helper.showError("PFile: openRead( %s ) failed!", fName);
                return false;
            }

            // The 12-byte header is the first four UTF-8 bytes of g_tmpStrSys written three times,
            // so that string must encode to at least four bytes; these bytes go straight to the
            // stream, outside masking and parity.
            for (int i = 0; i < 3; ++i)
                fp.m_fileStreamWriter.Write(Encoding.UTF8.GetBytes(GlobalMembers.g_tmpStrSys), 0, 4);

            m_nMode = PFileMode.PMODE_WRITE;
            m_nKeyPos = 0;
            m_nParityByte = 0;
            m_nSafeParityInt = 5381;
            return true;
        }

        public void setBool(bool b)
        {
            if (b) { setChar(1); return; }
            setChar(0);
        }

        /// <summary>
        /// Only the low 8 bits of c are stored.
        /// </summary>
        public void setChar(ushort c)
        {
            write(new byte[] { (byte)c }, 1);
        }

        public void setShort(short s)
        {
            byte[] bytesArr = BitConverter.GetBytes(s);
            if (BitConverter.IsLittleEndian)
            {
                bytesArr = ReverseBytes(bytesArr);
            }
            write(bytesArr, 2);
        }

        public void setInt(int i)
        {
            byte[] bytesArr = BitConverter.GetBytes(i);
            if (BitConverter.IsLittleEndian)
            {
                bytesArr = ReverseBytes(bytesArr);
            }
            write(bytesArr, 4);
        }

        public void setLong(ulong l)
        {
            byte[] bytesArr = BitConverter.GetBytes(l);
            if (BitConverter.IsLittleEndian)
            {
                bytesArr = ReverseBytes(bytesArr);
            }
            write(bytesArr, 8);
        }

        public void setFloat(float f)
        {
            byte[] bytesArr = BitConverter.GetBytes(f);
            write(bytesArr, 4);
        }

        /// <summary>
        /// Writes the UTF-8 bytes and then a single zero byte, the terminator getStr stops at; a
        /// string holding U+0000 would therefore end early when read back.
        /// </summary>
        public void setStr(string s)
        {
            byte[] bytesArr = Encoding.UTF8.GetBytes(s);
            write(bytesArr, (uint)bytesArr.Length);
            write(new byte[] { 0 }, 1);
        }

        public void setVec2D(Vec2D v)
        {
            setFloat(v[0]);
            setFloat(v[1]);
        }

        public void setVec3D(Vec3D v)
        {
            setFloat(v[0]);
            setFloat(v[1]);
            setFloat(v[2]);
        }

        public void setColour(PColour c)
        {
            setFloat(c[0]);
            setFloat(c[1]);
            setFloat(c[2]);
            setFloat(c[3]);
        }

        /// <summary>
        /// Each use method reads into its ref argument in read mode and writes it in any other
        /// mode, so one serialize routine with a fixed field order can both load and save.
        /// </summary>
        public void useBool(ref bool b)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                b = getBool();
                return;
            }
            setBool(b);
        }

        /// <summary>
        /// Writing keeps only the low byte of c, and reading sign-extends it, so 200 comes back as
        /// -56.
        /// </summary>
        public void useChar(ref short c)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                c = getChar();
                return;
            }
            setChar((ushort)c);
        }

        public void useShort(ref short s)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                s = getShort();
                return;
            }
            setShort(s);
        }

        public void useInt(ref int i)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                i = getInt();
                return;
            }
            setInt(i);
        }

        public void useLong(ref ulong l)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                l = getLong();
                return;
            }
            setLong(l);
        }

        public void useFloat(ref float f)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                f = getFloat();
                return;
            }
            setFloat(f);
        }

        public void useStr(ref string s)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                s = getStr();
                return;
            }
            setStr(s);
        }

        public void useVec2D(ref Vec2D v)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                v = getVec2D();
                return;
            }
            setVec2D(v);
        }

        public void useVec3D(ref Vec3D v)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                v = getVec3D();
                return;
            }
            setVec3D(v);
        }

        public void useColour(ref PColour c)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                c = getColour();
                return;
            }
            setColour(c);
        }

        /// <summary>
        /// Read mode copies at most p.Length bytes into p, fewer if the stream ended early; write
        /// mode writes the first nSize bytes of p.
        /// </summary>
        public void useBuffer(byte[] p, int nSize)
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                byte[] pData = null;
                read(ref pData, (uint)nSize);
                if (p != null && pData != null)
                    Array.Copy(pData, p, Math.Min(pData.Length, p.Length));
                return;
            }
            write(p, (uint)nSize);
        }

        /// <summary>
        /// Subtracts the 12-byte header. In write mode the Seek to the end also leaves the writer
        /// positioned at the end.
        /// </summary>
        public int getFileSize()
        {
            if (m_nMode == PFileMode.PMODE_READ)
                return (int)(fp.m_fileStreamReader.BaseStream.Length - 12);
            else
                if (m_nMode == PFileMode.PMODE_WRITE)
                return (int)(fp.m_fileStreamWriter.BaseStream.Seek(0, SeekOrigin.End) - 12);
            return 0;
        }

        /// <summary>
        /// True once the position has reached the stream length.
        /// </summary>
        public bool getEof()
        {
            if (m_nMode == PFileMode.PMODE_READ)
            {
                return (fp.m_fileStreamReader.BaseStream.Length) == (fp.m_fileStreamReader.BaseStream.Position);
            }
            else if (m_nMode == PFileMode.PMODE_WRITE)
            {
                return (fp.m_fileStreamWriter.BaseStream.Length) == (fp.m_fileStreamWriter.BaseStream.Position);
            }
            return false;
        }

        /// <summary>
        /// XOR of all plaintext bytes read or written since the last open.
        /// </summary>
        public byte getParity()
        {
            return m_nParityByte;
        }

        /// <summary>
        /// Reverses the array in place and returns the same array.
        /// </summary>
        private byte[] ReverseBytes(byte[] inArray)
        {
            int i = inArray.Length - 1;
            byte temp;
            for (int j = 0; j < inArray.Length / 2; j++)
            {
                temp = inArray[j];
                inArray[j] = inArray[i];
                inArray[i] = temp;

                i--;
            }
            return inArray;
        }
    }
}
