/*
 * Holds the user's name, email, mobile number and language, and writes them as a Profile XML
 * fragment. Its element names match the ones UserInfo's parser reads back. Version and Password
 * are stored but neither written here nor read by that parser. DefaultValue on Language only
 * annotates the property, so the getter returns null until something assigns it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.User
{
    /// <summary>
    /// 用户配置文件。
    /// </summary>
    public class UserProfile
    {
        /// <summary>
        /// 获取或设置用户信息的语义版本。
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 获取或设置名。
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// 获取或设置姓。
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// 获取或设置邮箱。
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 获取或设置手机号。
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 获取或设置语言。
        /// </summary>
        [DefaultValue("en-US")]
        public string Language { get; set; }

        /// <summary>
        /// 获取或设置密码。
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 生成 Xml 的可写入形式。
        /// </summary>
        /// <returns>Xml 字符串。</returns>
        public string GenerateXml()
        {
            using (var ms = new MemoryStream())
            {
                // UTF-8 without a byte-order mark, so the decoded string does not start with a BOM
                // character. The output is indented and uses the platform's line break.
                var xmlWriterSettings = new XmlWriterSettings
                {
                    Indent = true,
                    Encoding = new UTF8Encoding(false),
                    NewLineChars = Environment.NewLine
                };
                using (var xmlWriter = XmlWriter.Create(ms, xmlWriterSettings))
                {
                    xmlWriter.WriteStartElement("Profile");

                    xmlWriter.WriteStartElement("FirstName");
                    // An unset property still produces its element, empty, instead of failing or
                    // being left out.
                    xmlWriter.WriteString(FirstName);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("LastName");
                    xmlWriter.WriteString(LastName);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("Email");
                    xmlWriter.WriteString(Email);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("Mobile");
                    xmlWriter.WriteString(Mobile);
                    xmlWriter.WriteEndElement();

                    // The element is named UserLang rather than Language, so parser and writer
                    // agree on that name.
                    xmlWriter.WriteStartElement("UserLang");
                    xmlWriter.WriteString(Language);
                    xmlWriter.WriteEndElement();

                    // Closes Profile. The writer is flushed into the stream when the using block
                    // disposes it.
                    xmlWriter.WriteEndElement();
                }

                // This runs only after the writer has been disposed; reading the stream earlier
                // could miss output still held in the writer's buffer.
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
            // The labels are padded so that the colons line up in one column.
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("First Name : {0}", FirstName));
            sb.AppendLine(string.Format(" Last Name : {0}", LastName));
            sb.AppendLine(string.Format("     Email : {0}", Email));
            sb.AppendLine(string.Format("    Mobile : {0}", Mobile));
            sb.AppendLine(string.Format("  Language : {0}", Language));
            return sb.ToString();
        }
    }
}
