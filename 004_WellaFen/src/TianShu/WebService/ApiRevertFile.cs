/*
 * Reverts a file to an earlier revision and reports the new revision number the server assigns.
 * The token and names are validated, the names are escaped in the query, and the target revision
 * is sent as file_rev.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiRevertFile : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly string _fileName;
        /// <summary>
        /// _revision is the revision to revert to; the public Revision is the one the server
        /// returns afterwards.
        /// </summary>
        private readonly long _revision;

        public long Revision { get; private set; }

        public ApiRevertFile(string token, string folderName, string fileName, long revision)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
            ParamValidater.Validate(ParamType.S64U, fileName);
            _fileName = fileName;
            _revision = revision;
        }

        protected override string RequestUriString
        {
            get
            {
                return SApi + "revert_file?" + string.Format("token={0}&folder_name={1}&file_name={2}&file_rev={3}",
                    _token, Uri.EscapeDataString(_folderName), Uri.EscapeDataString(_fileName), _revision);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            try
            {
                // Any failure in reading or parsing the header, a missing header included, is
                // caught and logged, so Revision stays 0 and no exception leaves the handler.
                Revision = long.Parse(HttpHeaderAnalyzer.GetValue(HttpHeader.Revision, response));

                Console.WriteLine("Revert File done!");
                Console.WriteLine("Revision : {0}", Revision);
            }
            catch (Exception e)
            {
                Console.WriteLine("Revision format error : {0}", e.Message);
            }
        }
    }
}
