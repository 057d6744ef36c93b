/*
 * Requests a profile key through gen_profile_key on the "sapi" root, sending only a token. It
 * stores the X-IS-Profile-Key header value in ProfileKey.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiGenerateProfileKey : ApiBase
    {
        public ApiGenerateProfileKey(string token)
        {
            _token = token;
        }

        private readonly string _token;
        public string ProfileKey { get; private set; }

        #region ApiBase
        protected override string RequestUriString
        {
            get
            {
                return string.Format("{0}gen_profile_key?token={1}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The header value is stored as is, neither parsed nor checked for being empty.
            ProfileKey = response.GetHeaderValue("X-IS-Profile-Key");
        }
        #endregion
    }
}
