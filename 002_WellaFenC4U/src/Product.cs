/*
 * Turns one Product XML element into an immutable update description. Required attributes give the
 * id, version, package path and size, optional ones give two flags, and child Note elements become
 * Note objects. All parsing happens once in the private constructor, so a bad value fails at
 * construction, and ToString writes the fields and notes as multi-line text.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

namespace WellaFen.C4U
{
    public class Product
    {
        private Product(string id, string version, string packagePath, string packageSize, string isMandatory = null, string isSilent = null, IEnumerable<XElement> notes = null)
        {
            Id = id;
            // Version.Parse throws on text such as "2.x"; "2.1" and "2.1.0" both parse but are
            // different versions, since the first has no build part.
            Version = System.Version.Parse(version);
            PackagePath = packagePath;
            // long.Parse throws on empty or non-numeric text, so the size must be a plain byte
            // count.
            PackageSize = long.Parse(packageSize);
            // A missing flag becomes false; the match ignores case, so "True" is true and "yes" or
            // "1" is false.
            IsMandatory = (isMandatory != null) && (isMandatory.ToLower() == "true");
            IsSilent = (isSilent != null) && (isSilent.ToLower() == "true");

            var nl = new List<Note>();

            // Notes are read into a list here, so later enumeration of Notes never goes back to
            // the XML.
            if (notes != null)
                notes.ForEach(e => nl.Add(Note.FromXElement(e)));

            Notes = nl;
        }

        public static Product FromXElement(XElement e)
        {
            // The optional attributes are fetched separately because Attribute returns null when
            // one is absent; the four required ones are dereferenced directly, so a missing one
            // throws NullReferenceException.
            var isMandatory = e.Attribute("IsMandatory");
            var isSilent = e.Attribute("IsSilent");

            return new Product(e.Attribute("Id").Value,
                e.Attribute("Version").Value, e.Attribute("PackagePath").Value,
                e.Attribute("PackageSize").Value,
                isMandatory == null ? null : isMandatory.Value,
                isSilent == null ? null : isSilent.Value,
                e.Elements("Note"));
        }

        /// <summary>
        /// Gets the product id.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        public System.Version Version { get; private set; }

        /// <summary>
        /// Gets the package path.
        /// </summary>
        public string PackagePath { get; private set; }

        /// <summary>
        /// Gets the size of the package.
        /// </summary>
        public long PackageSize { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is mandatory.
        /// </summary>
        public bool IsMandatory { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is silent.
        /// </summary>
        public bool IsSilent { get; private set; }

        /// <summary>
        /// Gets the notes.
        /// </summary>
        public IEnumerable<Note> Notes { get; private set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(">> Product");
            sb.Append(string.Format(" Id={0}", Id));
            sb.AppendLine(string.Format(" Version={0}", Version));
            sb.AppendLine(string.Format("PackageSize={0}", PackageSize));
            sb.AppendLine(string.Format("PackagePath={0}", PackagePath));
            sb.AppendLine(string.Format("IsMandatory={0} IsSilent={1}", IsMandatory, IsSilent));

            Notes.ForEach(n => sb.Append(n.ToString()));

            return sb.ToString();
        }
    }
}
