/*
 * Creates a folder by name and reads the server's new revision number from the Revision response
 * header. The token and folder name are validated in the constructor. HandleOkResponse parses the
 * header with long.Parse, so a missing or non-numeric header throws out of the handler instead of
 * leaving Revision at 0.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiCreateFolder : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;

        public long Revision { get; private set; }

        public ApiCreateFolder(string token, string folderName)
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
                return SApi + "create_folder?" + string.Format("token={0}&folder_name={1}", _token, _folderName);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var revision = HttpHeaderAnalyzer.GetValue(HttpHeader.Revision, response);
            Revision = long.Parse(revision);
        }
    }
}
