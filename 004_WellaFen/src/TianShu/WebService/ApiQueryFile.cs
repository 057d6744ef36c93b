/*
 * Fetches the metadata of one file and deserializes the XML response into a File object. The using
 * alias makes File refer to the data type rather than System.IO.File. Folder and file names are
 * escaped before they go into the query, and the token is sent as passed after its S64T check.
 */
using System.Net;
using WellaFen.Tianshu.Data;
using File = WellaFen.Tianshu.Data.File;

namespace WellaFen.Tianshu.WebService
{
    public class ApiQueryFile : ApiBase
    {

        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;

        public File File { get; private set; }

        public ApiQueryFile(string token, string folderName, string fileName)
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
                return SApi + "query_file?" + string.Format("token={0}&folder_name={1}&file_name={2}", _token, System.Uri.EscapeDataString(_folderName), System.Uri.EscapeDataString(_fileName));
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            File = HttpBodyAnalyzer.GetXmlData<File>(response);
        }
    }
}
