/*
 * Posts a text body to gen_qr on the "QRAPI" root, with host, func, size, margin and time in the
 * query. It keeps the raw response bytes in ResponseTextData.
 */
using System;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.QRAPI
{
    public class ApiGenerateQrByHost : ApiBase
    {
        private string Host { get; set; }
        private string Func { get; set; }
        private int Size { get; set; }
        private int Margin { get; set; }
        private long Time { get; set; }

        protected override string RequestUriString
        {
            get
            {
                // Host and Func go into the query as given, with no escaping, so their text must
                // already be valid in a query.
                return ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "QRAPI") +
                    "gen_qr?" + string.Format(
                    "host={0}&func={1}&size={2}&margin={3}&time={4}"
                    , Host
                    , Func
                    , Size
                    , Margin
                    , Time
                    );
            }
        }

        public byte[] ResponseTextData { get; private set; }


        public ApiGenerateQrByHost(string host, string func, string postBody, int size, int margin, long time)
        {
            Size = size;
            Margin = margin;
            Time = time;
            Host = host;
            Func = func;
            // Only the body is validated; host, func and the numbers are stored without checks.
            // Whitespace-only bodies also throw ArgumentNullException.
            if (string.IsNullOrWhiteSpace(postBody))
                throw new ArgumentNullException("postBody", "postBody cannot be empty.");
            PostBytes = Encoding.UTF8.GetBytes(postBody);

        }


        protected override void HandleOkResponse(HttpWebResponse response)
        {
            ResponseTextData = response.GetContent();

        }
    }
}
