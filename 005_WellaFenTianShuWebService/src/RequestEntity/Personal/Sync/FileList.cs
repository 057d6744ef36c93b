/*
 * Reads a file listing from XML. A filelist element carries the list version and folder revision,
 * and each file element inside becomes a File built from its attributes and text. ParseXml
 * collects the files into a new list and assigns Files only at the end, so Files keeps its old
 * value if parsing fails part-way. FileNum counts Files on each read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class FileList
    {
        public FileList()
        {
        }
        public FileList(string xmlString) : this()
        {
            ParseXml(xmlString);
        }

        public string Version { get; set; }
        /// <summary>
        /// File here resolves to the File class of this namespace, not System.IO.File, because
        /// types of the enclosing namespace take precedence over those imported by a using
        /// directive.
        /// </summary>
        public IEnumerable<File> Files { get; set; }

        /// <summary>
        /// Counted with LINQ on each read; zero when Files is null.
        /// </summary>
        public int FileNum
        {
            get { return Files != null ? Files.Count() : 0; }
        }

        public long FolderRevision { get; set; }

        public void ParseXml(string xmlString)
        {
            var files = new List<File>();
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
            using (var reader = XmlReader.Create(ms))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "filelist" || reader.Name == "file")
                        {
                            if (reader.Name == "filelist")
                            {
                                // A missing version or rev attribute keeps the value already held,
                                // for example one from an earlier ParseXml call.
                                Version = reader.GetAttribute("version") ?? Version;
                                FolderRevision = reader.GetAttribute("rev") == null
                                                     ? FolderRevision
                                                     : Int64.Parse(reader.GetAttribute("rev"));
                                // The continue skips the file handling below; the next Read moves
                                // into the list's children.
                                continue;// move to some file
                            }
                            if (reader.Name == "file")
                            {//Name of the file has to be resolved outside

                                // Unlike File.ParseXml, a missing rev here gives 0 and a missing
                                // MD5 gives null. file_size is required.
                                var file = new File
                                {
                                    Id = reader.GetAttribute("id"),
                                    Revision = reader.GetAttribute("rev") == null
                                                    ? 0
                                                    : Int64.Parse(reader.GetAttribute("rev")),
                                    CreationTime = DateTimeUtil.ParseSecondsFrom1970(reader.GetAttribute("create_time")),
                                    LastModified =
                                        DateTimeUtil.ParseSecondsFrom1970(reader.GetAttribute("last_modified")),
                                    Size = long.Parse(reader.GetAttribute("file_size")),
                                    Md5 = reader.GetAttribute("MD5")
                                };
                                //now Fill the filename part
                                //该属性是一个元素的Value
                                if (!reader.IsEmptyElement)
                                {
                                    reader.Read();
                                }
                                file.Name = reader.Value;
                                files.Add(file);
                            }
                        }
                    }
                }
            }
            Files = files;
        }
    }
}
