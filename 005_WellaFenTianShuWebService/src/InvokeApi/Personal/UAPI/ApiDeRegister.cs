namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    /// <summary>
    /// 注销用户帐号
    /// </summary>
    public class ApiDeRegister : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;

        /// <summary>
        /// 注销用户帐号
        /// </summary>
        /// <param name="token"></param>
        public ApiDeRegister(string token)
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
                // The token is the only parameter. There is no response handler, so success is
                // seen only as a non-failing call.
                return
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
                    "deregister_user?" +
                    string.Format("token={0}", _token);
            }
        }
    }
}
