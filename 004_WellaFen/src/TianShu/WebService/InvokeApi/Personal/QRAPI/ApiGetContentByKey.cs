/*
 * Looks up content by key through query_qr on the "QRAPI" root, sending the key as id. It stores
 * the response body as text in ResponseTextData.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.QRAPI
{
    public class ApiGetContentByKey : ApiBase
    {
        public string Key { get; private set; }
        protected override string RequestUriString
        {
            get
            {
                return ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "QRAPI") +
                    "query_qr?" + string.Format(
                    "id={0}"
                    , Key
                    );
            }
        }

        public string ResponseTextData { get; private set; }


        public ApiGetContentByKey(string key)
        {
            // The key is not checked, so a null key produces an empty id value.
            Key = key;
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            ResponseTextData = response.GetString(null);

        }
    }
}
