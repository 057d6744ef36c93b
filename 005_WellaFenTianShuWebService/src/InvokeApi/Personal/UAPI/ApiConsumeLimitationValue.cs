namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    /// <summary>
    /// 消耗
    /// </summary>
    public class ApiConsumeLimitationValue : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;
        /// <summary>
        /// String of resources that shall be consumed.
        /// </summary>
        private readonly string _consumeValue;

        /// <summary>
        /// 消耗
        /// </summary>
        /// <param name="token"></param>
        /// <param name="consumeValue"></param>
        public ApiConsumeLimitationValue(string token, string consumeValue)
        {
            _token = token;
            _consumeValue = consumeValue;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // The limit name is always free_cards. consumeValue is passed through unencoded.
                return
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
                    "consume_lite_limit?" +
                    string.Format("token={0}&limit_name=free_cards&consume_value={1}",
                    _token, _consumeValue);
            }
        }
    }
}
