/*
 * Loads and saves a key=value configuration headed by a "Version=" line. Parse and ParseString
 * both feed a TextReader to ParseCore, which finds the Version line and then turns each later line
 * into a BatchInfoConfigItem. Lines that fail are skipped. SaveString and Save write the Version
 * line first, then each item as "Name=Value" through the implicit string conversion. The result
 * can therefore be read back by the same parser.
 */
#region Using

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

#endregion

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    /// <summary>
    /// Items is kept as the sequence passed in, so a lazy sequence is enumerated again each time
    /// the config is saved.
    /// </summary>
    public class BatchInfoConfig
    {
        /// <summary>
        /// 根据配置项集合创建同步配置
        /// </summary>
        /// <param name="items">配置项集合</param>
        /// <param name="version">配置版本</param>
        public BatchInfoConfig(IEnumerable<BatchInfoConfigItem> items, string version = "1.0")
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            Items = items;
            Version = version;
        }

        /// <summary>
        /// 获取版本，默认为1.0。
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// k-v配置项
        /// </summary>
        public IEnumerable<BatchInfoConfigItem> Items { get; private set; }

        #region 静态方法

        /// <summary>
        /// 从配置流加载配置。
        /// </summary>
        /// <param name="stream">配置流</param>
        /// <exception cref="FormatException">配置格式错误</exception>
        /// <returns>加载的配置</returns>
        public static BatchInfoConfig Parse(Stream stream)
        {
            // Disposing the StreamReader also closes the caller's stream. Only
            // NullReferenceException is turned into FormatException; other exceptions propagate.
            using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
            {
                try
                {
                    return ParseCore(sr);
                }
                catch (NullReferenceException)
                {
                    throw new FormatException("Config file format error.");
                }
            }
        }

        public static BatchInfoConfig ParseString(string text)
        {
            // An empty string is rejected the same way as null.
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }
            using (StringReader sr = new StringReader(text))
            {
                try
                {
                    return ParseCore(sr);
                }
                catch (NullReferenceException)
                {
                    throw new FormatException("Config file format error.");
                }
            }
        }

        /// <summary>
        /// AppendLine(item) takes a string, so each item goes through the implicit conversion to
        /// "Name=Value".
        /// </summary>
        public string SaveString()
        {
            var builder = new StringBuilder();
            builder.AppendLine(string.Format("Version={0}", Version));
            foreach (var item in Items)
            {
                builder.AppendLine(item);
            }
            return builder.ToString();
        }

        public void Save(Stream stream)
        {
            // Encoding.UTF8 makes the writer emit a byte-order mark, which the UTF-8 StreamReader
            // in Parse strips on reading. Disposing the writer closes the caller's stream.
            using (StreamWriter sw = new StreamWriter(stream, Encoding.UTF8))
            {
                sw.WriteLine("Version={0}", Version);
                foreach (var item in Items)
                {
                    sw.WriteLine(item);
                }
            }
        }

        #endregion

        #region 辅助方法

        private static BatchInfoConfig ParseCore(TextReader tr)
        {
            var items = new List<BatchInfoConfigItem>();
            // Lines before the Version line are dropped. With no Version line, this loop reads to
            // the end, so the result has version "1.0" and no items.
            string str = tr.ReadLine();
            while (str != null && !str.StartsWith("Version"))
            {
                str = tr.ReadLine();
            }
            // "Version = 2.0" gives "2.0" after Trim. A Version line without '=' throws
            // IndexOutOfRangeException, which the callers' NullReferenceException handlers do not
            // convert.
            var ver = str == null ? "1.0" : str.Split('=')[1].Trim();
            // str is checked after each ReadLine. The null returned at end of input hits the
            // continue and then stops the loop.
            while (str != null)
            {
                str = tr.ReadLine();
                if (string.IsNullOrEmpty(str))
                {
                    continue;
                }
                // Lines made only of NUL characters are skipped.
                if (str.ToCharArray().All(c => c == '\0')) continue;
                try
                {
                    // The line is cut at the first '=' only, so a value may contain '='. Lines
                    // with no '=' or an empty name are dropped silently.
                    var pair = str.Split(new[] { '=' }, 2);
                    items.Add(new BatchInfoConfigItem(pair[0], pair[1]));
                }
                catch (Exception)
                {
                    continue;
                }
            }
            return new BatchInfoConfig(items, ver);
        }

        #endregion
    }

    public class BatchInfoConfigItem
    {
        /// <summary>
        /// The name must be non-empty; the value may be null or empty.
        /// </summary>
        public BatchInfoConfigItem(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", "Item name Cannot be empty.");
            }
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }

        public override string ToString()
        {
            return Name + "=" + Value;
        }

        /// <summary>
        /// Lets an item be passed wherever a string is expected, as SaveString and Save do. A null
        /// item throws NullReferenceException.
        /// </summary>
        public static implicit operator string(BatchInfoConfigItem item)
        {
            return item.ToString();
        }
    }
}
