using System;
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     使用 OAuth2.0 登录的api封装。
    /// </summary>
    /// <remarks>
    ///     <para>使用此 api 的前提是已知 site, access_token, client_id, client_app </para>
    /// </remarks>
    public class ApiLoginByOAuth2 : ApiBase
    {
        /// <summary>
        ///     此 api 的基本参数
        /// </summary>
        private readonly String _site;

        /// <summary>
        /// All four fields are required and validated with S64T, unlike the plain login, which uses
        /// several rule types.
        /// </summary>
        private readonly String _accessToken;
        private readonly String _clientId;
        private readonly String _clientApp;

        /// <summary>
        ///     使用 oauth2 登录服务器生成的 token。
        /// </summary>
        public String Token { get; private set; }

        /// <summary>
        ///     使用 oauth2 登录服务器生成的 token 的生命周期。
        /// </summary>
        public TimeSpan TokenExpires { get; private set; }

        /// <summary>
        ///     使用 oauth2 登录服务器生成的用户标识信息
        /// </summary>
        public UserInfo UserInfo { get; private set; }

        /// <summary>
        ///     获取登录状态下的token
        /// </summary>
        public ApiLoginByOAuth2(
            String site,
            String accessToken,
            String clientId,
            String clientApp
            )
        {
            ParamValidater.Validate(ParamType.S64T, site);
            _site = site;
            ParamValidater.Validate(ParamType.S64T, accessToken);
            _accessToken = accessToken;
            ParamValidater.Validate(ParamType.S64T, clientId);
            _clientId = clientId;
            ParamValidater.Validate(ParamType.S64T, clientApp);
            _clientApp = clientApp;
        }

        /// <summary>
        ///     <para>登录 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        /// </summary>
        /// <remarks>
        ///     <para>此 api 必需包含 4 个参数，分别为 site, access_token, client_id 和 client_app 。</para>
        /// </remarks>
        protected override String RequestUriString
        {
            get
            {
                // The values go into the query exactly as passed, and access_token travels in the
                // URI.
                return
                    UApi + "login_oauth2?" +
                        String.Format(
                            "site={0}&access_token={1}&client_id={2}&client_app={3}",
                            _site,
                            _accessToken,
                            _clientId,
                            _clientApp);
            }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 的返回报文中会包含一个 token 信息，通过此 token 来验证用户。</para>
        ///     <para>此操作仍然通过同一服务完成，所以用户信息也会返回。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The header handling matches ApiLogin: the token and expiry are taken from the
            // headers and the user info from the XML body.
            Token = HttpHeaderAnalyzer.GetValue(HttpHeader.Token, response);
            TokenExpires =
                DateTimeHelper.TimeSpanFromNow(HttpHeaderAnalyzer.GetValue(HttpHeader.TokenExpires, response));

            Console.WriteLine("Token received.");
            Console.WriteLine(String.Format("Expires : {0}", TokenExpires));

            // The XML body is read after the headers, and UserInfo is then written to the console.
            UserInfo = HttpBodyAnalyzer.GetXmlData<UserInfo>(response);

            Console.WriteLine(UserInfo);
        }
    }
}
