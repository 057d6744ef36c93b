/*
 * Creates a folder through create_folder on the "sapi" root and stores the revision number
 * returned in the X-IS-Revision header.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiCreateFolder : ApiBase
    {
        public ApiCreateFolder(string token, string folderName)
        {
            _token = token;
            _folderName = folderName;
        }

        private readonly string _token;
        private readonly string _folderName;
        public long Revision { get; private set; }

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                // The folder name goes into the query as given.
                return string.Format("{0}create_folder?token={1}&folder_name={2}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token, _folderName);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var revStr = response.GetHeaderValue("X-IS-Revision");
            // long.Parse throws when the header value is not a whole number. Unlike in
            // ApiDeleteFile, an empty value is not passed over.
            Revision = long.Parse(revStr);
        }
        #endregion
    }
}
