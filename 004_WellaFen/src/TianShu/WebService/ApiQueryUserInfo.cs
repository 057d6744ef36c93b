using System;
using System.Net;
using System.Xml.Serialization;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用来从服务器返回用户信息的 api
    /// </summary>
    public class ApiQueryUserInfo : ApiBase
    {
        /// <summary>
        ///     此 api 的基本参数
        /// </summary>
        private readonly String _token;

        /// <summary>
        ///     查询到的用户属性信息
        /// </summary>
        public UserInfo UserInfo { get; private set; }

        /// <summary>
        ///     通过合法的token构造一个查询用户信息的api
        /// </summary>
        public ApiQueryUserInfo(String token)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        /// <summary>
        ///     此 api 在服务器端的字符串。
        /// </summary>
        protected override String RequestUriString
        {
            get { return UApi + "user_info?" + String.Format("token={0}", _token); }
        }

        /// <summary>
        ///     此 api 正确执行后服务器端的返回行为。
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The whole body is deserialised into UserInfo, and the result is then written to the
            // console.
            UserInfo = HttpBodyAnalyzer.GetXmlData<UserInfo>(response);
            Console.WriteLine(UserInfo);
        }
    }
}
