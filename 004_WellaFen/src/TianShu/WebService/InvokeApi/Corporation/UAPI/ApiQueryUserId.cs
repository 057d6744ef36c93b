/*
 * Looks up a user's ID by email or mobile number through the query endpoint under the CorpApi
 * root, sending no token. It deserializes the JSON reply into the nested CorpQueryResult, whose
 * members bind to the type, user_id and corp_id fields.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Common;

namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.UAPI
{
    /// <summary>
    /// API：查询用户ID
    /// </summary>
    public class ApiQueryUserId : ApiBase
    {
        private readonly string _username;
        private readonly LoginType _type;

        /// <summary>
        /// 查询返回的结果
        /// </summary>
        public CorpQueryResult Result { get; private set; }

        /// <summary>
        /// API_查询用户信息构造函数
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="type">用户名类型</param>
        public ApiQueryUserId(string username, LoginType type)
        {
            _username = username;
            _type = type;
        }

        /// <summary>
        /// 获取请求的Uri
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // LoginType.Email sends the value as email=...; every other LoginType sends it as
                // mobile=.... The value is escaped, so a "+" in it travels as %2B rather than
                // being read as a space.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpApi") + "query?" +
                       string.Format("{0}={1}", _type == LoginType.Email ? "email" : "mobile", Uri.EscapeDataString(_username));
            }
        }

        /// <summary>
        /// 处理请求成功的返回
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            string jsonString;
            using (var stream = response.GetResponseStream() )
            {
                // Read with a StreamReader that defaults to UTF-8, then re-encoded to UTF-8 bytes,
                // because DataContractJsonSerializer reads from a stream rather than a string.
                jsonString = new StreamReader(stream).ReadToEnd();
            }

            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString)))
            {
                // JSON fields without a matching DataMember name are ignored, and fields missing
                // from the reply leave their property null.
                var serializer = new DataContractJsonSerializer(typeof (CorpQueryResult));
                Result = (CorpQueryResult) serializer.ReadObject(ms);
            }
        }

        /// <summary>
        /// 查询返回的结果
        /// </summary>
        [DataContractAttribute]
        public class CorpQueryResult
        {
            /// <summary>
            /// 类型
            /// </summary>
            [DataMemberAttribute(Name = "type")]
            public string Type { get; set; }
            /// <summary>
            /// 用户ID
            /// </summary>
            [DataMemberAttribute(Name = "user_id")]
            public string UserId { get; set; }
            /// <summary>
            /// 所在的公司ID
            /// </summary>
            [DataMemberAttribute(Name = "corp_id")]
            public string CorpId { get; set; }
        }
    }
}
