/*
 * Lists the files of one personal "sapi" folder. The token and folder name form a list_files
 * request, and the response text is passed whole to the FileList constructor, which does the
 * parsing.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiListFiles : ApiBase
    {
        private readonly string _token;

        private readonly string _folderName;

        public FileList FileList { get;private set; }

        public ApiListFiles(string token, string folderName)
        {
            _token = token;
            _folderName = folderName;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}list_files?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                url += string.Format("token={0}&folder_name={1}", _token, _folderName);
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // FileList stays null until an OK response, and any parse failure surfaces from the
            // FileList constructor here.
            FileList = new FileList(response.GetString());
        }

        #endregion
    }
}
