/*
 * Lists the folders of the corp sync account for a validated token. The XML reply is deserialized
 * into a FolderList through HttpBodyAnalyzer.
 */
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    /// <summary>
    /// Api “录客自动同步” - “列出所有目录”
    /// </summary>
    public class ApiListFolders : ApiBase
    {
        private readonly string _token = null;

        public FolderList FolderList { get; private set; }

        public ApiListFolders(string token)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token; 
        }

        protected override string RequestUriString
        {
            get { return CorpSyncApi + "list_folders?" + string.Format("token={0}", _token); }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // This is the only place FolderList is assigned, so it is null before an OK reply is
            // handled.
            FolderList = HttpBodyAnalyzer.GetXmlData<FolderList>(response);
        }
    }
}
