/*
 * Queries the privilege table of the corp account for a token and deserializes the JSON reply into
 * a QueryPrivilegeTableResult, exposed as InvokeResult. The token is stored without validation and
 * goes into the address as given.
 */
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using WellaFen.Tianshu.Data.Corp;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    /// <summary>
    /// Api 企客通 - “查询权限表”
    /// </summary>
    
    public class ApiQueryPrivilegeTable : ApiBase
    {
        private readonly string _token;

        public QueryPrivilegeTableResult InvokeResult { get; private set; }

        public ApiQueryPrivilegeTable(string token)
        {
            _token = token;
        }

        protected override string RequestUriString
        {
            get { return CorpApi + "query_privilege_table?" + string.Format("token={0}", _token); }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var resultString = string.Empty;
            using (var responseStream = response.GetResponseStream())
            {
                // The whole body is read to a string inside the using, so the stream is closed
                // before parsing. The string is then re-encoded as UTF-8 into a MemoryStream for
                // DataContractJsonSerializer.
                resultString = new StreamReader(responseStream).ReadToEnd();
            }

            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(resultString)))
            {
                var jsonSerializer = new DataContractJsonSerializer(typeof(QueryPrivilegeTableResult));
                // InvokeResult is assigned only here, so it stays null until an OK reply has been
                // handled.
                InvokeResult = jsonSerializer.ReadObject(ms) as QueryPrivilegeTableResult;
            }
        }
    }
}
