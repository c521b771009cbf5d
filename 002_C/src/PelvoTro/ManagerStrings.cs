using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Threading;
using PelvoTro;
using System.Resources;

namespace PelvoTro
{
    /// <summary>
    /// Localized string lookup, $ argument formatting, and number separators for the loaded
    /// language.
    /// </summary>
    public class ManagerStrings
    {
        public char m_cDecimal;
        public char m_cThousands;
        public NumberFormatInfo m_nfi;

        public ManagerStrings()
        {

        }
        public void Dispose()
        {

        }

        public bool init()
        {
            helper.sysLog("Init: String Manager");

            m_nLang = -1;
            // 735 must match the size of m_sStrings and the bound in getString.
            for (int a = 0; a < 735; ++a)
            {
                m_sStrings[a] = null;
            }

            this.m_cDecimal = '.';
            this.m_cThousands = ',';
            // Until a language loads, numbers use "." for decimals and "," for thousands. freeLang
            // restores the same.
            this.m_nfi = new CultureInfo("en-US").NumberFormat;
            this.m_nfi.NumberDecimalSeparator = ".";
            this.m_nfi.NumberGroupSeparator = ",";

            // Custom TextBuilders keep track of unique and appended characters..
            this.m_sUniqueChars = new StringBuilder();
            return true;
        }

        public void shutdown()
        {
            this.freeLang();
            helper.sysLog("Shutdown: String Manager");
        }
        public void loadLang(int nLang = -1)
        {
            // Step 0: Free any current language loaded
            if (this.m_nLang != -1) { this.freeLang(); }

            // Columns: culture name, thousands separator, decimal separator, with only the first
            // character used. The row is the language number.
            string[,] cultureStr = new string[12, 3]
            {
                { "en-US", ",", "." },
                { "fr-FR", " ", "." },
                { "it-IT", ".", "," },
                { "de-DE", ".", "," },
                { "es-ES", " ", "," },
                { "zh-CN", ",", "." },
                { "ru-RU", " ", "." },
                { "pl-PL", " ", "." },
                { "pt-PT", ".", "," },
                { "es-CO", ",", "." },
                { "zh-TW", ",", "." },
                { "pt-BR", ".", "," },
            };

            // A negative value uses the platform language as is, so it must be 0 to 11. Explicit
            // values wrap, e.g. 13 becomes 1, fr-FR.
            if (nLang < 0)
            {
                nLang = GlobalMembers.g_pPlatform.getLanguage();
            }
            else { nLang %= 12; }

            CultureInfo ci = new CultureInfo(cultureStr[nLang, 0]);
            // getString passes this thread culture to the resource lookup, so it also picks the
            // text language.
            Thread.CurrentThread.CurrentCulture = ci;

            m_cThousands = cultureStr[nLang, 1][0];
            m_cDecimal = cultureStr[nLang, 2][0];
            this.m_nfi.NumberGroupSeparator = this.m_cThousands.ToString();
            this.m_nfi.NumberDecimalSeparator = this.m_cDecimal.ToString();

            this.m_nLang = nLang;

            // Set up achieved/unachieved text.
            GlobalMembers.mgrAchievements.updateStrings();
        }
        public void freeLang()
        {
            // Clear Strings
            for (int a = 0; a < 735; ++a)
            {
                m_sStrings[a] = null;
            }
            this.m_nLang = -1;

            // Clean up appended textbuilder, but keep capacity reserved for later.
            this.m_sUniqueChars.Clear();

            this.m_cDecimal = '.';
            this.m_cThousands = ',';
            this.m_nfi.NumberDecimalSeparator = ".";
            this.m_nfi.NumberGroupSeparator = ",";
        }
        public string getString(int nIndex)
        {
            // Out-of-range IDs report an error and return null. formatString turns that null into
            // an empty string.
            if (nIndex < 0 || nIndex >= 735)
            {
                helper.showError(string.Format("Unknown string ID: {0}", nIndex));
                return null;
            }

            var name = GlobalMembers.getStrName(nIndex);
            // ResourceManager.GetString returns null when no resource has this name.
            var lookup = GlobalMembers.gResourceManager.GetString(name, Thread.CurrentThread.CurrentCulture);

            return lookup;
        }
        public string formatString(int nIndex, string pArg1 = null, string pArg2 = null, string pArg3 = null)
        {
            const int BUF_SIZE = 256;
            // Prepare the destination buffer
            if (BUF_SIZE < 1) { return null; } // String State is undefined - return null.

            string str = this.getString(nIndex);
            StringBuilder builder = new StringBuilder();

            if (str == null)
            {
                builder.Clear();
                return builder.ToString();
            }

            string[] argList = new string[] { pArg1, pArg2, pArg3 };

            int a = 0;
            int b = 0;

            // Loop while there is data in the source and the destination buffer can still be written to
            while (a < str.Length)
            {
                if (b == BUF_SIZE - 1)
                {
                    return builder.ToString(); // finished - no room for any more!
                }

                // $1 to $3 insert the matching argument. Any other digit, or a null argument,
                // drops the two-character marker. Example: "Hi $1!" with "7" gives "Hi 7!".
                if (str[a] == '$' && a + 1 < str.Length && char.IsDigit(str[a + 1]))
                {
                    // Argument found (e.g. $1)... Let's make sure the number is valid and has an argument registered for the process.
                    int number = str[a + 1] - '0';
                    if (number >= 1 && number <= 3 && argList[number - 1] != null)
                    {
                        // Number is valid, and argument match has been found. Start copying data.
                        for (int c = 0; c < argList[number - 1].Length; ++c)
                        {
                            // still room for characters?
                            if (b == BUF_SIZE - 1) { return builder.ToString(); } // finished

                            // Check current string printing buffer.
                            builder.Append(argList[number - 1][c]);
                        }
                    }
                    a += 2;
                }
                else if (str[a] == '$' && a + 1 < str.Length && char.ToLower(str[a + 1]) == 'c') // $c= connect two words with blanck space if needed
                {
                    // $c (either case) adds a space only if the left neighbour is not a space and
                    // the right one is not a space, '!' or '.'. Example: "Hello$cworld" gives
                    // "Hello world", "Hello$c world" gives "Hello world".
                    if ((a - 1 < 0 || str[a - 1] != ' '))
                    {
                        // left anjoining character isn't a blank space, check right side
                        if ((a + 2 >= str.Length) || (str[a + 2] != ' ' && str[a + 2] != '!' && str[a + 2] != '.'))
                        {
                            builder.Append(' ');
                        }
                    }
                    a += 2;
                }
                else if (str[a] == '$' && a + 1 < str.Length && str[a + 1] == '$') // double $ = single $
                {
                    builder.Append('$');
                    a += 2;
                }
                else
                {
                    // Just copy one byte of data.
                    builder.Append(str[a++]);
                }
            }
            return builder.ToString();
        }

        public int getStringsLang()
        {
            return this.m_nLang;
        }

        protected int m_nLang;

        protected StringBuilder m_sUniqueChars;
        protected StringBuilder[] m_sStrings = new StringBuilder[735];
    }
}
