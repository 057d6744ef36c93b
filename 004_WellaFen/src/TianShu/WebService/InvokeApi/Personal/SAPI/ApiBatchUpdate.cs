/*
 * Builds a batch_update request on the "sapi" root and parses the reply into BatchInfos. The
 * constructor decides whether only a list is requested, and RequestUriString adds target_revision
 * and only_list when needed. HandleOkResponse wraps the body in a UTF-8 reader, drops its first
 * non-blank line, and hands the rest to BatchInfo.ParsePackage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiBatchUpdate : ApiBase
    {
        public ApiBatchUpdate(string token, string folderName, long clientRevision, long? targetRevision = null, bool onlyGetList = false)
        {
            _token = token;
            _folderName = folderName;
            _clientRevision = clientRevision;
            _targetRevision = targetRevision;
            _onlyGetList = onlyGetList;
            // One folder name, compared case-sensitively, always forces only_list=1, whatever the
            // caller passed.
            if (folderName == "CamCard_Image")
            {
                _onlyGetList = true;
            }
        }

        private readonly string _token;
        private readonly string _folderName;
        private readonly long _clientRevision;
        private readonly long? _targetRevision;
        private readonly bool _onlyGetList;

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public IEnumerable<BatchInfo> BatchInfos { get; private set; }

        #region ApiBase
        protected override string RequestUriString
        {
            get
            {
                var requestUriString = string.Format("{0}batch_update?token={1}&folder_name={2}&client_revision={3}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token,
                    _folderName,
                    _clientRevision);
                if (_targetRevision != null)
                {
                    requestUriString += string.Format("&target_revision={0}", _targetRevision);
                }
                // only_list=1 is the only value ever sent for this flag; false adds nothing.
                if (_onlyGetList)
                {
                    requestUriString += string.Format("&only_list=1");
                }
                return requestUriString;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            ParseBatchInfo(reader);
        }

        private void ParseBatchInfo(TextReader reader)
        {
            string line;
            // Blank lines are skipped, and the first non-blank line is read and discarded, so
            // ParsePackage starts on the line after it. If the stream ends first, ReadLine returns
            // null and the loop stops.
            do
            {
                line = reader.ReadLine();
            } while (string.Equals(line, string.Empty));

            // BatchInfos stays null unless this line runs.
            BatchInfos = BatchInfo.ParsePackage(reader);
        }

        #endregion
    }
}
