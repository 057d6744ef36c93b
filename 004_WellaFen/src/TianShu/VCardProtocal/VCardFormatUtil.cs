using System.Text;

namespace WellaFen.TianShu.VCardProtocal {
    /// <summary>
    /// With iPhone 4S I found that although "Wrap", or "Fold" is suggested in RFC 2426,
    /// iPhone 4S won't handle folded lines unless it's the last one (with a \r\n after)!!!
    /// So our default Wrap() implementation is NOT suggested in RFC 2426 and I name it
    /// "Wrap" instead of "Fold".
    /// </summary>
    public static class  VCardFormatUtil {
        /// <summary>
        /// Strings of 76 characters or fewer come back unchanged. Longer ones break at the last
        /// space or tab in the segment, or at 76 characters when there is none.
        /// </summary>
        public static string Wrap(string str) {
            if (string.IsNullOrEmpty(str)) {
                return str;
            }

            const int keyLen = 76;
            if (str.Length <= keyLen) {
                return str;
            }

            var preBreakPos = 0;
            var splittingPos = -1;
            var sb = new StringBuilder();
            for (var i = 0; i < str.Length; i++) {
                var c = str[i];
                if (c == ' ' || c == '\t') {
                    splittingPos = i;
                }

                if (i - preBreakPos >= keyLen) {
                    if (splittingPos == -1) {
                        splittingPos = i;
                    }

                    sb.Append(str.Substring(preBreakPos, splittingPos - preBreakPos) + "\r\n\t");
                    // The next segment starts at the split character, so that space or tab follows
                    // the inserted "\r\n\t".
                    i = splittingPos;
                    splittingPos = -1;
                    preBreakPos = i;
                }

                // The last segment is appended once it is known to fit.
                if (i == str.Length - 1) {
                    sb.Append(str.Substring(preBreakPos));
                }
            }

            return sb.ToString();
        }

        public static string Unwrap(string str) {
            if (string.IsNullOrEmpty(str)) {
                return str;
            }

            // Removes only "\r\n\t", the sequence Wrap inserts. Lines folded with a space stay as
            // they are.
            return str.Replace("\r\n\t", "");
        }
    }
}
