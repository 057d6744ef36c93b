/*
 * Builds a delete_folder request on the personal "sapi" root from a token and a folder name, both
 * appended as given. No response handler is overridden, so the class has no result properties.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiDeleteFolder : ApiBase
    {
        private readonly string _token;

        private readonly string _folderName;

        public ApiDeleteFolder(string token, string folderName)
        {
            _token = token;
            _folderName = folderName;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}delete_folder?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                url += string.Format("token={0}&folder_name={1}", _token, _folderName);
                return url;
            }
        }

        #endregion
    }
}
