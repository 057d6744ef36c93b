/*
 * Asks the personal "sapi" gen_profile_key endpoint for a profile key using the session token. The
 * value of the X-IS-Profile-Key response header is exposed as ProfileKey.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiGenerateProfileKey : ApiBase
    {
        private readonly string _token;

        public string ProfileKey { get; private set; }

        public ApiGenerateProfileKey(string token)
        {
            _token = token;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}gen_profile_key?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                url += string.Format("token={0}", _token);
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // ProfileKey stays null until this runs on an OK response.
            ProfileKey = response.GetHeaderValue("X-IS-Profile-Key");
        }

        #endregion
    }
}
