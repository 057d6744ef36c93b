/*
 * Lists the files of one folder. The constructor validates the token and folder name,
 * RequestUriString builds list_files with the folder name unescaped, and HandleOkResponse
 * deserializes the XML body into a FileList through HttpBodyAnalyzer.
 */
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    public class ApiListFiles : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;

        public FileList FileList { get; private set; }

        public ApiListFiles(string token, string folderName)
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
                return SApi + "list_files?" + string.Format("token={0}&folder_name={1}", _token, _folderName);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            FileList = HttpBodyAnalyzer.GetXmlData<FileList>(response);
        }
    }
}
