/*
 * Exchanges a token for a new one, optionally requesting a lifetime, and reads the new token and
 * its expiry from response headers. The expiry arrives as seconds since 1970, and
 * DateTimeUtil.TimeSpanFromNow turns it into a span measured from the current local time.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiUpdateToken : ApiBase
    {
        #region Public Properties

        public string NewToken { get; private set; }
        public TimeSpan TokenExpires { get; private set; }

        #endregion

        #region Constructors

        public ApiUpdateToken(string token, TimeSpan? lifetime = null)
        {
            _token = token;
            _lifeTime = lifetime;
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                var retUri= ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")+"update_token?" + string.Format("token={0}",
                    _token);
                if (_lifeTime != null)
                {
                    // The lifetime is sent in whole seconds, truncated, so 90.7 seconds becomes
                    // life_time=90.
                    retUri += string.Format("&life_time={0}", (int)_lifeTime.Value.TotalSeconds);
                }

                return retUri;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            NewToken = response.GetHeaderValue("X-IS-Token");

            // NewToken is assigned first. If this parse throws, for instance with FormatException
            // when the expiry header is absent and the value is empty, NewToken is already set.
            TokenExpires = DateTimeUtil.TimeSpanFromNow(response.GetHeaderValue("X-IS-Token-Expires"));

        }

        #endregion

        #region Private fields and methods

       private readonly string _token;
       private readonly TimeSpan? _lifeTime;

        #endregion
    }
}
