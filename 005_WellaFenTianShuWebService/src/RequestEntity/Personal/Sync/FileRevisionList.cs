/*
 * Reads a file's revision history from XML. The frev_list element gives the file name, and each
 * frev element inside becomes a FileRevision, with time and size taken from attributes and the
 * revision number from the element's text. The list is built fresh and assigned to Revisions once
 * parsing ends.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class FileRevisionList
    {
        public FileRevisionList()
        {
        }
        public FileRevisionList(string xmlString) : this()
        {
            ParseXml(xmlString);
        }

        /// <summary>
        /// DefaultValue is metadata only and assigns nothing. Name stays null until parsed, and a
        /// frev_list without a name attribute also sets it to null.
        /// </summary>
        [DefaultValue("")]
        public string Name { get; set; }

        public IEnumerable<FileRevision> Revisions { get; set; }

        public void ParseXml(string xmlString)
        {
            var frevlist = new List<FileRevision>();
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
            using (var reader = XmlReader.Create(ms))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "frev_list" || reader.Name == "frev")
                        {
                            if (reader.Name == "frev_list")
                            {
                                this.Name = reader.GetAttribute("name");
                                continue; //moves to next
                            }
                            // The time and size attributes are both read here; long.Parse throws
                            // if size is missing.
                            if (reader.Name == "frev")
                            {
                                //does not contain name in new format
                                var rev = new FileRevision
                                {
                                    Time = DateTimeUtil.ParseSecondsFrom1970(reader.GetAttribute("time")),
                                    Size = long.Parse(reader.GetAttribute("size"))
                                };
                                // Moves to the text node, so <frev time="…" size="10">5</frev>
                                // gives Revision 5. Empty or non-numeric text makes long.Parse
                                // throw.
                                reader.Read();
                                rev.Revision = long.Parse(reader.Value);
                                frevlist.Add(rev);
                            }
                        }
                    }
                }
            }
            Revisions = frevlist;
        }
    }
}
