/*
 * Changes a password through modify_password2 for a user who holds a token. The class only builds
 * the URL and reads nothing from the reply.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiModifyPasswordAfterLoginDisabled : ApiBase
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
        /// <summary>
        /// Id of the user whose password is to modify.
        /// </summary>
        private readonly string _uid;

        public ApiModifyPasswordAfterLoginDisabled(string token, string oldPassword, string newPassword, string uid)
        {
            _token = token;
            _oldPassword = oldPassword;
            _newPassword = newPassword;
            _uid = uid;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // The old and new passwords each take the same form that ApiLogin sends: the
                // Encrypt result, then '_', then the uid, all passed through ToShortMd5. So for
                // the same uid, the old value equals the password value that login2 receives.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
                    "modify_password2?" +
                    string.Format("token={0}&old_pass={1}&new_pass={2}",
                                  _token,
                                  (_oldPassword.Encrypt() + '_' + _uid).ToShortMd5(), (_newPassword.Encrypt() + '_' + _uid).ToShortMd5());
            }
        }
    }
}
