/*
 * Asks the personal "QRAPI" service to render a QR code from caller-supplied text. The constructor
 * encodes the text as the UTF-8 request body in PostBytes, RequestUriString adds size and margin,
 * and the raw response bytes end up in ResponseTextData.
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

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                var url = string.Format("{0}gen_custom_qr?", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "QRAPI"));
                url += string.Format("size={0}&margin={1}", Size, Margin);
                return url;
            }
        }

        #endregion

        public byte[] ResponseTextData { get; private set; }

        public ApiGenerateCustomQr(string postBody, int size, int margin)
        {
            Size = size;
            Margin = margin;
            // Whitespace-only text is rejected like null, with ArgumentNullException; Size and
            // Margin are already assigned by then.
            if (string.IsNullOrWhiteSpace(postBody))
            {
                throw new ArgumentNullException("postBody", "postBody cannot be empty.");
            }
            PostBytes = Encoding.UTF8.GetBytes(postBody);
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            ResponseTextData = response.GetContent();
        }
    };
}
