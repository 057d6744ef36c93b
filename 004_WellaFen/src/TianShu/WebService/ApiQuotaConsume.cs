using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     消费配额的api封装
    /// </summary>
    public class ApiQuotaConsume : ApiBase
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
        ///         消费的配额数值。
        ///     </para>
        /// </summary>
        private readonly Byte _valueToConsume;

        /// <summary>
        ///     返回名片配额的数量。
        /// </summary>
        public Int32 Quota { get; private set; }

        /// <summary>
        ///     <para>消费配额的api封装</para>
        /// </summary>
        /// <param name="token">登录状态返回的 token</param>
        /// <param name="valueToConsume">消费的配额数值</param>
        public ApiQuotaConsume(String token, Byte valueToConsume)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            // The amount is a Byte, which limits consumption per call to 0 through 255. A value of
            // 0 is not rejected.
            _valueToConsume = valueToConsume;
        }

        /// <summary>
        ///     <para>消费配额 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        /// </summary>
        /// <remarks>
        ///     <para>此 api 包含 3 个参数，分别为用于验证登录的 token、配额的名称和消费的配额数值。</para>
        /// </remarks>
        protected override String RequestUriString
        {
            get
            {
                // The quota name is always "free_cards", and the Byte is formatted as a decimal
                // number, so 3 is sent as consume_value=3.
                return
                    UApi + "consume_lite_limit?" +
                        String.Format("token={0}&limit_name={1}&consume_value={2}", _token, _quotaName, _valueToConsume);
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
            // The remaining quota is parsed from LimitValue, with the same parse behaviour as
            // ApiQuotaBonus.
            Quota = Int32.Parse(limitValue);
        }
    }
}
