/*
 * Sends a user status to report_status for a token, with the status serialised to XML and encoded
 * as UTF-8 as the request body.
 */
using System.Text;
using WellaFen.TianShu.WebService.RequestEntity.Personal.User;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
  public class ApiReportUserStatus : ApiBase
  {
    private readonly string _token;

    public ApiReportUserStatus(string token, UserStatus userStatus)
    {
      _token = token;
      // The XML is generated once here, so later changes to userStatus do not reach the request.
      PostBytes = Encoding.UTF8.GetBytes(userStatus.GenerateXml());
    }

    protected override string RequestUriString
    {
      get
      {
        return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi") +
               "report_status?" + string.Format("token={0}", _token);
      }
    }
  }
}
