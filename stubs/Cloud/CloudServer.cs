// STAND-IN for the TianShu cloud service (personal and enterprise accounts, the CamCard card
// folder, messages, statistics, feedback uploads) and for the C4U update site (config XML and
// setup package). It is not the real service: one loopback HttpListener keeps everything in
// memory and serves exactly the requests the add-in (003) and the installer (001) send, in the
// formats the client classes of WellaFen.TianShu.WebService and WellaFen.C4U parse.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Common;

namespace WellaFen.Stubs.Cloud
{
    /// <summary>
    /// 云服务替身：127.0.0.1 上的 HTTP 服务器，账号、令牌、名片、消息、反馈与更新包都保存在内存中。
    /// </summary>
    public class CloudServer : IDisposable
    {
        /// <summary>
        /// 个人名片目录名，也是消息频道名
        /// </summary>
        public const string CardFolder = "CamCard";

        /// <summary>
        /// 目录不存在的错误码（调用方直接比较该数值）
        /// </summary>
        private const int FolderNotFound = 302;

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Lifetime of a new token (login and update_token).
        /// </summary>
        private static readonly TimeSpan TokenLife = TimeSpan.FromDays(1);

        /// <summary>
        /// How long get_msg waits for a new message before it answers with none.
        /// </summary>
        private static readonly TimeSpan LongPollWait = TimeSpan.FromSeconds(30);

        private readonly object _lock = new object();
        private readonly List<Account> _accounts = new List<Account>();
        private readonly Dictionary<string, Session> _tokens = new Dictionary<string, Session>();
        private HttpListener _listener;
        private bool _running;
        private Update _update;

        /// <summary>
        /// Creates a server for http://127.0.0.1:<paramref name="port"/>/; <see cref="Start"/> opens it.
        /// </summary>
        public CloudServer(int port)
        {
            Port = port;
            Log = Console.Out;
            Statistics = new List<string>();
            Feedback = new List<KeyValuePair<string, byte[]>>();
        }

        public int Port { get; private set; }

        /// <summary>
        /// http://127.0.0.1:port/
        /// </summary>
        public string Root
        {
            get { return string.Format("http://127.0.0.1:{0}/", Port); }
        }

        /// <summary>
        /// Where each served request is printed.
        /// </summary>
        public TextWriter Log { get; set; }

        /// <summary>
        /// Query strings of the statistics requests (aapi query_updates2) received.
        /// </summary>
        public List<string> Statistics { get; private set; }

        /// <summary>
        /// Feedback uploads received: query string and uploaded bytes.
        /// </summary>
        public List<KeyValuePair<string, byte[]>> Feedback { get; private set; }

        /// <summary>
        /// The server's own root for an API category, as handed out after login: e.g. "UAPI" gives
        /// http://127.0.0.1:port/uapi/, "CorpApi" gives .../corpapi/, "CorpSyncApi" .../corpsyncapi/.
        /// </summary>
        public string ApiRoot(string category)
        {
            return Root + category.ToLowerInvariant() + "/";
        }

        public void Start()
        {
            // Mono matches a prefix on the Host header: only "*" also takes proxy-form requests for
            // foreign hosts (feedback, C4U). It listens on every address; Handle answers loopback only.
            _listener = new HttpListener();
            _listener.Prefixes.Add(string.Format("http://*:{0}/", Port));
            _listener.Start();
            _running = true;
            var listener = _listener;
            new Thread(() => Accept(listener)) { IsBackground = true, Name = "Cloud stand-in" }.Start();
        }

