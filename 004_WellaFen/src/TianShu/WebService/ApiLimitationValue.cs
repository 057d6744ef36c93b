using System;
using System.IO;
using System.Net;
using System.Xml.Linq;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     查询用户剩余免费名片配额的api封装。
    /// </summary>
    public class ApiGetLimitationValue : ApiBase
    {
        private readonly String _token;

        /// <summary>
        ///     <para>用户剩余免费名片配额个数。</para>
        /// </summary>
        public Int32 FreeCardsNumber { get; private set; }

        /// <summary>
        ///     通过登录状态下的token构造查询配额的api。
        /// </summary>
        /// <param name="token">登录状态下服务器端返回的 token。</param>
        public ApiGetLimitationValue(String token)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        /// <summary>
        ///     <para>获取此用户名下的剩余免费配额数 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        ///     <para>此 api 必需包含 token 和 limit_name 2个参数。</para>
        /// </summary>
        protected override String RequestUriString
        {
            get
            {
                // limit_name is always free_cards and is part of the format string itself.
                return
                    UApi + String.Format(
                        "get_lite_limit?token={0}&limit_name=free_cards",
                        _token);
            }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 预期返回报文的 Header 中应包含无内容。</para>
        ///     <para>此 api 还会在 Body 中返回一个 XML 文档，其中包含用户配额属性信息。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            using (var bodyStream = response.GetResponseStream())
            {
                // A null body stream gives zero free cards and does not throw.
                if(bodyStream == null)
                    FreeCardsNumber = 0;
                else
                {
                    var xe = XElement.Load(System.Xml.XmlReader.Create(bodyStream));
                    // A missing root or a missing UID attribute also gives zero.
                    if (xe == null || xe.Attribute("UID") == null)
                        FreeCardsNumber = 0;
                    else if (xe.Attribute("UID").Value == "0")
                        throw new Exception(String.Format("Get Limitation Value Token:{0} is Invalied", _token));
                    else
                    {
                        var xel = xe.Element("Value");
                        // A missing Value element gives zero, but a non-numeric Value makes
                        // Int32.Parse throw.
                        FreeCardsNumber = xel == null ? 0 : Int32.Parse(xel.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    ///     消费用户名片配额的api封装。
    /// </summary>
    public class ApiConsumeLimitationValue : ApiBase
    {
        private readonly String _token;

        /// <summary>
        ///     <para>消费名片配额个数的字符串描述。</para>
        /// </summary>
        private readonly String _consumeValue;

        /// <summary>
        ///     <para>消费配额</para>
        /// </summary>
        /// <param name="token">登录状态下服务器端返回的 token。</param>
        /// <param name="consumeValue">配额的消耗值。消费名片配额个数的字符串描述</param>
        public ApiConsumeLimitationValue(String token, String consumeValue)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            // The amount is passed as a string and checked with the S20I rule before either field
            // is stored.
            ParamValidater.Validate(ParamType.S20I, consumeValue);
            _token = token;
            _consumeValue = consumeValue;
        }

        /// <summary>
        ///     <para>消费此用户名下剩余名片配额个数 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        ///     <para>此 api 必需包含 3 个参数。token, limit_name, consume_value。</para>
        /// </summary>
        protected override String RequestUriString
        {
            get
            {
                // The amount is inserted into the query as given. Nothing is read from the
                // response.
                return
                    UApi + "consume_lite_limit?" +
                        String.Format("token={0}&limit_name=free_cards&consume_value={1}", _token, _consumeValue);
            }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 预期返回报文的 Header 中应包含无内容，由于此api修改了客户端的消费规则。
        ///         此api调用之前，需要注意消费的次数和消费后返回的错误代码。</para>
        ///     <para>此 api 不需要在 Body 中返回一个 XML 文档，其中包含用户配额属性信息。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
        }
    }
}
