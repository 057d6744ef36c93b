/*
 * Builds a delete_folder request on the "sapi" root from a token and a folder name. No response
 * handler is overridden, so nothing from the reply is stored.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiDeleteFolder : ApiBase
    {
        public ApiDeleteFolder(string token, string folderName)
        {
            _token = token;
            _folderName = folderName;
        }

        private readonly string _token;
        private readonly string _folderName;

        #region ApiBase
        protected override string RequestUriString
        {
            get
            {
                // Values are inserted as given, so a null folder name becomes an empty
                // folder_name.
                return string.Format("{0}delete_folder?token={1}&folder_name={2}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token, _folderName);
            }
        }
        #endregion
    }
}
