/*
 * Posts file bytes to the CCIMAPI upload_file endpoint, with the stoken in the query, and keeps
 * the response text in ResponseText.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
    public class ApiUploadFile: ApiBase
    {
        /// <summary>
        /// 消息Stoken
        /// </summary>
        string Stoken { get; set; }

        public string ResponseText { get; private set; }

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI") +
                    "upload_file?" +string.Format("stoken={0}", Stoken);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ApiUploadFile(string token, byte[] fileBytes)
        {
            // The token argument is used as the stoken. Neither it nor fileBytes is checked here,
            // and the byte array becomes the request body as given.
            Stoken = token;
            PostBytes = fileBytes;
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            ResponseText = response.GetString();
        }
    }
}
