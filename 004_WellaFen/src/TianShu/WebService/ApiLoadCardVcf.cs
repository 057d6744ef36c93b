/*
 * Fetches a card's vCard text with the load_card_vcf request. The constructor validates the sync
 * token, RequestUriString sends it as the only query parameter, and HandleOkResponse keeps the
 * whole body as VcfData.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用于得到同步用名片信息的 API
    /// </summary>
    public class ApiLoadCardVcf : ApiBase
    {
        #region Fields/Constants

        private readonly string _token;

        #endregion

        #region Construct/Destruct

        /// <summary>
        ///     初始化类
        /// </summary>
        /// <param name="token">从 GetCardToken 获得的用于名片同步操作的临时令牌</param>
        public ApiLoadCardVcf(string token)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        #endregion

        #region Properties/Indexers/Events

        /// <summary>
        ///     返回的名片信息
        /// </summary>
        public string VcfData { get; private set; }

        #endregion

        #region Methods/Interface

        protected override string RequestUriString
        {
            get { return ApiBase.DApi + "load_card_vcf?" + string.Format("token={0}", _token); }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // If there is no response stream, VcfData becomes an empty string rather than null.
            VcfData = HttpBodyAnalyzer.GetTextData(response);
        }

        #endregion
    }
}
