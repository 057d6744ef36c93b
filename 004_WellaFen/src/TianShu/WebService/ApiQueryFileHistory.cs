/*
 * Fetches the revision history of one file as a FileRevisionList parsed from the XML response
 * body. The constructor validates the token and both names, and RequestUriString escapes the
 * folder and file names with Uri.EscapeDataString. Names containing spaces or ampersands therefore
 * reach the server as single parameter values.
 */
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    public class ApiQueryFileHistory : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;

        public FileRevisionList FileRevisionList { get; private set; }

        public ApiQueryFileHistory(string token, string folderName, string fileName)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
            ParamValidater.Validate(ParamType.S64U, fileName);
            _fileName = fileName;
        }

        protected override string RequestUriString
        {
            get
            {
                return SApi + "query_file_history?" + string.Format("token={0}&folder_name={1}&file_name={2}", _token, System.Uri.EscapeDataString(_folderName), System.Uri.EscapeDataString(_fileName));
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            FileRevisionList = HttpBodyAnalyzer.GetXmlData<FileRevisionList>(response);
        }
    }
}
