/*
 * Lists the files of one folder through list_files on the "sapi" root. It passes the response text
 * to the FileList constructor and keeps the result in FileList.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiListFiles : ApiBase
    {
        public ApiListFiles(string token, string folderName)
        {
            _token = token;
            _folderName = folderName;
        }

        private readonly string _token;
        private readonly string _folderName;
        public FileList FileList { get; private set; }

        #region ApiBase
        protected override string RequestUriString
        {
            get
            {
                return string.Format("{0}list_files?token={1}&folder_name={2}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                     _token, _folderName);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The text is read in full before FileList gets it; how it is parsed is up to
            // FileList.
            FileList = new FileList(response.GetString(null));
        }
        #endregion
    }
}
