/*
 * Asks the server to send an SMS verification code to a phone number. Area code, mobile number and
 * reason form the fixed part of the uapi "send_sms_vcode" query, and language is added only when
 * non-empty. Nothing is read from the response.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiRequestSmsCode : ApiBase
    {
        #region Public Properties

        #endregion

        #region Constructors

        public ApiRequestSmsCode(string areaCode, string mobile, string reason, string language = "")
        {
            _areaCode = areaCode;
            _mobile = mobile;
            _reason = reason;
            // Stored as given, including null or empty. The IsNullOrEmpty check in
            // RequestUriString decides whether a language parameter goes out.
            _language = language;
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                var requestUri= ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")+"send_sms_vcode?" + string.Format("area_code={0}&mobile={1}&reason={2}",
                    _areaCode, _mobile, _reason);
                if (!string.IsNullOrEmpty(_language))
                {
                    requestUri += string.Format("&language={0}", _language);
                }

                return requestUri;
            }
        }

        #endregion

        #region Private fields and methods

        private readonly string _areaCode;
        private readonly string _mobile;
        private readonly string _reason;
        private readonly string _language;

        #endregion
    }
}
