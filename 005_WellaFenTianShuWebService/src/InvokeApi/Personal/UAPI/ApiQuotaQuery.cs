/*
 * Reads the current state of the named quota for a token from get_lite_limit. Unlike the bonus and
 * consume calls, it takes the reply body rather than a header and parses it as UTF-8 text into
 * QuotaInfo.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.User;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiQuotaQuery : ApiBase
  {
    public QuotaInfo QuotaInfo { get; private set; }

    private readonly string _token;
    private readonly string _quotaName = "free_cards";

    public ApiQuotaQuery(string token)
    {
      _token = token;
    }

    protected override string RequestUriString
    {
      get
      {
        return
          ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
          "get_lite_limit?" + string.Format("token={0}&limit_name={1}",
            _token, _quotaName);
      }
    }

    protected override void HandleOkResponse(HttpWebResponse response)
    {
      QuotaInfo = new QuotaInfo(response.GetString());
    }
  }
}
