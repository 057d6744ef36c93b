using System;
using System.Net;
using System.Xml.Serialization;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     使用账户登录的api封装。
    /// </summary>
    /// <remarks>
    ///     <para>如果使用 macaddress 来唯一标示一部机器的话，则裸设备操作将不可能。</para>
    ///     <para>
    ///         因此需要此方式的登录，
    ///         除裸设备之外的任何类型的登录方式都可以使用此 api 完成。
    ///     </para>
    /// </remarks>
    public class ApiLogin : ApiBase
    {
        /// <summary>
        ///     此 api 的基本参数
        /// </summary>
        private readonly String _email;

        /// <summary>
        /// Each of these fields is validated in the constructor, except _type and _password.
        /// </summary>
        private readonly String _uid;
        private readonly String _type;
        private readonly String _password;
        private readonly String _client;
        private readonly String _clientId;
        private readonly String _clientApp;

        /// <summary>
        ///     该机器登录服务器后获得的 token。
        /// </summary>
        public String Token { get; private set; }

        /// <summary>
        ///     该机器登录服务器后获得的 token 的生命周期。
        /// </summary>
        public TimeSpan TokenExpires { get; private set; }

        /// <summary>
        ///     用户身份验证信息。
        /// </summary>
        public UserInfo UserInfo { get; private set; }

        /// <summary>
        ///     获取登录状态下的token。
        /// </summary>
        public ApiLogin(
            String email,
            String uid,
            LoginType type,
            String password,
            String client,
            String clientId,
            String clientApp
            )
        {
            ParamValidater.Validate(ParamType.S64E, email);
            _email = email;
            ParamValidater.Validate(ParamType.S64U, uid);
            _uid = uid;
            // LoginType is converted to its Description text, and that text is the value sent as
            // type.
            _type = type.ToDescription();
            // The password is not validated. A null password throws only when RequestUriString
            // calls Encrypt on it.
            _password = password;
            ParamValidater.Validate(ParamType.S64U, client);
            _client = client;
            ParamValidater.Validate(ParamType.S64T, clientId);
            _clientId = clientId;
            ParamValidater.Validate(ParamType.S64U, clientApp);
            _clientApp = clientApp;
        }

        /// <summary>
        ///     <para>登录 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>此 api 必需包含 6 个参数，分别为 user, type, password, client, client_id 和 client_app 。</para>
        ///     <para>其中， type 的参数取值及使用规则，需看 LoginType 中的定义。</para>
        /// </remarks>
        /// <see cref="LoginType" />
        protected override String RequestUriString
        {
            get
            {
                // The user parameter is filled from _email. The uid does not appear on its own in
                // the URI.
                return
                    UApi + "login2?" +
                        String.Format(
                            "user={0}&type={1}&password={2}&client={3}&client_id={4}&client_app={5}",
                            _email,
                            _type,
                            (_password.Encrypt() + "_" + _uid).ToShortMd5(),
                            _client,
                            _clientId,
                            _clientApp);
            }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 预期返回报文的 Header 中应包含 Token 和 TokenExpires 两项。</para>
        ///     <para>此 api 还会在 Body 中返回一个 XML 文档，其中包含用户标识信息。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The token and its expiry come from the headers and the user info from the body.
            // These three steps are independent and run in this order.
            Token = HttpHeaderAnalyzer.GetValue(HttpHeader.Token, response);
            // The expiry header is converted to a span measured from the moment of parsing, so the
            // value is relative to when the response is handled.
            TokenExpires =
                DateTimeHelper.TimeSpanFromNow(HttpHeaderAnalyzer.GetValue(HttpHeader.TokenExpires, response));
            UserInfo = HttpBodyAnalyzer.GetXmlData<UserInfo>(response);
        }
    }
}
