/*
 * Sends a feedback entry to a fixed logging endpoint, carried entirely in the query string. The
 * constructor checks the log id with ParamValidater before storing it. RequestUriString always
 * writes id, version, product and platform, then adds title and content only when they are
 * non-empty.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System.Text;
    using WellaFen.TianShu.VCardProtocal;

    public class ApiUploadFeedback : ApiBase
    {
        private readonly string _logId;
        private readonly string _title;
        private readonly string _content;
        private readonly string _version;
        private readonly string _product;
        private readonly string _platform;

        public ApiUploadFeedback(string product, string platform, string logId, string version, string title = null, string content = null)
        {
            this._product = product;
            this._platform = platform;

            ParamValidater.Validate(ParamType.S64T, logId);
            this._logId = logId;
            this._version = version;
            this._title = title;
            this._content = content;
        }

        protected override string RequestUriString
        {
            get
            {
                // The id, version, product and platform values are appended exactly as they were
                // passed in.
                var sbUrl = new StringBuilder("http://logs.example/sync/upload_feedback?");
                sbUrl.Append(string.Format("id={0}", this._logId));
                sbUrl.Append(string.Format("&version={0}", this._version));
                sbUrl.Append(string.Format("&product={0}", this._product));
                sbUrl.Append(string.Format("&platform={0}", this._platform));

                // Only title and content are percent-escaped here. A null or empty value leaves
                // the parameter out instead of sending "&title=" with nothing after it.
                if (!string.IsNullOrEmpty(this._title))
                {
                    sbUrl.Append(string.Format("&title={0}", System.Uri.EscapeDataString(this._title)));
                }

                if (!string.IsNullOrEmpty(this._content))
                {
                    sbUrl.Append(string.Format("&content={0}", System.Uri.EscapeDataString(this._content)));
                }
                
                return sbUrl.ToString();
            }
        }
    }
}
