/*
 * Asks the add_lite_limit endpoint to add to the named quota for a token, giving a reason code,
 * and reads the resulting quota value from a response header into Quota.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Common;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiQuotaBonus : ApiBase
  {
    public int Quota { get; private set; }

    private readonly string _token;
    private readonly QuotaBonusReason _reason;
    private readonly string _quotaName = "free_cards";

    public ApiQuotaBonus(string token, QuotaBonusReason reason)
    {
      _token = token;
      _reason = reason;
    }

    protected override string RequestUriString
    {
      get
      {
        // The enum is sent as its integer value, so renumbering or reordering QuotaBonusReason
        // changes what the server receives.
        return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") + "add_lite_limit?" +
               string.Format("token={0}&limit_name={1}&reason={2}",
                 _token, _quotaName, (int)_reason);
      }
    }

    protected override void HandleOkResponse(HttpWebResponse response)
    {
      var quota = response.GetHeaderValue("X-IS-Limit-Value");
      Quota = int.Parse(quota);
    }
  }
}
