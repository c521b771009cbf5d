using System;
using System.Text;


namespace PelvoTro
{
	/// <summary>
	/// C-style string helpers: strtok and setting one character of a string.
	/// </summary>
	public static class StringFunctions
	{
		/// <summary>
		/// The tokenizer state is static, so only one StrTok sequence can be in progress across the
		/// whole program. Starting a new string abandons the old one.
		/// </summary>
		private static string s_pTokStr;
		private static int s_nTokPos;

		/// <summary>
		/// Like C's strtok: returns the next token of s split at any of delims, or null when there are none left.
		/// Pass null as s to go on with the previous string.
		/// </summary>
		public static string StrTok(string s, string delims)
		{
			if (s != null)
			{
				s_pTokStr = s;
				s_nTokPos = 0;
			}
			if (s_pTokStr == null)
			{
				return null;
			}
			while (s_nTokPos < s_pTokStr.Length && delims.IndexOf(s_pTokStr[s_nTokPos]) >= 0)
			{
				s_nTokPos++;
			}
			if (s_nTokPos >= s_pTokStr.Length)
			{
				s_pTokStr = null;
				return null;
			}
			int nStart = s_nTokPos;
			while (s_nTokPos < s_pTokStr.Length && delims.IndexOf(s_pTokStr[s_nTokPos]) < 0)
			{
				s_nTokPos++;
			}
			// The position stays on the delimiter that ended the token, and the next call skips
			// it. Unlike C, the source string is never modified.
			return s_pTokStr.Substring(nStart, s_nTokPos - nStart);
		}

		/// <summary>
		/// Returns s with the character at index set to c (appended when index is past the end).
		/// </summary>
		public static string ChangeCharacter(this string s, int index, char c)
		{
			StringBuilder sb = new StringBuilder(s);
			// An index past the end appends just one character, with no padding. For example, "ab"
			// with index 5 gives "ab" plus c.
			if (index < sb.Length)
			{
				sb[index] = c;
			}
			else
			{
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
