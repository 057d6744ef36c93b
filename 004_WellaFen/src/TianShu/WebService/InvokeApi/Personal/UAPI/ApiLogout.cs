/*
 * Calls logout for the session identified by the token. Only the request matters, as nothing is
 * read from the response.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiLogout : ApiBase
    {
        private readonly string _token;

        public ApiLogout(string token)
        {
            this._token = token;
        }

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + string.Format(
                    "logout?token={0}",
                    this._token);
            }
        }
    }
}
