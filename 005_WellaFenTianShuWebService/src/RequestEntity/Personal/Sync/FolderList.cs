/*
 * Reads a folder listing from XML. The folderlist element gives the version, and each folder
 * element inside becomes a Folder built from its attributes and text. The folders go into a new
 * list that replaces Folders only after the whole document has been read; FolderNum counts them on
 * each access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class FolderList
    {
        public FolderList()
        {
        }
        public FolderList(string xmlString) : this()
        {
            ParseXml(xmlString);
        }
        public string Version { get; set; }
        /// <summary>
        /// Replaced as a whole by each ParseXml call, not merged.
        /// </summary>
        public IEnumerable<Folder> Folders { get; set; }
        public int FolderNum
        {
            get { return Folders != null ? Folders.Count() : 0; }
        }

        public void ParseXml(string xmlString)
        {
            var folders = new List<Folder>();
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
            using (var reader = XmlReader.Create(ms))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "folderlist" || reader.Name == "folder")
                        {
                            if (reader.Name == "folderlist")
                            {
                                // Unlike FileList, a missing version attribute sets Version to
                                // null rather than keeping the old value.
                                Version = reader.GetAttribute("version");
                                continue;// move to some folder
                            }
                            if (reader.Name == "folder")
                            {//Name of the folder has to be resolved outside

                                // Built through the object initializer instead of Folder's XML
                                // constructor, with the same attribute rules: rev, size and
                                // file_num are required numbers.
                                var folder = new Folder
                                {
                                    Id = reader.GetAttribute("id"),
                                    Revision = Int64.Parse(reader.GetAttribute("rev")),
                                    CreationTime = DateTimeUtil.ParseSecondsFrom1970(reader.GetAttribute("create_time")),
                                    LastModified =
                                        DateTimeUtil.ParseSecondsFrom1970(reader.GetAttribute("last_modified")),
                                    Size = Int64.Parse(reader.GetAttribute("size")),
                                    FileNum = int.Parse(reader.GetAttribute("file_num"))
                                };
                                //now Fill the filename part
                                //该属性是一个元素的Value
                                reader.Read();
                                // Read moves from the start tag to the next node, normally the
                                // text node holding the folder name.
                                folder.Name = reader.Value;
                                folders.Add(folder);
                            }
                        }
                    }
                }
            }
            Folders = folders;
        }
    }
}
