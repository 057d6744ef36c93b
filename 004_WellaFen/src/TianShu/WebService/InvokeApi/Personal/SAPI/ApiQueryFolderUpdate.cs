/*
 * Asks which of the client's folders have changed, sending each folder name with the revision the
 * client holds. ClientFolder carries one name/revision pair. The ApiQueryFolderUpdate constructor
 * joins all pairs into one list, RequestUriString escapes that list into the query, and
 * HandleOkResponse parses the answer into FolderUpdateInfos.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;
    using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

    public struct ClientFolder
    {
        public string Name { get; private set; }

        public long Revision { get; private set; }

        public ClientFolder(string name, long revision)
        {
            // Setting the whole struct to its default first gives every backing field a value. The
            // definite-assignment rules require that before the auto-property setters may run in a
            // struct constructor.
            this = new ClientFolder();
            Name = name;
            Revision = revision;
        }
    }

    public class ApiQueryFolderUpdate : ApiBase
    {
        private readonly string _token;

        public FolderUpdateInfos Infos { get; set; }

        private readonly string _clientFolders;

        public ApiQueryFolderUpdate(string token, IEnumerable<ClientFolder> clientFolders)
        {
            if (clientFolders == null)
            {
                throw new ArgumentNullException("clientFolders");
            }

            // The sequence is materialized once so it is enumerated a single time. The empty check
            // must come before Aggregate, which throws on an empty sequence when no seed is given.
            var folderList = clientFolders.ToList();
            if (!folderList.Any())
            {
                throw new ArgumentException("Client folders cannot be empty.", "clientFolders");
            }

            // Folders ("Docs", 12) and ("Photos", 3) give "Docs:12,Photos:3", which
            // RequestUriString later escapes to "Docs%3A12%2CPhotos%3A3".
            this._clientFolders =
                folderList.Select(i => string.Format("{0}:{1}", i.Name, i.Revision)).Aggregate((aggr, e) => aggr + "," + e);
            this._token = token;
        }

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + string.Format(
                    "query_folder_update?token={0}&client_folders={1}",
                    this._token,
                    Uri.EscapeDataString(this._clientFolders));
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            this.Infos = new FolderUpdateInfos(response.GetString());
        }
    }
}
