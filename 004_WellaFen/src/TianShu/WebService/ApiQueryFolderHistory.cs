/*
 * Fetches a folder's revision history and deserializes the XML body into a FolderRevisionList. The
 * token is checked as S64T and the folder name as S64U, and both go into the query as given,
 * without escaping.
 */
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    public class ApiQueryFolderHistory : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;

        public FolderRevisionList FolderRevisionList { get; private set; }

        public ApiQueryFolderHistory(string token, string folderName)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
        }

        protected override string RequestUriString
        {
            get
            {
                return SApi + "query_folder_history?" + string.Format("token={0}&folder_name={1}", _token, _folderName);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            FolderRevisionList = HttpBodyAnalyzer.GetXmlData<FolderRevisionList>(response);
        }
    }
}
