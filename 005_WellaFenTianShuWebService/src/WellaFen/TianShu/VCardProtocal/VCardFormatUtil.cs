/*
 * Folds long strings so that no segment exceeds 76 characters, inserting "\r\n\t" at the last
 * space or tab seen, or at the limit if there is none. Unwrap removes every "\r\n\t" to reverse
 * this.
 */
using System.Text;

namespace WellaFen.TianShu.VCardProtocal
{
    public static class VCardFormatUtil
    {
        public static string Wrap(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            const int length = 76;

            if (str.Length <= length)
            {
                return str;
            }

            int start = 0;
            int space = -1;

            var sb = new StringBuilder();

            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];

                if (c == ' ' || c == '\t')
                {
                    space = i;
                }

                if (i - start >= length)
                {
                    if (space == -1)
                    {
                        space = i;
                    }

                    // Example: 100 characters without whitespace give 76 characters, a break, then
                    // the remaining 24. A single space at index 50 instead breaks there, and the
                    // next segment starts with that space.
                    sb.Append(str.Substring(start, space - start) + "\r\n\t");
                    i = space;
                    space = -1;
                    start = i;
                }

                // The last segment is appended once it is known to fit.
                if (i == str.Length - 1)
                {
                    sb.Append(str.Substring(start));
                }
            }

            return sb.ToString();
        }

        public static string Unwrap(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            return str.Replace("\r\n\t", "");
        }
    }
}
