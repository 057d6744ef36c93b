/*
 * Requests a QR image from the personal "QRAPI" gen_qr endpoint. Host, func, size, margin and time
 * go into the query string, the caller's text is sent as a UTF-8 body through PostBytes, and the
 * response bytes are kept in ResponseTextData.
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

        #region Implementation of ApiBase

        protected override string RequestUriString   
        {
            get
            {
                var url = string.Format("{0}gen_qr?", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "QRAPI"));
                // All five parameters are always sent, even when a number is zero or a string is
                // null, which string.Format writes as an empty value.
                url += string.Format("host={0}&func={1}&size={2}&margin={3}&time={4}", Host, Func, Size, Margin, Time);
                return url;
            }
        }

        #endregion

        public byte[] ResponseTextData { get; private set; }

        public ApiGenerateQrByHost(string host, string func, string postBody , int size, int margin, long time)
        {
            Size = size;
            Margin = margin;
            Time = time;
            Host = host;
            Func = func;
            // Null, empty or whitespace-only text throws ArgumentNullException after the other
            // properties are set.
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
    }
}
