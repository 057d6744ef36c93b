/*
 * Fetches the tag list from the corp tag address for a token and deserializes the JSON array into
 * TagResult objects. Unlike the folder calls, the token is not validated here.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Runtime.Serialization.Json;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    public class ApiListTags : ApiBase
    {
        private readonly string _token;

        public ApiListTags(string token)
        {
            _token = token;
        }

        public List<TagResult> Tags { get; private set; } 

        protected override string RequestUriString
        {
            get { return CorpTagApi + "list_tags?" + string.Format("token={0}", _token); }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var resultString = string.Empty;
            using (var responseStream = response.GetResponseStream())
            {
                // The body is read fully as text inside the using, so the response stream is
                // closed before parsing. The text is then re-encoded as UTF-8 into a MemoryStream
                // for the serializer.
                resultString = new StreamReader(responseStream).ReadToEnd();
            }

            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(resultString)))
            {
                var jsonSerializer = new DataContractJsonSerializer(typeof(List<TagResult>));
                // Because of the as cast, Tags is null rather than an exception if the result is
                // not a List of TagResult.
                Tags = jsonSerializer.ReadObject(ms) as List<TagResult>; 
            }
        }
    }
}
