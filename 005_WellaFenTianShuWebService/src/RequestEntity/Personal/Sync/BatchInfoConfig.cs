/*
 * Reads and writes a plain-text configuration of name=value items preceded by a Version line.
 * Parse and ParseString both hand a reader to ParseCore, which finds the Version line and then
 * collects the following non-empty lines as BatchInfoConfigItem objects. Save and SaveString write
 * the same layout back, version first and one item per line. BatchInfoConfigItem holds one pair
 * and converts to its "name=value" text, which is how the writers emit it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class BatchInfoConfig
    {
        /// <summary>
        /// Items may be empty but not null. The sequence is stored as given, not copied, so a lazy
        /// sequence is enumerated again on each save.
        /// </summary>
        public BatchInfoConfig(IEnumerable<BatchInfoConfigItem> items, string version = "1.0")
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            Items = items;
            Version = version;
        }
        public string Version { get; private set; }
        public IEnumerable<BatchInfoConfigItem> Items { get; private set; }

        /// <summary>
        /// The StreamReader is disposed on return, which also closes the caller's stream. Only
        /// NullReferenceException is mapped to FormatException; other exceptions from ParseCore
        /// pass out unchanged.
        /// </summary>
        public static BatchInfoConfig Parse(Stream stream)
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
        /// Null or empty text throws ArgumentNullException rather than producing an empty config.
        /// </summary>
        public static BatchInfoConfig ParseString(string text)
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
                catch (NullReferenceException e)
                {
                    throw new FormatException("Config file format error.");
                }
            }
        }

        /// <summary>
        /// Each item is appended through its implicit string conversion, giving one "name=value"
        /// line. Parsing this output with ParseString gives back the same version and items,
        /// provided no value contains a line break.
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
        /// Disposing the writer flushes it and closes the caller's stream, so the stream can't be
        /// written to afterwards.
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
        /// <summary>
        /// Items are read only after a Version line. Text without one gives version 1.0 and no
        /// items, even if it holds name=value lines.
        /// </summary>
        private static BatchInfoConfig ParseCore(TextReader tr)
        {
            //在第一条中，找到Version
            var items = new List<BatchInfoConfigItem>();
            var line = tr.ReadLine();
            while (line != null)
            {
                if (line.StartsWith("Version"))
                {
                    break;
                }
                line = tr.ReadLine();//光标后移
            }
            //之后读取每行
            var version = (line == null) ? "1.0" : line.Split('=')[1].Trim();//如果没有读到，证明未设定Version,默认为1.0
            // The loop ends when ReadLine returns null: IsNullOrEmpty then reaches the continue,
            // which rechecks the condition and exits.
            while (line != null)
            {
                line = tr.ReadLine();
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                // Lines made only of "\0" characters are skipped, as empty lines are.
                if (line.ToCharArray().All(c => c == '\0'))
                {
                    continue;//做特殊处理，还是忽略带'\0'的记录
                }
                try
                {
                    // The line is cut at the first '=' only, so "a=b=c" keeps "b=c". A line
                    // without '=', or with an empty name, is silently dropped.
                    var seg = line.Split(new[] { '=' }, 2);
                    items.Add(new BatchInfoConfigItem(seg[0], seg[1]));
                }
                catch (Exception e)
                {
                    //discard item
                }
            }
            return new BatchInfoConfig(items, version);
        }

    }
    /// <summary>
    /// Immutable name/value pair. The name is required; the value may be null or empty and then
    /// prints as "name=".
    /// </summary>
    public class BatchInfoConfigItem
    {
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

        #region overridings and conversions

        public override string ToString()
        {
            return Name + "=" + Value;
        }
        /// <summary>
        /// Lets an item be passed wherever a string is expected. A null item throws
        /// NullReferenceException here.
        /// </summary>
        public static implicit operator string(BatchInfoConfigItem item)
        {
            return item.ToString();
        }

        #endregion
    }
}
