/*
 * Keeps named, reference-counted save slots of typed variables (bool, int, unsigned long, float,
 * string) in memory and stores each one in an encrypted file through FMCryptFile, using
 * GlobalMembers.g_pDataKey. Callers load() a save name with a file path. They then read and change
 * values with the getVar, setVar, toggle and inc helpers, keyed by save name and variable name,
 * and finally close() it. By default each close() writes the file, but a slot is emptied and
 * marked closed only when its reference count reaches zero. If the file is missing, load() tries
 * the same path with ".bak" appended, and closed slots stay in the list for later loads to reuse.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace FCArcade
{
    public class FMUserData
    {
        #region type definitions
        /// <summary>
        /// Tagged value: t says which accessor is meaningful. b, i, l and f all share one 8-byte
        /// buffer starting at offset 0, so writing one overwrites the low bytes of the others. For
        /// example, setting l and then i replaces only the first 4 bytes, and l keeps its old upper
        /// 4 bytes. The string is kept in its own field.
        /// </summary>
        public class ValueInfo
        {
            public ValueType t;
            private byte[] data = new byte[8];
            private string str = "";

            /// <summary>
            /// A new value is an int holding 0, which matches the zeroed buffer.
            /// </summary>
            public ValueInfo()
            {
                t = ValueType.VALUETYPE_INT;
                i = 0;
            }

            public bool b
            {
                set { BitConverter.GetBytes(value).CopyTo(data, 0); }
                get { return BitConverter.ToBoolean(data, 0); }
            }

            public int i
            {
                set { BitConverter.GetBytes(value).CopyTo(data, 0); }
                get { return BitConverter.ToInt32(data, 0); }
            }

            public ulong l
            {
                set { BitConverter.GetBytes(value).CopyTo(data, 0); }
                get { return BitConverter.ToUInt64(data, 0); }
            }

            public float f
            {
                set { BitConverter.GetBytes(value).CopyTo(data, 0); }
                get { return BitConverter.ToSingle(data, 0); }
            }

            public string s
            {
                set { str = value; }
                get { return str; }
            }
        }

        /// <summary>
        /// Variable name used as a dictionary key. Equality and hashing come from
        /// ValueKeyEqualityComparer, not from this class. A dictionary built without that comparer
        /// would compare keys by reference and never find a freshly built key. The &lt; and &gt;
        /// operators order names with string.Compare, which is culture-sensitive, while equality
        /// uses ordinal ==.
        /// </summary>
        public class ValueKey
        {
            public string sName = "";

            public static bool operator <(ValueKey self, ValueKey rhs)
            {
                return string.Compare(self.sName, rhs.sName) < 0;
            }

            public static bool operator >(ValueKey self, ValueKey rhs)
            {
                return string.Compare(self.sName, rhs.sName) > 0;
            }
        }

        /// <summary>
        /// Two keys are equal when their names are equal, so a lookup with a new ValueKey finds the
        /// existing entry.
        /// </summary>
        public class ValueKeyEqualityComparer : EqualityComparer<ValueKey>
        {
            public override bool Equals(ValueKey x, ValueKey y)
            {
                return x.sName == y.sName;
            }

            public override int GetHashCode(ValueKey obj)
            {
                return obj.sName.GetHashCode();
            }
        }

        /// <summary>
        /// One slot per save name. It holds the values, the file they are loaded from and saved to,
        /// and the open flag and reference count that load() and close() maintain.
        /// </summary>
        protected class SaveInfo
        {
            /// <summary>
            /// The shared comparer is what lets keys match by name instead of by reference.
            /// </summary>
            public Dictionary<ValueKey, ValueInfo> m_vValues = new Dictionary<ValueKey, ValueInfo>(comparer);
            public string sName;
            public string sFile;
            public bool bEdited;
            public bool bOpen;
            public int nRefCount;
        }
        #endregion
        /// <summary>
        /// Static, so every SaveInfo dictionary uses this one comparer instance.
        /// </summary>
        public static ValueKeyEqualityComparer comparer = new ValueKeyEqualityComparer();
        /// <summary>
        /// Slots are never removed. A closed slot keeps its place and is reused by the next load()
        /// of any name.
        /// </summary>
        protected List<SaveInfo> m_vSaves;
        public FMUserData()
        {
            m_vSaves = new List<SaveInfo>();
        }
        /// <summary>
        /// Closes and saves every open slot. A slot still held by more than one load() throws
        /// before it is closed, so slots earlier in the list may already be saved and closed when
        /// the exception escapes. close() does not remove slots, so this foreach is not disturbed.
        /// </summary>
        public virtual void delete()
        {
            foreach (SaveInfo pS in m_vSaves)
            {
                if (pS.bOpen)
                {
                    if (pS.nRefCount > 1)
                        throw new System.InvalidOperationException((string.Format("Save file \"{0}\" still open (Ref count: {1}).  Please match FMUserData load()/close() calls.", pS.sName, pS.nRefCount)));
                    close(pS.sName, true);
                }
            }

        }

        /// <summary>
        /// If sSaveName is already open, only the reference count rises and the file is not read
        /// again, so the values in memory win. Otherwise the first closed slot is reused or a new
        /// one is appended, and the file's entries are stored by name. Throws on a bad header or a
        /// corrupt entry.
        /// </summary>
        public void load(string sSaveName, string fname, bool bFromBackup=false)
        {
              //find or load a value save
                int nSave = -1;
                for(int i=0;i<m_vSaves.Count;i++)
                {
                    // Remember the first closed slot for reuse, but keep scanning in case this
                    // name is already open further on.
                    if(!m_vSaves[i].bOpen) { if(nSave == -1) nSave = i; }
                    else if(sSaveName == m_vSaves[i].sName)
                    {
                        // The backup pass targets the slot the first pass just opened under this
                        // name instead of adding a reference.
                        if(bFromBackup)
                        {
                            nSave = i;
                            break;
                        }
                        SaveInfo info = m_vSaves[i];
                        info.nRefCount++;
                        return;
                    }
                }

              if(nSave == -1)//make a new one
              {
                nSave = m_vSaves.Count;
                m_vSaves.Add(new SaveInfo());
              }

              SaveInfo s = m_vSaves[nSave];
              // On the backup pass the slot keeps the fields set by the first pass, so sFile stays
              // the original path. Loading "save.dat" from "save.dat.bak" still writes back to
              // "save.dat".
              if(!bFromBackup)
              {
                s.sName = sSaveName;
                s.sFile = fname;
                s.bEdited = false;
                s.bOpen = true;
                s.nRefCount = 1;
              }

              FMCryptFile f = new FMCryptFile(GlobalMembers.g_pDataKey);
              //try to load... if not found then .bak is tried >.<
              if(!f.openRead(fname, true, true))
              {
                // Only one fallback level exists, because the recursive call passes
                // bFromBackup=true and so never tries ".bak.bak". If both files are missing, the
                // slot stays open with no values and no error is raised.
                if(!bFromBackup)
                {
                  string fnameBak = fname;
                  fnameBak+=".bak";
                  load(sSaveName, fnameBak, true);
                }

					return;
              }

              // The header is the value 0xabcffcba followed by version 2, the same two ints that
              // save() writes first.
              uint magicNumber = (uint) f.getInt();
              uint fileVersion = (uint) f.getInt();

              // When this throws, the slot has already been marked open with a reference count of
              // 1.
              if(magicNumber != 0xabcffcba || fileVersion != 2)
              {
                f.close();
                throw new InvalidOperationException(string.Format("Data file load failed.  Unknown file or version.  {0}", fname));
              }

            	bool bCorrupt = false;
            	// numValues sets the loop bound. Reaching end of file before that many entries
            	// marks the file corrupt.
            	int numValues = f.getInt();
            	for(int i=0; i<numValues; i++)
            	{
              		if(f.getEof()) { bCorrupt=true; break; }

              		ValueKey k = new ValueKey();
			     	ValueInfo v = new ValueInfo();

					// Each entry mirrors what save() writes: the name, one type byte, then the
					// value in the width of its type.
					f.getStr(ref k.sName, 32);

					v.t = (ValueType) f.getChar();

					switch(v.t)
					{
						case ValueType.VALUETYPE_BOOL:
                            v.b = f.getBool();
							break;
						case ValueType.VALUETYPE_INT:
                            v.i = f.getInt();
							break;
						case ValueType.VALUETYPE_LONG:
                            v.l = f.getLong();
							break;
						case ValueType.VALUETYPE_FLOAT:
                            v.f = f.getFloat();
							break;
						case ValueType.VALUETYPE_STR:
                            string temp = "";
                            f.getStr(ref temp, 256);
                            v.s = temp;
							break;
						default:		//damn.. save is corrupt
							bCorrupt = true;
							break;
					}
              		// Entries read before the bad one are already stored and stay in the slot,
              		// even though load() then throws.
              		if(bCorrupt)
				  		break;

					// Assigning through the indexer means a name repeated in the file keeps its
					// last value.
					s.m_vValues[k] = v;
			}
				//final counter for parity
			f.getChar();
			ushort wantCrc = f.getParity();
            f.close();

            // The file is closed before the corruption exception is raised.
            if(bCorrupt)
            {
                throw new InvalidOperationException("File Corrupt?  Load failed anyway!");
            }
            return;
        }
        /// <summary>
        /// Writes an open slot to its sFile whether or not anything changed. An unknown or closed
        /// name is ignored silently, but a file that cannot be opened throws. The count goes first
        /// and the entries follow in dictionary enumeration order, which matches what load() reads.
        /// </summary>
        public void save(string sSaveName)
        {
          int nSave = getSave(sSaveName);
          if(nSave < 0 || nSave >= m_vSaves.Count) return;
          SaveInfo s = m_vSaves[nSave];
          if(!s.bOpen) return;

          FMCryptFile f = new FMCryptFile(GlobalMembers.g_pDataKey);

          if(!f.openWrite(s.sFile, true))
          {
            throw new InvalidOperationException(string.Format("Cannot open [{0}] for saving user data!", s.sFile));
          }

          f.setInt(unchecked((int)0xabcffcba));
          f.setInt(2);
          f.setInt(s.m_vValues.Count);
          foreach (var itVar in s.m_vValues)
          {
            f.setStr(itVar.Key.sName);
            f.setChar((byte)itVar.Value.t);

            switch(itVar.Value.t)
			{
		        case ValueType.VALUETYPE_BOOL: f.setBool(itVar.Value.b); break;
		        case ValueType.VALUETYPE_INT: f.setInt(itVar.Value.i); break;
                case ValueType.VALUETYPE_LONG: f.setLong(itVar.Value.l); break;
		        case ValueType.VALUETYPE_FLOAT: f.setFloat(itVar.Value.f); break;
		        case ValueType.VALUETYPE_STR: f.setStr(itVar.Value.s); break;
		        default: throw new InvalidCastException("Invalid type of Values.");	//should never happen
			}
          }
          //final counter for parity
          f.setChar((byte)f.getParity());
          f.close();
        }
        /// <summary>
        /// Empties an open slot's values in memory only; the file changes at the next save().
        /// </summary>
        public void clear(string sSaveName)
        {

          int nSave = getSave(sSaveName);
          if(nSave < 0 || nSave >= m_vSaves.Count)
              return;
          SaveInfo s = m_vSaves[nSave];
          if(!s.bOpen)
              return;

          s.m_vValues.Clear();
          s.bEdited = true;
        }
        /// <summary>
        /// When bSaveAswell is true, this saves on every call, even while other references remain.
        /// Only the call that drops the count to zero returns true, empties the values and marks
        /// the slot closed; the slot keeps its name for getSave(). Example: after two load() calls,
        /// the first close() returns false and the second returns true.
        /// </summary>
        public bool close(string sSaveName, bool bSaveAswell=true)
        {
          int nSave = getSave(sSaveName);
          if(nSave < 0 || nSave >= m_vSaves.Count) return false;
          SaveInfo s = m_vSaves[nSave];
          if(!s.bOpen) return false;

          if(bSaveAswell) save(sSaveName);
          s.nRefCount--;

          if(s.nRefCount > 0)
          {
            return false;
          }

          clear(sSaveName);
          s.bOpen = false;
          s.nRefCount = 0;
          return true;
        }

        /// <summary>
        /// True when the save is open and holds the variable, whatever its type.
        /// </summary>
        public bool isValid(string sSaveName, string var)
        {
          if (getValue(sSaveName, var) != null)
              return true;
          return false;
        }

        /// <summary>
        /// Each getter returns its default when the save is missing or closed or lacks the
        /// variable, and the default is not stored. It throws InvalidCastException when the stored
        /// type differs.
        /// </summary>
        public bool getVarB(string sSaveName, string var, bool bDefault = false)	{
          ValueInfo v = getValue(sSaveName, var);
          if(v != null)
          {
            if(v.t != ValueType.VALUETYPE_BOOL) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a bool!", var));
            return v.b;
          }
          return bDefault;
        }
        public int getVarI(string sSaveName, string var, int nDefault = 0)		{
          ValueInfo v = getValue(sSaveName, var);
          if(v != null)
          {
            if(v.t != ValueType.VALUETYPE_INT) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not an int!", var));
            return v.i;
          }
          return nDefault;
        }

        public ulong getVarL(string sSaveName, string var, ulong nDefault = 0) {
            ValueInfo v = getValue(sSaveName, var);
            if(v != null)  {
                if(v.t != ValueType.VALUETYPE_LONG) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a long!", var));
                return v.l;
            }
            return nDefault;
        }

        public float getVarF(string sSaveName, string var, float nDefault = 0)		{
          ValueInfo v = getValue(sSaveName, var);
          if(v != null)
          {
            if(v.t != ValueType.VALUETYPE_FLOAT) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a float!", var));
            return v.f;
          }
          return nDefault;
        }
        public string getVarS(string sSaveName, string var, string pDefault = "")	{
          ValueInfo v = getValue(sSaveName, var);
          if(v != null)
          {
            if(v.t != ValueType.VALUETYPE_STR) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a string!", var));
            return v.s;
          }
          return pDefault;
        }

        /// <summary>
        /// Each setter updates an existing value in place, rejecting a different stored type, or
        /// adds a new entry when the variable is absent. An unknown save name is ignored silently.
        /// The int, long, float and string setters repeat this pattern.
        /// </summary>
        public void setVarB(string sSaveName, string var, bool val)	{
          ValueInfo vv = getValue(sSaveName, var);
          if(vv != null)
          {
            if(vv.t != ValueType.VALUETYPE_BOOL) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a bool!", var));
            vv.b = val;
            return;
          }
          int nSave = getSave(sSaveName);
          if(nSave < 0 || nSave >= m_vSaves.Count) return;
          SaveInfo s = m_vSaves[nSave];
          ValueInfo v = new ValueInfo();
          v.t = ValueType.VALUETYPE_BOOL;
          v.b = val;
          ValueKey k = new ValueKey();
          k.sName = var;
          s.m_vValues[k] = v;
        }
        public void setVarI(string sSaveName, string var, int val)	{
          ValueInfo vv = getValue(sSaveName, var);
          if(vv != null)
          {
            if(vv.t != ValueType.VALUETYPE_INT) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a int!", var));
            vv.i = val;
            return;
          }
          int nSave = getSave(sSaveName);
          if(nSave < 0 || nSave >= m_vSaves.Count) return;
          SaveInfo s = m_vSaves[nSave];
          ValueInfo v = new ValueInfo();
          v.t = ValueType.VALUETYPE_INT;
          v.i = val;
          ValueKey k = new ValueKey();
          k.sName = var;
          s.m_vValues[k] = v;
        }

        public void setVarL(string sSaveName, string var, ulong val) {
            ValueInfo vv = getValue(sSaveName, var);
            if(vv != null) {
                if (vv.t != ValueType.VALUETYPE_LONG) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a long!", var));
                vv.l = val;
                return;
            }
            int nSave = getSave(sSaveName);
            if(nSave < 0 || nSave >= m_vSaves.Count) return;
            SaveInfo s = m_vSaves[nSave];
            ValueInfo v = new ValueInfo();
            v.t = ValueType.VALUETYPE_LONG;
            v.l = val;
            ValueKey k = new ValueKey();
            k.sName = var;
            s.m_vValues[k] = v;
        }

        public void setVarF(string sSaveName, string var, float val)	{
          ValueInfo vv = getValue(sSaveName, var);
          if(vv != null)
          {
            if(vv.t != ValueType.VALUETYPE_FLOAT) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a float!", var));
            vv.f = val;
            return;
          }
          int nSave = getSave(sSaveName);
          if(nSave < 0 || nSave >= m_vSaves.Count) return;
          SaveInfo s = m_vSaves[nSave];
          ValueInfo v = new ValueInfo();
          v.t = ValueType.VALUETYPE_FLOAT;
          v.f = val;
          ValueKey k = new ValueKey();
          k.sName = var;
          s.m_vValues[k] = v;
        }
        public void setVarS(string sSaveName, string var, string val)	{
          ValueInfo vv = getValue(sSaveName, var);
          if(vv != null)
          {
            if(vv.t != ValueType.VALUETYPE_STR) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a string!", var));
            vv.s = val;
            return;
          }
          int nSave = getSave(sSaveName);
          if(nSave < 0 || nSave >= m_vSaves.Count) return;
          SaveInfo s = m_vSaves[nSave];
          ValueInfo v = new ValueInfo();
          v.t = ValueType.VALUETYPE_STR;
          v.s = val;
          ValueKey k = new ValueKey();
          k.sName = var;
          s.m_vValues[k] = v;

        }

        /// <summary>
        /// A missing variable is first created with bDefault and then flipped, so the first call
        /// returns the opposite of bDefault. With bDefault false, the call stores false, toggles it
        /// and returns true.
        /// </summary>
        public bool toggleVarB(string sSaveName, string var, bool bDefault)
        {
          ValueInfo v = getValue(sSaveName, var);
          if (v == null)
            setVarB(sSaveName, var, bDefault);
              v = getValue(sSaveName, var);
              if (v.t != ValueType.VALUETYPE_BOOL) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a bool!", var));
          v.b = !v.b;
          return v.b;
        }
        /// <summary>
        /// A missing variable is created with nDefault before nAmount is added, so the first call
        /// with default arguments returns 1. The second lookup passes bEdit, which marks the save
        /// edited.
        /// </summary>
        public int incVarI(string sSaveName, string var, int nDefault = 0, int nAmount = 1)
        {
          ValueInfo v = getValue(sSaveName, var);
          if (v == null)
              setVarI(sSaveName, var, nDefault);

          v = getValue(sSaveName, var, true);
              if (v.t != ValueType.VALUETYPE_INT) throw new InvalidCastException(string.Format("Wrong type for value [{0}] ... it's not a int!", var));

          v.i+=nAmount;
          return v.i;
        }
        /// <summary>
        /// args[0] is the save name and args[1] the variable name; any further elements are
        /// ignored.
        /// </summary>
        public int incVarI(string[] args, int nAmount = 1) {
            return incVarI(args[0], args[1], 0, nAmount);
        }
        /// <summary>
        /// These overloads use the same args layout: save name, then variable name.
        /// </summary>
        public bool getVarB(string[] args, bool bDefault = false)		{ return getVarB(args[0], args[1], bDefault); }
        public int getVarI(string[] args, int iDefault = 0)		{ return getVarI(args[0], args[1], iDefault); }
        public float getVarF(string[] args, float iDefault = 0)	{ return getVarF(args[0], args[1], iDefault); }
        public ulong getVarL(string[] args, ulong lDefault = 0)  { return getVarL(args[0], args[1], lDefault); }
        public string getVarS(string[] args, string sDefault = "")	{ return getVarS(args[0], args[1], sDefault); }

	/// <summary>
	/// Every call throws, so this constructor can never produce a copy.
	/// </summary>
	protected FMUserData(FMUserData pf) { throw new InvalidOperationException("protected FMUserData(FMUserData pf)"); }

        /// <summary>
        /// Returns the index of the first slot with this name, open or closed, or -1 if there is
        /// none. Callers check bOpen themselves.
        /// </summary>
        protected int getSave(string sSaveName)
        {
            for (int i = 0; i < m_vSaves.Count; i++)
            {
                if (m_vSaves[i].sName == sSaveName)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns null when no slot has the name, when the first slot with that name is closed, or
        /// when the variable is absent. With bEdit, the slot is marked edited before the key
        /// lookup, even if the variable turns out to be absent.
        /// </summary>
        protected ValueInfo getValue(string sSaveName, string var, bool bEdit = false)
        {
              SaveInfo save = m_vSaves.FirstOrDefault(saveInfo => saveInfo.sName == sSaveName);
              if(save != null)
              {
                if(!save.bOpen)	return null;
                if(bEdit) save.bEdited = true;
                ValueKey k = new ValueKey();
                k.sName = var;
                if(save.m_vValues.ContainsKey(k) == false) return null;
                return save.m_vValues[k];
              }
              return null;
        }
    }
}
