using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     <para>
    ///         使用现有的token来积累的延长有效期的api封装。此操作非强制性。
    ///     </para>
    ///     <para>
    ///         此操作属于登录以后向服务器端累计添加token的有效期操作。
    ///     </para>
    /// </summary>
    public class ApiUpdateToken : ApiBase
    {
        /// <summary>
        ///     <para>进行此操作所要使用的token。</para>
        /// </summary>
        private readonly String _token;

        /// <summary>
        ///     <para>为token积累的生命周期，TimeSpan类型。</para>
        /// </summary>
        private readonly TimeSpan? _lifeTime;

        /// <summary>
        ///     新的token
        /// </summary>
        public String NewToken { get; private set; }

        /// <summary>
        ///     当前token的剩余生命周期
        /// </summary>
        public TimeSpan TokenExpires { get; private set; }

        /// <summary>
        ///     <para>使用现有的token来积累的延长有效期的api封装。此操作非强制性。</para>
        /// </summary>
        /// <param name="token">现有的token。</param>
        /// <param name="lifetime">TimeSpan类型的表示的时间周期值。</param>
        public ApiUpdateToken(String token, TimeSpan? lifetime = null)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            // A null lifetime means life_time is left out of the URI.
            _lifeTime = lifetime;
        }

        /// <summary>
        ///     <para>更新 token api 在服务器端的字符串。</para>
        ///     <para>
        ///         字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query) 来动态的确定参数。
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     此 api 必需包含 token 1 个参数。
        ///     此 api 可以包含 1 个选项参数，life_time。
        /// </remarks>
        protected override String RequestUriString
        {
            get
            {
                var uri = UApi + "update_token?" +
                    String.Format("token={0}", _token);
                // The lifetime is sent in whole seconds, with the fraction truncated. For example,
                // 1.5 minutes becomes life_time=90. A span longer than Int32.MaxValue seconds does
                // not fit the cast.
                if (_lifeTime != null)
                {
                    uri += String.Format("&life_time={0}", (Int32) _lifeTime.Value.TotalSeconds);
                }
                return uri;
            }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 会正确执行，会在 Header 中返回新的 Token 和 TokenExpires。</para>
        ///     <para>此 api 不返回报文的 Body。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The server returns a new token, and the caller has to use NewToken from then on.
            NewToken = HttpHeaderAnalyzer.GetValue(HttpHeader.Token, response);
            // The expiry is parsed the same way as at login, as a span from now.
            TokenExpires =
                DateTimeHelper.TimeSpanFromNow(HttpHeaderAnalyzer.GetValue(HttpHeader.TokenExpires, response));
        }
    }
}
