using System;
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     报告当前用户状态的 api。
    ///     此 api 发送更新后的用户属性信息到服务器端。
    /// </summary>
    public class ApiReportUserStatus : ApiPostBase
    {
        /// <summary>
        ///     此 api 的基本参数
        /// </summary>
        private readonly String _token;

        /// <summary>
        ///     用户需要推送的属性信息
        /// </summary>
        private readonly UserStatus _userStatus;

        /// <summary>
        ///     构造一个向服务器推送用户属性的 api。
        /// </summary>
        public ApiReportUserStatus(String token, UserStatus userStatus)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            // The status object is neither validated nor null-checked. It is serialised later,
            // through Data.
            _userStatus = userStatus;
        }

        /// <summary>
        ///     此 api 在服务器端的字符串。
        /// </summary>
        protected override String RequestUriString
        {
            // Only the token goes into the URI. The status itself travels in the post body.
            get { return UApi + "report_status?" + String.Format("token={0}", _token); }
        }

        /// <summary>
        ///     此 api 正确执行后服务器端的返回行为。
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
        }

        /// <summary>
        ///     需要转报文的数据
        /// </summary>
        protected override Object Data
        {
            // ApiPostBase serialises this object into the request body.
            get { return _userStatus; }
        }
    }
}
