/*
 * Downloads a file's content into a byte array, optionally only a byte range or a specific
 * revision. The token, folder name and file name are validated, while start position, size and
 * revision are each added to the query only when given. HandleOkResponse requires a Content-Length
 * header, parses it as an int and reads exactly that many bytes into Data through
 * HttpBodyAnalyzer.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiDownloadFile : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;
        /// <summary>
        /// Null for any of these three leaves its query parameter out of the request.
        /// </summary>
        private readonly long? _startPos;
        private readonly long? _downloadSize;
        private readonly long? _revision;

        public int DownloadSize { get; private set; }
        public byte[] Data { get; private set; }

        public ApiDownloadFile(string token, string folderName,
            string fileName, long? startPos = null, long? downloadSize = null, long? revision = null)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
            ParamValidater.Validate(ParamType.S64U, fileName);
            _fileName = fileName;

            _startPos = startPos;
            _downloadSize = downloadSize;
            _revision = revision;
        }

        protected override string RequestUriString
        {
            get
            {
                var uriString = SApi + "download_file?" + string.Format("token={0}&folder_name={1}&file_name={2}",
                    _token, _folderName, _fileName);

                // Example: startPos 100 and downloadSize 50 with no revision add
                // &start_pos=100&size=50; a revision of 3 would also add &file_rev=3.
                if (_startPos != null)
                {
                    uriString += string.Format("&start_pos={0}", _startPos);
                }
                if (_downloadSize != null)
                {
                    uriString += string.Format("&size={0}", _downloadSize);
                }
                if (_revision != null)
                {
                    uriString += string.Format("&file_rev={0}", _revision);
                }

                return uriString;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var dataLength = HttpHeaderAnalyzer.GetValue(HttpHeader.ContentLength, response);
            // A missing or empty length throws before any body is read.
            if (string.IsNullOrEmpty(dataLength))
            {
                throw new InvalidOperationException("No data length is returned by server.");
            }
            // A length that does not parse as an int, such as one over about 2 GB, is only logged.
            // Data then stays null and DownloadSize stays 0. A failed read of the body propagates.
            try
            {
                DownloadSize = int.Parse(dataLength);
                // DownloadSize is assigned before the read, so if the body read fails it still
                // holds the parsed length while Data stays null.
                Data = HttpBodyAnalyzer.GetBytesData(response, DownloadSize);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                Console.WriteLine("Content Length format error : {0}", e.Message);
            }
        }
    }
}
