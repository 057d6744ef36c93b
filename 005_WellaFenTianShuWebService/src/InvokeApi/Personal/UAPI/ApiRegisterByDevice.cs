/*
 * Builds the reg_device registration URL from a device id and a password, sending the password
 * only as its Encrypt hash and adding language when one was given.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiRegisterByDevice : ApiBase
  {
    // mandatory
    private readonly string _device;
    private readonly string _password;

    // optional
    private readonly string _language;

    public ApiRegisterByDevice(string device, string password, string language = "")
    {
      _device = device;
      _password = password;

      if (!string.IsNullOrEmpty(language))
      {
        _language = language;
      }
    }

    protected override string RequestUriString
    {
      get
      {
        // A null password makes Encrypt throw ArgumentNullException here, when the URL is read,
        // not in the constructor.
        var url = ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
               "reg_device?" + string.Format("device={0}&password={1}",
                 _device,
                 _password.Encrypt());

        if (!string.IsNullOrEmpty(_language))
        {
          url += string.Format("&language={0}", _language);
        }

        return url;
      }
    }
  }
}
