/*
 * Queries the purchased products of the corp account for a token and deserializes the JSON reply
 * into a QueryPruchaseProductResult, exposed as InvokeResult. The token is stored without
 * validation.
 */
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using WellaFen.Tianshu.Data.Corp;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    public class ApiQueryPruchaseProduct : ApiBase
    {
        private readonly string _token;

        public QueryPruchaseProductResult InvokeResult { get; private set; }

        public ApiQueryPruchaseProduct(string token)
        {
            _token = token;
        }

        protected override string RequestUriString
        {
            // Only the token is sent, and it goes into the query string as given.
            get { return CorpApi + "query_purchase_product?" + string.Format("token={0}", _token); }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var resultString = string.Empty;
            using (var responseStream = response.GetResponseStream())
            {
                resultString = new StreamReader(responseStream).ReadToEnd();
            }

            // The body text is re-encoded as UTF-8 into a MemoryStream for the serializer.
            // InvokeResult stays null until an OK reply has been handled.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(resultString)))
            {
                var jsonSerializer = new DataContractJsonSerializer(typeof(QueryPruchaseProductResult));
                InvokeResult = jsonSerializer.ReadObject(ms) as QueryPruchaseProductResult;
            }
        }
    }
}
