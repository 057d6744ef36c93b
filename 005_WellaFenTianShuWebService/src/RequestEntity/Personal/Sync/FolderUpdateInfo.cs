/*
 * Describes pending changes per folder and reads them from XML. Each folder element yields one
 * FolderUpdateInfo whose revision, counts of files to add and delete, and size come from
 * attributes, and whose folder path comes from the element's text. FolderUpdateInfos gathers them
 * in document order.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class FolderUpdateInfo
    {
        public string Name { get; set; }
        public long Revision { get; set; }
        public int FilesToBeAdded { get; set; }
        public int FilesToBeDeleted { get; set; }
        public long Size { get; set; }
    }

    /// <summary>
    /// ParseXml appends to whatever the collection already holds, so parsing twice into one
    /// instance keeps both sets of entries.
    /// </summary>
    public class FolderUpdateInfos : Collection<FolderUpdateInfo>
    {
        public FolderUpdateInfos()
        {
        }
        public FolderUpdateInfos(string xmlString) : this()
        {
            this.ParseXml(xmlString);
        }

        public void ParseXml(string xmlString)
        {
            using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
            using (var reader = XmlReader.Create(ms))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "folder")
                    {
                        var folderUpdateInfo = new FolderUpdateInfo();
                        // rev, add_num, del_num and size are all required. A missing or
                        // non-numeric one makes Parse throw and stops the parse, keeping the
                        // entries added so far.
                        folderUpdateInfo.Revision = long.Parse(reader.GetAttribute("rev"));
                        folderUpdateInfo.FilesToBeAdded = int.Parse(reader.GetAttribute("add_num"));
                        folderUpdateInfo.FilesToBeDeleted = int.Parse(reader.GetAttribute("del_num"));
                        folderUpdateInfo.Size = long.Parse(reader.GetAttribute("size"));
                        reader.Read();
                        folderUpdateInfo.Name = reader.Value;//获得文件夹的路径

                        // Adding through the protected Items list bypasses
                        // Collection<T>.InsertItem, so an override of it in a subclass would not
                        // see parsed entries.
                        this.Items.Add(folderUpdateInfo);
                    }
                }
            }
        }
    }
}
