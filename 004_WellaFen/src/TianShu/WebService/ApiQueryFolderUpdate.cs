/*
 * Asks which of the client's folders have changed by sending each folder's name and known revision
 * in one query parameter, then parses the XML answer into FolderUpdateInfos. ClientFolder pairs a
 * name with a revision. The constructor joins the pairs into comma-separated name:revision
 * entries, and RequestUriString escapes that whole string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    public struct ClientFolder
    {
        public string Name { get; private set; }
        public long Revision { get; private set; }
        public ClientFolder(string name, long revision)
            : this()
        {
            Name = name;
            Revision = revision;
        }
    }

    public class ApiQueryFolderUpdate : ApiBase
    {
        private readonly string _token;
        private readonly string _clientFolders;

        public FolderUpdateInfos Infos { get; set; }

        public ApiQueryFolderUpdate(string token, IEnumerable<ClientFolder> clientFolders)
        {
            if (clientFolders == null)
            {
                throw new ArgumentNullException("clientFolders");
            }
            // The sequence is materialised once, so it is enumerated a single time for both the
            // empty check and the join.
            var folders = clientFolders.ToList();
            if (!folders.Any())
            {
                throw new ArgumentException("Client folders cannot be empty.", "clientFolders");
            }
            // Example: folders A at revision 3 and B at revision 7 give A:3,B:7, which is sent
            // escaped as A%3A3%2CB%3A7.
            _clientFolders = folders.Select(i => string.Format("{0}:{1}", i.Name, i.Revision))
                .Aggregate((aggr, e) => aggr + "," + e);

            // The token is checked after the folder list, so a null or empty list is reported
            // before a bad token.
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        protected override string RequestUriString
        {
            get
            {
                return SApi + "query_folder_update?" + string.Format("token={0}&client_folders={1}", _token, Uri.EscapeDataString(_clientFolders));
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            Infos = HttpBodyAnalyzer.GetXmlData<FolderUpdateInfos>(response);
        }
    }
}
