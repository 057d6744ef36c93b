using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    /// <summary>
    /// 通过邮箱查询用户
    /// </summary>
    public class ApiQueryUserIdByEmail : ApiBase
    {
        /// <summary>
        /// Email.
        /// </summary>
        private readonly string _email;

        /// <summary>
        /// User Id. Null means failure in executing.
        /// </summary>
        public string UserId { get; private set; }

        /// <summary>
        /// 通过邮箱查询用户
        /// </summary>
        /// <param name="email"></param>
        public ApiQueryUserIdByEmail(string email)
        {
            _email = email;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + 
                    "query?" + 
                    string.Format("email={0}", System.Uri.EscapeDataString(_email));
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The user id is read from the X-IS-UserID header only.
            UserId = response.GetHeaderValue("X-IS-UserID");
        }
    }
}
