/*
 * Tells the personal uapi service to consume an amount from the free_cards limit of the token's
 * account.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiConsumeLimitationValue : ApiBase
    {
        private readonly string _token;
        private readonly string _consumeValue;

        public ApiConsumeLimitationValue(string token, string consumeValue)
        {
            this._token = token;
            this._consumeValue = consumeValue;
        }

        protected override string RequestUriString
        {
            get
            {
                // The limit name is fixed in the query. consumeValue is inserted as the caller's
                // string without parsing or escaping, and no response data is read.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + string.Format(
                    "consume_lite_limit?token={0}&limit_name=free_cards&consume_value={1}",
                    this._token,
                    this._consumeValue);
            }
        }
    }
}
