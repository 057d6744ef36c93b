/*
 * Builds the user_info query URL from a single token. On an OK reply it reads the whole body as
 * UTF-8 text and passes it to the UserInfo constructor, exposing the parsed result through
 * UserInfo.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.User;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiQueryUserInfo : ApiBase
  {
    public UserInfo UserInfo { get; private set; }

    private readonly string _token;

    public ApiQueryUserInfo(string token)
    {
      _token = token;
    }

    protected override string RequestUriString
    {
      get
      {
        return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
               "user_info?" + string.Format("token={0}", _token);
      }
    }

    protected override void HandleOkResponse(HttpWebResponse response)
    {
      UserInfo = new UserInfo(response.GetString());
    }
  }
}
