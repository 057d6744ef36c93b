/*
 * Handles the same plain-text layout as BatchInfoConfig, a Version line followed by name=value
 * lines, but collects Item objects. ParseCore reads the lines, the constructor keeps the items and
 * version, and SaveString and Save write the version and items back one per line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class Config
    {
        /// <summary>
        /// Rejects only a null sequence, which is stored without copying.
        /// </summary>
        public Config(IEnumerable<Item> items, string version = "1.0")
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            Items = items;
            Version = version;
        }
        public string Version { get; private set; }
        public IEnumerable<Item> Items { get; private set; }

        #region Methods

        /// <summary>
        /// Disposing the reader also closes the given stream. Only NullReferenceException becomes
        /// FormatException here; other exceptions raised by ParseCore pass out as they are.
        /// </summary>
        public static Config Parse(Stream stream)
        {
            using (var tr = new StreamReader(stream, Encoding.UTF8))
            {
                try
                {
                    return ParseCore(tr);
                }
                catch (NullReferenceException e)
                {
                    throw new FormatException("Config file format error.");
                }
            }
        }

        /// <summary>
        /// Unlike Parse(Stream), any exception raised while parsing becomes FormatException, and
        /// the original is not kept as the inner exception.
        /// </summary>
        public static Config ParseString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }
            using (var tr = new StringReader(text))
            {
                try
                {
                    return ParseCore(tr);
                }
                catch (Exception e)
                {
                    throw new FormatException("Config file format error.");
                }
            }
        }

        /// <summary>
        /// Each item becomes one line after "Version=…". The AppendLine call needs Item to convert
        /// implicitly to string in order to compile.
        /// </summary>
        public string SaveString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("Version={0}", Version));
            foreach (var configItem in Items)
            {
                sb.AppendLine(configItem);
            }

            return sb.ToString();
        }
        /// <summary>
        /// Disposing the writer flushes it and closes the caller's stream.
        /// </summary>
        public void Save(Stream stream)
        {
            using (var tw = new StreamWriter(stream, Encoding.UTF8))
            {
                tw.WriteLine("Version={0}", Version);
                foreach (var item in Items)
                {
                    tw.WriteLine(item);
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Lines before the first one starting with "Version" are ignored. If there is no such
        /// line, the version stays 1.0 and no items are read.
        /// </summary>
        private static Config ParseCore(TextReader tr)
        {
            //在第一条中，找到Version
            var items = new List<Item>();
            string version = "1.0";

            var line = tr.ReadLine();
            while (line != null && !line.StartsWith("Version"))
            {
                line = tr.ReadLine();//光标后移
            }
            if (line != null)
            {
                // "Version=2.0" gives "2.0". A Version line without "=" throws
                // IndexOutOfRangeException.
                version = line.Split('=')[1].Trim();
            }
            //之后读取每行
            while (line != null)
            {
                // When ReadLine returns null, the continue below rechecks the loop condition,
                // which ends the loop.
                line = tr.ReadLine();
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                if (line.ToCharArray().All(c => c == '\0'))
                {
                    continue;//做特殊处理，还是忽略带'\0'的记录
                }
                // Splits at the first "=" only, so "a=b=c" gives name "a" and value "b=c". A line
                // with no "=" throws IndexOutOfRangeException on seg[1], which ends the whole
                // parse instead of skipping the line.
                var seg = line.Split(new[] { '=' }, 2);
                items.Add(new Item(seg[0], seg[1]));
                //后缀忽略，所以不需要再处理
            }
            return new Config(items, version);
        }

        #endregion
    }
}
