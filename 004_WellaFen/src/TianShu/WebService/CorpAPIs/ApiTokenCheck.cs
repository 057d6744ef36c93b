/*
 * Checks a corp token and deserializes the JSON reply into a TokenCheckResult, exposed as
 * InvokeResult. Token and client app are always sent, while detail and is_simple are sent only
 * when non-empty. No argument is validated.
 */
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using WellaFen.Tianshu.Data.Corp;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    /// <summary>
    /// Api 企客通 - “token check”
    /// </summary>
    public class ApiTokenCheck : ApiBase
    {
        private readonly string _token;
        private readonly string _detail;
        private readonly string _clinetApp;
        private readonly string _isSimple;

        public TokenCheckResult InvokeResult { get; private set; }

        public ApiTokenCheck(string token, string clientApp, string detail = null, string isSimple = null)
        {
            _token = token;
            _clinetApp = clientApp;
            _detail = detail;
            _isSimple = isSimple;
        }

        protected override string RequestUriString
        {
            get
            {
                // Example: token t, app a, detail 1 and no isSimple build
                // token_check?token=t&client_app=a&detail=1. An empty string is treated the same
                // as null.
                var sb = new StringBuilder(CorpApi + "token_check?" + string.Format("token={0}", _token) + string.Format("&client_app={0}", _clinetApp));

                if (!string.IsNullOrEmpty(_detail))
                    sb.Append(string.Format("&detail={0}", _detail));

                if(!string.IsNullOrEmpty(_isSimple))
                    sb.Append(string.Format("&is_simple={0}", _isSimple));

                return sb.ToString();
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var resultString = string.Empty;
            using (var responseStream = response.GetResponseStream())
            {
                resultString = new StreamReader(responseStream).ReadToEnd();
            }

            // The body text is re-encoded as UTF-8 into a MemoryStream because the serializer
            // reads from a stream here.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(resultString)))
            {
                var jsonSerializer = new DataContractJsonSerializer(typeof(TokenCheckResult));
                InvokeResult = jsonSerializer.ReadObject(ms) as TokenCheckResult;
            }
        }
    }
}
