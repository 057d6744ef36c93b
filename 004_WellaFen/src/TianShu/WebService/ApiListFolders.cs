/*
 * Lists folders using only a validated token and deserializes the XML response body into
 * FolderList. The query carries just the token, so no folder filter is sent.
 */
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    public class ApiListFolders : ApiBase
    {
        private readonly string _token;

        public FolderList FolderList { get; private set; }

        public ApiListFolders(string token)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        protected override string RequestUriString
        {
            get
            {
                return SApi + "list_folders?" + string.Format("token={0}", _token);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            FolderList = HttpBodyAnalyzer.GetXmlData<FolderList>(response);
        }
    }
}
