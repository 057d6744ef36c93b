using System;
using System.IO;
using System.Net;

namespace WellaFen.Tianshu.WebService.UserAPIs
{
    /// <summary>
    ///     使用现有的token与其它交互对象共享token的api
    /// </summary>
    public class ApiAddToken : ApiBase
    {
        /// <summary>
        /// 进行此操作所要使用的token。
        /// </summary>
        private readonly String _token;

        /// <summary>
        /// 新的token
        /// </summary>
        public String NewToken { get; private set; }

        /// <summary>
        /// 当前token的剩余生命周期
        /// </summary>
        public TimeSpan TokenExpires { get; private set; }

        /// <summary>
        /// 使用现有的token与其它交互对象共享token的api
        /// </summary>
        /// <param name="token">现有的token。</param>
        public ApiAddToken(String token)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        /// <summary>
        ///     <para>共享 token api 在服务器端的字符串。</para>
        ///     <para>
        ///         字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query) 来动态的确定参数。
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     此 api 必需包含 token 1 个参数。
        /// </remarks>
        protected override String RequestUriString
        {
            get {return UApi + "add_token?" + String.Format("token={0}", _token);}
        }

        /// <summary>
        /// The body is a small brace-wrapped key:value text that is parsed by hand, with no JSON
        /// library. The reader is never disposed.
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var streamReader = new StreamReader(response.GetResponseStream());
            var content = streamReader.ReadToEnd();
            // Braces are removed and the text is split on CR, LF and commas, so each piece should
            // be a single "key":value pair.
            var pieces = content.Replace("{", "").Replace("}","").Split(new[] { '\r', '\n', ',' });
            foreach (var piece in pieces)
            {
                if(String.IsNullOrEmpty(piece)) continue;
                var index = piece.IndexOf(':');
                // Pieces without a colon are skipped. A value that contains a colon is cut at the
                // first one, because only keyValue[1] is used.
                if(index < 0) continue;
                var keyValue = piece.Split(new[] {':'});
                // Matching uses Contains, so the order of the checks matters: any key containing
                // "token" is taken as the token before exptime is tried.
                if (keyValue[0].Contains("token"))
                {
                    NewToken = keyValue[1].Replace("\"", "");
                }
                else if (keyValue[0].Contains("exptime"))
                {
                    // exptime is a number of seconds, with quotes removed. For example, "3600"
                    // becomes one hour. A non-numeric value makes Int32.Parse throw.
                    TokenExpires = new TimeSpan(0,0,Int32.Parse(keyValue[1].Replace("\"", "")));
                }
            }
        }
    }
}
