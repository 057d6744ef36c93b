/*
 * Looks up a user id and corp id for an email address or mobile number and deserializes the JSON
 * reply into the nested CorpQueryResult. The constructor validates the value as S64E, and the
 * LoginType chooses which query parameter carries it. No token is sent.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    /// <summary>
    /// Api 企客通 - “查询 UserId ”
    /// </summary>
    public class ApiQueryUserId : ApiBase
    {
        private readonly string _username;
        private readonly LoginType _type;

        public CorpQueryResult Result { get; private set; }

        public ApiQueryUserId(string username, LoginType type)
        {
            ParamValidater.Validate(ParamType.S64E, username);
            _username = username;
            _type = type;
        }

        protected override string RequestUriString
        {
            // Only LoginType.Email selects email=. Every other type sends the value as mobile=,
            // for example mobile=13800000000.
            get { return CorpApi + "query?" + string.Format("{0}={1}", _type == LoginType.Email ? "email" : "mobile", _username); }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var resultString = string.Empty;
            using (var responseStream = response.GetResponseStream())
            {
                resultString = new StreamReader(responseStream).ReadToEnd();
            }

            // The reply is read fully as text first, then re-encoded as UTF-8 into a stream for
            // DataContractJsonSerializer.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(resultString)))
            {
                var jsonSerializer = new DataContractJsonSerializer(typeof(CorpQueryResult));
                Result = jsonSerializer.ReadObject(ms) as CorpQueryResult;
            }
        }

        /// <summary>
        /// Data contract whose members bind to the JSON keys type, user_id and corp_id. A key
        /// missing from the reply leaves the matching property null.
        /// </summary>
        [DataContract]
        public class CorpQueryResult
        {
            /// <summary>
            /// 字符串 "email" 或 "mobile" 
            /// </summary>
            [DataMember(Name = "type")]
            public string Type { get; set; }

            /// <summary>
            /// UserId
            /// </summary>
            [DataMember(Name = "user_id")]
            public string UserId { get; set; }

            /// <summary>
            /// 企业账号 CorpId
            /// </summary>
            [DataMember(Name = "corp_id")]
            public string CorpId { get; set; }
        }
    }
}
