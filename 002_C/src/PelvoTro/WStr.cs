using System;


namespace PelvoTro
{
	/// <summary>
	/// WideStr behaves a little bit like a string written in C. We wish to have the same functionality
	/// in C# as in C++. Note that a string is terminated by a null character ('\0').
	/// Note that a WideStr will never have a length greater than its maximum length, as the buffer
	/// is trimmed after every operation.
	/// </summary>
	public class WideStr
	{
		private int m_nLength;
		private string m_pBuffer;
	
	
		public WideStr clear()
		{
			m_pBuffer = "";
			return this;
		}
		public WideStr printf(string msg, params object[] LegacyParamArray)
		{
			m_pBuffer = String.Format(msg, LegacyParamArray);
			trimBuffer();
			return this;
		}
		
		public WideStr appendf(string msg, params object[] LegacyParamArray)
		{
			string t = String.Format(msg, LegacyParamArray);
			m_pBuffer += t;
			trimBuffer();
			return this;
		}
	
		public WideStr strcpy(string pStr)
		{
			m_pBuffer = String.Copy(pStr);
			trimBuffer();
			return this;
		}
		public WideStr strcat(string pStr)
		{
			m_pBuffer += pStr;
			trimBuffer();
			return this;
		}
		
		public WideStr formatNumber(int nNum, bool bAppend = false)
		{
			formatNumber((ulong)nNum, bAppend);
			trimBuffer();
			return this;
		}
		
		public WideStr formatNumber(ulong nNum, bool bAppend = false)
		{
			if (bAppend)
			{
			    m_pBuffer += nNum.ToString("N0", GlobalMembers.mgrStrings.m_nfi);
			}
			else
			{
				m_pBuffer = nNum.ToString("N0", GlobalMembers.mgrStrings.m_nfi);
			}
			trimBuffer();
			return this;
		}
		
		
		/// <summary>
		/// nTime : nMiliSeconds < 0 = --:--:--
		/// </summary>
		/// <param name="nMiliSeconds"></param>
		/// <returns></returns>
		public WideStr formatTime(int nMiliSeconds)
		{
			if(nMiliSeconds < 0)
			{
				strcpy("--:--:--");
				return this;
			}
			int second = (int)((nMiliSeconds / (10)) % (100));
			int minute = (int)((nMiliSeconds / (1000)) % (60));
			int hour = (int)((nMiliSeconds / (60*1000)));

			printf("{0:00}:{1:00}:{2:00}", hour, minute, second);
				
			return this;
		}
		
		/// <summary>
		/// // format time to bigger unit(Day, Hour, Minute, Second).
		/// gService.unlock.formatCoolDown:
		/// "{cool_down_time}",
		/// "{cool_down_time} minutes",
		/// "{cool_down_time} hours",
		/// "{cool_down_time} day",
		/// </summary>
		/// <param name="nSeconds"></param>
		/// <returns></returns>
		public WideStr formatTimeBig(int nSeconds)
		{
			if(nSeconds < 0)
			{
				strcpy("--");
				return this;
			}
			if(nSeconds < 60)
			{
				printf("{0}", nSeconds);
				// The bare number is printed into the buffer first so that it can be passed as the
				// argument to the localized pattern.
				strcpy(GlobalMembers.mgrStrings.formatString(690, m_pBuffer));
				return this;
			}
			// Integer division truncates at each unit step, so 7200 seconds gives 2 hours and 119
			// seconds gives 1 minute; only the largest fitting unit is shown.
			nSeconds /= 60;
			if(nSeconds < 60)
			{
				printf("{0}", nSeconds);
				strcpy(GlobalMembers.mgrStrings.formatString(689, m_pBuffer));
				return this;
			}
			nSeconds /= 60;
			if(nSeconds < 24)
			{
				printf("{0}", nSeconds);
				strcpy(GlobalMembers.mgrStrings.formatString(688, m_pBuffer));
				return this;
			}
			nSeconds /= 24;
			printf("{0}", nSeconds);
			strcpy(GlobalMembers.mgrStrings.formatString(687, m_pBuffer));
			return this;
		}
		
		
		
		/// <summary>
		///  constructor 
		/// </summary>
		/// <param name="nLength"></param>
		public WideStr(int nLength)
		{
			// One slot is kept for the terminator, so WideStr(16) holds at most 15 characters.
			// nLength must be at least 1, or the String constructor throws on a negative count.
			m_pBuffer = new String('\0', nLength-1);
			m_nLength = nLength-1;
		}
		
		
		// + - assumes string ref given is the same size as our wstr, but doesn't check
		public WideStr(ref string pBuffer, int nLength, bool vValid = false)
		{
			m_pBuffer = pBuffer;
			m_nLength = nLength;
			if(!vValid)
			{
				// Putting a null at index 0 makes length() report 0, so the object starts out
				// empty.
				m_pBuffer = StringFunctions.ChangeCharacter(m_pBuffer, 0, '\0');
			}
		}
	
		public int maxLength()
		{
			return m_nLength;
		}
		public int length()
		{
			// return the position of the first null character, or if there is none, the string length
			int nNull = m_pBuffer.IndexOf('\0');
			if (nNull == -1)
			{
				return m_pBuffer.Length;
			}
			else
			{
				// The buffer may carry trailing nulls, so the text ends at the first one and never
				// counts past the maximum length.
				return Math.Min(nNull, m_nLength);
			}
		}
		
		/// <summary>
		///  we should never need to keep strings longer than their buffer length
		/// </summary>
		private void trimBuffer()
		{
			if (m_pBuffer.Length > m_nLength)
			{
				// Anything beyond the maximum length is dropped without notice, so every writer
				// ends by calling this.
				m_pBuffer = m_pBuffer.Substring(0, m_nLength);				
			}
		}
		
		public char this[int i]
		{
			get
			{
				return m_pBuffer[i];
			}
		}

		public string getBuffer()
		{
			return m_pBuffer;
		}
		
		private WideStr(WideStr s)
		{
		}
		
		public override string ToString()
		{
			// "ab\0\0" yields "ab".
			return m_pBuffer.Substring(0, length());
		}
	}
}
