/*
 * Fetches one folder's details as a Folder deserialized from the XML response. Only the folder
 * name is escaped in the query, and the token is inserted as passed after its S64T check. The
 * query has just the token and folder_name parameters.
 */
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    public class ApiQueryFolder : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;

        public Folder Folder { get; private set; }

        public ApiQueryFolder(string token, string folderName)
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
                return SApi + "query_folder?" + string.Format("token={0}&folder_name={1}", _token, System.Uri.EscapeDataString(_folderName));
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            Folder = HttpBodyAnalyzer.GetXmlData<Folder>(response);
        }
    }
}
