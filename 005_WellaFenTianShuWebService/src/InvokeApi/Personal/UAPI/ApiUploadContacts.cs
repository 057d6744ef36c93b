/*
 * Builds the upload_contact URL from a temporary token alone. This class sets no request body and
 * reads nothing from the reply.
 */
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiUploadContacts : ApiBase
  {
    private readonly string _tempToken;

    public ApiUploadContacts(string temporaryToken)
    {
      _tempToken = temporaryToken;
    }

    protected override string RequestUriString
    {
      get
      {
        return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
               "upload_contact?token=" + _tempToken;
      }
    }
  }
}
