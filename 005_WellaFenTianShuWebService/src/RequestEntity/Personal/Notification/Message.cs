/*
 * Parses notification text pushed by the server into Message objects. Input may start with a
 * Version= line, which TrimVersionLine strips together with anything before it; what follows is a
 * Number=, a Time= and a Length= line and then the message body. ParseText reads one such block,
 * while ParseMultiple lazily yields one Message per block from a longer text, using Length to cut
 * each body. Assigning Content always runs ParseContent, which fills Type and the Items dictionary
 * from a body made of a "Type:" line followed by "key:value" lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Notification
{
    public class Message
    {
        /// <summary>
        /// These line prefixes are matched with StartsWith and stripped with Replace in
        /// ParseMultiple.
        /// </summary>
        private const string VersionLine = "Version=";
        private const string NumberLine = "Number=";
        private const string TimeLine = "Time=";
        private const string LengthLine = "Length=";
        private string _content;
        public ulong Number { get; set; }
        public string TimeString { get; set; }

        /// <summary>
        /// Computed on every read from TimeString through DateTimeUtil.ParseSecondsFrom1970;
        /// nothing is cached.
        /// </summary>
        public DateTime Time
        {
            get { return DateTimeUtil.ParseSecondsFrom1970(TimeString); }
        }

        public int Length { get; set; }

        /// <summary>
        /// The setter is the only place ParseContent runs, so Type and Items reflect the body only
        /// after Content has been assigned.
        /// </summary>
        public string Content
        {
            get { return _content; }
            set
            {
                _content = value;
                ParseContent(_content);
            }
        }

        /// <summary>
        /// Reads a single block after the Version line, taking the second "="-separated part of
        /// each of the next three lines in fixed order, so "Number=42" gives 42. Length is stored,
        /// but the body is everything left, whatever its length. Null or empty text throws
        /// ArgumentNullException before the try; any failure inside, such as a missing line or a
        /// non-numeric Number, becomes a FormatException without the inner exception.
        /// </summary>
        public static Message ParseText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }
            var noVersoin = TrimVersionLine(text);

            using (var sr = new StringReader(noVersoin))
            {
                try
                {
                    var msg = new Message();
                    var line = sr.ReadLine();
                    msg.Number = ulong.Parse(line.Split('=')[1]);
                    line = sr.ReadLine();
                    msg.TimeString = line.Split('=')[1];
                    line = sr.ReadLine();
                    msg.Length = int.Parse(line.Split('=')[1]);
                    msg.Content = sr.ReadToEnd();
                    return msg;
                }
                catch (Exception e)
                {
                    throw new FormatException();
                }
            }
        }

        /// <summary>
        /// Set only by ParseContent. Unknown covers an empty body, a missing or malformed "Type:"
        /// line, and any value other than the two handled members.
        /// </summary>
        public MessageType Type { get; private set; }
        public Dictionary<string, string> Items
        {
            get { return _items; }
        }

        private void ParseContent(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                Type = MessageType.Unknown;
                return;
            }
            using (var rs = new StringReader(content))
            {
                try
                {
                    string line = rs.ReadLine();
                    // The first line must begin exactly with "Type:". A body that starts with a
                    // blank line or other text yields Unknown with no items.
                    if (!line.StartsWith("Type:"))
                    {
                        Type = MessageType.Unknown;
                        return;
                    }

                    // Takes the text between the first and second colon and trims it, so "Type: 2"
                    // gives 2. A non-number throws FormatException, which is handled below.
                    int type = int.Parse(line.Split(':')[1].Trim());
                    // Values not declared in MessageType stop here with Unknown. Declared values
                    // other than the two cases below also become Unknown through the default
                    // branch, but they still go on to read items.
                    if (!Enum.IsDefined(typeof(MessageType), type))
                    {
                        Type = MessageType.Unknown;
                        return;
                    }

                    switch (type)
                    {
                        case (int)MessageType.GetFolderUpdated:
                            Type = MessageType.GetFolderUpdated;
                            break;
                        case (int)MessageType.ExchangeRequired:
                            Type = MessageType.ExchangeRequired;
                            break;
                        default:
                            Type = MessageType.Unknown;
                            break;
                    }

                    // Reads "key:value" lines until a blank line, a line with no colon, or the end
                    // of the text, where ReadLine gives null and IsNullOrWhiteSpace accepts it.
                    // Only the first two colon-separated parts are kept, so "a:b:c" stores key "a"
                    // with value "b". A key seen twice makes Add throw ArgumentException, which
                    // neither catch below handles.
                    while (true)
                    {
                        var item = rs.ReadLine();
                        if(string.IsNullOrWhiteSpace(item) || item.IndexOf(':') == -1)
                        {
                            break;// end of message
                        }
                        var splited = item.Split(':');
                        Items.Add(splited[0], splited[1]);
                    }
                }
                catch (FormatException e)
                {
                    // After a failed parse no half-filled state remains: Type becomes Unknown and
                    // any items already added are removed.
                    Type = MessageType.Unknown;
                    Items.Clear();
                }
                catch (NullReferenceException e)
                {
                    //lost 'Type' specifier
                    Type = MessageType.Unknown;
                    Items.Clear();
                }
            }
        }

        /// <summary>
        /// Runs lazily: nothing, not even the Version trim, happens until enumeration starts, and
        /// the reader stays open between yields. Null text makes the StringReader constructor throw
        /// ArgumentNullException on the first MoveNext. A block starts at a Number= line, which
        /// creates a new Message; Time= fills it in; Length= then reads that many characters (not
        /// bytes) right after the Length line and yields the message. Lines that match none of the
        /// prefixes are skipped.
        /// </summary>
        public static IEnumerable<Message> ParseMultiple(string text)
        {
            var content = TrimVersionLine(text);
            using (var sr = new StringReader(content))
            {
                //每个Message结构为 Version \n Number \n Time \n Length \n messageContent
                Message msg = null;
                var line = sr.ReadLine();   
                while (line != null)
                {
                    if (line.StartsWith(NumberLine))
                    {
                        msg = new Message
                        {
                            Number = ulong.Parse(line.Replace(NumberLine, ""))
                        };
                    }
                    if (line.StartsWith(TimeLine))
                    {
                        msg.TimeString = line.Replace(TimeLine, "");
                    }   //此处可能会出一定的问题，如果出现先收到一条通知,然后该通知在读block之前又收到了几条消息，那么该block拿到的字符串可能是不在范围内
                    if (line.StartsWith(LengthLine))
                    {
                        var length = msg.Length = int.Parse(line.Replace(LengthLine, ""));
                        // Read may return fewer characters than asked for, so the loop keeps
                        // filling the buffer from offset "read" until "remain" is zero or Read
                        // returns 0 at the end of the text. A short body keeps "\0" in its
                        // unfilled tail; for example, Length=5 followed by "abc" and then the end
                        // gives "abc\0\0".
                        var buffer = new char[length];
                        var read = 0;//表示已经读了几个字符
                        var remain = length;//表示剩下多少字符未读
                        int count = 0;
                        do
                        {
                            count = sr.Read(buffer, read, remain);
                            read += count;
                            remain -= count;
                        } while (remain > 0 && count > 0);
                        msg.Content = new string(buffer);
                        yield return msg;
                    }
                    // After a body, this consumes the rest of that line, normally just the line
                    // break that follows the body, before the next line is examined.
                    line = sr.ReadLine();
                }
            }
        }

        /// <summary>
        /// Drops every line up to and including the first one whose trimmed text starts with
        /// "Version=" and returns the rest, so "x\nVersion=1\nNumber=5" gives "Number=5". With no
        /// such line it returns an empty string; null or empty input comes back unchanged.
        /// </summary>
        private static string TrimVersionLine(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            using (var sr = new StringReader(text))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.Trim().StartsWith(VersionLine))
                    {
                        break;
                    }
                }
                return line == null ? string.Empty : sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Filled by ParseContent. Only the reference is fixed; callers reaching it through Items
        /// can still change the dictionary.
        /// </summary>
        private readonly Dictionary<string, string> _items = new Dictionary<string, string>();
    }
}
