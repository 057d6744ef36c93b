/*
 * Asks the consume_lite_limit endpoint to take an amount from the named quota for a token, and on
 * an OK reply reads the new quota value from a header into Quota.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiQuotaConsume : ApiBase
  {
    public int Quota { get; private set; }

    private readonly string _token;
    /// <summary>
    /// A byte, so one call can consume at most 255.
    /// </summary>
    private readonly byte _valueToConsume;
    private readonly string _quotaName = "free_cards";

    public ApiQuotaConsume(string token, byte valueToConsume)
    {
      _token = token;
      _valueToConsume = valueToConsume;
    }

    protected override string RequestUriString
    {
      get
      {
        return
          ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
          "consume_lite_limit?" + string.Format("token={0}&limit_name={1}&consume_value={2}",
            _token, _quotaName, _valueToConsume);
      }
    }

    protected override void HandleOkResponse(HttpWebResponse response)
    {
      var quota = response.GetHeaderValue("X-IS-Limit-Value");
      // If the header is missing, GetHeaderValue returns an empty string and int.Parse throws
      // FormatException.
      Quota = int.Parse(quota);
    }
  }
}
