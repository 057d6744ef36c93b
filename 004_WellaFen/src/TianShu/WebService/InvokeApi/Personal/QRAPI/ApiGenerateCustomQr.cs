/*
 * Posts a text body to gen_custom_qr on the "QRAPI" root, with size and margin in the query. It
 * keeps the raw response bytes in ResponseTextData.
 */
using System;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.QRAPI
{
    public class ApiGenerateCustomQr : ApiBase
    {
        private int Size { get; set; }
        private int Margin { get; set; }

        protected override string RequestUriString
        {
            get
            {
                return ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "QRAPI") +
                    "gen_custom_qr?" + string.Format(
                    "size={0}&margin={1}"
                    , Size
                    , Margin
                    );
            }
        }

        public byte[] ResponseTextData { get; private set; }


        public ApiGenerateCustomQr(string postBody, int size, int margin)
        {
            Size = size;
            Margin = margin;

            // Null, empty and whitespace-only bodies are all rejected with ArgumentNullException.
            // Size and margin are not range-checked.
            if (string.IsNullOrWhiteSpace(postBody))
                throw new ArgumentNullException("postBody", "postBody cannot be empty.");
            PostBytes = Encoding.UTF8.GetBytes(postBody);

        }


        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // Despite the property name, the bytes are stored undecoded.
            ResponseTextData = response.GetContent();

        }
    }
}
