using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     增加配额的api封装
    /// </summary>
    public class ApiQuotaBonus : ApiBase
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
        ///     <para>
        ///         奖励数量的原因。
        ///     </para>
        /// </summary>
        private readonly QuotaBonusReason _reason;

        /// <summary>
        ///     返回名片配额的数量。
        /// </summary>
        public Int32 Quota { get; private set; }

        /// <summary>
        ///     <para>增加配额的api封装</para>
        /// </summary>
        /// <param name="token">登录状态返回的 token</param>
        /// <param name="reason">奖励配额的原因</param>
        public ApiQuotaBonus(String token, QuotaBonusReason reason)
        {
            // The reason is passed through EnumValidater, so only values accepted there reach the
            // integer cast in the URI.
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            _reason = EnumValidater.Validate(reason);
        }

        /// <summary>
        ///     <para>增加配额 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        /// </summary>
        /// <remarks>
        ///     <para>此 api 包含 3 个参数，分别为用于验证登录的 token、配额的名称和奖励的原因。</para>
        /// </remarks>
        protected override String RequestUriString
        {
            get
            {
                // The quota name is always "free_cards". The reason is sent as its integer value,
                // so the enum's numbers have to match the server's.
                return
                    UApi + "add_lite_limit?" +
                        String.Format("token={0}&limit_name={1}&reason={2}", _token, _quotaName, (Int32) _reason);
            }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 返回的报文中，Header 中有一个 LimitValue 项为当前名片配额的值。</para>
        ///     <para>此 api 不返回报文的 Body。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var limitValue = HttpHeaderAnalyzer.GetValue(HttpHeader.LimitValue, response);
            // The new quota comes from the LimitValue header. A missing or non-numeric value makes
            // Int32.Parse throw, and nothing here catches it.
            Quota = Int32.Parse(limitValue);
        }
    }
}
