/*
 * Wraps the list_queue request under the DApi root, which takes the same client id and password
 * pair as get_card. Both are checked as S64T strings in the constructor and placed in the query by
 * RequestUriString. HandleOkResponse then loads the XML body into a new CardQueue through
 * HttpBodyAnalyzer.GetXmlData.
 */
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用于获得同步队列排队情况的 API
    /// </summary>
    public class ApiListCardQueue : ApiBase
    {
        #region Fields/Constants

        private readonly string _clientId;
        private readonly string _clientPass;

        #endregion

        #region Construct/Destruct

        /// <summary>
        ///     初始化类
        /// </summary>
        /// <param name="clientId">客户端标识 <see cref="RegisterArgs.ClientId" /></param>
        /// <param name="clientPass">客户端用户口令</param>
        public ApiListCardQueue(string clientId, string clientPass)
        {
            // Validation throws ArgumentException for an empty value or for characters outside
            // letters, digits, '.', '_' and '-'. So a constructed instance holds values that need
            // no URL escaping.
            ParamValidater.Validate(ParamType.S64T, clientId);
            _clientId = clientId;

            ParamValidater.Validate(ParamType.S64T, clientPass);
            _clientPass = clientPass;
        }

        #endregion

        #region Properties/Indexers/Events

        /// <summary>
        ///     得到的队列对象
        /// </summary>
        public CardQueue Queue { get; private set; }

        #endregion

        #region Methods/Interface

        protected override string RequestUriString
        {
            get
            {
                return ApiBase.DApi + "list_queue?" +
                       string.Format("client_id={0}&client_pass={1}", _clientId, _clientPass);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // When the response has no stream, Queue gets the default value for its type.
            // Malformed XML throws from the XML loader instead.
            Queue = HttpBodyAnalyzer.GetXmlData<CardQueue>(response);
        }

        #endregion
    }
}
