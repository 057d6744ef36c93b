/*
 * Turns plain-text notification messages into Message objects. Input text is first cut down to
 * what follows its first line starting with "Version=". ParseText then reads one message from
 * three header lines and takes the rest as body, while ParseMultiple walks many messages and uses
 * each Length header to read that many chars of body. Assigning Content runs ParseContent, which
 * sets Type from a leading "Type:" line and fills Items from the "key:value" lines after it.
 */
#region using

using WellaFen.TianShu.WebService.InvokeApi.Utility;
using System;
using System.Collections.Generic;
using System.IO;

#endregion

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Notification
{
    public class Message
    {
        /// <summary>
        /// Items returns this same dictionary, so callers see and can change the live entries.
        /// </summary>
        private readonly Dictionary<string, string> _items = new Dictionary<string, string>();
        private const string VersionLine = "Version=";
        private const string NumberLine = "Number=";
        private const string TimeLine = "Time=";
        private const string LengthLine = "Length=";

        private string _content;
        public ulong Number { get; set; }
        public string TimeString { get; set; }
        public DateTime Time
        {
            get
            {
                // Computed from TimeString on every read; nothing is cached.
                return DateTimeUtil.ParseSecondsFrom1970(TimeString);
            }
        }
        /// <summary>
        /// 正文的长度（单位：Char）
        /// </summary>
        public int Length { get; set; }
        public string Content
        {
            get
            { return _content; }
            set
            {
                _content = value;
                // Reparsing on every set keeps Type and Items in step with the newest body.
                ParseContent(_content);
            }
        }
        public MessageType Type { get; private set; }
        public Dictionary<string, string> Items { get { return _items; } }

        public static Message ParseText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }

            // With no Version= line the content is empty, ReadLine returns null, and the resulting
            // exception below becomes a FormatException.
            var content = TrimVersionLine(text);
            using (var sr = new StringReader(content))
            {
                try
                {
                    var msg = new Message();
                    var line = sr.ReadLine();
                    // Only the text after the first '=' is used and the key is not checked, so the
                    // header lines must come in the order Number, Time, Length.
                    msg.Number = ulong.Parse(line.Split('=')[1]);
                    line = sr.ReadLine();
                    msg.TimeString = line.Split('=')[1];
                    line = sr.ReadLine();
                    msg.Length = int.Parse(line.Split('=')[1]);
                    // The body is everything left; Length is stored but not used to cut it.
                    msg.Content = sr.ReadToEnd();
                    return msg;
                }
                catch (Exception)
                {
                    // Every failure, including an overflowing number or a line with no '=',
                    // surfaces as a plain FormatException.
                    throw new FormatException();
                }

            }
        }

        /// <summary>
        /// This is an iterator, so nothing is parsed until enumeration starts, and a null text only
        /// fails then, inside the StringReader constructor.
        /// </summary>
        public static IEnumerable<Message> ParseMultiple(string text)
        {
            var content = TrimVersionLine(text);
            using (var sr = new StringReader(content))
            {
                Message msg = null;
                var line = sr.ReadLine();
                while (line != null)
                {
                    // Lines matching none of the three prefixes are skipped.
                    if (line.StartsWith(NumberLine))
                    {
                        msg = new Message { Number = ulong.Parse(line.Replace(NumberLine, "")) };
                    }
                    // Time and Length lines must come after a Number line, since msg is null until
                    // one is seen.
                    if (line.StartsWith(TimeLine))
                    {
                        msg.TimeString = line.Replace(TimeLine, "");
                    }
                    if (line.StartsWith(LengthLine))
                    {
                        int length = msg.Length = int.Parse(line.Replace(LengthLine, ""));
                        if (length < 0)
                        {
                            throw new FormatException();
                        }
                        // Capping at the whole text's length bounds the allocation for a huge
                        // Length. With Length=5 and the body "Hello…", the buffer holds 5 chars
                        // and Content becomes "Hello". If the text ends early, the unread slots
                        // stay '\0' and are kept in Content.
                        var buffer = new Char[Math.Min(length, content.Length)];
                        int read = 0;
                        int remain = buffer.Length;
                        int count;
                        do
                        {
                            // Read may return fewer chars than asked for, so the loop repeats
                            // until the buffer is full or the reader is exhausted.
                            count = sr.Read(buffer, read, remain);
                            if (count <= 0)
                            {
                                break;
                            }
                            read += count;
                            remain -= count;
                        } while (remain > 0);
                        
                        msg.Content = new string(buffer);
                        yield return msg;
                    }
                    // Reading resumes right after the body, so the remainder of that line is read
                    // as a line that matches no prefix.
                    line = sr.ReadLine();
                }
            }
        }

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

                // The Version line itself and all lines before it are dropped.
                return line == null ? string.Empty : sr.ReadToEnd();
            }
        }

        private void ParseContent(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                Type = MessageType.Unknown;
                return;
            }

            using (StringReader sr = new StringReader(content))
            {
                try
                {
                    string line = sr.ReadLine();
                    if (!line.StartsWith("Type:"))
                    {
                        Type = MessageType.Unknown;
                        return;
                    }

                    // A line such as "Type: 3" yields 3 after Split and Trim; a non-number throws
                    // FormatException, which is caught below.
                    int type = int.Parse(line.Split(':')[1].Trim());
                    if (!Enum.IsDefined(typeof(MessageType), type))
                    {
                        Type = MessageType.Unknown;
                        return;
                    }

                    // Only GetFolderUpdated and ExchangeRequired are mapped; any other defined
                    // value becomes Unknown, but its items are still read.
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

                    while (true)
                    {
                        line = sr.ReadLine();
                        // Items stop at the first blank line or the first line without a colon.
                        if (string.IsNullOrWhiteSpace(line) || line.IndexOf(':') == -1)
                        {
                            break;
                        }

                        var para = line.Split(':');
                        // With "a:b:c" the key is "a" and the value is "b". A repeated key makes
                        // Add throw an exception that is not caught here.
                        _items.Add(para[0], para[1]);
                    }
                }
                catch (FormatException)
                {
                    Type = MessageType.Unknown;
                    _items.Clear();
                }
                catch (NullReferenceException)
                {
                    Type = MessageType.Unknown;
                    _items.Clear();
                }
            }
        }
    }
}
