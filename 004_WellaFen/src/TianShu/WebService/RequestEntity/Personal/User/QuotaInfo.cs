/*
 * Holds a quota value and a list of bonus records parsed from XML. A Value element sets the
 * current quota, and each Reason element adds a record holding its id attribute, cast to
 * QuotaBonusReason, and its text. Callers see the records only through a read-only wrapper, and
 * ToString prints the value followed by one line per record.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Xml;
using WellaFen.TianShu.WebService.RequestEntity.Common;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.User
{
    /// <summary>
    /// 配额信息。<br />
    /// 示例: <br />
    /// {@code <code>
    /// &lt;?xml version="1.0" encoding="UTF-8"?> <br />
    /// &lt;ns:h3> <br />
    /// &lt;Value>5120&lt;/Value> <br />
    /// &lt;!--支持存储的字节数。--&gt; <br />
    /// &lt;Reason id="10">10M&lt;/Reason> <br />
    /// &lt;!--更新告知用户配额获取方式的字符串，仅在 Value 改变时有此信息--&gt; <br />
    /// &lt;/ns:h3> <br />
    /// </code>}
    /// </summary>
    public class QuotaInfo
    {
        /// <summary>
        /// 获取当前配额。
        /// </summary>
        public uint Value { get; set; }

        /// <summary>
        /// 获取配额历史记录。
        /// </summary>
        public ReadOnlyCollection<QuotaHistoryRecord> History
        {
            get
            {
                // Wraps the private list without copying it on each call, so records added later
                // also appear through a wrapper that was returned earlier.
                return new ReadOnlyCollection<QuotaHistoryRecord>(_history);
            }
        }

        /// <summary>
        /// Filled only while parsing. The records are structs, so each one is stored by value.
        /// </summary>
        private readonly List<QuotaHistoryRecord> _history;

        /// <summary>
        /// 初始化 <see cref="QuotaInfo"/> 类的新实例。
        /// </summary>
        public QuotaInfo()
        {
            _history = new List<QuotaHistoryRecord>();
        }

        /// <summary>
        /// 根据webservice返回的xml初始化 <see cref="QuotaInfo"/> 类的新实例。
        /// </summary>
        /// <param name="xmlString">xml</param>
        public QuotaInfo(string xmlString)
            : this()
        {
            ParseXml(xmlString);
        }

        private void ParseXml(string xmlString)
        {
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            using (XmlReader reader = XmlReader.Create(ms))
            {
                // Names are compared in their qualified form, so only unprefixed Value and Reason
                // elements are read, at any depth; the prefixed root element is skipped.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "Value" || reader.Name == "Reason")
                        {
                            if (reader.Name == "Value")
                            {
                                // Moves to the text node. The text must be a non-negative integer
                                // that fits in a uint, such as 5120, or uint.Parse throws; an
                                // empty Value element throws as well.
                                reader.Read();
                                Value = uint.Parse(reader.Value);
                            }
                            else
                            {
                                // The id attribute is required, because a missing id makes
                                // int.Parse throw. Any integer is accepted and cast, even one with
                                // no named QuotaBonusReason member.
                                var record = new QuotaHistoryRecord
                                {
                                    Reason = (QuotaBonusReason)int.Parse(reader.GetAttribute("id"))
                                };
                                reader.Read();
                                // In the documented sample, this gives the text "10M" with id 10.
                                record.Text = reader.Value;
                                _history.Add(record);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 返回表示当前对象的字符串。
        /// 如果这是对象的ToSting的输出，则返回值类型相同的，相等对象。
        /// </summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            // Each line ends with a line break, so the output can be appended directly to other
            // multi-line text.
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("Value = {0}", Value));
            foreach (var item in _history)
            {
                sb.AppendLine(string.Format("Reason {0} : {1}", item.Reason, item.Text));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// 配额历史记录。
    /// </summary>
    public struct QuotaHistoryRecord
    {
        /// <summary>
        /// 原因。
        /// </summary>
        public QuotaBonusReason Reason { get; set; }

        /// <summary>
        /// 说明。
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 初始化 <see cref="QuotaHistoryRecord"/> 结构的对象。
        /// </summary>
        /// <param name="reason"></param>
        /// <param name="text"></param>
        public QuotaHistoryRecord(QuotaBonusReason reason, string text)
            : this()
        {
            // The this() call above zeroes the struct's backing fields first, which C# requires
            // before auto-properties can be assigned in a struct constructor.
            Reason = reason;
            Text = text;
        }
    }
}
