/*
 * Ends a company administrator's session by sending the token to logout under the CorpApi root; no
 * reply data is read, so success simply means Send returns without an exception.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.UAPI
{
    /// <summary>
    /// API：3.公司管理员登出
    /// </summary>
    public class ApiLogout : ApiBase
    {
        private readonly string _token;

        /// <summary>
        /// API_3.公司管理员登出构造函数
        /// </summary>
        /// <param name="token">令牌ID</param>
        public ApiLogout(string token)
        {
            _token = token;
        }

        /// <summary>
        /// 获取请求的Uri
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpApi") + "logout?" + string.Format("token={0}", _token);
            }
        }
    }
}
