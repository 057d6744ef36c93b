using System;
using System.Net;

namespace WellaFen.Tianshu.WebService.UserAPIs
{
    /// <summary>
    ///     利用手机与之关联过的辅助信息来查询用户ID。
    /// </summary>
    /// <remarks>
    ///     此 api 与登录类的 api 不同，用户ID是此 api 的返回结果。
    /// </remarks>
    public class ApiQueryUserIdByMobile : ApiBase
    {
        /// <summary>
        ///     此 api 的输入依赖参数
        /// </summary>
        private readonly String _mobile;

        /// <summary>
        ///     查询条件匹配的用户ID
        /// </summary>
        public String UserId { get; private set; }

        /// <summary>
        ///     可能返回的手机号码的状态
        /// </summary>
        public String MobileState { get; private set; }

        /// <summary>
        ///     通过手机号码构造查询用户ID的 api。
        /// </summary>
        /// <param name="mobile">手机标识符。</param>
        public ApiQueryUserIdByMobile(String mobile)
        {
            // The mobile is checked with S64U here, unlike the S64T rule in email registration.
            ParamValidater.Validate(ParamType.S64U, mobile);
            _mobile = mobile;
        }

        /// <summary>
        ///     <para>通过手机号码查询用户ID api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        /// </summary>
        /// <remarks>
        ///     <para>必需包含 mobile 一个参数。</para>
        /// </remarks>
        protected override String RequestUriString
        {
            // This is the same query endpoint as the device and email lookups, with the mobile
            // parameter.
            get { return UApi + "query?" + String.Format("mobile={0}", _mobile); }
        }

        /// <summary>
        ///     <para>通过手机号码查询用户ID api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 不返回报文的 Body。查询到的用户ID通过 Header 返回。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            UserId = HttpHeaderAnalyzer.GetValue(HttpHeader.UserId, response);
            // MobileState is read from its own header and does not depend on whether a UserId came
            // back.
            MobileState = HttpHeaderAnalyzer.GetValue(HttpHeader.MobileState, response);
        }
    }
}
