/*
 * Changes a password using a plainer form of the password parameters than
 * ApiModifyPasswordAfterLoginDisabled. Each of the old and new passwords is only passed through
 * Encrypt, with no uid suffix and no ToShortMd5 step.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    using WellaFen.TianShu.WebService.InvokeApi.Utility;

    public class ApiModifyPasswordBeforeLoginDisabled : ApiBase
    {
        private readonly string _token;
        private readonly string _oldPassword;
        private readonly string _newPassword;

        public ApiModifyPasswordBeforeLoginDisabled(string token, string oldPassword, string newPassword)
        {
            this._token = token;
            this._oldPassword = oldPassword;
            this._newPassword = newPassword;
        }

        protected override string RequestUriString
        {
            get
            {
                // Targets modify_password rather than modify_password2, and the Encrypt output is
                // placed in the query without escaping.
                var uri = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + string.Format(
                    "modify_password?token={0}&old_pass={1}&new_pass={2}",
                    this._token,
                    this._oldPassword.Encrypt(),
                    this._newPassword.Encrypt());

                return uri;
            }
        }
    }
}
