/*
 * Deletes a folder by name. The constructor validates the token as S64T and the folder name as
 * S64U, RequestUriString builds the delete_folder query from them, and the OK handler reads
 * nothing from the response.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiDeleteFolder : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;

        public ApiDeleteFolder(string token, string folderName)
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
                return SApi + "delete_folder?" + string.Format("token={0}&folder_name={1}", _token, _folderName);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {

        }
    }
}
