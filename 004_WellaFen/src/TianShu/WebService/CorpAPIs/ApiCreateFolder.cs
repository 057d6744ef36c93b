/*
 * Asks the corp sync service to create a folder and exposes the revision the server reports in a
 * response header. The token is validated as S64T and the folder name as S64U before any request
 * is made, and the name is URI-escaped in the address.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService.CorpAPIs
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
            get { return CorpSyncApi + "create_folder?" + string.Format("token={0}&folder_name={1}", _token, System.Uri.EscapeDataString(_folderName)); }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var value = HttpHeaderAnalyzer.GetValue(HttpHeader.Revision, response);
            // A Revision header value that is not a whole number makes long.Parse throw.
            Revision = long.Parse(value);
        }
    }
}
