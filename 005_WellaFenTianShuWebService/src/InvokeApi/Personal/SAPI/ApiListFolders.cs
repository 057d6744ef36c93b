/*
 * Lists folders on the personal "sapi" service using only the session token, and hands the
 * response text to the FolderList constructor for parsing.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiListFolders : ApiBase
    {
        private readonly string _token;

        public FolderList FolderList { get; private set; }

        public ApiListFolders(string token)
        {
            _token = token;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}list_folders?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                url += string.Format("token={0}", _token);
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // FolderList stays null until an OK response, and all parsing is left to FolderList.
            FolderList = new FolderList(response.GetString());
        }

        #endregion
    }
}
