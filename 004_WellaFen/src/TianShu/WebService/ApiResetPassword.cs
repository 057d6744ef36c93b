using System;
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     指示服务器端生成一个发送到用户邮箱的重设密码的 api。
    /// </summary>
    public class ApiResetPassword : ApiBase
    {
        /// <summary>
        ///     此 api 的基本参数
        /// </summary>
        private readonly String _email;

        /// <summary>
        ///     返回服务器生成的重设密码的链接地址
        /// </summary>
        public String EmailPortal { get; private set; }

        /// <summary>
        ///     通过用户的邮箱地址构造重设密码的 api。
        /// </summary>
        public ApiResetPassword(String email)
        {
            // The email is the only input, and the server sends the reset link to it.
            ParamValidater.Validate(ParamType.S64E, email);
            _email = email;
        }

        /// <summary>
        ///     此 api 在服务器端的字符串。
        /// </summary>
        protected override String RequestUriString
        {
            get { return UApi + "reset_password?" + String.Format("email={0}", _email); }
        }

        /// <summary>
        ///     此 api 正确执行后服务器端的返回行为。
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The reset URL comes back in the EmailPortal header, the same header that email
            // registration uses.
            EmailPortal = HttpHeaderAnalyzer.GetValue(HttpHeader.EmailPortal, response);
        }
    }
}
