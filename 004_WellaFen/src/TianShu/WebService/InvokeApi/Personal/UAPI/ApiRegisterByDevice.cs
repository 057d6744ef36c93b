/*
 * Registers an account keyed by a device identifier. Only the query string carries data: the
 * device, the password passed through Encrypt, and a language parameter that is appended only when
 * one was given.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiRegisterByDevice : ApiBase
    {
        #region Public Properties

        #endregion

        #region Constructors

        public ApiRegisterByDevice(string device,string password, string language = "")
        {
            _device = device;
            _password = password;

            // An empty or null language leaves the field null, which the getter's IsNullOrEmpty
            // check treats as absent and omits.
            if (!string.IsNullOrEmpty(language))
            {
                _language = language;
            }
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
               // Encrypt runs each time the URI is built, so a null password surfaces as
               // ArgumentNullException here rather than in the constructor.
               var requestUri= ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")+"reg_device?" + string.Format("device={0}&password={1}",
                    _device, _password.Encrypt());

                if (!string.IsNullOrEmpty(_language))
                {
                    requestUri += string.Format("&language={0}", _language);
                }

                return requestUri;
            }
        }

        #endregion

        #region Private fields and methods

        private readonly string _device;
        private readonly string _password;
        private readonly string _language;

        #endregion
    }
}
