/*
 * Reads a folder's revision history from XML. fdrev_list gives the name, and each fdrev element
 * becomes a FolderRevision with its time from an attribute and its revision number from the
 * element's text. Revisions is replaced by the new list once parsing is done.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class FolderRevisionList
    {
        public FolderRevisionList()
        {
        }
        public FolderRevisionList(string xmlString) : this()
        {
            ParseXml(xmlString);
        }

        /// <summary>
        /// DefaultValue does not assign the property. Name is null until an fdrev_list is parsed,
        /// and null again if that element lacks a name attribute.
        /// </summary>
        [DefaultValue("")]
        public string Name { get; set; }

        public IEnumerable<FolderRevision> Revisions { get; set; }

        public void ParseXml(string xmlString)
        {
            var fdrevlist = new List<FolderRevision>();
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
            using (var reader = XmlReader.Create(ms))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "fdrev_list" || reader.Name == "fdrev")
                        {
                            if (reader.Name == "fdrev_list")
                            {
                                this.Name = reader.GetAttribute("name");
                                continue; //moves to next
                            }
                            if (reader.Name == "fdrev")
                            {
                                //does not contain name in new format
                                var rev = new FolderRevision();
                                rev.Time = DateTimeUtil.ParseSecondsFrom1970(reader.GetAttribute("time"));
                                // Moves onto the text, so <fdrev time="…">9</fdrev> gives Revision
                                // 9. Empty or non-numeric text makes long.Parse throw.
                                reader.Read();
                                rev.Revision = long.Parse(reader.Value);
                                fdrevlist.Add(rev);
                            }
                        }
                    }
                }
            }
            Revisions = fdrevlist;
        }
    }
}
