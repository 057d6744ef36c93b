/*
 * Parses an "frev_list" XML document into a list of revision entries. The root's name attribute
 * sets Name. Each "frev" element gives a FileRevision, with time (seconds since 1970) and size
 * from its attributes and the revision number from its text content.
 */
#region Using

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

#endregion

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class FileRevision
    {
        public DateTime Time { get; set; }

        public long Size { get; set; }

        public long Revision { get; set; }
    }

    public class FileRevisionList
    {
        /// <summary>
        /// DefaultValue does not set the property, so Name stays null until parsed, and it becomes
        /// null again if the name attribute is missing.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        public IEnumerable<FileRevision> Revisions { get; set; }

        public FileRevisionList()
        {
        }

        public FileRevisionList(string xmlString)
            : this()
        {
            ParseXml(xmlString);
        }

        public void ParseXml(string xmlString)
        {
            List<FileRevision> revisions = new List<FileRevision>();
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            {
                using (XmlReader xr = XmlReader.Create(ms))
                {
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element && (xr.Name == "frev_list" || xr.Name == "frev"))
                        {
                            if (xr.Name == "frev_list")
                            {
                                Name = xr.GetAttribute("name");
                            }
                            else if (xr.Name == "frev")
                            {
                                FileRevision rev = new FileRevision();
                                rev.Time = DateTimeUtil.ParseSecondsFrom1970(xr.GetAttribute("time"));
                                rev.Size = long.Parse(xr.GetAttribute("size"));
                                // Moves to the text node. An frev element without text makes the
                                // next node's value go to long.Parse, which throws.
                                xr.Read();
                                rev.Revision = long.Parse(xr.Value);
                                revisions.Add(rev);
                            }
                        }
                    }
                }
            }
            // Assigned after a full read; each call replaces the earlier list.
            Revisions = revisions;
        }
    }
}
