/*
 * Fetches the account's tag list. RequestUriString builds a list_tags query from the token, and
 * HandleOkResponse reads the body as text and deserializes it as a JSON array into Tags. Unlike
 * the other calls, the token is stored without going through ParamValidater.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService.SyncAPIs
{
    public class ApiListTags : ApiBase
    {
        private readonly string _token;

        public ApiListTags(string token)
        {
            _token = token;
        }

        /// <summary>
        /// Null until a response has been handled.
        /// </summary>
        public List<TagResult> Tags { get; private set; }

        protected override string RequestUriString
        {
            get
            {
                return SApi + "list_tags?" + string.Format("token={0}", _token);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            string json;
            using (var stream = response.GetResponseStream())
            {
                var reader = new StreamReader(stream);
                json = reader.ReadToEnd();
            }

            // The text is turned back into UTF-8 bytes because DataContractJsonSerializer reads
            // from a stream, not from a string.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                var jsonSerializer = new DataContractJsonSerializer(typeof (List<TagResult>));
                Tags = (List<TagResult>)jsonSerializer.ReadObject(ms);
            }
        }
    }
}
