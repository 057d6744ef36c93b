/*
 * Deletes a file from a personal "sapi" folder, sending the client revision and the current time
 * as delete_time. It reads the new revision from the X-IS-Revision header when one is present.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiDeleteFile : ApiBase
    {
        private readonly string _token;

        private readonly string _folderName;

        private readonly string _fileName;

        private readonly long _clientRevision;

        public long Revision { get; private set; }

        public ApiDeleteFile(string token, string folderName, string fileName, long clientRevision)
        {
            _token = token;
            _folderName = folderName;
            _fileName = fileName;
            _clientRevision = clientRevision;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}delete_file?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                // delete_time is recomputed from DateTime.Now each time RequestUriString is read.
                url += string.Format("token={0}&folder_name={1}&file_name={2}&delete_time={3}&client_revision={4}",
                    _token, _folderName, _fileName, DateTimeUtil.GetSecondsFrom1970(DateTime.Now, false),_clientRevision);
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var revision = response.GetHeaderValue("X-IS-Revision");
            // A missing or empty header leaves Revision at its default of 0, so 0 means no
            // revision was reported; a non-numeric value still makes long.Parse throw.
            if (string.IsNullOrEmpty(revision))
            {
                return;
            }
            Revision = long.Parse(revision);
        }

        #endregion
    }
}
