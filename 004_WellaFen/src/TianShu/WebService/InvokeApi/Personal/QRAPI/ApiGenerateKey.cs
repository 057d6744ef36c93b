/*
 * Posts a text body to gen_key on the "QRAPI" root and reads a key back from the X-IS-Key response
 * header into ResponseTextData. An expiry is added to the query only when it is positive.
 */
using System;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.QRAPI
{
    public class ApiGenerateKey : ApiBase
    {
        private long ExpiredTime { get; set; }
        private string PostBody { get; set; }
        protected override string RequestUriString
        {
            get
            {
                var uri = ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "QRAPI") +
                    "gen_key?";
                // A zero or negative value leaves the URL ending in "gen_key?" with an empty
                // query.
                if (ExpiredTime > 0)
                {
                    uri += string.Format("expired_time={0}", ExpiredTime);
                }
                return uri;
            }
        }

        public string ResponseTextData { get; private set; }


        public ApiGenerateKey(string postBody, long expiredTime)
        {
            ExpiredTime = expiredTime;
            PostBody = postBody;
            // PostBody is stored before this check. Whitespace-only bodies are rejected in the
            // same way as null ones.
            if (string.IsNullOrWhiteSpace(postBody))
                throw new ArgumentNullException("postBody", "key cannot be empty.");
            PostBytes = Encoding.UTF8.GetBytes(postBody);

        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The header is read straight from response.Headers rather than through
            // GetHeaderValue.
            ResponseTextData = response.Headers["X-IS-Key"];
            
        }
    }
}
