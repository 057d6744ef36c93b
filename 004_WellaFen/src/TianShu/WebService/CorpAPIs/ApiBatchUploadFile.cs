/*
 * Uploads several items to a named folder in one POST to batchupload_file, then collects the names
 * that failed from the reply. The constructor packs every BatchInfo with ToPackage(false) and
 * joins the packages in list order into one byte array, which becomes the request body.
 * ParamValidater checks the token as S64T, and the folder name is escaped into the address.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    public sealed class ApiBatchUploadFile : ApiPostBase
    {
        private readonly string _token;
        private readonly string _folderName; 
        private readonly List<BatchInfo> _batchInfos;
        private readonly byte[] _data; 

        /// <summary>
        /// 传输失败的 name 列表（传输过程中出错的 name 数组。当数组为空，表示全部传输成功）
        /// </summary>
        public List<string> FailNameList{ get; private set; } 

        public ApiBatchUploadFile(string token, string folderName, List<BatchInfo> batchInfos)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;

            _folderName = folderName; 
            _batchInfos = batchInfos;

            // Works in two passes: the first gathers each package and sums the lengths, and the
            // second copies the packages back to back. Example: packages of 10 and 20 bytes give a
            // 30-byte body, with the second package starting at index 10. An empty list gives an
            // empty body.
            var byteList = new List<byte[]>(); 
            int totalLength = 0;
            foreach (var info in batchInfos)
            {
                var bytes = info.ToPackage(false);
                byteList.Add(bytes);
                totalLength += bytes.Length; 
            }

            _data = new byte[totalLength];
            var startIndex = 0;
            foreach (var byteContent in byteList)
            {
                byteContent.CopyTo(_data, startIndex);
                startIndex += byteContent.Length; 
            }
        }

        protected override string RequestUriString
        {
            get { return CorpSyncApi + "batchupload_file?" + string.Format("token={0}&folder_name={1}", _token, Uri.EscapeDataString(_folderName)); }
        }

        protected override object Data
        {
            get { return _data; }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var streamReader = new StreamReader(response.GetResponseStream());
            var result = streamReader.ReadToEnd();

            // FailNameList is set to an empty list before the body is checked, so an empty reply
            // means no failures and the property is not left null.
            FailNameList = new List<string>();
            if (string.IsNullOrEmpty(result))
                return; 

            // Splitting on both CR and LF leaves empty entries between CRLF line ends. Those
            // entries have no colon and are ignored.
            var resultArr = result.Split(new char[] { '\r', '\n' });

            foreach (var item in resultArr)
            {
                if (item.IndexOf(':') >= 0)
                {
                    // For each line with a colon, the text between the first and second colon is
                    // read as a bracketed list. Brackets and quotes are dropped and each
                    // comma-separated entry is trimmed: "f":["a", "b"] gives a and b, "f":[] none.
                    var nameArr = item.Split(new char[] { ':' })[1].Replace("[", "").Replace("]", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var name in nameArr)
                    {
                        FailNameList.Add(name.Replace("\"", "").Trim()); 
                    }
                } 
            }
        }
    }
}
