/*
 * Changes a password using the salted form. The old and new passwords each pass through Encrypt,
 * gain an underscore and the uid, and are reduced with ToShortMd5, the same way ApiLogin derives
 * its password parameter.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    using WellaFen.TianShu.WebService.InvokeApi.Utility;

    public class ApiModifyPasswordAfterLoginDisabled : ApiBase
    {
        private readonly string _token;
        private readonly string _oldPassword;
        private readonly string _newPassword;
        private readonly string _uid;

        public ApiModifyPasswordAfterLoginDisabled(string token, string oldPassword, string newPassword, string uid)
        {
            this._token = token;
            this._oldPassword = oldPassword;
            this._newPassword = newPassword;
            this._uid = uid;
        }

        protected override string RequestUriString
        {
            get
            {
                var saltedOldPassword = this._oldPassword.Encrypt() + "_" + this._uid;
                var saltedNewPassword = this._newPassword.Encrypt() + "_" + this._uid;
                // Both derived values are recomputed each time the URI is read, and the token is
                // inserted without escaping.
                var uri = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + string.Format(
                    "modify_password2?token={0}&old_pass={1}&new_pass={2}",
                    this._token,
                    saltedOldPassword.ToShortMd5(),
                    saltedNewPassword.ToShortMd5());
                return uri;
            }
        }
    }
}
