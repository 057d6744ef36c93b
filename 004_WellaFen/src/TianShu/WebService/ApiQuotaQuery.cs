using System;
using System.Net;
using System.Xml.Serialization;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     查询配额的api封装。
    /// </summary>
    public class ApiQuotaQuery : ApiBase
    {
        /// <summary>
        ///     <para>用于验证登录</para>
        /// </summary>
        private readonly String _token;

        /// <summary>
        ///     <para>
        ///         配额的名称
        ///     </para>
        /// </summary>
        private readonly String _quotaName = "free_cards";

        /// <summary>
        ///     查询到的配额信息
        /// </summary>
        public QuotaInfo QuotaInfo { get; private set; }

        /// <summary>
        ///     <para>查询配额的api封装</para>
        /// </summary>
        /// <param name="token">登录状态返回的 token</param>
        public ApiQuotaQuery(String token)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        /// <summary>
        ///     <para>查询配额 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        /// </summary>
        /// <remarks>
        ///     <para>此 api 必需包含 2 个参数，分别为用于验证登录的 token 和配额的名称。</para>
        /// </remarks>
        protected override String RequestUriString
        {
            // This uses the same get_lite_limit endpoint as ApiGetLimitationValue, but the result
            // here is deserialised into QuotaInfo.
            get { return UApi + "get_lite_limit?" + String.Format("token={0}&limit_name={1}", _token, _quotaName); }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 返回的报文中，Header 应该为空。</para>
        ///     <para>此 api 的返回 Body 为一个 XML 文本，包含配额信息。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The body is read as XML into QuotaInfo. No header is read.
            QuotaInfo = HttpBodyAnalyzer.GetXmlData<QuotaInfo>(response);
            Console.WriteLine(QuotaInfo);
        }
    }
}
