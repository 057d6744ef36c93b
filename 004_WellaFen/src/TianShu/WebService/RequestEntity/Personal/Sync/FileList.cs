/*
 * Parses a "filelist" XML document into a FileList. The root's version and rev attributes set
 * Version and FolderRevision, and each "file" element becomes a new File. The attribute mapping is
 * written inline and matches File.ParseXml, so a change to one should be made in both. Each call
 * replaces Files with a new list instead of appending to it.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

#endregion

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class FileList
    {
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 文件集合
        /// </summary>
        public IEnumerable< File> Files { get; set; }

        /// <summary>
        /// 文件数
        /// </summary>
        public int FileNum
        {
            // Count() enumerates Files on every read. A null Files counts as 0.
            get { return Files == null ? 0 : Files.Count(); }
        }

        /// <summary>
        /// 文件夹修订号
        /// </summary>
        public long FolderRevision { get; set; }

        public FileList()
        {
        }

        public FileList(string xmlString)
            : this()
        {
            ParseXml(xmlString);
        }

        /// <summary>
        /// 解析xml，根据指定的xmlString，解析出文件列表信息，并赋值给FileList各属性
        /// </summary>
        /// <param name="xmlString"></param>
        public void ParseXml(string xmlString)
        {
            // A fresh list, so a second ParseXml call discards the earlier files.
            List< File> filelist = new List< File>();
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            {
                using (XmlReader xr = XmlReader.Create(ms))
                {
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element && (xr.Name == "filelist" || xr.Name == "file"))
                        {
                            if (xr.Name == "filelist")
                            {
                                // A missing version or rev attribute keeps the earlier value
                                // rather than clearing it.
                                Version = xr.GetAttribute("version") ?? Version;
                                FolderRevision = xr.GetAttribute("rev") == null ? FolderRevision : long.Parse(xr.GetAttribute("rev"));
                            }
                            else if (xr.Name == "file")
                            {
                                File file = new File();
                                file.Id = xr.GetAttribute("id");
                                // A missing rev leaves the file's revision at 0.
                                file.Revision = xr.GetAttribute("rev") == null ? file.Revision : long.Parse(xr.GetAttribute("rev"));
                                file.CreationTime = DateTimeUtil.ParseSecondsFrom1970(xr.GetAttribute("create_time"));
                                file.LastModified = DateTimeUtil.ParseSecondsFrom1970(xr.GetAttribute("last_modified"));
                                // file_size is required on every file element: long.Parse(null)
                                // throws and aborts the whole parse.
                                file.Size = long.Parse(xr.GetAttribute("file_size"));
                                file.Md5 = (xr.GetAttribute("MD5")) ?? file.Md5;

                                // The name is taken from the node right after the start tag, so a
                                // file element needs its text as its first child; a self-closing
                                // one gives an empty name.
                                if (!xr.IsEmptyElement)
                                {
                                    xr.Read();
                                }
                                file.Name = xr.Value;

                                filelist.Add(file);
                            }
                        }
                    }
                }
            }
            // Replaces Files only after the whole document is read, so a parse error leaves the
            // earlier list in place.
            Files = filelist;
        }
    }
}
