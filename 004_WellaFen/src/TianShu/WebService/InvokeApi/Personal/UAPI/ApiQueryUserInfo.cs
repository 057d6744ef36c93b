/*
 * Fetches a user's profile for a token: the token goes into the query of the uapi "user_info"
 * endpoint, and the response body is read as text and handed to the UserInfo constructor.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.User;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiQueryUserInfo : ApiBase
    {
        #region Public Properties

        public UserInfo UserInfo { get; private set; }

        #endregion

        #region Constructors

        public ApiQueryUserInfo(string token)
        {
            _token = token;
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")+"user_info?" + string.Format("token={0}",
                    _token);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // GetString decodes the body as UTF-8 and closes the response stream, so the body
            // can't be read a second time after this call.
            UserInfo = new UserInfo(response.GetString());
        }


        #endregion

        #region Private fields and methods

        private readonly string _token;

        #endregion
    }
}
