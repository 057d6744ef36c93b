/*
 * Loads and saves a key=value configuration of Item entries headed by a "Version=" line. It
 * mirrors BatchInfoConfig, with two differences. ParseCore does not skip bad lines, so one line
 * without '=' aborts the whole parse. ParseString turns any exception into FormatException, while
 * Parse converts only NullReferenceException.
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
    /// Items is stored as given, so a lazy sequence is enumerated again on every save.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 根据配置项集合创建同步配置
        /// </summary>
        /// <param name="items">配置项集合</param>
        /// <param name="version">配置版本</param>
        public Config(IEnumerable<Item> items, string version = "1.0")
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
        public IEnumerable< Item> Items { get; private set; }

        #region 静态方法

        /// <summary>
        /// 从配置流加载配置。
        /// </summary>
        /// <param name="stream">配置流</param>
        /// <exception cref="FormatException">配置格式错误</exception>
        /// <returns>加载的配置</returns>
        public static Config Parse(Stream stream)
        {
            // Disposing the reader closes the caller's stream. An IndexOutOfRangeException from a
            // line without '=' passes through here unconverted.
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

        public static Config ParseString(string text)
        {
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
                catch (Exception)
                {
                    // Every failure, including a line without '=', becomes FormatException here,
                    // without the inner exception.
                    throw new FormatException("Config file format error.");
                }
            }
        }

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

        private static Config ParseCore(TextReader tr)
        {
            var items = new List<Item>();
            var ver = "1.0";
            var str = tr.ReadLine();
            // Lines before the Version line are ignored. With no Version line, the end of input is
            // reached here and no items are read.
            while (str != null && !str.StartsWith("Version"))
            {
                str = tr.ReadLine();
            }
            if (str != null)
            {
                // "Version = 2.0" yields "2.0" after Trim.
                ver = str.Split('=')[1].Trim();
            }
            // The null from ReadLine at end of input is skipped by the check below, and then the
            // loop ends.
            while (str != null)
            {
                str = tr.ReadLine();
                if (string.IsNullOrEmpty(str))
                {
                    continue;
                }
                // Lines made only of NUL characters are skipped.
                if (str.ToCharArray().All(c => c == '\0')) continue;
                // A line with no '=' throws an IndexOutOfRangeException. The line is cut at the
                // first '=' only, so a value may contain '='.
                var pair = str.Split(new[] { '=' }, 2);
                items.Add(new Item(pair[0], pair[1]));
            }
            return new Config(items, ver);
        }

        #endregion
    }
}
