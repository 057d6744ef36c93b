/*
 * Holds the metadata of one synced file and fills it from an XML fragment. ParseXml scans for file
 * elements, reading id, revision, times, size and MD5 from attributes and the file name from the
 * element's text.
 */
using System;
using System.IO;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class File
    {
        public File()
        {
        }
        /// <summary>
        /// Parses at construction, so parse errors propagate out of the constructor.
        /// </summary>
        public File(string xmlString) : this()
        {
            ParseXml(xmlString);
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public long Revision { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModified { get; set; }
        public long Size { get; set; }
        public string Md5 { get; set; }

        public void ParseXml(string xmlString)
        {
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
            using (var reader = XmlReader.Create(ms))
            {
                while (reader.Read())
                {
                    // Each file element found overwrites the properties, so when there are
                    // several, the last one's values remain.
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "file")
                    {
                        Id = reader.GetAttribute("id");
                        // A missing rev or MD5 keeps the current value, while create_time,
                        // last_modified and file_size are read unconditionally; long.Parse throws
                        // if file_size is missing.
                        Revision = reader.GetAttribute("rev") == null
                                       ? Revision
                                       : Int64.Parse(reader.GetAttribute("rev"));

                        CreationTime = DateTimeUtil.ParseSecondsFrom1970(reader.GetAttribute("create_time"));
                        LastModified = DateTimeUtil.ParseSecondsFrom1970(reader.GetAttribute("last_modified"));
                        Size = long.Parse(reader.GetAttribute("file_size"));
                        Md5 = reader.GetAttribute("MD5") ?? Md5;
                        //now Fill the filename part
                        //该属性是一个元素的Value
                        reader.Read();
                        Name = reader.Value;
                    }
                }
            }
        }
    }
}
