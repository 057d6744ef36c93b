/*
 * Wraps the get_card request, which obtains the temporary sync token. The constructor checks the
 * client id and password as S64T strings. RequestUriString places them in the query under the DApi
 * root. HandleOkResponse stores the whole text body as Token, which stays null until
 * HandleOkResponse runs.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用于本地名片夹同步操作的API，用于获得同步操作的临时令牌
    /// </summary>
    public class ApiGetCard : ApiBase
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
        public ApiGetCard(string clientId, string clientPass)
        {
            // S64T accepts 1 to 64 characters from letters, digits, '.', '_' and '-'. An empty
            // value, a longer value or any other character throws ArgumentException before the
            // field is set.
            ParamValidater.Validate(ParamType.S64T, clientId);
            _clientId = clientId;

            ParamValidater.Validate(ParamType.S64T, clientPass);
            _clientPass = clientPass;
        }

        #endregion

        #region Properties/Indexers/Events

        /// <summary>
        ///     同步操作的临时令牌
        /// </summary>
        public string Token { get; private set; }

        #endregion

        #region Methods/Interface

        protected override string RequestUriString
        {
            get
            {
                // The values are put in the query without escaping. The S64T check limits them to
                // letters, digits, '.', '_' and '-', and none of these change under URL escaping.
                return ApiBase.DApi + "get_card?" +
                       string.Format("client_id={0}&client_pass={1}", _clientId, _clientPass);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The body is read in full as text. If there is no response stream, Token becomes an
            // empty string rather than null.
            Token = HttpBodyAnalyzer.GetTextData(response);
        }

        #endregion
    }
}
