/*
 * Exchanges the current token for a fresh one through update_token, optionally asking for a
 * lifetime. It reads the new token and its expiry from response headers.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiUpdateToken : ApiBase
  {
    private readonly string _token;
    private readonly TimeSpan? _lifeTime;

    public string NewToken { get; private set; }
    public TimeSpan TokenExpires { get; private set; }

    public ApiUpdateToken(string token, TimeSpan? lifetime = null)
    {
      _token = token;
      _lifeTime = lifetime;
    }

    protected override string RequestUriString
    {
      get
      {
        var url =
          ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
          "update_token?" + string.Format("token={0}", _token);

        if (_lifeTime != null)
        {
          // The lifetime is sent in whole seconds with the fraction cut off, so 90.7 seconds
          // becomes life_time=90.
          url += string.Format("&life_time={0}", (int)(_lifeTime.Value.TotalSeconds));
        }

        return url;
      }
    }

    protected override void HandleOkResponse(HttpWebResponse response)
    {
      NewToken = response.GetHeaderValue("X-IS-Token");
      // The header holds seconds since 1970. TimeSpanFromNow turns that into the time remaining,
      // which is negative if the time has already passed.
      TokenExpires = DateTimeUtil.TimeSpanFromNow(response.GetHeaderValue("X-IS-Token-Expires"));
    }
  }
}
