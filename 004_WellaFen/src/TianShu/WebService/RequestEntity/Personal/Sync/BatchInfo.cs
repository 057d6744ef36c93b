/*
 * Reads and writes one entry of a line-based sync package. The first line holds the revision and
 * the operation, then come "Time=" (seconds since 1970), "Name=", and "Size=" followed by that
 * many bytes of data and a line break. ToPackage builds the bytes for one entry. ParsePackage
 * yields entries from a reader by calling ParseTextCore until it returns null at end of input. A
 * None entry stops after the first line, and a Remove entry stops after Name, on both the writing
 * and reading side.
 */
#region Using

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

#endregion

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class BatchInfo
    {
        /// <summary>
        /// Backing field for Operation; every assignment through the property, including the one in
        /// ParseTextCore, goes through EnumValidater.Validate.
        /// </summary>
        private SyncOperation _operation;

        /// <summary>
        /// Op类型
        /// </summary>
        public SyncOperation Operation
        {
            get { return _operation; }
            set { _operation = EnumValidater.Validate(value); }
        }

        /// <summary>
        /// 时间：上传时，为exif里的拍摄日期
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 文件内容（标准格式应该为byte[]，而当前用于查询的为string）
        /// </summary>
        public virtual object Data { get; set; }

        /// <summary>
        /// 文件修订版本
        /// </summary>
        public long Revision { get; set; }

        /// <summary>
        /// 服务器端实体
        /// </summary>
        public object Entity { get; set; }

        /// <summary>
        /// 文件长度
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// Package用于SyncBatch Api，供API传送数据使用
        /// </summary>
        /// <param name="containOperationData"></param>
        /// <returns>byte[]</returns>
        public byte[] ToPackage(bool containOperationData = true)
        {
            // Example: Revision 5, Operation Remove, Name "a.txt" gives "5 Remove", then "Time=…",
            // then "Name=a.txt", each ended by Environment.NewLine.
            StringBuilder sb = new StringBuilder();
            // With false, the revision/operation line is left out and the None shortcut is
            // skipped; the Remove shortcut below still applies.
            if (containOperationData)
            {
                sb.Append(Revision);
                sb.Append(" ");
                sb.AppendLine(Operation.ToString());
                if (Operation == SyncOperation.None)
                {
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
            }
            sb.Append("Time=");
            sb.AppendLine(DateTimeUtil.GetSecondsFrom1970(Time, true));
            sb.Append("Name=");
            sb.AppendLine(Name);
            if (Operation == SyncOperation.Remove)
            {
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
            // With no Data, the Size line and the body are left out.
            if (Data == null)
            {
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
            // A byte[] is sent unchanged; any other object is sent as the UTF-8 bytes of its
            // ToString.
            var data = (Data as byte[]) ?? Encoding.UTF8.GetBytes(Data.ToString());
            sb.Append("Size=");
            // Size counts bytes, not characters: "héllo" gives Size=6. The invariant culture keeps
            // the digits plain.
            sb.AppendLine(data.Length.ToString(System.Globalization.CultureInfo.InvariantCulture));
            var header = Encoding.UTF8.GetBytes(sb.ToString());
            var package = new List<byte>();
            package.AddRange(header);
            package.AddRange(data);
            package.AddRange(Encoding.UTF8.GetBytes(Environment.NewLine));
            // The trailing line break is not counted in Size. On reading, it falls into the
            // blank-line skipping that looks for the next header.
            return package.ToArray();
        }

        /// <summary>
        /// Parse object from stream, internal use only
        /// </summary>
        /// <param name="r">Stream reader</param>
        /// <returns>batch infos</returns>
        internal static IEnumerable<BatchInfo> ParsePackage(TextReader r)
        {
            // Lazy: nothing is read until enumeration, and a format error surfaces during
            // enumeration as a FormatException.
            BatchInfo info;
            while ((info = ParseTextCore(r)) != null)
            {
                yield return info;
            }
        }

        private static BatchInfo ParseTextCore(TextReader r)
        {
            try
            {
                // This throw happens inside the try, so callers see it wrapped in a
                // FormatException.
                if (r == null)
                {
                    throw new ArgumentNullException("r");
                }
                string str;
                bool lineIsEmpty;
                // Skips lines until one has at least two space-separated tokens and the first
                // parses as an int. Blank lines and stray text between entries are passed over.
                do
                {
                    lineIsEmpty = false;
                    str = r.ReadLine();
                    if (str == null)
                    {
                        break;
                    }
                    string[] strs = str.Trim().Split(new[] {" "}, StringSplitOptions.RemoveEmptyEntries);
                    if (strs.Length < 2)
                    {
                        lineIsEmpty = true;
                        continue;
                    }
                    try
                    {
                        int.Parse(strs[0]);
                    }
                    catch
                    {
                        lineIsEmpty = true;
                    }
                } while (str == string.Empty || lineIsEmpty);
                // End of input before any header means no more entries, which ends ParsePackage.
                if (str == null)
                {
                    return null;
                }
                BatchInfo result = new BatchInfo();
                string[] revision_op = str.Split(new[] {" "}, StringSplitOptions.RemoveEmptyEntries);
                result.Revision = long.Parse(revision_op[0]);
                // The operation name matches case-insensitively, so "remove" and "Remove" both
                // parse.
                result.Operation = (SyncOperation) Enum.Parse(typeof (SyncOperation), revision_op[1], true);
                if (result.Operation == SyncOperation.None)
                {
                    return result;
                }
                str = r.ReadLine();
                // Replace removes the "Time=" prefix. A missing line makes str null, and the
                // resulting exception becomes a FormatException.
                result.Time = DateTimeUtil.ParseSecondsFrom1970(str.Trim().Replace("Time=", string.Empty));
                str = r.ReadLine();
                result.Name = str.Trim().Replace("Name=", string.Empty);
                if (result.Operation == SyncOperation.Remove)
                {
                    return result;
                }
                str = r.ReadLine();
                result.Size = long.Parse(str.Trim().Replace("Size=", string.Empty));
                StringBuilder data = new StringBuilder();
                // Reads characters until their UTF-8 byte count reaches Size, so each line break
                // counts as sent (CRLF or a single LF). Example: Size=7 is met by "hel\r\nlo".
                // Data is returned as text with its own line breaks.
                for (int current = 0; current < result.Size; )
                {
                    // If the stream ends early, Read returns -1 and the checked cast throws, which
                    // surfaces as a FormatException.
                    var c = checked((char) r.Read());
                    data.Append(c);
                    // A surrogate pair is 4 bytes in UTF-8, 2 for each half.
                    current += char.IsSurrogate(c) ? 2 : Encoding.UTF8.GetByteCount(new[] {c});
                }
                // Data comes back as a string, not a byte[], so ToPackage on a parsed entry
                // re-encodes it as UTF-8.
                result.Data = data.ToString();
                return result;
            }
            catch (Exception ex)
            {
                // Every failure, including null input, bad numbers or unknown operation names, is
                // rethrown as a FormatException with the cause as its inner exception.
                throw new FormatException("BatchInfo format error", ex);
            }
        }
    }
}
