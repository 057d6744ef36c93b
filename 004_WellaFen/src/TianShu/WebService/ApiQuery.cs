using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     利用与之关联过的辅助信息来查询用户ID。
    /// </summary>
    /// <remarks>
    ///     此 api 与登录类的 api 不同，用户ID是此 api 的返回结果。
    /// </remarks>
    public class ApiQueryUserIdByDevice : ApiBase
    {
        /// <summary>
        ///     此 api 的输入依赖参数
        /// </summary>
        private readonly String _device;

        /// <summary>
        ///     查询条件匹配的用户ID
        /// </summary>
        public String UserId { get; private set; }

        /// <summary>
        ///     通过设备ID构造查询用户ID的 api。
        /// </summary>
        /// <param name="device">机器标识符，可以是macaddress或IMEI。</param>
        public ApiQueryUserIdByDevice(String device)
        {
            // The device string is checked with S64T, the same rule as for tokens.
            ParamValidater.Validate(ParamType.S64T, device);
            _device = device;
        }

        /// <summary>
        ///     <para>通过设备ID查询用户ID api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        /// </summary>
        /// <remarks>
        ///     <para>必需包含 device 一个参数。</para>
        /// </remarks>
        protected override String RequestUriString
        {
            // The three query classes share the query endpoint and differ only in the parameter
            // name: device, email or mobile.
            get { return UApi + "query?" + String.Format("device={0}", _device); }
        }

        /// <summary>
        ///     <para>通过设备ID查询用户ID api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 不返回报文的 Body。查询到的用户ID通过 Header 返回。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The user ID is read from a header only. A missing header leaves UserId as whatever
            // GetValue returns.
            UserId = HttpHeaderAnalyzer.GetValue(HttpHeader.UserId, response);
        }
    }

    /// <see cref="ApiQueryUserIdByDevice" />
    public class ApiQueryUserIdByEmail : ApiBase
    {
        /// <summary>
        ///     此 api 的输入依赖参数
        /// </summary>
        private readonly String _email;

        /// <summary>
        ///     查询条件匹配的用户ID
        /// </summary>
        public String UserId { get; private set; }

        /// <summary>
        ///     通过电子邮件构造查询用户ID的 api。
        /// </summary>
        /// <param name="email">邮箱地址</param>
        public ApiQueryUserIdByEmail(String email)
        {
            // The email is checked with the S64E rule, not S64T as for the device.
            ParamValidater.Validate(ParamType.S64E, email);
            _email = email;
        }

        /// <summary>
        ///     <para>通过Email查询用户ID api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        ///     <para>必需包含 email 一个参数。</para>
        /// </summary>
        protected override String RequestUriString
        {
            get { return UApi + "query?" + String.Format("email={0}", _email); }
        }

        /// <summary>
        ///     <para>通过Email查询用户ID api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 不返回报文的 Body。查询到的用户ID通过 Header 返回。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            UserId = HttpHeaderAnalyzer.GetValue(HttpHeader.UserId, response);
        }
    }
}
