/*
 * Requests a folder's batch updates from the server and parses the UTF-8 response body into a list
 * of BatchInfo objects. The constructor validates its inputs and forces list-only mode for one
 * specific folder name. RequestUriString adds target_revision and only_list=1 when they are set.
 * HandleOkResponse opens the body stream, skips leading empty lines and the first non-empty line,
 * and passes the rest to BatchInfo.ParsePackage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{

    public class ApiBatchUpdate : ApiBase
    {
        private readonly string _token;
        private readonly string _folderName;
        private readonly long _clientRevision;
        private readonly long? _targetRevision;
        /// <summary>
        /// When true the query carries only_list=1; it is set either by the caller or by the
        /// folder-name check in the constructor.
        /// </summary>
        private readonly bool _onlyGetList;

        public List<BatchInfo> BatchInfos { get; private set; }

        public ApiBatchUpdate(string token, string folderName,
            long clientRevision, long? targetRevision = null, bool onlyGetList = false)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
            _clientRevision = clientRevision;
            _targetRevision = targetRevision;
            _onlyGetList = onlyGetList;
            // This one folder is always requested in list-only mode, whatever onlyGetList was
            // passed.
            if (folderName == "CamCard_Image")
            {
                _onlyGetList = true;
            }
        }

        protected override string RequestUriString
        {
            get
            {
                var uriString = SApi + "batch_update?" +
                    string.Format("token={0}&folder_name={1}&client_revision={2}",
                    _token, _folderName, _clientRevision);
                if (_targetRevision != null)
                {
                    uriString += string.Format("&target_revision={0}", _targetRevision);
                }
                if (_onlyGetList)
                {
                    uriString += string.Format("&only_list=1");
                }
                return uriString;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            var responseStream = response.GetResponseStream();
            // With no stream, BatchInfos is left unset rather than empty.
            if (responseStream == null)
            {
                return;
            }
            using (var reader = new StreamReader(responseStream, Encoding.UTF8))
            {
                this.ParseBatchInfo(reader);
            }
        }

        private void ParseBatchInfo(TextReader reader)
        {
            // A new list is made on each parse, so a repeated parse never appends to an older
            // result.
            BatchInfos = new List<BatchInfo>();
            // read the first line which has no meaning
            string line;
            // Empty lines are skipped, and the loop stops after reading the first non-empty line,
            // which is discarded. A null at end of stream also stops it, and ParsePackage then
            // receives an exhausted reader.
            do
            {
                line = reader.ReadLine();
            }
            while (line == string.Empty);
            foreach (var batchInfo in WellaFen.Tianshu.Data.BatchInfo.ParsePackage(reader))
            {
                BatchInfos.Add(batchInfo);
            }
        }
    }
}
