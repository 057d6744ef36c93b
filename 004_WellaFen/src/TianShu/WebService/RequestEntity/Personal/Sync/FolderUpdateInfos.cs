/*
 * Builds a list of FolderUpdateInfo entries from an XML string. Each folder element's rev,
 * add_num, del_num and size attributes become numeric fields, and the text that follows its start
 * tag becomes the name. Parsing appends to the existing items, so calling ParseXml again on the
 * same instance keeps the entries already there.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Xml;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    /// <summary>
    /// 指定文件夹在当前修改版本和起始修改版本之间的更新信息。
    /// </summary>
    public class FolderUpdateInfos : Collection<FolderUpdateInfo>
    {
        /// <summary>
        /// 初始化 <see cref="FolderUpdateInfos"/> 类的新实例。
        /// </summary>
        public FolderUpdateInfos()
        {
            
        }

        /// <summary>
        /// 根据webservice返回的xml初始化 <see cref="FolderUpdateInfos"/> 类的新实例。
        /// </summary>
        /// <param name="xmlString">xml</param>
        public FolderUpdateInfos(string xmlString)
            : this()
        {
            // Parsing runs inside the constructor, so malformed XML or a bad attribute value
            // surfaces as an exception from the constructor call.
            ParseXml(xmlString);
        }

        /// <summary>
        /// 解析webservice返回的xml。
        /// </summary>
        /// <param name="xmlString">xml</param>
        public void ParseXml(string xmlString)
        {
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            using (XmlReader reader = XmlReader.Create(ms))
            {
                // A single forward pass over every node, so folder elements are picked up at any
                // depth.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element &&
                        reader.Name == "folder")
                    {
                        var folder = new FolderUpdateInfo();
                        // GetAttribute returns null for a missing attribute, and the Parse call
                        // then throws, so each folder element needs all four attributes.
                        folder.Revision = long.Parse(reader.GetAttribute("rev"));
                        folder.FilesToBeAdded = int.Parse(reader.GetAttribute("add_num"));
                        folder.FilesToBeDeleted = int.Parse(reader.GetAttribute("del_num"));
                        folder.Size = long.Parse(reader.GetAttribute("size"));
                        // Moves to the node right after the start tag, which must be the text
                        // holding the folder name.
                        reader.Read();
                        folder.Name = reader.Value;
                        Items.Add(folder);
                    }
                }
            }
        }
    }
}
