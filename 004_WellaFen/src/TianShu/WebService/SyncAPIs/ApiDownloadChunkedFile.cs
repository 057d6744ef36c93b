/*
 * Downloads a file, or a byte range of it, from the sync service into memory. The constructor
 * validates the token and the folder and file names and keeps the optional start, size and
 * revision values. RequestUriString turns these into a download_file query. HandleOkResponse
 * copies the whole response body into Data and DownloadSize. With no optional values, the query
 * carries only the token, folder name and file name.
 */
using System;
using System.IO;
using System.Net;

namespace WellaFen.Tianshu.WebService.SyncAPIs
{
    public class ApiDownloadChunkedFile : ApiChunkedBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;
        /// <summary>
        /// Each nullable field adds its query parameter only when it has a value; null leaves the
        /// parameter out.
        /// </summary>
        private readonly long? _startPos;
        private readonly long? _downloadSize;
        private readonly long? _revision;

        public int DownloadSize { get; private set; }
        public byte[] Data { get; private set; }

        public ApiDownloadChunkedFile(string token, string folderName, string fileName, long? startPos=null, long? downloadSize=null, long? revision=null)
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
                var url = SApi + "download_file?" + string.Format("token={0}&folder_name={1}&file_name={2}", _token, _folderName, _fileName);
                // Example: startPos 1024 and downloadSize 4096 with no revision append
                // "&start_pos=1024&size=4096" and nothing for file_rev.
                if (_startPos.HasValue)
                {
                    url += string.Format("&start_pos={0}", _startPos);
                }
                if (_downloadSize.HasValue)
                {
                    url += string.Format("&size={0}", _downloadSize);
                }
                if (_revision.HasValue)
                {
                    url += string.Format("&file_rev={0}", _revision);
                }

                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var reader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8);

            byte[] ret;
            using (var mem = new MemoryStream())
            {
                int nChunkSize = 0;
                byte[] data = new byte[65530];
                // Only the reader's BaseStream is read, so the UTF-8 setting plays no part and the
                // body is copied as raw bytes. Each pass reads at most 65530 bytes, and the loop
                // ends when Read returns 0.
                while ((nChunkSize = reader.BaseStream.Read(data, 0, data.Length)) > 0)
                {
                    mem.Write(data, 0, nChunkSize);
                }

                ret = mem.ToArray();
            }

            if (ret == null)
            {
                throw new InvalidOperationException("No data length is returned by server.");

            }
            
            try
            {
                // DownloadSize comes from the array length, so it always equals Data.Length.
                DownloadSize = ret.Length;
                Data = ret;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Content Length format error : {0}", ex.Message);
            }
        }
    }
}
