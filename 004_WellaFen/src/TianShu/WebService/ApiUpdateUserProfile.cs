using System;
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用来更新用户个性信息的 api。
    ///     此 api 发送更新后的用户属性信息到服务器端。
    /// </summary>
    public class ApiUpdateUserProfile : ApiPostBase
    {
        /// <summary>
        ///     此 api 的基本参数
        /// </summary>
        private readonly String _token;

        /// <summary>
        ///     用户需要推送的属性信息
        /// </summary>
        private readonly UserProfile _profile;

        /// <summary>
        ///     构造一个向服务器推送用户属性的 api
        /// </summary>
        public ApiUpdateUserProfile(String token, UserProfile profile)
        {
            // The token is validated and the profile is stored without checks. The profile becomes
            // the post body.
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            _profile = profile;
        }

        /// <summary>
        ///     此 api 在服务器端的字符串
        /// </summary>
        protected override String RequestUriString
        {
            get { return UApi + "update_profile?" + String.Format("token={0}", _token); }
        }

        /// <summary>
        ///     需要转报文的数据
        /// </summary>
        protected override Object Data
        {
            // The profile object is handed to ApiPostBase to be serialised as the request body.
            get { return _profile; }
        }

        /// <summary>
        ///     此 api 正确执行后服务器端的返回行为。
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
        }
    }
}
