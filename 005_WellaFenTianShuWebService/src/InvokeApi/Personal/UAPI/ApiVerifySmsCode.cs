/*
 * Checks an SMS verification code for an area code, a mobile number and a reason through
 * verify_sms_vcode. On an OK reply it keeps the X-IS-SMS-Token header in SmsToken, which is empty
 * if the header is absent.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiVerifySmsCode : ApiBase
  {
    private readonly string _areaCode;
    private readonly string _mobile;
    private readonly string _reason;
    private readonly string _vcode;

    public string SmsToken { get; private set; }

    /// <summary>
    /// The parameter order is vcode then reason, the reverse of their order in the query string, so
    /// positional callers must follow this signature.
    /// </summary>
    public ApiVerifySmsCode(string areaCode, string mobile, string vcode, string reason)
    {
      _areaCode = areaCode;
      _mobile = mobile;
      _reason = reason;
      _vcode = vcode;
    }

    protected override string RequestUriString
    {
      get
      {
        return
          ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
          "verify_sms_vcode?" + string.Format("area_code={0}&mobile={1}&reason={2}&vcode={3}",
                                              _areaCode, _mobile, _reason, _vcode);
      }
    }

    protected override void HandleOkResponse(System.Net.HttpWebResponse response)
    {
      SmsToken = response.GetHeaderValue("X-IS-SMS-Token");
    }
  }
}
