/*
 * Holds a user's status line, custom status and location, and writes them as a UserStatus XML
 * fragment. Its element and attribute names match the ones UserInfo's parser reads. ToString
 * prints the same data for display and, unlike GenerateXml, accepts a missing location.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.User
{
    /// <summary>
    /// 用户状态。
    /// </summary>
    public class UserStatus
    {
        /// <summary>
        /// 获取或设置语义版本。
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 获取或设置用户当前状态描述。
        /// </summary>
        public string MyWord { get; set; }

        /// <summary>
        /// 获取或设置用户自定义状态。
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 获取或设置定位信息。
        /// </summary>
        public LocationInfo Location { get; set; }

        /// <summary>
        /// 生成 Xml 的可写入形式。
        /// </summary>
        /// <returns>Xml 字符串。</returns>
        public string GenerateXml()
        {
            using (var ms = new MemoryStream())
            {
                var xmlWriterSettings = new XmlWriterSettings
                {
                    Indent = true,
                    Encoding = new UTF8Encoding(false),
                    NewLineChars = Environment.NewLine
                };
                using (var xmlWriter = XmlWriter.Create(ms, xmlWriterSettings))
                {
                    xmlWriter.WriteStartElement("UserStatus");
                    // Always written as "1.0", regardless of the Version property.
                    xmlWriter.WriteAttributeString("version", "1.0");

                    xmlWriter.WriteStartElement("MyWord");
                    xmlWriter.WriteString(MyWord);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("Status");
                    xmlWriter.WriteString(Status);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("Location");
                    // GenerateXml requires a non-null Location. Its auth, time and accuracy become
                    // attributes through LocationInfo's string forms, so reading this XML back
                    // gives the same authority, time and accuracy.
                    xmlWriter.WriteAttributeString("auth", Location.AuthorityString);
                    xmlWriter.WriteAttributeString("time", Location.TimeString);
                    xmlWriter.WriteAttributeString("accuracy", Location.Accuracy.ToString(CultureInfo.InvariantCulture));
                    // The text always has three parts, for example "31.2,121.5,0", so altitude
                    // survives the round trip.
                    xmlWriter.WriteString(Location.ContentString);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteEndElement();
                }

                // This runs only after the inner using has disposed the writer, so every buffered
                // byte is already in the stream.
                var buffer = ms.ToArray();
                return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// 返回表示当前对象的字符串。
        /// 如果这是对象的ToSting的输出，则返回值类型相同的，相等对象。
        /// </summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("  MyWord : {0}", MyWord));
            sb.AppendLine(string.Format("  Status : {0}", Status));
            // The location line is printed through LocationInfo.ToString, and only when a location
            // is set.
            if (Location != null)
            {
                sb.AppendLine(string.Format("Location : {0}", Location));
            }
            return sb.ToString();
        }
    }
}
