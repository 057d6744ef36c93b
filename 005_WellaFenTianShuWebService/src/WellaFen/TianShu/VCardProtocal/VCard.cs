/*
 * Reads and writes vCard text as a flat list of VCardItem properties. Parse wraps a stream or
 * string in a reader and hands it to ParseCore. ParseCore skips to the first BEGIN:VCARD line and
 * joins quoted-printable soft breaks and folded continuation lines into one logical line per
 * property. It recurses when a nested BEGIN:VCARD appears. ToVcf writes VERSION first, then the
 * other properties sorted by name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WellaFen.TianShu.VCardProtocal.Enums;
using WellaFen.TianShu.VCardProtocal.TsExtensionPropertyName;

namespace WellaFen.TianShu.VCardProtocal
{
    public class VCard
    {
        private const string BeginMark = "BEGIN:VCARD";
        private const string EndMark = "END:VCARD";
        private const string VersionMark = "VERSION:2.1";

        public VCard(IEnumerable<VCardItem> properties)
        {
            if (properties == null)
            {
                throw new System.ArgumentNullException("properties");
            }

            Properties = new List<VCardItem>(properties);
        }

        public List<VCardItem> Properties { get; private set; }

        /// <summary>
        /// Disposing the UTF-8 reader also closes the caller's stream. Input with no BEGIN:VCARD
        /// line makes ParseCore return null, which the constructor rejects with
        /// ArgumentNullException.
        /// </summary>
        public static VCard Parse(Stream stream)
        {
            using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8))
            {
                bool end;
                return new VCard(ParseCore(reader, out end));
            }
        }

        /// <summary>
        /// An empty string is rejected with ArgumentNullException as well as null.
        /// </summary>
        public static VCard Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new System.ArgumentNullException("text");
            }
            using (var reader = new StringReader(text))
            {
                bool end;
                return new VCard(ParseCore(reader, out end));
            }
        }

        public string ToVcf()
        {
            var sb = new StringBuilder();
            sb.AppendLine(BeginMark);
            // 1. Version
            var versionvcardItem = Properties.FirstOrDefault(p => p.Name == StandardProperties.Version);
            // Only the first VERSION item is written, since the loop below skips every VERSION
            // item; without one, the 2.1 line is used.
            sb.AppendLine(versionvcardItem == null ? VersionMark : (string) versionvcardItem);
            // 2. Ascending order (including photo, logo)
            foreach (var vcardItem in Properties.OrderBy(p => p.Name))
            {
                if (vcardItem.Name != StandardProperties.Version)
                {
                    sb.AppendLine((string) vcardItem);
                }
            }
            // Output ends with END:VCARD and no trailing line break.
            sb.Append(EndMark);
            return sb.ToString();
        }

        /// <summary>
        /// With begun true the caller has already read this card's BEGIN line.
        /// </summary>
        private static IEnumerable<VCardItem> ParseCore(TextReader tr, out bool end, bool begun = false)
        {
            end = false;
            var list = new List<VCardItem>();
            // With begun set, the BEGIN line is supplied without reading, so the search loop ends
            // at once and a recursive call starts at the nested card's first property.
            string line = begun ? BeginMark : tr.ReadLine();
            while (line != null && !line.ToUpperInvariant().Contains(BeginMark))
            {
                line = tr.ReadLine();
            }
            if (line == null)
            {
                end = true;
                return null;
            }
            line = tr.ReadLine();
            while (line != null && line.ToUpperInvariant() != EndMark)
            {
                VCard nestedcard = null;
                // The recursive call consumes lines through the nested END:VCARD. The BEGIN line
                // itself, plus any folded lines after that END, becomes the text passed to
                // ParseFromText with the nested card.
                if (line.ToUpperInvariant() == BeginMark)
                {
                    bool nestedEnd;
                    var properties = ParseCore(tr, out nestedEnd, true);
                    if (properties != null)
                    {
                        nestedcard = new VCard(properties);
                    }
                }
                var sb = new StringBuilder();
                sb.Append(line);
                // Case-sensitive match. Example: "NOTE;ENCODING=QUOTED-PRINTABLE:a=" followed by
                // "b" becomes "NOTE;ENCODING=QUOTED-PRINTABLE:a=\r\nb".
                if (line.Contains(Enums.Encoding.QuotedPrintable.ToLabelValue()))
                {
                    while (line != null && line.EndsWith("="))
                    {
                        sb.Append("\r\n");
                        line = tr.ReadLine();
                        sb.Append(line);
                    }
                }
                // Reading ahead here leaves the next property's first line in hand for the outer
                // loop. Lines starting with a tab or space are unfolded by dropping that first
                // character.
                line = tr.ReadLine();
                while (line != null && (line.StartsWith("\t") || line.StartsWith(" ")))
                {
                    sb.Append(line.Substring(1));
                    line = tr.ReadLine();
                }
                var combinedLine = sb.ToString();
                if (!string.IsNullOrEmpty(combinedLine))
                {
                    var vCardItem = VCardItem.ParseFromText(combinedLine, nestedcard);
                    if (vCardItem != null)
                    {
                        list.Add(vCardItem);
                    }
                }
            }
            // Items read before the input ran out are still returned.
            if (line == null) end = true; // unexpected end
            return list;
        }
    }
}
