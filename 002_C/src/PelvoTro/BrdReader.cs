using System;
using System.Collections.Generic;
using System.Linq;

using System.Text;

/*!
  \file BrdReader.cs
  \brief Read .brd (Binarized Resource Data) into structs
*/

namespace PelvoTro
{
	/*!
	  \brief A brd file chunk
	*/
	public struct BrdChunk
	{
		public BrdChunk(int dummy = 0)
		{
			// A blank chunk
			nPos = - 1;
			nSize = nIndex = 0;
			nSiblings = 1;
		}
		/// <summary>
		/// nPos is the file offset of the chunk's leading 4-byte size field. The name starts 4
		/// bytes later. Any nPos of zero or below fails isChunkValid and counts as no chunk.
		/// </summary>
		public int nPos; // Start of this chunk
		/// <summary>
		/// Used as the chunk's whole byte length from nPos, so nPos + nSize is where the next
		/// sibling starts.
		/// </summary>
		public int nSize; // End of this chunk
		public int nIndex; // Index within siblings
		/// <summary>
		/// getNextChunk stops once nIndex reaches nSiblings - 1.
		/// </summary>
		public int nSiblings; // Total number of siblings in my chunk
	}

	/*!
	  \brief A brd file reader
	*/
	public class BrdReader
	{
		/*!
		  \brief Default constructor
		 
		*/
		public BrdReader()
		{
			// -1 marks no open file, and loadFile refuses to start while any other value is held.
			m_nFile = - 1;
		}
		private BrdReader(BrdReader pf)
		{
		}
		/*!
		  \brief Destructor
		 
		  Closes the file on close
		*/
		~BrdReader()
		{
			// The finalizer closes the file if the reader is dropped without closeFile.
			closeFile();
		}
		/*!
		  \brief Load in a binarized brd file
		 
		  \param pFilename Name of file to load (will likely by .brd extension, and point to zip file!)
		  \return Whether load succeeded or not
		*/
		public bool loadFile(string pFilename)
		{
			// Bail if we've already got a file
			if (m_nFile != - 1)
			{
				helper.showError("Can't load a 2nd file into BRD reader at once!");
				return false;
			}

			// Attempt to open it
			m_nFile = GlobalMembers.mgrFiles.open(pFilename, false);
			if (m_nFile == - 1)
			{
				return false;
			}

			// First check the safe word on the file
			uint nSafe = GlobalMembers.mgrFiles.readInt(m_nFile);
			uint nChecksum = GlobalMembers.mgrFiles.readInt(m_nFile);
			uint nFile = GlobalMembers.mgrFiles.readInt(m_nFile);
			if (nSafe != DefineConstants.SAFE_BRD_FILE)
			{
				GlobalMembers.mgrFiles.close(ref m_nFile);
				helper.showError("This isn't a Binarized file: {0}", pFilename);
				return false;
			}

			// Now run through the file, applying the checksum
			byte nPCheck = 0;
			// Running hash that multiplies by 33 and adds each decoded byte. After a first byte b
			// it is 5381 * 33 + b = 177573 + b. The uint arithmetic wraps on overflow.
			uint nCheck = unchecked((uint)5381);
			int nFileSize = GlobalMembers.mgrFiles.getSize(m_nFile);
			byte[] pData = GlobalMembers.mgrFiles.getData(m_nFile);
			uint nIndex = 0;
			// Decoding happens in place in the buffer from getData, so the chunk readers below see
			// plain bytes. The 12 header bytes are left as stored.
			for (int i = 12;i < nFileSize;i++)
			{
				// Do the XOR
				pData[i] ^= GlobalMembers.g_XorKey[nIndex];
				// The key is used cyclically with a period of 29 bytes.
				if (++nIndex == 29)
				{
					nIndex = 0;
				}

				// The two checksum methods must produce the expected results
				nPCheck ^= pData[i];
				nCheck = ((nCheck << 5) + nCheck) + pData[i];
			}
			if (nPCheck != 0 || nCheck != nChecksum)
			{
				GlobalMembers.mgrFiles.close(ref m_nFile);
				helper.showError("Corrupt Binarized File: {0}", pFilename);
				return false;
			}

			// Check to see that our length indicator was correctly xored with the checksum
			if (nFile != ((uint)nFileSize ^ nChecksum))
			{
				GlobalMembers.mgrFiles.close(ref m_nFile);
				helper.showError("Corrupt Binarized File: {0}", pFilename);
				return false;
			}

			// Should now have a decoded BRD file at this point
			GlobalMembers.mgrFiles.setPos(m_nFile, 12);
			return true;
		}
		/*!
		  \brief Close and active file
		 
		*/
		public void closeFile()
		{
			GlobalMembers.mgrFiles.close(ref m_nFile);
		}
		/*!
		  \brief Get the root chunk for reading a brd file
		 
		  \return Root chunk
		*/
		public BrdChunk getRootChunk()
		{
			BrdChunk retval = new BrdChunk();
			// The root starts right after the header. It has no sibling count above 1, so
			// getNextChunk on it never finds a sibling.
			retval.nPos = 12;
			return retval;
		}
		/*!
		  \brief See if a chunk is valid to read
		 
		  \param c Chunk to check
		  \return If chunk is valid
		*/
		public bool isChunkValid(BrdChunk c)
		{
			return c.nPos > 0;
		}
		/*!
		  \brief Get the name of a chunk
		 
		  \param c Chunk to check
		  \return Name of chunk, or NULL if c isn't valid
		*/
		public string getChunkName(BrdChunk c)
		{
			if ( !isChunkValid(c))
			{
				return null;
			}

			// We'll read this out as a C string from the buffer
			byte[] pData = GlobalMembers.mgrFiles.getData(m_nFile);

			// Assumption that the name is a C-string (\0 terminated)
			List<byte> nameBytes = new List<byte>();
			int i;
			// The name is NUL-terminated and starts 4 bytes after nPos, past the size field.
			for (i = c.nPos + 4;pData[i] != 0;i++)
			{
				nameBytes.Add(pData[i]);
			}
			byte[] nameBytesArray = nameBytes.ToArray();
			return System.Text.Encoding.UTF8.GetString(nameBytesArray, 0, nameBytesArray.Length);
		}
		/*!
		  \brief Get the next chunk

		  Will fail if c is the last child in its enclosing chunk, or c itself isn't valid
		 
		  \param c SubChunk of some chunk that's currently active
		  \return New chunk, or invalid one if none found
		*/
		public BrdChunk getNextChunk(BrdChunk c)
		{
			BrdChunk retval = new BrdChunk();
			// Bail if this is the last one
			if ( !isChunkValid(c) || c.nIndex >= c.nSiblings - 1)
			{
				return retval;
			}
			// Take the easy way out, we can just jump past this one
			retval.nSiblings = c.nSiblings;
			retval.nIndex = c.nIndex + 1;
			// The sibling starts where this chunk ends. Its first 4 bytes are its size, stored
			// byte-reversed relative to readInt.
			retval.nPos = c.nPos + c.nSize;
			GlobalMembers.mgrFiles.setPos(m_nFile, retval.nPos);
			byte[] retvalBytes = BitConverter.GetBytes(GlobalMembers.mgrFiles.readInt(m_nFile));
			Array.Reverse(retvalBytes);
			retval.nSize = BitConverter.ToInt32(retvalBytes, 0);
			return retval;
		}
		/*!
		  \brief Get the next chunk with a given name

		  Will fail if c is the last child in its enclosing chunk, or c itself isn't valid
		 
		  \param c SubChunk of some chunk that's currently active
		  \param pName Name of chunk to get
		  \return New chunk, or invalid one if none found
		*/
		public BrdChunk getNextNamedChunk(BrdChunk c, string pName)
		{
			// Get next one, then quit if it doesn't exist
			BrdChunk next = getNextChunk(c);
			// Only later siblings are searched; c itself is never compared.
			while (isChunkValid(next))
			{
				// Check name
				if (pName == getChunkName(next))
				{
					return next;
				}
				next = getNextChunk(next);
			}

			return next;
		}
		/*!
		  \brief Get the first child of a given chunk

		  Will fail if c is actually a value, not a chunk
		 
		  \param c Chunk to look into, must be a chunk
		  \return New child chunk, or invalid
		*/
		public BrdChunk getFirstChild(BrdChunk c)
		{
			BrdChunk retval = new BrdChunk();
			if ( !isChunkValid(c))
			{
				return retval;
			}

			int nPos = c.nPos;
			// Jump to the name, address and variable count (align into the first variable)
			nPos += 4;
			nPos += getChunkName(c).Length + 1;
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			byte[] mgrFilesreadIntBytes0 = BitConverter.GetBytes(GlobalMembers.mgrFiles.readInt(m_nFile));
			Array.Reverse(mgrFilesreadIntBytes0);
			int nVars = BitConverter.ToInt32(mgrFilesreadIntBytes0, 0);
			nPos += 4;

			// Hop past all the variables
			for (int i = 0;i < nVars;i++)
			{
				// Each variable's length depends on its type, so they must be walked one by one to
				// reach the child count.
				nPos = nJumpVar(nPos);
			}

			// We've got a chunk now
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			byte[] mgrFilesreadIntBytes5 = BitConverter.GetBytes(GlobalMembers.mgrFiles.readInt(m_nFile));
			Array.Reverse(mgrFilesreadIntBytes5);
			int nSibling = BitConverter.ToInt32(mgrFilesreadIntBytes5, 0);
			// A child count of zero or less leaves retval invalid, meaning the chunk has no
			// children.
			if (nSibling > 0)
			{
				// The first child's size field sits right after the child count.
				retval.nPos = nPos + 4;
				retval.nIndex = 0;
				retval.nSiblings = nSibling;
				byte[] mgrFilesreadIntBytes10 = BitConverter.GetBytes(GlobalMembers.mgrFiles.readInt(m_nFile));
				Array.Reverse(mgrFilesreadIntBytes10);
				retval.nSize = BitConverter.ToInt32(mgrFilesreadIntBytes10, 0);
			}

			return retval;
		}
		/*!
		  \brief Get the first child of a given chunk

		  Will fail if c is actually a value, not a chunk
		 
		  \param c Chunk to look into, must be a chunk
		  \param pName Name of chunk to get
		  \return New child chunk, or invalid
		*/
		public BrdChunk getFirstNamedChild(BrdChunk c, string pName)
		{
			BrdChunk next = getFirstChild(c);

			// Fail early if not there
			if ( !isChunkValid(next))
			{
				return next;
			}

			// Right one?
			if (pName == getChunkName(next))
			{
				return next;
			}

			// Get next
			return getNextNamedChunk(next, pName);
		}
		/*!
		  \brief Count the number of children a c has. Direct children only

		  Will fail if c is actually a value, not a chunk
		 
		  \param c Chunk to count children for
		  \return Number of children, -1 if none or fail
		*/
		public int countChildren(BrdChunk c)
		{
			BrdChunk next = getFirstChild(c);

			// Fail early if none
			if ( !isChunkValid(next))
			{
				// Returns -1 rather than 0 when there are no children, so callers must treat -1 as
				// empty.
				return - 1;
			}

			int retval = 0;
			while (isChunkValid(next))
			{
				next = getNextChunk(next);
				retval++;
			}

			return retval;
		}
		/*!
		  \brief Count the number of children a c has. Direct children only

		  Will fail if c is actually a value, not a chunk
		 
		  \param c Chunk to count children for
		  \return Number of children, -1 if none or fail
		*/
		public int countNamedChildren(BrdChunk c, string pName)
		{
			BrdChunk next = getFirstNamedChild(c, pName);

			// Fail early if none
			if ( !isChunkValid(next))
			{
				// Same -1 convention. Only children whose name matches exactly are counted.
				return - 1;
			}

			// Run throughs
			int retval = 0;
			while (isChunkValid(next))
			{
				next = getNextNamedChunk(next, pName);
				retval++;
			}

			return retval;
		}
		/*!
		  \brief See what the attribute is

		  \param c Where to look for it, must be a chunk
		  \param sName Base name of variable
		  \return Type of variable
		*/
		public ChunkType getAttributeType(BrdChunk c, string sName)
		{
			int nPos = getVarPos(c, sName);
			// getVarPos gives -1 when the chunk is invalid or the name is absent.
			if (nPos <= 0)
			{
				return ChunkType.CHUNK_TYPE_INVALID;
			}

			// Return the type
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			byte nType = GlobalMembers.mgrFiles.readChar(m_nFile);
			return (ChunkType)nType;
		}
		/*!
		  \brief Read out a boolean value

		  \param c Where to look for it, must be a chunk
		  \param sName Base name of variable
		  \param v Where to store the value (only changed on success)
		  \param bDefault Default value to return if not available
		  \return Was the attempt successful or not
		*/
		public bool getBool(BrdChunk c, string sName, ref bool v, bool bDefault)
		{
			// v is set to the default before the lookup, so after any failure it holds bDefault,
			// not its earlier value.
			v = bDefault;
			int nPos = getVarPos(c, sName);
			if (nPos <= 0)
			{
				return false;
			}

			// Type match
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			byte nType = GlobalMembers.mgrFiles.readChar(m_nFile);
			ChunkType ct = (ChunkType)nType;
			if (ct == ChunkType.CHUNK_TYPE_BOOL)
			{
				// Any non-zero byte reads as true.
				v = GlobalMembers.mgrFiles.readChar(m_nFile) == 0?false:true;
				return true;
			}

			helper.showError("Brd Chunk [{0}] is type {1} not {2}", sName, nType.ToString(), ((ChunkType)ChunkType.CHUNK_TYPE_BOOL).ToString());
			return false;
		}
		/*!
		  \brief Read out a char value

		  \param c Where to look for it, must be a chunk
		  \param sName Base name of variable
		  \param v Where to store the value (only changed on success)
		  \param bDefault Default value to return if not available
		  \return Was the attempt successful or not
		*/
		public bool getChar(BrdChunk c, string sName, ref byte v, byte bDefault)
		{
			v = bDefault;
			int nPos = getVarPos(c, sName);
			if (nPos <= 0)
			{
				return false;
			}

			// Type match
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			byte nType = GlobalMembers.mgrFiles.readChar(m_nFile);
			ChunkType ct = (ChunkType)nType;
			if (ct == ChunkType.CHUNK_TYPE_CHAR)
			{
				v = GlobalMembers.mgrFiles.readChar(m_nFile);
				return true;
			}

			helper.showError("Brd Chunk [{0}] is type {1} not {2}", sName, nType.ToString(), ((ChunkType)ChunkType.CHUNK_TYPE_CHAR).ToString());
			return false;
		}
		/*!
		  \brief Read out a short value

		  \param c Where to look for it, must be a chunk
		  \param sName Base name of variable
		  \param v Where to store the value (only changed on success)
		  \param bDefault Default value to return if not available
		  \return Was the attempt successful or not
		*/
		public bool getShort(BrdChunk c, string sName, ref short v, short bDefault)
		{
			v = bDefault;
			int nPos = getVarPos(c, sName);
			if (nPos <= 0)
			{
				return false;
			}

			// Type match
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			byte nType = GlobalMembers.mgrFiles.readChar(m_nFile);
			ChunkType ct = (ChunkType)nType;
			if (ct == ChunkType.CHUNK_TYPE_BOOL)
			{
				v = GlobalMembers.mgrFiles.readChar(m_nFile);
				return true;
			}
			else if (ct == ChunkType.CHUNK_TYPE_SHORT)
			{
				byte[] bytes = BitConverter.GetBytes(GlobalMembers.mgrFiles.readShort(m_nFile));
				Array.Reverse(bytes);
				v = BitConverter.ToInt16(bytes, 0);
				return true;
			}
			else
			{
				helper.showError("Brd Chunk [{0}] is type {1} not {2}", sName, nType.ToString(), ((ChunkType)ChunkType.CHUNK_TYPE_SHORT).ToString());
				return false;
			}
		}
		/*!
		  \brief Read out a int value

		  \param c Where to look for it, must be a chunk
		  \param sName Base name of variable
		  \param v Where to store the value (only changed on success)
		  \param bDefault Default value to return if not available
		  \return Was the attempt successful or not
		*/
		public bool getInt(BrdChunk c, string sName, ref int v, int bDefault = 0)
		{
			v = bDefault;
			int nPos = getVarPos(c, sName);
			if (nPos <= 0)
			{
				return false;
			}

			// Type match
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			byte nType = GlobalMembers.mgrFiles.readChar(m_nFile);
			ChunkType ct = (ChunkType)nType;
			// Narrower stored types widen here. A char is unsigned (0 to 255), and short and int
			// are byte-reversed.
			if (ct == ChunkType.CHUNK_TYPE_CHAR)
			{
				v = GlobalMembers.mgrFiles.readChar(m_nFile);
				return true;
			}
			else if (ct == ChunkType.CHUNK_TYPE_SHORT)
			{
				byte[] bytes = BitConverter.GetBytes(GlobalMembers.mgrFiles.readShort(m_nFile));
				Array.Reverse(bytes);
				v = BitConverter.ToInt16(bytes, 0);
				return true;
			}
			else if (ct == ChunkType.CHUNK_TYPE_INT)
			{
				byte[] bytes = BitConverter.GetBytes(GlobalMembers.mgrFiles.readInt(m_nFile));
				Array.Reverse(bytes);
				v = BitConverter.ToInt32(bytes, 0);
				return true;
			}
			else
			{
				helper.showError("Brd Chunk [{0}] is type {1} not {2}", sName, nType.ToString(), ((ChunkType)ChunkType.CHUNK_TYPE_INT).ToString());
				return false;
			}
		}
		/*!
		  \brief Read out a float value

		  \param c Where to look for it, must be a chunk
		  \param sName Base name of variable
		  \param v Where to store the value (only changed on success)
		  \param bDefault Default value to return if not available
		  \return Was the attempt successful or not
		*/
		public bool getFloat(BrdChunk c, string sName, ref float v, float bDefault)
		{
			v = bDefault;
			int nPos = getVarPos(c, sName);
			if (nPos <= 0)
			{
				return false;
			}

			// Type match
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			byte nType = GlobalMembers.mgrFiles.readChar(m_nFile);
			ChunkType ct = (ChunkType)nType;
			if (ct == ChunkType.CHUNK_TYPE_CHAR)
			{
				// Here a char is sign-extended, so a stored 0xFF gives -1.0f, whereas getInt gives
				// 255.
				v = (sbyte)GlobalMembers.mgrFiles.readChar(m_nFile);
				return true;
			}
			else if (ct == ChunkType.CHUNK_TYPE_SHORT)
			{
				byte[] bytes = BitConverter.GetBytes(GlobalMembers.mgrFiles.readShort(m_nFile));
				Array.Reverse(bytes);
				v = BitConverter.ToInt16(bytes, 0);
				return true;
			}
			else if (ct == ChunkType.CHUNK_TYPE_INT)
			{
				byte[] bytes = BitConverter.GetBytes(GlobalMembers.mgrFiles.readInt(m_nFile));
				Array.Reverse(bytes);
				v = BitConverter.ToInt32(bytes, 0);
				return true;
			}
			else if (ct == ChunkType.CHUNK_TYPE_FLOAT)
			{
				// Floats are read as readFloat returns them, without the reversal applied to ints.
				v = GlobalMembers.mgrFiles.readFloat(m_nFile);
				return true;
			}

			helper.showError("Brd Chunk [{0}] is type {1} not {2}", sName, nType.ToString(), ((ChunkType)ChunkType.CHUNK_TYPE_FLOAT).ToString());
			return false;
		}
		/*!
		  \brief Read out a char * value

		  Basically just treat it as a NULL terminated c string, don't overflow the destination please

		  \param c Where to look for it, must be a chunk
		  \param sName Base name of variable
		  \param v Where to store the value (only changed on success)
		  \param nMax How many can fit in v
		  \return Was the attempt successful or not
		*/
		public bool getStr(BrdChunk c, string sName, ref string v, int nMax)
		{
			// Unlike the typed getters, v is left untouched when the variable is missing or of an
			// unhandled type.
			int nPos = getVarPos(c, sName);
			if (nPos <= 0)
			{
				return false;
			}

			// Runtime converted
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			byte nType = GlobalMembers.mgrFiles.readChar(m_nFile);
			switch ((ChunkType)nType)
			{
			case ChunkType.CHUNK_TYPE_STRING:
				byte[] pData = GlobalMembers.mgrFiles.getData(m_nFile);
				List<byte> vBytes = new List<byte>();
				int i;
				int n;
				// At most nMax - 1 bytes are copied, leaving room for a terminator as in a C
				// buffer. An nMax of 1 or less yields an empty string.
				for (i = nPos + 1, n = 0;pData[i] != 0 && n < nMax - 1;i++, n++)
				{
					vBytes.Add(pData[i]);
				}
				byte[] vBytesArray = vBytes.ToArray();
				v = System.Text.Encoding.UTF8.GetString(vBytesArray, 0, vBytesArray.Length);
				return true;
			case ChunkType.CHUNK_TYPE_BOOL:
				{
					bool b = false;
					// The typed getter finds the variable again by name. The text keeps the nMax -
					// 1 limit, so nMax 4 turns true into "tru". nMax must be at least 1, or
					// Substring throws.
					getBool(c, sName, ref b, false);
					if (b)
					{
						if (nMax >= 5)
						{
							v = "true";
						}
						else
						{
							v = "true".Substring(0, nMax - 1);
						}
					}
					else
					{
						if (nMax >= 6)
						{
							v = "false";
						}
						else
						{
							v = "false".Substring(0, nMax - 1);
						}
					}
					return true;
				}
			case ChunkType.CHUNK_TYPE_CHAR:
			case ChunkType.CHUNK_TYPE_SHORT:
			case ChunkType.CHUNK_TYPE_INT:
				{
					int val = 0;
					getInt(c, sName, ref val, 0);
					string valString = val.ToString();
					if (valString.Length < nMax)
					{
						v = valString;
					}
					else
					{
						v = valString.Substring(0, nMax - 1);
					}
					return true;
				}
			case ChunkType.CHUNK_TYPE_FLOAT:
				{
					float val = 0f;
					getFloat(c, sName, ref val, 0.0f);
					// float.ToString uses the current culture, so the decimal separator can differ
					// between devices.
					string valString = val.ToString();
					if (valString.Length < nMax)
					{
						v = valString;
					}
					else
					{
						v = valString.Substring(0, nMax - 1);
					}
					return true;
				}
			}

			return false;
		}
		//-------------
		/* sub-methods */
		//-------------

