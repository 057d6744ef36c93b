/*
 * Checks an SMS verification code for a phone number and reads the X-IS-SMS-Token header into
 * SmsToken when HandleOkResponse runs. ApiRegisterByMobile and ApiSetPasswordBySms each send an
 * sms_token value.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiVerifySmsCode : ApiBase
    {
        #region Public Properties

        public string SmsToken { get; private set; }

        #endregion

        #region Constructors

        public ApiVerifySmsCode(string areaCode, string mobile, string vcode, string reason)
        {
            _areaCode = areaCode;
            _mobile = mobile;
            _reason = reason;
            _vcode = vcode;
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                // The constructor takes vcode before reason, but the query lists reason before
                // vcode.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")+"verify_sms_vcode?" + string.Format("area_code={0}&mobile={1}&reason={2}&vcode={3}",
                    _areaCode, _mobile, _reason, _vcode);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // SmsToken is null before any response is handled and an empty string when the header
            // is missing.
            SmsToken = response.GetHeaderValue("X-IS-SMS-Token");
        }
        #endregion

        #region Private fields and methods

        private readonly string _areaCode;
        private readonly string _mobile;
        private readonly string _reason;
        private readonly string _vcode;

        #endregion
    }
}
