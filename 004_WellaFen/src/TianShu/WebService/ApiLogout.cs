using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     登录状态中保持命令交互登出的api封装。
    /// </summary>
    public class ApiLogout : ApiBase
    {
        private readonly String _token;

        /// <summary>
        ///     通过有效的 token 生成 logout api 实例
        /// </summary>
        public ApiLogout(String token)
        {
            // The token is the only input and is validated before it is stored.
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        /// <summary>
        ///     <para>登出 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        /// </summary>
        /// <remarks>
        ///     <para>此 api 仅包含 token 一个参数。</para>
        /// </remarks>
        protected override String RequestUriString
        {
            // The token is the only parameter. Success is reported only through the status code,
            // which is why HandleOkResponse is empty.
            get { return UApi + "logout?" + String.Format("token={0}", _token); }
        }


        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
        }
    }
}
