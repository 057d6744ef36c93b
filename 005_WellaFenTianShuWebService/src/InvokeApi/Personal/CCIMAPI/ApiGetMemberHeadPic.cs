/*
 * Requests an ordinary group member's head picture from the CCIMAPI get_member_hpic endpoint,
 * naming the member by one of three key types, and keeps the raw response bytes. Of the query
 * values, only the identifier is URL-escaped; token, gid and the key name are appended as given.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
    /// <summary>
    /// 获取普通群成员头像
    /// </summary>
    class ApiGetMemberHeadPic : ApiBase
    {
        string Token { get; set; }
        string Gid { get; set; }
        /// <summary>
        /// 发送方Uid/Email/Mobile
        /// </summary>
        string UType { get; set; }

        string UTypeValue { get; set; }


        public byte[] ResponesResult { get; private set; }

        protected override string RequestUriString
        {
            get
            {
                // Yields a key such as "&email=" followed by the URL-encoded value.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI") +
                    "get_member_hpic?token=" + Token +
                    "&gid=" + Gid +
                    "&" + UType + "=" + Uri.EscapeDataString(UTypeValue);
            }
        }

        public ApiGetMemberHeadPic(String token, String gid, String utype, String value)
        {
            // Emptiness is checked first, so an empty utype reports the empty-parameter error
            // rather than the utype error.
            if (String.IsNullOrEmpty(token) || String.IsNullOrEmpty(gid) || String.IsNullOrEmpty(utype) || String.IsNullOrEmpty(value))
            {
                throw new ArgumentException("Parameters cannot be empty!");
            }

            // The match is exact and case-sensitive: "email" passes and "Email" throws. utype then
            // becomes the query key itself, so utype "mobile" with value "+86 1" gives
            // &mobile=%2B86%201.
            if (Array.IndexOf(new[] { "uid", "email", "mobile" }, utype) < 0)
            {
                throw new ArgumentException("Utype should be uid/email/mobile!");
            }

            Token = token;
            Gid = gid;
            UType = utype;
            UTypeValue = value;
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            ResponesResult = response.GetContent();
        }
    }
}
