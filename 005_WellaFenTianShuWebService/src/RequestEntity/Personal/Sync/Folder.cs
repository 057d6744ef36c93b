/*
 * Holds the metadata of one synced folder and fills it from an XML fragment through the string
 * constructor, which is the only caller of the private ParseXml. Attributes give the id, revision,
 * times, size and file count; the element's text gives the folder name.
 */
using System;
using System.IO;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class Folder
    {
        public Folder()
        {
        }
        public Folder(string xmlString) : this()
        {
            ParseXml(xmlString);
        }
        public string Id { get; set; }
        /// <summary>
        /// 文件夹名称是一个区别文件夹的唯一标识。
        /// </summary>
        public string Name { get; set; }
        public long Revision { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModified { get; set; }
        public long Size { get; set; }
        public int FileNum { get; set; }

        private void ParseXml(string xmlString)
        {
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
            using (var reader = XmlReader.Create(ms))
            {
                while (reader.Read())
                {
                    // Every folder element overwrites the properties, so the last one in the
                    // fragment wins. rev, size and file_num must all be present and numeric, or
                    // parsing throws.
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "folder")
                    {
                        Id = reader.GetAttribute("id");
                        Revision = Int64.Parse(reader.GetAttribute("rev"));
                        CreationTime = DateTimeUtil.ParseSecondsFrom1970(reader.GetAttribute("create_time"));
                        LastModified = DateTimeUtil.ParseSecondsFrom1970(reader.GetAttribute("last_modified"));
                        Size = Int64.Parse(reader.GetAttribute("size"));
                        FileNum = int.Parse(reader.GetAttribute("file_num"));
                        //now Fill the filename part
                        //该属性是一个元素的Value
                        reader.Read();
                        // Read moves from the start tag to its text, so <folder ...>Docs</folder>
                        // gives Name "Docs".
                        Name = reader.Value;
                    }
                }
            }
        }
    }
}
