/*
 * Fills a file description from XML by scanning for "file" elements. It reads the id, rev,
 * create_time and last_modified (seconds since 1970), file_size and MD5 attributes, and takes the
 * text node after the start tag as Name. A later "file" element in the same input overwrites the
 * values of an earlier one.
 */
#region Using

using System;
using System.IO;
using System.Text;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

#endregion

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    /// <summary>
    /// 文件
    /// </summary>
    public class File
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 文件名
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
        /// 文件大小
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// MD5校验值
        /// </summary>
        public string Md5 { get; set; }

        public File()
        {
        }

        /// <summary>
        /// Parses right away, so XML errors and missing required attributes throw from the
        /// constructor.
        /// </summary>
        public File(string xmlString)
            : this()
        {
            ParseXml(xmlString);
        }

        /// <summary>
        /// 解析xml，根据指定的xmlString，解析出文件信息，并赋值给File各属性
        /// </summary>
        /// <param name="xmlString"></param>
        public void ParseXml(string xmlString)
        {
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            {
                using (XmlReader xr = XmlReader.Create(ms))
                {
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element && xr.Name == "file")
                        {
                            Id = xr.GetAttribute("id");
                            // A missing rev keeps the current value, 0 for a new instance.
                            Revision = xr.GetAttribute("rev") == null ? Revision : long.Parse(xr.GetAttribute("rev"));
                            CreationTime = DateTimeUtil.ParseSecondsFrom1970(xr.GetAttribute("create_time"));
                            LastModified = DateTimeUtil.ParseSecondsFrom1970(xr.GetAttribute("last_modified"));
                            // file_size is required: when it is absent, long.Parse receives null
                            // and throws.
                            Size = long.Parse(xr.GetAttribute("file_size"));
                            Md5 = (xr.GetAttribute("MD5")) ?? Md5;

                            // There is no IsEmptyElement check here, unlike FileList, so a
                            // self-closing file element takes the value of whatever node comes
                            // next.
                            xr.Read();
                            Name = xr.Value;
                        }
                    }
                }
            }
        }
    }
}
