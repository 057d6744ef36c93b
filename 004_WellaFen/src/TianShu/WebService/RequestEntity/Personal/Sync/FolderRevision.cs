/*
 * Parses an "fdrev_list" XML document into folder revision entries. The root's name attribute sets
 * Name. Each "fdrev" element gives a FolderRevision, with its time attribute (seconds since 1970)
 * and its text content parsed as the revision number. Unlike FileRevision, no size is read.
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
    public class FolderRevision
    {
        public DateTime Time { get; set; }

        public long Revision { get; set; }
    }

    public class FolderRevisionList
    {
        /// <summary>
        /// DefaultValue only marks a default and does not initialize the property. Name is null
        /// until parsed and becomes null if the attribute is missing.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        public IEnumerable<FolderRevision> Revisions { get; set; }

        public FolderRevisionList()
        {
        }

        public FolderRevisionList(string xmlString)
            : this()
        {
            ParseXml(xmlString);
        }

        public void ParseXml(string xmlString)
        {
            List<FolderRevision> revisions = new List<FolderRevision>();
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            {
                using (XmlReader xr = XmlReader.Create(ms))
                {
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element && (xr.Name == "fdrev_list" || xr.Name == "fdrev"))
                        {
                            if (xr.Name == "fdrev_list")
                            {
                                Name = xr.GetAttribute("name");
                            }
                            else if (xr.Name == "fdrev")
                            {
                                FolderRevision rev = new FolderRevision();
                                rev.Time = DateTimeUtil.ParseSecondsFrom1970(xr.GetAttribute("time"));
                                // Reads the text node. An empty or non-numeric fdrev makes
                                // long.Parse throw and stops the parse.
                                xr.Read();
                                rev.Revision = long.Parse(xr.Value);
                                revisions.Add(rev);
                            }
                        }
                    }
                }
            }
            // Each call replaces the earlier revisions with a new list.
            Revisions = revisions;
        }
    }
}
