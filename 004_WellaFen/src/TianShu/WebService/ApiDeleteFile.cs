/*
 * Deletes one file from a folder, sending the current time as delete_time along with the caller's
 * client revision, and records the revision the server returns. The token, folder name and file
 * name are validated up front. The response handler leaves Revision at 0 when the header is
 * missing, and logs rather than throws when the header is not a number.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiDeleteFile : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;
        private readonly long _clientRevision;

        public long Revision { get; private set; }

        public ApiDeleteFile(string token, string folderName,
            string fileName, long clientRevision)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
            ParamValidater.Validate(ParamType.S64U, fileName);
            _fileName = fileName;
            _clientRevision = clientRevision;
        }

        protected override string RequestUriString
        {
            get
            {
                // delete_time is computed each time the URI is read, so building the request again
                // later sends a later time.
                return SApi + "delete_file?" +
                    string.Format("token={0}&folder_name={1}&file_name={2}&delete_time={3}&client_revision={4}",
                    _token, _folderName, _fileName, DateTimeHelper.GetSecondsFrom1970(DateTime.Now, false), _clientRevision);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var revision = HttpHeaderAnalyzer.GetValue(HttpHeader.Revision, response);
            // Any exception from parsing, such as a non-numeric or too-large value, is caught and
            // written to the console, and Revision stays 0.
            if (!string.IsNullOrEmpty(revision))
            {
                try
                {
                    Revision = long.Parse(revision);

                    Console.WriteLine("Delete File done!");
                    Console.WriteLine("Revision : {0}", Revision);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Revision format error : {0}", e.Message);
                }
            }
        }
    }
}
