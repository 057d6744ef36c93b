/*
 * Looks up a user id by email address and reads the answer from the X-IS-UserID response header.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;

    public class ApiQueryUserIdByEmail : ApiBase
    {
        private readonly string _email;

        public string UserId { get; private set; }

        public ApiQueryUserIdByEmail(string email)
        {
            this._email = email;
        }

        protected override string RequestUriString
        {
            get
            {
                // The email is percent-escaped, so '+' and '@' are sent as %2B and %40 and a plus
                // sign is not read as a space.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + string.Format(
                    "query?email={0}",
                    System.Uri.EscapeDataString(this._email));
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            this.UserId = response.GetHeaderValue("X-IS-UserID");
        }
    }
}
