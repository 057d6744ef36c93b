/*
 * Builds the reset_password URL for an escaped email with an optional language. On an OK reply it
 * keeps the X-IS-Email-Portal header in EmailPortal, or an empty string if the header is absent.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiResetPassword : ApiBase
  {
    public string EmailPortal { get; private set; }

    private readonly string _email;
    private readonly string _language;

    public ApiResetPassword(string email, string language = "")
    {
      _email = email;

      if (!string.IsNullOrEmpty(language))
      {
        _language = language;
      }
    }

    protected override string RequestUriString
    {
      get
      {
        // The constructor drops only an empty language, but this check uses IsNullOrWhiteSpace. A
        // value such as "  " is therefore stored yet never sent.
        return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
               "reset_password?" + string.Format("email={0}", System.Uri.EscapeDataString(_email)) +
               (string.IsNullOrWhiteSpace(_language) ? "" : string.Format("&language={0}", _language));
      }
    }

    protected override void HandleOkResponse(HttpWebResponse response)
    {
      EmailPortal = response.GetHeaderValue("X-IS-Email-Portal");
    }
  }
}
