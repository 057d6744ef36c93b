/*
 * Fetches the products bought under a token from query_purchase_product under the CorpApi root and
 * splits the flat reply into a string dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.UAPI
{
    /// <summary>
    /// API： 获取用户已购买商品
    /// </summary>
    public class ApiQueryPurchaseProduct : ApiBase
    {
        private readonly string _token;

        /// <summary>
        /// 返回的结果hashtable
        /// </summary>
        public Dictionary<string, string> ResultDictionary { get; private set; }

        /// <summary>
        /// 获取用户已购买商品
        /// </summary>
        /// <param name="token">会话令牌</param>
        public ApiQueryPurchaseProduct(string token)
        {
            _token = token;
        }

        /// <summary>
        /// 获取请求的Uri
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                var url = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpApi") + "query_purchase_product?" +
                          string.Format("token={0}", _token);
                return url;
            }
        }

        /// <summary>
        /// 处理请求成功的返回
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var str = new StreamReader(response.GetResponseStream()).ReadToEnd();
            ResultDictionary = new Dictionary<string, string>();
            // Braces are dropped, and the text is cut at line breaks and commas, so only flat
            // key-value pairs survive. Example: {"a":"1","b":"2"} yields the pieces "a":"1" and
            // "b":"2", which are stored as a→1 and b→2 once quotes are removed and spaces trimmed.
            var sr = str.Replace("{", "").Replace("}", "").Split(new[] { '\n', '\r', ',' });
            foreach (var item in sr)
            {
                if (string.IsNullOrEmpty(item) || item.IndexOf(':') < 0) continue;
                var s = item.Split(':');
                // Dictionary.Add throws if the same key appears twice in the reply.
                ResultDictionary.Add(s[0].Replace("\"", "").Trim(), s[1].Replace("\"", "").Trim());
            }
        }
    }
}
