/*
 * Fetches batch update information for a folder from the personal "sapi" service and parses the
 * response body into BatchInfos. The constructor fixes the query options and RequestUriString
 * turns them into parameters. HandleOkResponse reads the body as UTF-8 text, drops the leading
 * lines and hands the rest to BatchInfo.ParsePackage.
 */
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiBatchUpdate : ApiBase
    {
        private readonly string _token;

        private readonly string _folderName;

        private readonly long _clientRevision;

        private readonly long? _targetRevision;

        private readonly bool _onlyGetList;

        public IEnumerable<BatchInfo> BatchInfos { get; private set; }

        public ApiBatchUpdate(string token, string folderName, long clientRevision,
            long? targetRevision = null, bool onlyGetList= false)
        {
            _token = token;
            _folderName = folderName;
            _clientRevision = clientRevision;
            _targetRevision = targetRevision;
            _onlyGetList = onlyGetList;

            // The folder named "CamCard_Image" always asks for the list only, whatever onlyGetList
            // was passed.
            if (folderName == "CamCard_Image")
            {
                _onlyGetList = true;
            }
        }

        #region Implementation of APIBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}batch_update?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                url += string.Format("token={0}&folder_name={1}&client_revision={2}", _token, _folderName, _clientRevision);
                // target_revision is sent only when a value was supplied.
                if (_targetRevision != null)
                {
                    url += string.Format("&target_revision={0}", _targetRevision);
                }
                if (_onlyGetList)
                {
                    url += string.Format("&only_list=1");
                }

                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            ParseBatchInfo(reader);
        }

        #endregion

        /// <summary>
        /// The loop reads past empty lines and also consumes the first non-empty line, so
        /// ParsePackage starts on the line after it; for the lines "", "", "X", "Y", parsing begins
        /// at "Y". At end of stream ReadLine returns null, which ends the loop.
        /// </summary>
        private void ParseBatchInfo(TextReader reader)
        {
            string text;
            do
            {
                text = reader.ReadLine();
            } while (text == string.Empty);
            BatchInfos = BatchInfo.ParsePackage(reader);
        }
    }
}
