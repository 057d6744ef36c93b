/*
 * Posts one scanned file as a byte array to the corp sync address, or to SpecificCorpSyncApi when
 * that is set, and reads back the id of the created VCF. The front-part size goes in an
 * X-IS-Front-Size request header added in BeforeRequestSend. Token, folder, language, scan mode
 * and optional tag go in the query string. SpecificCorpSyncApi must be set before the address is
 * built to take effect.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.IO;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    /// <summary>
    /// Api 企客通 - “批量创建VCF（名片一体化流程）”
    /// 对应接口文档： 无
    /// </summary>
    public sealed class ApiBatchUploadScannerFile : ApiPostBase
    {
        private readonly string _uploadToken;
        private readonly string _lang;
        private readonly byte[] _data;
        private readonly long _frontSize;

        private readonly string _folderName;
        private readonly string _scanMode; 
        private readonly string _tagId; 

        public string VcfId { get; private set; }

        public string SpecificCorpSyncApi { get; set; }

        public ApiBatchUploadScannerFile(string uploadToken, byte [] data, long frontSize, string lang, string scanMode, string tagId, string folderName = "CamCard_Image")
        {
            ParamValidater.Validate(ParamType.S64T, uploadToken);
            _uploadToken = uploadToken;

            _frontSize = frontSize;


            _lang = lang;

            // A null payload throws. The token is validated first, so a bad token is reported
            // before a missing body.
            if(data == null)
                throw new ArgumentNullException("data");
            _data = data;

            _folderName = folderName;
            _scanMode = scanMode;
            _tagId = tagId;
        }

        protected override string RequestUriString
        {
            get
            {
                // Unlike the batch upload, no path segment is added and the values go into the
                // address as given. tag_id is appended only when it is non-empty.
                var builder = new StringBuilder((string.IsNullOrEmpty(SpecificCorpSyncApi) ? CorpSyncApi : SpecificCorpSyncApi) + string.Format("?token={0}&folder_name={1}&lang={2}&scan={3}", _uploadToken, _folderName, _lang, _scanMode));

                if (!string.IsNullOrEmpty(_tagId))
                    builder.AppendFormat("&tag_id={0}", _tagId);
                
                return builder.ToString(); 
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var streamReader = new StreamReader(response.GetResponseStream());
            var result = streamReader.ReadToEnd();
            // Removes braces and splits the reply into lines. The first line with a colon supplies
            // VcfId: the text between its first and second colon, with quotes removed, so
            // "vcf_id":"abc" gives abc. If no line has a colon, VcfId stays null.
            var resultArr = result.Replace("{", "").Replace("}", "").Split(new char[] { '\r', '\n' });
            foreach (var item in resultArr)
            {
                if(!string.IsNullOrEmpty(item) && item.IndexOf(':') >= 0)
                {
                    VcfId = item.Split(new char[] { ':' })[1].Replace("\"", "");
                    break; 
                }
            }
        }

        protected override void BeforeRequestSend(HttpWebRequest request)
        {
            // Formatted with the invariant culture so the header holds plain digits, such as
            // 20480, whatever the thread culture is.
            request.Headers.Add("X-IS-Front-Size", _frontSize.ToString(CultureInfo.InvariantCulture));
        }

        protected override object Data
        {
            get { return _data; }
        }
    }
}
