using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     对用户账户的密码进行修改操作。在修改密码的操作后，该用户名下的所有机器都会退出登录。
    /// </summary>
    /// <remarks>此 api 不区分修改前的用户登录状态，根据登录状态的不同请选择相应的 api 进行操作。</remarks>
    public class ApiModifyPasswordAfterLoginDisabled : ApiBase
    {
        /// <summary>
        ///     此 api 的基本参数
        /// </summary>
        private readonly String _token;

        /// <summary>
        /// The passwords are stored in plain form and are encrypted only when the URI is built.
        /// </summary>
        private readonly String _oldPassword;
        private readonly String _newPassword;

        /// <summary>
        ///     通过 token 生成 api，用于在登录状态下修改密码
        /// </summary>
        public ApiModifyPasswordAfterLoginDisabled(
            String token,
            String oldPassword,
            String newPassword
            )
        {
            // Both passwords pass ValidatePassword, so a new password that fails the password
            // rules throws here, before any request exists.
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.ValidatePassword(oldPassword);
            _oldPassword = oldPassword;
            ParamValidater.ValidatePassword(newPassword);
            _newPassword = newPassword;
        }

        /// <summary>
        ///     <para>登录状态下修改密码 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        ///     <para>此 api 必需包含 token 、 old_pass 和 new_pass 三个参数。</para>
        /// </summary>
        protected override String RequestUriString
        {
            get
            {
                // This class calls modify_password2, while the Before-login variant calls
                // modify_password. The two differ only in the endpoint.
                return
                    UApi + "modify_password2?" + String.Format(
                        "token={0}&old_pass={1}&new_pass={2}",
                        _token,
                        _oldPassword.Encrypt(),
                        _newPassword.Encrypt());
            }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
        }
    }

    /// <summary>
    ///     <para>此 api 与系统其它api实现方法不同，只能在登录之前才能对密码进行修改的操作。</para>
    ///     <para>对用户账户的密码进行修改操作。在修改密码的操作后，该用户名下的所有机器都会退出登录。</para>
    /// </summary>
    /// <remarks><para> 此 api 不区分修改前的用户登录状态，根据登录状态的不同请选择相应的 api 进行操作。</para></remarks>
    public class ApiModifyPasswordBeforeLoginDisabled : ApiBase
    {
        /// <summary>
        ///     此 api 的基本参数
        /// </summary>
        private readonly String _token;

        /// <summary>
        /// This has the same layout as the After-login class. The token here is an earlier user
        /// token and does not come from the current login.
        /// </summary>
        private readonly String _oldPassword;
        private readonly String _newPassword;

        /// <summary>
        ///     此处的 token 不是登录过的 token，而是之前的某个用户 token。
        /// </summary>
        public ApiModifyPasswordBeforeLoginDisabled(
            String token,
            String oldPassword,
            String newPassword
            )
        {
            // The checks match the other variant, so the two classes accept exactly the same
            // inputs.
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.ValidatePassword(oldPassword);
            _oldPassword = oldPassword;
            ParamValidater.ValidatePassword(newPassword);
            _newPassword = newPassword;
        }

        /// <summary>
        ///     <para>登录之前密码修改 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        /// </summary>
        /// <remarks>
        ///     <para>此 api 必需包含 token 、 old_pass 和 new_pass 三个参数。</para>
        /// </remarks>
        protected override String RequestUriString
        {
            get
            {
                // The endpoint is modify_password and the arguments are the same three encrypted
                // values as in the other variant.
                return
                    UApi + "modify_password?" + String.Format(
                        "token={0}&old_pass={1}&new_pass={2}",
                        _token,
                        _oldPassword.Encrypt(),
                        _newPassword.Encrypt());
            }
        }

        /// <summary>
        ///     此 api 正确执行后服务器端的返回行为。
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
        }
    }
}
