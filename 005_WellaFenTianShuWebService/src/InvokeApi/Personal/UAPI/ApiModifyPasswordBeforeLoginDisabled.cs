/*
 * Changes a password through modify_password using a token. Nothing is read back from the reply.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiModifyPasswordBeforeLoginDisabled : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;
        /// <summary>
        /// Original password.
        /// </summary>
        private readonly string _oldPassword;
        /// <summary>
        /// New password.
        /// </summary>
        private readonly string _newPassword;

        public ApiModifyPasswordBeforeLoginDisabled(string token, string oldPassword, string newPassword)
        {
            _token = token;
            _oldPassword = oldPassword;
            _newPassword = newPassword;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // Here each password is sent as its bare Encrypt result, with no uid and no
                // ToShortMd5 step, and the values go into the query unescaped.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
                    "modify_password?" +
                    string.Format("token={0}&old_pass={1}&new_pass={2}",
                                  _token,
                                  _oldPassword.Encrypt(), _newPassword.Encrypt());
            }
        }
    }
}
