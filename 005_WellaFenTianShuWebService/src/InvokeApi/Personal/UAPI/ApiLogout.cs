namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    /// <summary>
    /// 退出登录
    /// </summary>
    public class ApiLogout : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <param name="token"></param>
        public ApiLogout(string token)
        {
            _token = token;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // The token is the only parameter. No response data is read.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
                    "logout?" +
                    string.Format("token={0}", _token);
            }
        }
    }
}