		/*!
		  \brief Run past a variable

		  \param nPos Where the = variable = should be
		  \return Position of next variable
		*/
		private int nJumpVar(int nPos)
		{
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			// Skip the name
			while (GlobalMembers.mgrFiles.readChar(m_nFile) != 0) {}

			// Type dependant thing
			byte nType = GlobalMembers.mgrFiles.readChar(m_nFile);
			ChunkType ct = (ChunkType)nType;
			switch (ct)
			{
			case ChunkType.CHUNK_TYPE_STRING:
				while (GlobalMembers.mgrFiles.readChar(m_nFile) != 0) {}

				// A string payload is NUL-terminated, so the position after the terminator is the
				// next variable.
				nPos = GlobalMembers.mgrFiles.getPos(m_nFile);
				break;

			// Fixed payloads are 1 byte for bool and char, 2 for short, and 4 for int and float.
			case ChunkType.CHUNK_TYPE_BOOL:
			case ChunkType.CHUNK_TYPE_CHAR:
				nPos = GlobalMembers.mgrFiles.getPos(m_nFile) + 1;
				break;

			case ChunkType.CHUNK_TYPE_SHORT:
				nPos = GlobalMembers.mgrFiles.getPos(m_nFile) + 2;
				break;

			case ChunkType.CHUNK_TYPE_INT:
			case ChunkType.CHUNK_TYPE_FLOAT:
				nPos = GlobalMembers.mgrFiles.getPos(m_nFile) + 4;
				break;

			default:
				// Sod off, shouldn't ever get here
				helper.showError("Unknown var type ... very bad!");
				nPos++;
				break;
			}

			return nPos;
		}
		/*!
		  \brief Get the true position in the file of a variable

		  Note: the address will always be >12
		 
		  \param c Where to look
		  \param sName Name of variable to search for
		  \return Byte position in file, or -1 on fail
		*/
		private int getVarPos(BrdChunk c, string sName)
		{
			if ( !isChunkValid(c))
			{
				return - 1;
			}

			int nPos = c.nPos;
			// Jump to the name, address and variable count
			nPos += 4;
			nPos += getChunkName(c).Length + 1;
			GlobalMembers.mgrFiles.setPos(m_nFile, nPos);
			byte[] mgrFilesreadIntBytes0 = BitConverter.GetBytes(GlobalMembers.mgrFiles.readInt(m_nFile));
			Array.Reverse(mgrFilesreadIntBytes0);
			int nVars = BitConverter.ToInt32(mgrFilesreadIntBytes0, 0);
			nPos += 4;

			// At this point, nPos should be at the first variable
			byte[] pData = GlobalMembers.mgrFiles.getData(m_nFile);
			for (int i = 0;i < nVars;i++)
			{
				// Get the variable name
				List<byte> vName = new List<byte>();
				int j;
				// Each name is decoded only to compare with sName. A miss uses nJumpVar to skip
				// its payload.
				for (j = nPos;pData[j] != 0;j++)
				{
					vName.Add(pData[j]);
				}
				byte[] vNameArray = vName.ToArray();
				string varName = System.Text.Encoding.UTF8.GetString(vNameArray, 0, vNameArray.Length);

				// Check against the one we wanted
				if (sName == varName)
				{
					// Yep, return it
					return nPos + varName.Length + 1;
				}
				else
				{
					// Next one
					nPos = nJumpVar(nPos);
				}
			}

			return - 1;
		}
		private int m_nFile;
	}
}
