using System.Collections.Generic;
using System.Linq;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// A folder name paired with the revision the client currently holds. It is used to ask the
    /// server what changed since then.
    /// </summary>
    public struct ClientFolder
    {
        /// <summary>
        /// Name of the folder.
        /// 
        /// Note that Aggregate name (i.e. "_summary.sync") is not compatible with this interface.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Current revision number of the folder.
        /// </summary>
        public long Revision { get; private set; }

        public ClientFolder(string name, long revision)
            : this()
        {
            Name = name;
            Revision = revision;
        }
    }

    /// <summary>
    /// 查询更新文件夹
    /// </summary>
    public class ApiQueryFolderUpdate: ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;
        /// <summary>
        /// String versions of the current folders and revisions, delimited by ','s.
        /// </summary>
        private readonly string _clientFolders;

        /// <summary>
        /// The folder update information.
        /// </summary>
        public FolderUpdateInfos Infos { get; set; }

        /// <summary>
        /// 查询更新文件夹
        /// </summary>
        /// <param name="token"></param>
        /// <param name="clientFolders"></param>
        public ApiQueryFolderUpdate(string token, IEnumerable<ClientFolder> clientFolders)
        {
            // The list is checked before use because Aggregate throws on an empty sequence.
            if (clientFolders == null)
            {
                throw new System.ArgumentNullException("clientFolders");
            }
            // The sequence is copied once, so it is enumerated only a single time.
            var list = clientFolders.ToList();
            if (list.Any() == false)
            {
                throw new System.ArgumentException("Client folders cannot be empty.", "clientFolders");
            }
            // Each folder becomes "name:revision", and the entries are joined with commas. For
            // example, ("a", 3) and ("b", 7) give "a:3,b:7". The result is URL-encoded when sent,
            // but a name containing ':' or ',' still breaks the format.
            _clientFolders =
                list
                .Select(i => string.Format("{0}:{1}", i.Name, i.Revision))
                .Aggregate((aggr, e) => aggr + "," + e);
            _token = token;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "query_folder_update?" +
                    string.Format("token={0}&client_folders={1}", _token, System.Uri.EscapeDataString(_clientFolders));
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The body is parsed into FolderUpdateInfos, and failures propagate.
            Infos = new FolderUpdateInfos(response.GetString());
        }
    }
}
