/*
 * Calls deregister_user for the account identified by the token and reads nothing from the
 * response.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiDeRegister : ApiBase
    {
        private readonly string _token;

        public ApiDeRegister(string token)
        {
            this._token = token;
        }

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + string.Format(
                    "deregister_user?token={0}",
                    this._token);
            }
        }
    }
}
