/*
 * Sends text to the personal "QRAPI" gen_key endpoint as a UTF-8 body and stores the key returned
 * in the X-IS-Key response header.
 */
using System;
using System.Net;
using System.Text;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.QRAPI
{
    public class ApiGenerateKey : ApiBase
    {
        private long ExpiredTime { get; set; }

        private string PostBody { get; set; }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                var url = string.Format("{0}gen_key?", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "QRAPI"));
                // An expiry of zero or less adds no parameter, so the URL ends in "gen_key?";
                // 3600, for example, appends "expired_time=3600".
                if (ExpiredTime > 0)
                {
                    url += string.Format("expired_time={0}", ExpiredTime);
                }
                return url;
            }
        }

        #endregion

        public string ResponseTextData { get; private set; }

        public ApiGenerateKey(string postBody, long expiredTime)
        {
            ExpiredTime = expiredTime;
            PostBody = postBody;
            if (string.IsNullOrWhiteSpace(postBody))
            {
                throw new ArgumentNullException("postBody", "key cannot be empty.");
            }
            PostBytes = Encoding.UTF8.GetBytes(postBody);
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The header indexer returns null when X-IS-Key is absent, so ResponseTextData can be
            // null after an OK response.
            ResponseTextData = response.Headers["X-IS-Key"];
        }
    }
}
