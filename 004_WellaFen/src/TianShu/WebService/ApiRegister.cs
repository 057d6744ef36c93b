/*
 * Builds the two account registration requests for the user API: one registers by device id and
 * password, the other by email and password with up to four optional fields. Each constructor
 * checks its arguments with ParamValidater and stores an optional value only when it is non-empty,
 * so an unused option leaves its field null. RequestUriString puts the required pairs first and
 * appends an optional pair only for a field that is set. After an OK response, the device variant
 * reads nothing and the email variant copies the EmailPortal header.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     利用设备ID在WebService上注册账户的API封装
    /// </summary>
    /// <remarks>
    ///     GUID的以及macAddress的账户注册，都是用这个API来完成。
    /// </remarks>
    public class ApiRegisterByDevice : ApiBase
    {
        private readonly String _device;
        /// <summary>
        /// Kept as given. Encrypt is applied only when the URI is built, each time RequestUriString
        /// is read.
        /// </summary>
        private readonly String _password;
        /// <summary>
        /// Stays null unless a non-empty language reaches the constructor, which keeps the language
        /// pair out of the URI.
        /// </summary>
        private readonly String _language;

        /// <param name="device">设备ID或macAddress，可由客户端的api获得。</param>
        /// <param name="password">账户的密码。</param>
        /// <param name="language">账户所属的语言，缺省状态下采用系统语言。</param>
        public ApiRegisterByDevice(String device, String password, String language = "")
        {
            ParamValidater.Validate(ParamType.S64T, device);
            _device = device;
            ParamValidater.ValidatePassword(password);
            _password = password;
            // The empty default counts as not given, so it is not checked and the field stays
            // null. For example, ("dev1", pwd) gives a URI with only device and password, while
            // ("dev1", pwd, "en") adds "&language=en".
            if (!String.IsNullOrEmpty(language))
            {
                ParamValidater.Validate(ParamType.S64E, language);
                _language = language;
            }
        }

        /// <summary>
        ///     <para>利用设备ID在WebService上注册账户的API字符串。</para>
        ///     <para>
        ///         字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query) 来动态的确定参数。
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     此 api 必需包含 2 个参数，分别为 device 和 password 。
        /// </remarks>
        protected override String RequestUriString
        {
            get
            {
                // The query always starts with device and password. The stored password is never
                // replaced by its encrypted form.
                var uri = UApi + "reg_device?" + String.Format("device={0}&password={1}", _device, _password.Encrypt());
                // This test matches the constructor's, so a value that was not checked there is
                // never sent.
                if (!String.IsNullOrEmpty(_language))
                {
                    uri += String.Format("&language={0}", _language);
                }
                return uri;
            }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 仅在正确的情况下返回，不会返回报文的 Header 和 Body。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
        }
    }

    /// <summary>
    ///     利用 Email 在 WebService 上注册账户的 API 封装。
    /// </summary>
    /// <remarks>
    ///     Email 是企业账户的主体，也是最重要的账户注册方式。
    /// </remarks>
    public class ApiRegisterByEmail : ApiBase
    {
        private readonly String _email;
        private readonly String _password;
        private readonly String _firstName;
        private readonly String _lastName;
        private readonly String _mobile;
        private readonly String _language;

        /// <summary>
        ///     服务器生成的激活账户的URL。
        /// </summary>
        public String EmailPortal { get; private set; }

        /// <summary>
        ///     构造用于账户注册的 API 实例。
        /// </summary>
        public ApiRegisterByEmail(
            String email,
            String password,
            String firstName = "",
            String lastName = "",
            String language = "",
            String mobile = ""
            )
        {
            // Email and password are required and are always checked. Each optional below is
            // checked only when it is non-empty.
            ParamValidater.Validate(ParamType.S64E, email);
            _email = email;
            ParamValidater.ValidatePassword(password);
            _password = password;
            if (!String.IsNullOrEmpty(firstName))
            {
                ParamValidater.Validate(ParamType.S64U, firstName);
                _firstName = firstName;
            }
            if (!String.IsNullOrEmpty(lastName))
            {
                ParamValidater.Validate(ParamType.S64U, lastName);
                _lastName = lastName;
            }
            if (!String.IsNullOrEmpty(language))
            {
                ParamValidater.Validate(ParamType.S64E, language);
                _language = language;
            }
            if (!String.IsNullOrEmpty(mobile))
            {
                ParamValidater.Validate(ParamType.S64T, mobile);
                _mobile = mobile;
            }
        }

        /// <summary>
        ///     <para>利用 Email 在WebService 上注册账户的 API 字符串。</para>
        ///     <para>
        ///         字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query) 来动态的确定参数。
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     此 api 必需包含 2 个参数，分别为 email 和 password ，另外 4 个参数选填。
        /// </remarks>
        protected override String RequestUriString
        {
            get
            {
                // Required pairs come first, and optional pairs follow in a fixed order:
                // first_name, last_name, mobile, then language. This differs from the
                // constructor's parameter order, where language comes before mobile.
                var uri = UApi + "reg_email?" +
                    String.Format(
                        "email={0}&password={1}",
                        _email,
                        _password.Encrypt());
                // Names go through Uri.EscapeDataString, so "Ann Lee" is sent as "Ann%20Lee" and
                // characters such as '&' or '=' cannot split the query. Mobile and language are
                // appended as stored.
                if (!String.IsNullOrEmpty(_firstName))
                {
                    uri += String.Format("&first_name={0}", Uri.EscapeDataString(_firstName));
                }
                if (!String.IsNullOrEmpty(_lastName))
                {
                    uri += String.Format("&last_name={0}", Uri.EscapeDataString(_lastName));
                }
                if (!String.IsNullOrEmpty(_mobile))
                {
                    uri += String.Format("&mobile={0}", _mobile);
                }
                if (!String.IsNullOrEmpty(_language))
                {
                    uri += String.Format("&language={0}", _language);
                }
                return uri;
            }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        ///     <para>此 api 会将服务器端生成的激活账户的 URL PORTAL 返回。</para>
        /// </summary>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The activation address comes only from a response header. Nothing is read from the
            // body.
            EmailPortal = HttpHeaderAnalyzer.GetValue(HttpHeader.EmailPortal, response);
        }
    }
}
