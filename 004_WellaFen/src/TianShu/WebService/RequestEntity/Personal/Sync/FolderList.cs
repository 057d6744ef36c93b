/*
 * Parses a "folderlist" XML document into Folder objects. The root's version attribute sets
 * Version, and each "folder" element becomes a new Folder. Its attribute mapping repeats the one
 * in Folder's private ParseXml, so a change to one must be made in both. Each call replaces
 * Folders with a new list.
 */
#region Using

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

#endregion

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class FolderList
    {
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 文件夹集合
        /// </summary>
        public IEnumerable<Folder> Folders { get; set; }

        /// <summary>
        /// 文件夹数
        /// </summary>
        public int FolderNum
        {
            // Count() walks Folders on each read. A null Folders counts as 0.
            get { return Folders == null ? 0 : Folders.Count(); }
        }

        public FolderList()
        {
        }

        public FolderList(string xmlString)
            : this()
        {
            ParseXml(xmlString);
        }

        public void ParseXml(string xmlString)
        {
            List<Folder> folders = new List<Folder>();
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            {
                using (XmlReader xr = XmlReader.Create(ms))
                {
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element && (xr.Name == "folderlist" || xr.Name == "folder"))
                        {
                            if (xr.Name == "folderlist")
                            {
                                // Unlike FileList, a missing version attribute sets Version to
                                // null instead of keeping the old value.
                                Version = xr.GetAttribute("version");
                            }
                            else if (xr.Name == "folder")
                            {
                                Folder folder = new Folder();
                                folder.Id = xr.GetAttribute("id");
                                // rev, size and file_num are all required. A missing one throws
                                // and aborts the whole list.
                                folder.Revision = long.Parse(xr.GetAttribute("rev"));
                                folder.CreationTime = InvokeApi.Utility.DateTimeUtil.ParseSecondsFrom1970(xr.GetAttribute("create_time"));
                                folder.LastModified = InvokeApi.Utility.DateTimeUtil.ParseSecondsFrom1970(xr.GetAttribute("last_modified"));
                                folder.Size = long.Parse(xr.GetAttribute("size"));
                                folder.FileNum = int.Parse(xr.GetAttribute("file_num"));

                                // There is no IsEmptyElement check, so a self-closing folder
                                // element takes its Name from the following node.
                                xr.Read();
                                folder.Name = xr.Value;

                                folders.Add(folder);
                            }
                        }
                    }
                }
            }
            // Assigned only after a full read; a parse error leaves the earlier list unchanged.
            Folders = folders;
        }
    }
}
