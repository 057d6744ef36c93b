/*
 * Fetches a card image with the load_card_image request. It passes the validated sync token as the
 * only query parameter and stores the raw response body as ImageData.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用于得到同步用名片图像的 API
    /// </summary>
    public class ApiLoadCardImage : ApiBase
    {
        #region Fields/Constants

        private readonly string _token;

        #endregion

        #region Construct/Destruct

        /// <summary>
        ///     初始化类
        /// </summary>
        /// <param name="token">从 GetCardToken 获得的用于名片同步操作的临时令牌</param>
        public ApiLoadCardImage(string token)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        #endregion

        #region Properties/Indexers/Events

        /// <summary>
        ///     返回的图像数据流
        /// </summary>
        public byte[] ImageData { get; private set; }

        #endregion

        #region Methods/Interface

        protected override string RequestUriString
        {
            get { return ApiBase.DApi + "load_card_image?" + string.Format("token={0}", _token); }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // Content-Length
            var size = int.Parse(HttpHeaderAnalyzer.GetValue(HttpHeader.ContentLength, response));
            // size comes from the Content-Length header parsed just above. GetBytesData uses it
            // only when the stream cannot seek. It stops early if the stream ends first, which
            // leaves the trailing bytes zero.
            ImageData = HttpBodyAnalyzer.GetBytesData(response, size);
        }

        #endregion
    }
}
