/*
 * Extension methods that read an HttpWebResponse: one header by name, the whole body as bytes, or
 * the body as text in a chosen encoding. The request classes shown here read their results through
 * GetHeaderValue and GetString.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace WellaFen.TianShu.WebService.InvokeApi.Utility
{
    public static class HttpExtensionUtil
    {
        public static string GetHeaderValue(this HttpWebResponse response, string headerKey)
        {
            if (response == null || response.Headers == null)
            {
                throw new System.ArgumentNullException("header");
            }

            var header = response.Headers;
            // Enumerable.Contains compares the key case-sensitively, so it must match the stored
            // header name's casing. A missing header gives string.Empty, not null.
            if (!header.AllKeys.Contains(headerKey))
            {
                return string.Empty;
            }

            return header[headerKey];
        }

        public static byte[] GetContent(this HttpWebResponse response)
        {
            if (response == null)
            {
                return null;
            }

            using (var ms = new MemoryStream())
            {
                int readSize = 0;
                do
                {
                    var buffer = new byte[8192];
                    // Reads chunks of up to 8192 bytes until Read returns 0, which marks the end
                    // of the body.
                    readSize = response.GetResponseStream().Read(buffer, 0, buffer.Length);
                    if (readSize != 0)
                    {
                        ms.Write(buffer, 0, readSize);
                    }
                } while (readSize > 0);

                return ms.ToArray();
            }
        }

        public static string GetString(this HttpWebResponse response, Encoding encoding = null)
        {
            if (response == null)
            {
                return null;
            }

            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            // Disposing the StreamReader also closes the response stream, so the body can't be
            // read again after this call.
            using (var sr = new StreamReader(response.GetResponseStream(), encoding))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
