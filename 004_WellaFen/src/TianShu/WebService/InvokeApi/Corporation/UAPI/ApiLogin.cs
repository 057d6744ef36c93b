/*
 * Logs a company administrator in through the login endpoint under the CorpApi root and
 * deserializes the JSON reply into UserInfo. The constructor stores the credentials,
 * RequestUriString derives the password parameter from the password and uid and escapes the
 * free-text values, and HandleOkResponse reads the body after Send succeeds.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using WellaFen.TianShu.WebService.RequestEntity.Corporation.User;

namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.UAPI
{
    /// <summary>
    /// API：2.公司管理员登录
    /// </summary>
    public class ApiLogin : ApiBase
    {
        private readonly string _username;
        private readonly string _uid;
        private readonly string _type;
        private readonly string _password;
        private readonly string _client;
        private readonly string _clientId;
        private readonly string _clientApp;

        /// <summary>
        /// 返回的用户信息
        /// </summary>
        public CorpAdministratorInfo UserInfo { get; private set; }

        /// <summary>
        /// API_2.公司管理员登录构造函数
        /// </summary>
        /// <param name="username">天枢用户名（毕业生的就是userId）邮箱或手机号</param>
        /// <param name="uid">用户唯一标识，推荐用Android中的IMEI、MAC PHONE_ID 号、IOS中的MAC UDID号、WP7中的DeviceID</param>
        /// <param name="type">用户名类型</param>
        /// <param name="password">密码（加密后与Uid组合再做MD5）</param>
        /// <param name="client">客户类型，（iphone、android、 PC）</param>
        /// <param name="clientId">username+uid利用宿主对象这个api做md5的结果后64位开始截取32bit的长度</param>
        /// <param name="clientApp">客户端应用标识</param>
        public ApiLogin(string username, string uid, LoginType type, string password, string client, string clientId, string clientApp)
        {
            _username = username;
            _uid = uid;
            // The enum name is lower-cased for the query, so LoginType.Email is sent as
            // type=email.
            _type = type.ToString().ToLower();
            _password = password;
            _client = client;
            _clientId = clientId;
            _clientApp = clientApp;
        }

        /// <summary>
        /// 获取请求的Uri路径
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // The password parameter is the ToShortMd5 result of Encrypt(password) joined to
                // the uid with "_", so the raw password string does not appear in the URL. The
                // type and that result go in unescaped; username, client, client_id and client_app
                // are escaped.
                var url = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpApi") + "login?" +
                          string.Format("user={0}&type={1}&password={2}&client={3}&client_id={4}&client_app={5}", 
                            Uri.EscapeDataString(_username), _type, (_password.Encrypt() + "_" + _uid).ToShortMd5(),
                            Uri.EscapeDataString(_client), Uri.EscapeDataString(_clientId), Uri.EscapeDataString(_clientApp));
                return url;
            }
        }

        /// <summary>
        /// 处理请求成功的返回
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            string jsonString;
            using (var stream = response.GetResponseStream() )
            {
                // The body is decoded as UTF-8 unless a byte order mark says otherwise, then
                // re-encoded to UTF-8 bytes, because DataContractJsonSerializer reads from a
                // stream.
                jsonString = new StreamReader(stream).ReadToEnd();
            }

            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString)))
            {
                // A body the serializer cannot read as JSON makes ReadObject throw, and Send
                // passes that exception on unwrapped, leaving UserInfo null.
                var serializer = new DataContractJsonSerializer(typeof (CorpAdministratorInfo));
                UserInfo = (CorpAdministratorInfo) serializer.ReadObject(ms);
            }
        }
    }
}
