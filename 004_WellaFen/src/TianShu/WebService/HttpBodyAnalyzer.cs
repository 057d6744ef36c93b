/*
 * Reads an HTTP response body as XML, text or bytes for the API classes. Each method rejects a
 * null response with ArgumentNullException. A missing response stream gives an empty result:
 * nothing parsed, the default value, an empty string or null. The XML methods load the whole body
 * into an XElement and let an IXmlData type fill itself through ParseXml.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     分析 HTTP 响应主体工具类
    /// </summary>
    public static class HttpBodyAnalyzer
    {
        #region Methods/Interface

        public static void ParseXmlData(IXmlData data, HttpWebResponse response)
        {
            if (data == null) {
                throw new ArgumentNullException("data");
            }
            if (response == null) {
                throw new ArgumentNullException("response");
            }

            using (var stream = response.GetResponseStream()) {
                if (stream == null) {
                    return;
                }

                // The whole document is loaded before ParseXml runs, so malformed XML throws here
                // and the data object is left untouched.
                var xml = XElement.Load(XmlReader.Create(stream));
                data.ParseXml(xml);
            }
        }

        public static T GetXmlData<T>(HttpWebResponse response) where T : IXmlData, new()
        {
            if (response == null) {
                throw new ArgumentNullException("response");
            }

            using (var stream = response.GetResponseStream()) {
                if (stream == null) {
                    return default(T);
                }

                var xml = XElement.Load(XmlReader.Create(stream));
                // The new() constraint lets the method create the target object before parsing
                // into it.
                var t = new T();
                t.ParseXml(xml);
                return t;
            }
        }

        public static string GetTextData(HttpWebResponse response)
        {
            if (response == null) {
                throw new ArgumentNullException("response");
            }

            var stream = response.GetResponseStream();
            if (stream == null) {
                return string.Empty;
            }

            // StreamReader detects the encoding from a byte order mark and otherwise uses UTF-8.
            // Disposing the reader also closes the response stream.
            using (var streamReader = new StreamReader(stream)) {
                return streamReader.ReadToEnd();
            }
        }

        public static byte[] GetBytesData(HttpWebResponse response, int size = 0)
        {
            if (response == null) {
                throw new ArgumentNullException("response");
            }

            using (var stream = response.GetResponseStream()) {
                if (stream == null) {
                    return null;
                }

                // The buffer length is the stream length when the stream can seek, and otherwise
                // the caller's size. With the default size of 0 and a stream that cannot seek, an
                // empty array is returned.
                var bytes = new byte[stream.CanSeek ? stream.Length : size];
                var index = 0;
                var readSize = bytes.Length;
                // Read may return fewer bytes than requested, so the loop advances index until the
                // buffer is full or Read returns 0. Example: size 1000 read as 600 and then 400
                // ends with index 1000. If the stream ends after 600, the last 400 bytes stay
                // zero.
                while (readSize > 0) {
                    var result = stream.Read(bytes, index, readSize);
                    if (result <= 0) {
                        break;
                    }
                    index += result;
                    readSize -= result;
                }

                return bytes;
            }
        }

        #endregion
    }
}