        public void Stop()
        {
            lock (_lock)
            {
                _running = false;
                Monitor.PulseAll(_lock);
            }
            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        #region State

        /// <summary>
        /// Adds an account (e-mail or mobile number as user name) and returns its user id. An
        /// enterprise account also has the personal folder; its purchase level stays 2 (not
        /// purchased) unless given.
        /// </summary>
        public string AddAccount(string user, string password, bool enterprise = false, int packageLevel = 2)
        {
            lock (_lock)
            {
                var account = new Account
                {
                    User = user,
                    Password = password,
                    Uid = (10001 + _accounts.Count).ToString(CultureInfo.InvariantCulture),
                    IsCorp = enterprise,
                    PackageLevel = packageLevel,
                };
                _accounts.Add(account);
                return account.Uid;
            }
        }

        /// <summary>
        /// Adds a vCard to the user's CamCard folder (or, with <paramref name="enterprise"/>, to the
        /// enterprise cards the user can see) and returns its id. The id is the card's X-IS-CID, one
        /// is given when it has none; a card with a known id replaces it.
        /// </summary>
        public string AddCard(string user, string vcf, bool enterprise = false)
        {
            var cid = Regex.Match(vcf, @"^X-IS-CID[^:\r\n]*:(.*?)\r?$", RegexOptions.Multiline);
            var id = cid.Success ? cid.Groups[1].Value.Trim() : Guid.NewGuid().ToString("N");
            ChangeCard(user, id, vcf, enterprise);
            return id;
        }

        /// <summary>
        /// Replaces (or adds) the card with this id; its X-IS-CID becomes the id.
        /// </summary>
        public void ChangeCard(string user, string id, string vcf, bool enterprise = false)
        {
            var text = Regex.Replace(vcf.Trim(), @"\r?\n", "\r\n");
            text = Regex.Replace(text, @"^X-IS-CID[^\r\n]*\r\n", string.Empty, RegexOptions.Multiline);
            text = text.Replace("END:VCARD", "X-IS-CID:" + id + "\r\nEND:VCARD");
            lock (_lock)
            {
                var account = Find(user);
                var cards = enterprise ? account.CorpCards : account.Files;
                Card card;
                if (!cards.TryGetValue(id, out card) || card.Deleted)
                {
                    card = cards[id] = new Card { Id = id, Created = account.Revision + 1 };
                }
                card.Data = text;
                card.Deleted = false;
                Changed(account, card);
            }
        }

        /// <summary>
        /// Deletes the card with this id.
        /// </summary>
        public void DeleteCard(string user, string id, bool enterprise = false)
        {
            lock (_lock)
            {
                var account = Find(user);
                var card = (enterprise ? account.CorpCards : account.Files)[id];
                card.Deleted = true;
                Changed(account, card);
            }
        }

        /// <summary>
        /// Raises a message on the user's CamCard channel (type 3: folder updated) and wakes the
        /// waiting get_msg requests.
        /// </summary>
        public void RaiseMessage(string user)
        {
            lock (_lock)
            {
                var account = Find(user);
                account.Messages.Add(new Message
                {
                    Number = (ulong)account.Messages.Count + 1,
                    Time = DateTime.UtcNow,
                    Content = "Type: 3",
                });
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>
        /// Lets every token of the user expire now.
        /// </summary>
        public void ExpireTokens(string user)
        {
            lock (_lock)
            {
                var account = Find(user);
                foreach (var session in _tokens.Values.Where(s => s.Account == account))
                {
                    session.Expires = DateTime.UtcNow.AddSeconds(-1);
                }
            }
        }

        /// <summary>
        /// Offers a setup package in the C4U XML (any path ending in _C4U.xml);
        /// it is served at http://127.0.0.1:port/<paramref name="fileName"/>.
        /// </summary>
        public void SetUpdate(string productId, string version, string fileName, byte[] package, bool mandatory = false, string note = null)
        {
            lock (_lock)
            {
                _update = new Update
                {
                    ProductId = productId,
                    Version = version,
                    FileName = fileName,
                    Package = package,
                    IsMandatory = mandatory,
                    Note = note ?? string.Empty,
                };
            }
        }

        private Account Find(string user)
        {
            var account = _accounts.FirstOrDefault(a => string.Equals(a.User, user, StringComparison.OrdinalIgnoreCase));
            if (account == null)
            {
                throw new ArgumentException("No such account: " + user, "user");
            }
            return account;
        }

        /// <summary>
        /// A personal card change is a new folder revision; every change raises a folder message.
        /// </summary>
        private void Changed(Account account, Card card)
        {
            card.Time = DateTime.UtcNow;
            if (account.Files.ContainsValue(card))
            {
                card.Revision = ++account.Revision;
                account.FolderModified = card.Time;
                if (account.Revision == 1)
                {
                    account.FolderCreated = card.Time;
                }
            }
            else if (card.Deleted)
            {
                account.CorpCards.Remove(card.Id);
            }
            RaiseMessage(account.User);
        }

        #endregion

        #region HTTP

        private void Accept(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                // A thread per request: get_msg may hold its request for LongPollWait.
                new Thread(() => Handle(context)) { IsBackground = true }.Start();
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                byte[] body;
                try
                {
                    body = IPAddress.IsLoopback(request.RemoteEndPoint.Address)
                        ? Route(request, response) ?? Status(response, 404)
                        : Status(response, 403);
                }
                catch (ApiError e)
                {
                    response.AddHeader("X-IS-Error-Code", e.Code.ToString(CultureInfo.InvariantCulture));
                    body = Status(response, 406);
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
                {
                    // A missing or malformed query value.
                    body = Status(response, 400);
                }
                Log.WriteLine("{0} {1} -> {2}", request.HttpMethod, request.Url, response.StatusCode);
                // Mono's client cannot read chunked replies: always send a length.
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
            catch (Exception e)
            {
                // The client hung up: an aborted long poll, or C4U reading only the package length.
                Log.WriteLine("{0} {1} -> dropped ({2})", request.HttpMethod, request.Url, e.GetType().Name);
                try
                {
                    response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        private byte[] Route(HttpListenerRequest request, HttpListenerResponse response)
        {
            byte[] posted = null;
            if (request.HasEntityBody)
            {
                using (var ms = new MemoryStream())
                {
                    request.InputStream.CopyTo(ms);
                    posted = ms.ToArray();
                }
            }

            var q = request.QueryString;
            var path = request.Url.AbsolutePath;
            lock (_lock)
            {
                if (path.EndsWith("_C4U.xml", StringComparison.OrdinalIgnoreCase))
                {
                    return Utf8(C4UXml());
                }
                if (_update != null && path == "/" + _update.FileName)
                {
                    return Package(request, response);
                }

                switch (path.ToLowerInvariant())
                {
                    case "/uapi/query":
                        response.AddHeader("X-IS-UserID", QueryAccount(q, false).Uid);
                        return new byte[0];
                    case "/corpapi/query":
                        return Utf8(string.Format("{{\"type\":\"{0}\",\"user_id\":\"{1}\"}}",
                            q["email"] != null ? "email" : "mobile", QueryAccount(q, true).Uid));
                    case "/uapi/login2":
                    {
                        var session = Login(q, false);
                        AddTokenHeaders(response, session);
                        return Utf8(UserInfo(session.Account));
                    }
                    case "/corpapi/login":
                    {
                        var session = Login(q, true);
                        return Utf8(string.Format(
                            "{{\"token\":\"{0}\",\"exptime\":\"{1}\",\"user_id\":\"{2}\",\"APIList\":{{\"CORPAPI\":[\"{3}\"],\"SyncAPI\":[\"{4}\"],\"MAPI\":[\"{5}\"]}}}}",
                            session.Token, Seconds(session.Expires), session.Account.Uid,
                            ApiRoot("CorpApi"), ApiRoot("CorpSyncApi"), ApiRoot("MAPI")));
                    }
                    case "/uapi/user_info":
                        return Utf8(UserInfo(Authorize(q).Account));
                    case "/uapi/update_token":
                    {
                        var account = Authorize(q).Account;
                        _tokens.Remove(q["token"]);
                        AddTokenHeaders(response, NewSession(account));
                        return new byte[0];
                    }
                    case "/uapi/logout":
                    case "/corpapi/logout":
                        _tokens.Remove(q["token"] ?? string.Empty);
                        return new byte[0];
                    case "/sapi/list_folders":
                    {
                        var account = Authorize(q).Account;
                        return Utf8(string.Format("<folderlist version=\"1\" rev=\"{0}\">{1}</folderlist>",
                            account.Revision, account.Revision > 0 ? FolderXml(account) : string.Empty));
                    }
                    case "/sapi/query_folder":
                        return Utf8(FolderXml(Folder(q)));
                    case "/sapi/batch_update":
                        return Utf8(BatchUpdate(Folder(q), q));
                    case "/mapi/query_msg_num":
                    {
                        var messages = Messages(Authorize(q).Account, q);
                        response.AddHeader("X-IS-Msg-Num", messages.Count.ToString(CultureInfo.InvariantCulture));
                        return new byte[0];
                    }
                    case "/mapi/get_msg":
                        return Utf8(GetMessages(Authorize(q).Account, q));
                    case "/corpapi/query_purchase_product":
                        return Utf8(string.Format("{{\"package_level\":\"{0}\"}}", Authorize(q).Account.PackageLevel));
                    case "/corpsyncapi/get_all_client_icansee":
                        return Utf8(ClientsICanSee(Authorize(q).Account));
                    case "/corpsyncapi/download_corp_file":
                        return Utf8(DownloadCorpFiles(Authorize(q).Account, posted));
                    case "/aapi/query_updates2":
                        return QueryUpdates(request, response);
                    case "/sync/upload_feedback":
                        Feedback.Add(new KeyValuePair<string, byte[]>(request.Url.Query.TrimStart('?'), posted ?? new byte[0]));
                        return new byte[0];
                }
            }
            return null;
        }

        #endregion

        #region Endpoints

        private Account QueryAccount(NameValueCollection q, bool enterprise)
        {
            var user = q["email"] ?? q["mobile"];
            var account = _accounts.FirstOrDefault(a => string.Equals(a.User, user, StringComparison.OrdinalIgnoreCase));
            if (account == null || (enterprise && !account.IsCorp))
            {
                throw new ApiError(q["email"] != null ? ErrorCode.UNREGISTERED_EMAIL : ErrorCode.UNREGISTERED_CELLPHONE);
            }
            return account;
        }

        /// <summary>
        /// The client sends ToShortMd5(Encrypt(password) + "_" + uid), Encrypt(p) = ToShortMd5(p + "_WellaFen").
        /// </summary>
        private Session Login(NameValueCollection q, bool enterprise)
        {
            var account = _accounts.FirstOrDefault(a => string.Equals(a.User, q["user"], StringComparison.OrdinalIgnoreCase));
            if (account == null || (enterprise && !account.IsCorp))
            {
                throw new ApiError(ErrorCode.UserNameIsNotExisting);
            }
            if (q["password"] != ((account.Password + "_WellaFen").ToShortMd5() + "_" + account.Uid).ToShortMd5())
            {
                throw new ApiError(ErrorCode.VERIFICATION_FAILED);
            }
            return NewSession(account);
        }

        private Session NewSession(Account account)
        {
            var session = new Session { Token = Guid.NewGuid().ToString("N"), Account = account, Expires = DateTime.UtcNow + TokenLife };
            _tokens[session.Token] = session;
            return session;
        }

        private static void AddTokenHeaders(HttpListenerResponse response, Session session)
        {
            response.AddHeader("X-IS-Token", session.Token);
            response.AddHeader("X-IS-Token-Expires", Seconds(session.Expires));
        }

        /// <summary>
        /// An unknown or expired token: the client logs in again.
        /// </summary>
        private Session Authorize(NameValueCollection q)
        {
            Session session;
            if (q["token"] == null || !_tokens.TryGetValue(q["token"], out session) || session.Expires < DateTime.UtcNow)
            {
                throw new ApiError(ErrorCode.UserTokenHasExpired);
            }
            return session;
        }

        private string UserInfo(Account account)
        {
            var api = new StringBuilder();
            foreach (var category in new[] { "UAPI", "SAPI", "AAPI", "BAPI", "MAPI", "PAPI", "DAPI", "CCIMAPI", "IMAPI" })
            {
                api.AppendFormat("<{0}>{1}</{0}>", category, ApiRoot(category));
            }
            return string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><UserInfo><UID>{0}</UID><API version=\"1\">{1}</API><Profile><{2}>{3}</{2}></Profile></UserInfo>",
                account.Uid, api, account.User.Contains("@") ? "Email" : "Mobile", SecurityElement.Escape(account.User));
        }

        /// <summary>
        /// The CamCard folder of the token's account; missing (no card ever added) gives 302.
        /// </summary>
        private Account Folder(NameValueCollection q)
        {
            var account = Authorize(q).Account;
            if (q["folder_name"] != CardFolder || account.Revision == 0)
            {
                throw new ApiError(FolderNotFound);
            }
            return account;
        }

        private static string FolderXml(Account account)
        {
            var files = account.Files.Values.Where(c => !c.Deleted).ToList();
            return string.Format("<folder id=\"1\" rev=\"{0}\" create_time=\"{1}\" last_modified=\"{2}\" size=\"{3}\" file_num=\"{4}\">{5}</folder>",
                account.Revision, Seconds(account.FolderCreated), Seconds(account.FolderModified),
                files.Sum(c => Encoding.UTF8.GetByteCount(c.Data)), files.Count, CardFolder);
        }

        /// <summary>
        /// Header line (folder revision), then per card its last change after client_revision:
        /// Add (new since then), Modify, Remove (existed then); "rev None" ends it.
        /// </summary>
        private static string BatchUpdate(Account account, NameValueCollection q)
        {
            var from = long.Parse(q["client_revision"]);
            var sb = new StringBuilder().Append(account.Revision).Append("\r\n");
            foreach (var card in account.Files.Values.Where(c => c.Revision > from).OrderBy(c => c.Revision))
            {
                if (card.Deleted && card.Created > from)
                {
                    continue;
                }
                sb.AppendFormat("{0} {1}\r\nTime={2}\r\nName={3}.vcf\r\n", card.Revision,
                    card.Deleted ? "Remove" : card.Created > from ? "Add" : "Modify", Seconds(card.Time), card.Id);
                if (!card.Deleted)
                {
                    sb.AppendFormat("Size={0}\r\n{1}\r\n", Encoding.UTF8.GetByteCount(card.Data), card.Data);
                }
            }
            return sb.AppendFormat("{0} None\r\n", account.Revision).ToString();
        }

        private static List<Message> Messages(Account account, NameValueCollection q)
        {
            return q["channel"] == CardFolder ? account.Messages : new List<Message>();
        }

        /// <summary>
        /// Long poll: waits (releasing the lock) until a message after client_msg_num exists, the
        /// wait ends or the server stops; batch mode returns all of them.
        /// </summary>
        private string GetMessages(Account account, NameValueCollection q)
        {
            var from = ulong.Parse(q["client_msg_num"]);
            var until = DateTime.UtcNow + LongPollWait;
            TimeSpan left;
            while ((ulong)Messages(account, q).Count <= from && _running && (left = until - DateTime.UtcNow) > TimeSpan.Zero)
            {
                Monitor.Wait(_lock, left);
            }
            var sb = new StringBuilder();
            foreach (var m in Messages(account, q).Where(m => m.Number > from).Take(q["batch_mode"] == "1" ? int.MaxValue : 1))
            {
                sb.AppendFormat("Version=1\r\nNumber={0}\r\nTime={1}\r\nLength={2}\r\n{3}\r\n", m.Number, Seconds(m.Time), m.Content.Length, m.Content);
            }
            return sb.ToString();
        }

        private static string ClientsICanSee(Account account)
        {
            var cards = account.CorpCards.Values.OrderBy(c => c.Time);
            return "[" + string.Join(",", cards.Select(c => string.Format("{{\"vcf_id\":\"{0}\",\"file_name\":\"{0}.vcf\",\"upload_time\":\"{1}\"}}",
                c.Id, (long)(c.Time - Epoch).TotalMilliseconds))) + "]";
        }

        /// <summary>
        /// Body ["id",…] (vcf ids or file names): "Time=\nName=\nSize=\n&lt;vCard&gt;" per known card.
        /// </summary>
        private static string DownloadCorpFiles(Account account, byte[] posted)
        {
            var sb = new StringBuilder();
            foreach (Match id in Regex.Matches(Encoding.UTF8.GetString(posted ?? new byte[0]), "\"([^\"]*)\""))
            {
                Card card;
                if (account.CorpCards.TryGetValue(Regex.Replace(id.Groups[1].Value, @"\.vcf$", string.Empty), out card))
                {
                    sb.AppendFormat("Time={0}\r\nName={1}.vcf\r\nSize={2}\r\n{3}\r\n", Seconds(card.Time), card.Id, Encoding.UTF8.GetByteCount(card.Data), card.Data);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The statistics request: recorded; the headers say no notification and no update (the
        /// add-in's updates come from the C4U XML).
        /// </summary>
        private byte[] QueryUpdates(HttpListenerRequest request, HttpListenerResponse response)
        {
            Statistics.Add(request.Url.Query.TrimStart('?'));
            response.AddHeader("X-IS-Notification-Num", "0");
            response.AddHeader("X-IS-Notification", "N/A");
            response.AddHeader("X-IS-Update-URL", "N/A");
            return new byte[0];
        }

        private string C4UXml()
        {
            if (_update == null)
            {
                return "<C4U />";
            }
            return string.Format("<C4U><Product Id=\"{0}\" Version=\"{1}\" PackagePath=\"{2}\" PackageSize=\"{3}\" IsMandatory=\"{4}\"><Note Lang=\"en-US\" IsDefault=\"true\">{5}</Note></Product></C4U>",
                SecurityElement.Escape(_update.ProductId), _update.Version, Root + _update.FileName, _update.Package.Length,
                _update.IsMandatory ? "true" : "false", SecurityElement.Escape(_update.Note));
        }

        /// <summary>
        /// The package with its length; "Range: bytes=N-" gives 206 with Content-Range.
        /// </summary>
        private byte[] Package(HttpListenerRequest request, HttpListenerResponse response)
        {
            var package = _update.Package;
            var range = Regex.Match(request.Headers["Range"] ?? string.Empty, @"bytes=(\d+)-");
            if (!range.Success)
            {
                return package;
            }
            var offset = long.Parse(range.Groups[1].Value);
            if (offset >= package.Length)
            {
                response.AddHeader("Content-Range", "bytes */" + package.Length);
                return Status(response, 416);
            }
            response.StatusCode = 206;
            response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", offset, package.Length - 1, package.Length));
            return package.Skip((int)offset).ToArray();
        }

        private static string Seconds(DateTime utc)
        {
            return ((long)(utc - Epoch).TotalSeconds).ToString(CultureInfo.InvariantCulture);
        }

        private static byte[] Utf8(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        private static byte[] Status(HttpListenerResponse response, int status)
        {
            response.StatusCode = status;
            return new byte[0];
        }

        #endregion

        #region Types

        private class Account
        {
            public string User;
            public string Password;
            public string Uid;
            public bool IsCorp;
            public int PackageLevel;
            public long Revision;
            public DateTime FolderCreated;
            public DateTime FolderModified;
            public readonly Dictionary<string, Card> Files = new Dictionary<string, Card>();
            public readonly Dictionary<string, Card> CorpCards = new Dictionary<string, Card>();
            public readonly List<Message> Messages = new List<Message>();
        }

        private class Card
        {
            public string Id;
            public string Data;
            public long Created;
            public long Revision;
            public DateTime Time;
            public bool Deleted;
        }

        private class Message
        {
            public ulong Number;
            public DateTime Time;
            public string Content;
        }

        private class Session
        {
            public string Token;
            public Account Account;
            public DateTime Expires;
        }

        private class Update
        {
            public string ProductId;
            public string Version;
            public string FileName;
            public byte[] Package;
            public bool IsMandatory;
            public string Note;
        }

        /// <summary>
        /// Answered as 406 with X-IS-Error-Code.
        /// </summary>
        private class ApiError : Exception
        {
            public ApiError(ErrorCode code) : this((int)code)
            {
            }

            public ApiError(int code)
            {
                Code = code;
            }

            public int Code { get; private set; }
        }

        #endregion
    }
}
