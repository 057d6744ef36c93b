/*
 * Fills a folder description from XML by scanning for "folder" elements. It reads the id, rev,
 * create_time and last_modified (seconds since 1970), size and file_num attributes, and takes the
 * following text node as Name. ParseXml is private, so parsing happens only through the string
 * constructor. A later folder element overwrites an earlier one.
 */
#region

using System;
using System.IO;
using System.Text;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

#endregion

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class Folder
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 修订版本
        /// </summary>
        public long Revision { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// 文件夹大小
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// 文件数
        /// </summary>
        public int FileNum { get; set; }

        public Folder()
        {
        }

        /// <summary>
        /// Parses right away; a missing required attribute or bad number throws from the
        /// constructor.
        /// </summary>
        public Folder(string xmlString)
            : this()
        {
            ParseXml(xmlString);
        }

        /// <summary>
        /// 解析xml，根据指定的xmlString，解析出文件夹信息，并赋值给Folder各属性
        /// </summary>
        /// <param name="xmlString"></param>
        private void ParseXml(string xmlString)
        {
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            {
                using (XmlReader xr = XmlReader.Create(ms))
                {
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element && xr.Name == "folder")
                        {
                            Id = xr.GetAttribute("id");
                            // Unlike File, rev is required here: a missing attribute makes
                            // long.Parse throw.
                            Revision = long.Parse(xr.GetAttribute("rev"));
                            CreationTime = DateTimeUtil.ParseSecondsFrom1970(xr.GetAttribute("create_time"));
                            LastModified = DateTimeUtil.ParseSecondsFrom1970(xr.GetAttribute("last_modified"));
                            Size = long.Parse(xr.GetAttribute("size"));
                            // file_num must fit in an int, or int.Parse throws an
                            // OverflowException.
                            FileNum = int.Parse(xr.GetAttribute("file_num"));

                            // Steps to the text node after the start tag; a self-closing folder
                            // element takes the value of the next node instead.
                            xr.Read();
                            Name = xr.Value;
                        }
                    }
                }
            }
        }
    }
}
