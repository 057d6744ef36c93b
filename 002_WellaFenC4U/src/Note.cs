using System.Text;
using System.Xml.Linq;

namespace WellaFen.C4U
{
    public class Note
    {
        private Note(string text, string lang, string isDefault = null)
        {
            Text = text;
            Lang = lang;
            // Only "true" in any letter case sets the flag. A missing attribute or other text such
            // as "1" leaves it false.
            IsDefault = (isDefault != null) && (isDefault.ToLower() == "true");
        }

        public static Note FromXElement(XElement e)
        {
            var isDefault = e.Attribute("IsDefault");

            // Lang is required, since a Note without it throws on .Value. Text is the element's
            // whole inner text.
            return new Note(e.Value, e.Attribute("Lang").Value,
                isDefault == null ? null : isDefault.Value);
        }

        /// <summary>
        /// Gets the lang.
        /// </summary>
        /// <value>The lang.</value>
        public string Lang { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is default.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is default; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefault { get; private set; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Writes a header line, then the text on its own line. IsDefault is omitted when false.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("> Note");
            sb.Append(string.Format(" Lang={0}", Lang));

            if (IsDefault)
                sb.Append(" IsDefault=true");

            sb.AppendLine();
            sb.AppendLine(Text);

            return sb.ToString();
        }
    }
}
