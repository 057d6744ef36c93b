/*
 * Looks up content stored under a key through the personal "QRAPI" query_qr endpoint and keeps the
 * response body as text in ResponseTextData.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.QRAPI
{
    public class ApiGetContentByKey : ApiBase
    {
        public string Key { get; private set; }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                var url = string.Format("{0}query_qr?", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "QRAPI"));
                // The key is sent as the id parameter, as given.
                url += string.Format("id={0}", Key);
                return url;
            }
        }

        #endregion

        public string ResponseTextData { get; private set; }

        public ApiGetContentByKey(string key)
        {
            Key = key;
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // ResponseTextData remains null until an OK response has been handled.
            ResponseTextData= response.GetString();
        }
    }
}
