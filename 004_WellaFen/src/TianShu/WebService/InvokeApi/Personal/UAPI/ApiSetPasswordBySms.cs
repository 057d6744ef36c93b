/*
 * Sets a new password using an SMS token. Both values go into the query of the uapi "set_password"
 * endpoint, with the password sent as the output of Encrypt under the name new_pass. Nothing is
 * read from the response, and a null password throws ArgumentNullException when the URI is built.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiSetPasswordBySms : ApiBase
    {
        #region Public Properties

        #endregion

        #region Constructors

        public ApiSetPasswordBySms(string smsToken, string password)
        {
            _smsToken = smsToken;
            _password = password;
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")+"set_password?" + string.Format("sms_token={0}&new_pass={1}",
                   _smsToken, _password.Encrypt());
            }
        }
        #endregion

        #region Private fields and methods

        private readonly string _smsToken;
        private readonly string _password;

        #endregion
    }
}
