/*
 * Lists the folders for a token through list_folders on the "sapi" root and builds a FolderList
 * from the response text.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiListFolders : ApiBase
    {
        public ApiListFolders(string token)
        {
            _token = token;
        }

        private readonly string _token;
        public FolderList FolderList { get; private set; }

        #region ApiBase
        protected override string RequestUriString
        {
            get
            {
                return string.Format("{0}list_folders?token={1}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // FolderList stays null unless this runs; the whole body is handed to the FolderList
            // constructor.
            FolderList = new FolderList(response.GetString(null));
        }
        #endregion
    }
}
