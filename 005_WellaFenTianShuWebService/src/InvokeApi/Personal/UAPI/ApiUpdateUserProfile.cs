/*
 * Posts a user profile to update_profile for a token. The profile is serialised to UTF-8 XML once,
 * in the constructor, so later edits to the profile object are not sent.
 */
using System.Text;
using WellaFen.TianShu.WebService.RequestEntity.Personal.User;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiUpdateUserProfile : ApiBase
  {
    private readonly string _token;

    public ApiUpdateUserProfile(string token, UserProfile profile)
    {
      _token = token;
      PostBytes = Encoding.UTF8.GetBytes(profile.GenerateXml());
    }

    protected override string RequestUriString
    {
      get
      {
        return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
               "update_profile?" + string.Format("token={0}", _token);
      }
    }
  }
}
