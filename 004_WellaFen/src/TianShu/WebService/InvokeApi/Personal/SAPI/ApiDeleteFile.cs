/*
 * Deletes one file through delete_file on the "sapi" root, sending the current time as
 * delete_time. It reads the new revision from the X-IS-Revision header.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiDeleteFile : ApiBase
    {
        public ApiDeleteFile(string token, string folderName, string fileName, long clientRevision)
        {
            _token = token;
            _folderName = folderName;
            _fileName = fileName;
            _clientRevision = clientRevision;
        }

        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;
        private readonly long _clientRevision;
        public long Revision { get; private set; }

        #region ApiBase
        
        protected override string RequestUriString
        {
            get
            {
                // delete_time is recomputed by DateTimeUtil.GetSecondsFrom1970 each time this
                // property is read.
                return string.Format(
                    "{0}delete_file?token={1}&folder_name={2}&file_name={3}&delete_time={4}&client_revision={5}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token, _folderName, _fileName, DateTimeUtil.GetSecondsFrom1970(DateTime.Now, false), _clientRevision);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var revHeaderValue = response.GetHeaderValue("X-IS-Revision");
            // A null or empty header value leaves Revision at its default of 0 instead of
            // throwing.
            if (string.IsNullOrEmpty(revHeaderValue))
            {
                return;
            }
            // A non-numeric value still makes long.Parse throw.
            Revision = long.Parse(revHeaderValue);
        }
        #endregion
    }
}
