/*
 * Looks up one folder by name on the personal sapi service and wraps the response text in a Folder
 * entity.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;
    using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

    public class ApiQueryFolder : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;

        public Folder Folder { get; private set; }

        public ApiQueryFolder(string token, string folderName)
        {
            this._token = token;
            this._folderName = folderName;
        }

        protected override string RequestUriString
        {
            get
            {
                // Only the folder name is escaped, so a name such as "My Docs" appears as
                // "My%20Docs" in the query.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + string.Format(
                    "query_folder?token={0}&folder_name={1}",
                    this._token,
                    System.Uri.EscapeDataString(this._folderName));
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // Folder is assigned only here, after a successful call, so it reads null before that.
            this.Folder = new Folder(response.GetString());
        }
    }
}
