/*
 * Requests a high-definition head picture from the CCIMAPI get_high_definition_hpic endpoint for a
 * token, gid and uid, and keeps the raw response bytes in ResponesResult.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
    /// <summary>
    /// 获取高清好友头像
    /// </summary>
    public class ApiGetHighDefinitionHpic : ApiBase
    {
        /// <summary>
        /// 用户token
        /// </summary>
        string Token { get; set; }

        /// <summary>
        /// 业务系统gid
        /// </summary>
        string Gid { get; set; }

        /// <summary>
        /// 要查询的uid
        /// </summary>
        string Uid { get; set; }

        public byte[] ResponesResult { get; private set; }

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI") +
                    "get_high_definition_hpic?token=" + Token +
                    "&gid=" + Gid +
                    "&uid=" + Uid;
            }
        }

        public ApiGetHighDefinitionHpic(String token, String gid, String uid)
        {
            // All three values are required. A null or empty one throws ArgumentException rather
            // than ArgumentNullException, and then no property is set. The values are concatenated
            // into the URL as given.
            if (String.IsNullOrEmpty(token) || String.IsNullOrEmpty(gid) || String.IsNullOrEmpty(uid))
            {
                throw new ArgumentException("Parameters cannot be empty!");
            }

            Token = token;
            Gid = gid;
            Uid = uid;
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            ResponesResult = response.GetContent();
        }
    }
}
