/*
 * Requests a password reset for an email address and reads the X-IS-Email-Portal header into
 * EmailPortal. The URI is joined from four parts: root, path, escaped email and an optional
 * language part.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiResetPassword : ApiBase
    {
        #region Public Properties

        public string EmailPortal { get; private set; }

        #endregion

        #region Constructors

        public ApiResetPassword(string email ,string language="")
        {
            _email = email;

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
                string host = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi");
                string path = "reset_password?";
                // EscapeDataString throws ArgumentNullException for a null email, at the moment
                // the URI is read.
                string emailQuery = string.Format("email={0}", System.Uri.EscapeDataString(_email));
                // This check uses IsNullOrWhiteSpace while the constructor uses IsNullOrEmpty. A
                // language of " " is therefore stored but still produces no language parameter.
                string languageQuery = string.IsNullOrWhiteSpace(_language) ? "" : string.Format("&language={0}", _language);

                return host + path + emailQuery + languageQuery;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            EmailPortal = response.GetHeaderValue("X-IS-Email-Portal");
        }
        #endregion

        #region Private fields and methods

        private readonly string _email;
        private readonly string _language;

        #endregion
    }
}
