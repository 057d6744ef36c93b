/*
 * Builds the request that registers an account for a mobile number backed by an SMS token. The
 * constructor stores the token and password and keeps first name, last name, language and email
 * only when they are non-empty. It stores invitation and app name exactly as given.
 * RequestUriString starts with sms_token and the Encrypt result of the password, then appends each
 * optional parameter that is non-empty. No response handling is overridden, so the class exposes
 * no result of its own.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiRegisterByMobile : ApiBase
    {
        #region Public Properties

        #endregion

        #region Constructors

        public ApiRegisterByMobile(string smsToken, string password, string firstName = "", string lastName = "", string language = "", string email = "",string invitation="",string app_name="CamCard")
        {
            _password = password;
            _smsToken = smsToken;
            if (!string.IsNullOrEmpty(firstName))
            {
                _firstName = firstName;
            }

            if (!string.IsNullOrEmpty(lastName))
            {
                _lastName = lastName;
            }

            if (!string.IsNullOrEmpty(language))
            {
                _language = language;
            }

            if (!string.IsNullOrEmpty(email))
            {
                _email = email;
            }
            // Unlike the fields above, these two are stored even when empty. The getter still
            // omits them when null or empty, so passing "" for app_name drops the parameter
            // instead of sending the default name.
            _invitation = invitation;
            _appName = app_name;
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                var url = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")+"reg_mobile?" + string.Format("sms_token={0}&password={1}",
                   _smsToken, _password.Encrypt());
                if (!string.IsNullOrEmpty(_firstName))
                {
                    // Names and email are percent-encoded so that spaces, '&' or '+' arrive as
                    // data. For example, a first name "A B" is sent as first_name=A%20B.
                    url += string.Format("&first_name={0}", System.Uri.EscapeDataString(_firstName));
                }
                if (!string.IsNullOrEmpty(_lastName))
                {
                    url += string.Format("&last_name={0}", System.Uri.EscapeDataString(_lastName));
                }
                if (!string.IsNullOrEmpty(_email))
                {
                    url += string.Format("&email={0}", System.Uri.EscapeDataString(_email));
                }
                if (!string.IsNullOrEmpty(_language))
                {
                    url += string.Format("&language={0}", _language);
                }

                if (!string.IsNullOrEmpty(_invitation))
                {
                    url += string.Format("&invitation={0}", _invitation);
                }

                if (!string.IsNullOrEmpty(_appName))
                {
                    url += string.Format("&app_name={0}", _appName);
                }
                return url;
            }
        }
        #endregion

        #region Private fields and methods

        private readonly string _smsToken;
        private readonly string _email;
        private readonly string _password;
        private readonly string _firstName;
        private readonly string _lastName;
        private readonly string _mobile;
        private readonly string _language;
        private readonly string _invitation;
        private readonly string _appName;

        #endregion
    }
}
