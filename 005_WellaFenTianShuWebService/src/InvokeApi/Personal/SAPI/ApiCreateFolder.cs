/*
 * Creates a folder in the personal "sapi" service and reads the resulting revision number from the
 * X-IS-Revision response header.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiCreateFolder : ApiBase
    {
        private readonly string _token;

        private readonly string _folderName;

        public long Revision { get; private set; }

        public ApiCreateFolder(string token, string folderName)
        {
            _token = token;
            _folderName = folderName;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}create_folder?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                url += string.Format("token={0}&folder_name={1}", _token, _folderName);
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var revision = response.GetHeaderValue("X-IS-Revision");
            // long.Parse throws if the value is missing or not a whole number, so an OK response
            // without a revision becomes an exception here; ApiDeleteFile accepts a missing value
            // instead.
            Revision = long.Parse(revision);
        }

        #endregion
    }
}
