/*
 * Registers an account by email address and reads the X-IS-Email-Portal response header into
 * EmailPortal. The constructor keeps only the optional values that are non-empty. RequestUriString
 * appends a query parameter for each value it kept, after the required email and password. The
 * password is never sent as given: Encrypt first turns it into a 16-character string. EmailPortal
 * is null before a response is handled, and an empty string if the header is absent.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiRegisterByEmail : ApiBase
    {
        #region Public Properties

        public string EmailPortal { get; private set; }

        #endregion

        #region Constructors

        public ApiRegisterByEmail(string email,string password, string firstName="", string lastName="" , string language="", string mobile="",string appName="")
        {
            _email = email;
            _password = password;
           


            // Skipped values stay null. The getter's IsNullOrEmpty checks treat null and empty
            // alike, so passing "" for any optional argument leaves that parameter out of the
            // request.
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
            if (!string.IsNullOrEmpty(mobile))
            {
                _mobile = mobile;
            }

            if (!string.IsNullOrEmpty(appName))
            {
                _appName = appName;
            }

        }
        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                // EscapeDataString percent-encodes the free-text fields, so a value containing '&'
                // or '+' is sent as %26 or %2B and can't split the query into extra parameters. A
                // null email throws ArgumentNullException when the URI is read.
                var url = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")+"reg_email?" + string.Format("email={0}&password={1}",
                    System.Uri.EscapeDataString(_email), _password.Encrypt());
                if (!string.IsNullOrEmpty(_firstName))
                {
                    url += string.Format("&first_name={0}", System.Uri.EscapeDataString(_firstName));
                }
                if (!string.IsNullOrEmpty(_lastName))
                {
                    url += string.Format("&last_name={0}", System.Uri.EscapeDataString(_lastName));
                }
                if (!string.IsNullOrEmpty(_mobile))
                {
                    url += string.Format("&mobile={0}", System.Uri.EscapeDataString(_mobile));
                }
                if (!string.IsNullOrEmpty(_language))
                {
                    url += string.Format("&language={0}", _language);
                }

                if (!string.IsNullOrEmpty(_appName))
                {
                    url += string.Format("&app_name={0}", _appName);
                }
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            EmailPortal = response.GetHeaderValue("X-IS-Email-Portal");
        }
        #endregion

        #region Private fields and methods

        private readonly string _email;
        private readonly string _password;
        private readonly string _firstName;
        private readonly string _lastName;
        private readonly string _mobile;
        private readonly string _language;
        private readonly string _appName;

        #endregion
    }
}
