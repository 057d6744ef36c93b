/*
 * Holds one contact as an ordered list of VCardItem properties and converts it to and from vCard
 * text. Both Parse overloads pass a reader to ParseCore, which skips to a BEGIN line and joins
 * quoted-printable soft breaks and folded continuation lines into single logical lines. It then
 * turns each logical line into an item through VCardItem.ParseFromText and recurses when a nested
 * BEGIN appears. ToVcf writes the version line first and then the other properties sorted by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WellaFen.TianShu.VCardProtocal.Enums;

namespace WellaFen.TianShu.VCardProtocal {
    public class VCard {
        #region 常量
        private const string BeginMark = "BEGIN:VCARD";
        private const string EndMark = "END:VCARD";
        private const string VersionMark = "VERSION:2.1";
        #endregion

        #region property
        public List<VCardItem> Properties { get; private set; }
        #endregion

        #region ctor
        /// <summary>
        /// 构建指定属性列表的 VCard 实例
        /// </summary>
        /// <param name="properties">属性列表</param>
        public VCard(IEnumerable<VCardItem> properties) {
            if (properties == null) {
                throw new ArgumentNullException("properties");
            }

            // Copies the sequence into a new list, so later changes to the caller's collection do
            // not reach this card.
            Properties = new List<VCardItem>(properties);
        }
        #endregion

        #region parse vcf
        public static VCard Parse(Stream stream) {
            // Disposing the StreamReader also closes the caller's stream, so the stream cannot be
            // reused after Parse.
            using (var sr = new StreamReader(stream, System.Text.Encoding.UTF8)) {
                bool end;
                // If the input has no BEGIN line, ParseCore returns null and the constructor
                // throws ArgumentNullException("properties").
                return new VCard(ParseCore(sr, out end));
            }
        }

        public static VCard Parse(string text) {
            if (string.IsNullOrEmpty(text)) {
                throw new ArgumentNullException("text");
            }

            using (var sr = new StringReader(text))
            {
                bool end;
                return new VCard(ParseCore(sr, out end));
            }
        }

        #endregion

        /// <summary>
        /// 将此联系人导出为 .vcf 格式
        /// </summary>
        public string ToVcf() {
            var sb = new StringBuilder();
            sb.AppendLine(BeginMark);
            // The match is case-sensitive; when no item is named exactly "VERSION", the default
            // VERSION:2.1 line is written.
            var version = Properties.FirstOrDefault(p => p.Name == "VERSION");
            sb.AppendLine(version == null ? VersionMark : (string) version);
            // OrderBy is stable, so items with the same name, such as several TEL lines, keep
            // their original relative order.
            foreach (var p in Properties.OrderBy(p => p.Name)) {
                if (p.Name != "VERSION") {
                    sb.AppendLine((string) p);
                }
            }
            // Append rather than AppendLine, so the output has no trailing line break after
            // END:VCARD.
            sb.Append(EndMark);
            return sb.ToString();
        }

        #region parse vcf
        /// <summary>
        /// With begun true the caller has already read this card's BEGIN line.
        /// </summary>
        private static IEnumerable<VCardItem> ParseCore(TextReader tr, out bool end, bool begun = false) {
            end = false;
            var result = new List<VCardItem>();
            // With begun true, the caller has already read the BEGIN line, so scanning starts as
            // if that line had just been read.
            var line = begun ? BeginMark : tr.ReadLine();
            // Contains, compared after upper-casing, accepts a BEGIN mark anywhere in the line;
            // all lines before it are skipped.
            while (line != null && line.ToUpperInvariant().Contains(BeginMark) == false)
                line = tr.ReadLine();

            if (line == null) {
                end = true;
                return null;
            }
            line = tr.ReadLine();
            // The END test is an exact match after upper-casing, so a line with trailing spaces
            // does not end the card.
            while (line != null && line.ToUpperInvariant() != EndMark) {
                VCard nestedVCard = null;
                if (line.ToUpperInvariant() == BeginMark) {
                    bool nestedEnd;
                    // The nested call consumes lines up to and including the nested END line; the
                    // item built below then carries the BEGIN line's text, any continuation lines
                    // after that END, and the nested card.
                    var nestedProperty = ParseCore(tr, out nestedEnd, true);
                    if (nestedProperty != null) {
                        nestedVCard = new VCard(nestedProperty);
                    }
                }
                var lineValue = new StringBuilder();
                lineValue.Append(line);
                // A quoted-printable line ending in '=' has a soft break:
                // "NOTE;ENCODING=QUOTED-PRINTABLE:ab=" followed by "cd" becomes "…:ab=\r\ncd". The
                // '=' and the line break are both kept for the item to decode.
                if (line.Contains(Enums.VCardExtensions.ToLabelValue(Enums.Encoding.QuotedPrintable))) {
                    while (line != null && line.EndsWith("=")) {
                        lineValue.Append("\r\n");
                        line = tr.ReadLine();
                        lineValue.Append(line);
                    }
                }
                //断行
                line = tr.ReadLine();
                // A line starting with a tab or space continues the previous one: its first
                // character is dropped and the rest is joined directly, so "NOTE:hello" followed
                // by " world" gives "NOTE:helloworld".
                while (line != null && (line.StartsWith("\t") || line.StartsWith(" "))) {
                    lineValue.Append(line.Substring(1));
                    line = tr.ReadLine();
                }
                var lineStr = lineValue.ToString();
                // Blank lines produce no item.
                if (!string.IsNullOrEmpty(lineStr)) {
                    result.Add(VCardItem.ParseFromText(lineStr, nestedVCard));
                }
            }

            // end is set when the input ran out before an END line.
            if (line == null) {
                end = true;
            }
            return result;
        }
        #endregion
    }
}
