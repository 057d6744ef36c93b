/*
 * Ends a corp session by sending a validated token to the logout address. The reply handler is
 * empty, so no property is set on success.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    /// <summary>
    /// Api 企客通 - “logout”
    /// </summary>
    public class ApiLogout : ApiBase
    {
        private readonly string _token;

        public ApiLogout(string token)
        {
            ParamValidater.Validate(ParamType.S64T, token); 
            _token = token;
        }

        protected override string RequestUriString
        {
            get { return CorpApi + "logout?" + string.Format("token={0}", _token);}
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {}
    }
}
