/*
 * Models one entry of a sync batch and converts it to and from a line-based text package. An entry
 * is a "<revision> <operation>" header, then Time= and Name= lines, and, for entries that carry
 * data, a Size= line followed by that many UTF-8 bytes of payload. ToPackage writes this layout as
 * bytes, and ParsePackage reads a sequence of entries back from a TextReader, stopping early for
 * None (header only) and Remove (no Size or payload). A payload read back always comes out as a
 * string in Data, whatever type was written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    public class BatchInfo
    {
        private SyncOperation _operation;
        public long Revision { get; set; }

        public SyncOperation Operation
        {
            get { return _operation; }
            // Every assignment goes through EnumValidater.Validate, including the one made while
            // parsing.
            set { _operation = EnumValidater.Validate(value); }
        }

        public DateTime Time { get; set; }
        public string Name { get; set; }

        public long Size { get; set; }

        /// <summary>
        /// Written as raw bytes when it is a byte[], otherwise as the UTF-8 bytes of its ToString.
        /// Parsing stores a string here.
        /// </summary>
        public virtual object Data { get; set; }

        #region 辅助属性

        public object Entity { get; set; }

        #endregion

        /// <summary>
        /// Builds the header with AppendLine, so its line breaks are Environment.NewLine, then
        /// appends the payload and one more line break. With containOperationData false, the
        /// revision/operation line is left out and the None shortcut no longer applies, so output
        /// starts at Time=. Example: Revision 12, Name "a.txt" and Data "héllo" give the header
        /// line, "Time=…", "Name=a.txt" and "Size=6" (é takes two bytes), followed by the six
        /// payload bytes and a line break.
        /// </summary>
        public byte[] ToPackage(bool containOperationData = true)
        {
            StringBuilder sb = new StringBuilder();
            if (containOperationData)
            {
                sb.Append(Revision);
                sb.Append(" ");
                sb.AppendLine(Operation.ToString());
                if (Operation == SyncOperation.None)//means the package ends here
                {
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
            }

            sb.Append("Time=");
            sb.AppendLine(DateTimeUtil.GetSecondsFrom1970(this.Time, true));
            sb.Append("Name=");
            sb.AppendLine(this.Name);
            // Remove entries end after the Name line, matching the early return in ParseTextCore.
            if (Operation == SyncOperation.Remove)
            {
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
            // With no data the package ends after Name and carries no Size line.
            if (Data == null)
            {
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
            var arrayData = Data as byte[] ?? Encoding.UTF8.GetBytes(Data.ToString());
            sb.Append("Size=");
            // Size counts bytes, not characters; this is the unit the counting loop in
            // ParseTextCore consumes.
            sb.AppendLine(arrayData.Length.ToString(CultureInfo.InvariantCulture));
            var header = Encoding.UTF8.GetBytes(sb.ToString());
            var byteList = new List<byte>();
            byteList.AddRange(header);
            byteList.AddRange(arrayData);
            // This trailing line break is not counted in Size. When reading, it is left in the
            // reader and skipped as an empty line by the next ParseTextCore call.
            byteList.AddRange(Encoding.UTF8.GetBytes(Environment.NewLine));
            return byteList.ToArray();
        }
        /// <summary>
        /// Lazily yields entries until ParseTextCore returns null at the end of the reader. Each
        /// exception it raises surfaces as a FormatException from MoveNext.
        /// </summary>
        internal static IEnumerable<BatchInfo> ParsePackage(TextReader r)
        {
            BatchInfo info;
            while ( null != (info = ParseTextCore(r)))
            {
                yield return info;
            }
        }
        /// <summary>
        /// Any exception, including the ArgumentNullException for a null reader thrown inside the
        /// try, is rethrown as FormatException with the original as the inner exception.
        /// </summary>
        private static BatchInfo ParseTextCore(TextReader r)
        {
            try
            {
                if (r == null)
                {
                    throw new ArgumentNullException("r");
                }

                string line;
                bool lineIsEmpty;
                // Skips lines until one has at least two space-separated parts and a first part
                // that parses as int. This absorbs the line break left after a payload and any
                // blank or stray lines between entries.
                do
                {
                    lineIsEmpty = false;
                    line = r.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    var seg = line.Trim().Split(new[] {" "}, StringSplitOptions.RemoveEmptyEntries);
                    if (seg.Length < 2) //分段不够，判断为空行。
                        lineIsEmpty = true;
                    else
                    {
                        try
                        {
                            int.Parse(seg[0]); //执行成功，不为空行
                        }
                        catch
                        {
                            lineIsEmpty = true; //执行失败，证明是空行
                        }
                    }
                } while (line == string.Empty || lineIsEmpty); //忽略可能的空行

                // Reaching the end of the reader before any header means there are no more
                // entries.
                if (line == null)
                {
                    return null;
                }
                BatchInfo op = new BatchInfo();
                var revisionOp = line.Split(new[] {" "}, StringSplitOptions.RemoveEmptyEntries);
                op.Revision = long.Parse(revisionOp[0]);
                // The operation name is matched case-insensitively. A name that is not an enum
                // member makes Enum.Parse throw, which becomes FormatException.
                op.Operation = (SyncOperation) Enum.Parse(typeof (SyncOperation), revisionOp[1], true);

                if (op.Operation == SyncOperation.None) //No more to contain
                {
                    return op;
                }

                line = r.ReadLine();
                // The Time and Name lines are taken by position without checking their prefix;
                // Replace removes "Time=" or "Name=" wherever it occurs in the trimmed line.
                op.Time = DateTimeUtil.ParseSecondsFrom1970(line.Trim().Replace("Time=", string.Empty));
                line = r.ReadLine();
                op.Name = line.Trim().Replace("Name=", string.Empty);

                if (op.Operation == SyncOperation.Remove)
                {
                    return op;
                }

                line = r.ReadLine();
                op.Size = long.Parse(line.Trim().Replace("Size=", string.Empty));

                var sb = new StringBuilder();
                int offset = 0;
                // Reads the payload character by character, counting its UTF-8 bytes (a surrogate
                // pair counts 4), until Size is reached; CRLF and LF line endings count as they are.
                while (offset < op.Size)
                {
                    // Example: Size=5 with payload "a中b" reads three characters, counted as 1, 3
                    // and 1 bytes. If the reader ends before Size is reached, EndOfStreamException
                    // is thrown.
                    var c = r.Read();
                    if (c < 0)
                    {
                        throw new EndOfStreamException();
                    }
                    sb.Append((char)c);
                    offset += char.IsSurrogate((char)c) ? 2 : Encoding.UTF8.GetByteCount(new[] { (char)c });
                }
                op.Data = sb.ToString();
                return op;
            }
            catch (Exception e)
            {
                throw new FormatException("BatchInfo format error", e);
            }
        }
    }
}
