namespace WellaFen.TianShu.VCardProtocal
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Quoted-printable encoding of vCard values (UTF-8), with soft line breaks ("=\r\n").
    /// </summary>
    public static class QtEncodeUtil
    {
        private const string SoftBreak = "=\r\n";

        /// <summary>
        /// Encodes the UTF-8 bytes of the text. Printable ASCII stays as it is; '=', CR, LF, other
        /// control characters, non-ASCII bytes and a trailing space or tab become "=XX".
        /// </summary>
        public static string Encode(this string s)
        {
            var bytes = Encoding.UTF8.GetBytes(s ?? string.Empty);
            var sb = new StringBuilder(bytes.Length * 3);
            for (var i = 0; i < bytes.Length; i++)
            {
                var b = bytes[i];
                var trailingBlank = (b == ' ' || b == '\t') && i == bytes.Length - 1;
                if (b >= 33 && b <= 126 && b != '=' || (b == ' ' || b == '\t') && !trailingBlank)
                {
                    sb.Append((char) b);
                }
                else
                {
                    sb.Append('=').Append(b.ToString("X2"));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Breaks encoded text into lines of at most <paramref name="width"/> characters, each but
        /// the last ending in a soft break; an "=XX" triple is never split.
        /// </summary>
        public static string WrapContent(this string s, int width)
        {
            var lines = new List<string>();
            var line = new StringBuilder();
            var i = 0;
            while (i < s.Length)
            {
                var token = s.Substring(i, s[i] == '=' ? Math.Min(3, s.Length - i) : 1);
                if (line.Length + token.Length > width - 1)
                {
                    lines.Add(line.ToString());
                    line.Clear();
                }
                line.Append(token);
                i += token.Length;
            }
            lines.Add(line.ToString());
            return string.Join(SoftBreak, lines);
        }

        /// <summary>
        /// Encodes the text and wraps it at 74 characters.
        /// </summary>
        public static string EncodeAndWrap(this string s)
        {
            return WrapContent(Encode(s), 74);
        }

        /// <summary>
        /// Removes soft breaks, decodes "=XX" and reads the bytes as UTF-8.
        /// </summary>
        public static string Decode(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            s = s.Replace(SoftBreak, string.Empty).Replace("=\n", string.Empty);
            var bytes = new List<byte>(s.Length);
            for (var i = 0; i < s.Length; i++)
            {
                if (s[i] == '=' && i + 2 < s.Length && IsHex(s[i + 1]) && IsHex(s[i + 2]))
                {
                    bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else if (s[i] < 128)
                {
                    bytes.Add((byte) s[i]);
                }
                else
                {
                    bytes.AddRange(Encoding.UTF8.GetBytes(s[i].ToString()));
                }
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        private static bool IsHex(char c)
        {
            return c >= '0' && c <= '9' || c >= 'A' && c <= 'F' || c >= 'a' && c <= 'f';
        }
    }
}
