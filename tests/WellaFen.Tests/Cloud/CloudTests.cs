using System.Threading;
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using WellaFen.Stubs.Cloud;
using WellaFen.TianShu.VCardProtocal;
using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.TianShu.WebService.InvokeApi.Personal.AAPI;
using WellaFen.TianShu.WebService.InvokeApi.Personal.MAPI;
using WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI;
using WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Application;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Notification;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;
using Xunit;
using Corp = WellaFen.TianShu.WebService.InvokeApi.Corporation;

namespace WellaFen.Tests.Cloud
{
    /// <summary>
    /// The library's API classes against the cloud stand-in, started in process on a free port.
    /// </summary>
    public class CloudTests : IDisposable
    {
        private const string User = "user@example.com";
        private readonly CloudServer _server;

        public CloudTests()
        {
            _server = new CloudServer(Library.LibraryTests.FreePort()) { Log = System.IO.TextWriter.Null };
            _server.Start();
            foreach (var category in new[] { "uapi", "sapi", "mapi", "aapi" })
            {
                ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Mapping, category, _server.ApiRoot(category));
            }
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Fixed, "corpapi", _server.ApiRoot("CorpApi"));
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Fixed, "corpsyncapi", _server.ApiRoot("CorpSyncApi"));
        }

        public void Dispose()
        {
            _server.Stop();
        }

        private static string Card(string name)
        {
            return "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:" + name + "\r\nEND:VCARD";
        }

        private static string Fn(object vcf)
        {
            return (string)VCard.Parse((string)vcf).Properties.Single(p => p.Name == "FN").DecodedValue;
        }

        private static string Login(string user, string password = "secret")
        {
            var query = new ApiQueryUserIdByEmail(user);
            query.Send();
            var login = new ApiLogin(user, query.UserId, LoginType.Email, password, "PC_OT", "machine", "app@1.0");
            login.Send();
            return login.Token;
        }

        [Fact]
        public void Login_PersonalAndEnterprise_WrongPasswordRefused()
        {
            var uid = _server.AddAccount(User, "secret");
            var query = new ApiQueryUserIdByEmail(User);
            query.Send();
            Assert.Equal(uid, query.UserId);
            var login = new ApiLogin(User, uid, LoginType.Email, "secret", "PC_OT", "machine", "app@1.0");
            login.Send();
            Assert.True(login.TokenExpires > TimeSpan.FromHours(23));
            Assert.Equal(uid, login.UserInfo.Uid);
            Assert.Equal(_server.ApiRoot("sapi"), login.UserInfo.Api.Categories["SAPI"].Single());
            var info = new ApiQueryUserInfo(login.Token);
            info.Send();
            Assert.Equal(User, info.UserInfo.Profile.Email);

            var wrong = Assert.Throws<WebErrorException>(() => new ApiLogin(User, uid, LoginType.Email, "secreT", "PC_OT", "machine", "app@1.0").Send());
            Assert.Equal(ErrorCode.VERIFICATION_FAILED, wrong.TsErrorCode);
            // A personal account is no enterprise account: the add-in then logs in personally.
            var notCorp = Assert.Throws<WebErrorException>(() => new Corp.UAPI.ApiQueryUserId(User, LoginType.Email).Send());
            Assert.Equal(ErrorCode.UNREGISTERED_EMAIL, notCorp.TsErrorCode);

            var bossId = _server.AddAccount("boss@example.com", "pw", true, 3);
            var corpQuery = new Corp.UAPI.ApiQueryUserId("boss@example.com", LoginType.Email);
            corpQuery.Send();
            Assert.Equal(bossId, corpQuery.Result.UserId);
            var corpLogin = new Corp.UAPI.ApiLogin("boss@example.com", bossId, LoginType.Email, "pw", "PC_OT_Enterprise", "OT_machine", "app@1.0");
            corpLogin.Send();
            Assert.Equal(_server.ApiRoot("CorpSyncApi"), corpLogin.UserInfo.ApiList.SyncApi[0]);
            var product = new Corp.UAPI.ApiQueryPurchaseProduct(corpLogin.UserInfo.Token);
            product.Send();
            Assert.Equal("3", product.ResultDictionary["package_level"]);
        }

        [Fact]
        public void Sync_PersonalFolderBatchesAndEnterpriseCards()
        {
            _server.AddAccount(User, "secret", true);
            var token = Login(User);
            var missing = Assert.Throws<WebErrorException>(() => new ApiQueryFolder(token, "CamCard").Send());
            Assert.Equal(302, (int)missing.TsErrorCode);

            var a = _server.AddCard(User, Card("Alice"));
            var b = _server.AddCard(User, Card("Bob"));
            var first = new ApiBatchUpdate(token, "CamCard", 0) { AutoCloseResponse = false };
            first.Send();
            var infos = first.BatchInfos.ToList();
            first.Close();
            Assert.Equal(new[] { SyncOperation.Add, SyncOperation.Add, SyncOperation.None }, infos.Select(i => i.Operation).ToArray());
            Assert.Equal("Bob", Fn(infos[1].Data));

            _server.ChangeCard(User, b, Card("Bobby"));
            _server.DeleteCard(User, a);
            _server.AddCard(User, Card("Carol"));
            var list = new ApiListFolders(token);
            list.Send();
            var folder = list.FolderList.Folders.Single(f => f.Name == "CamCard");
            Assert.Equal(5, folder.Revision);
            Assert.Equal(2, folder.FileNum);
            var query = new ApiQueryFolder(token, "CamCard");
            query.Send();
            Assert.Equal(5, query.Folder.Revision);
            var next = new ApiBatchUpdate(token, "CamCard", 2) { AutoCloseResponse = false };
            next.Send();
            infos = next.BatchInfos.ToList();
            next.Close();
            Assert.Equal(new[] { SyncOperation.Modify, SyncOperation.Remove, SyncOperation.Add, SyncOperation.None }, infos.Select(i => i.Operation).ToArray());
            Assert.Equal(new long[] { 3, 4, 5, 5 }, infos.Select(i => i.Revision).ToArray());
            Assert.Equal("Bobby", Fn(infos[0].Data));
            Assert.Equal(a + ".vcf", infos[1].Name);

            var corpCard = _server.AddCard(User, Card("张伟"), true);
            var clients = new Corp.SAPI.ApiGetAllClientICanSee(token);
            clients.Send();
            Assert.Equal(corpCard, clients.ClientInfos.Single().VcfId);
            var download = new Corp.SAPI.ApiDownloadCorpFile(Encoding.UTF8.GetBytes("[\"" + corpCard + "\"]"), token);
            download.Send();
            Assert.Equal("张伟", Fn(download.Result.Values.Single().Data));
        }

        [Fact]
        public void Messages_LongPollReturnsOnNewMessageAndCanBeAborted()
        {
            _server.AddAccount(User, "secret");
            var token = Login(User);
            var number = new ApiQueryMessageNumber(token);
            number.Send();
            Assert.Equal(0, number.MessageNum);

            new Thread(() =>
            {
                Thread.Sleep(300);
                _server.RaiseMessage(User);
            }).Start();
            var poll = new ApiGetMessage(token, 0, true);
            poll.Send();
            var message = poll.Messages.Single();
            Assert.Equal(1UL, message.Number);
            Assert.Equal(MessageType.GetFolderUpdated, message.Type);

            // ServerSyncWaiter.Stop aborts the pending poll; Send lets the cancel through unwrapped.
            poll = new ApiGetMessage(token, 1, true);
            Exception thrown = null;
            var waiter = new Thread(() =>
            {
                try
                {
                    poll.Send();
                }
                catch (Exception e)
                {
                    thrown = e;
                }
            });
            waiter.Start();
            Thread.Sleep(300);
            poll.Abort();
            Assert.True(waiter.Join(5000));
            Assert.Equal(WebExceptionStatus.RequestCanceled, Assert.IsType<WebException>(thrown).Status);
        }

        [Fact]
        public void Token_UpdatedLoggedOutAndExpired()
        {
            _server.AddAccount(User, "secret");
            var token = Login(User);
            var update = new ApiUpdateToken(token, TimeSpan.FromHours(2));
            update.Send();
            Assert.NotEqual(token, update.NewToken);
            Assert.InRange(update.TokenExpires.TotalMinutes, 118, 121);
            new ApiQueryUserInfo(update.NewToken).Send();

            new ApiLogout(update.NewToken).Send();
            var loggedOut = Assert.Throws<WebErrorException>(() => new ApiQueryUserInfo(update.NewToken).Send());
            Assert.Equal(ErrorCode.UserTokenHasExpired, loggedOut.TsErrorCode);

            token = Login(User);
            _server.ExpireTokens(User);
            var expired = Assert.Throws<WebErrorException>(() => new ApiListFolders(token).Send());
            Assert.Equal(HttpStatusCode.NotAcceptable, expired.StatusCode);
            Assert.Equal(ErrorCode.UserTokenHasExpired, expired.TsErrorCode);
        }

        [Fact]
        public void StatisticsAndFeedback_ReachTheService()
        {
            var args = new UpdateArgs("device1", new DateTime(2020, 1, 2), "APP_ID", "Windows 10", CultureInfo.GetCultureInfo("en-US"), "1.0.0.0");
            var statistics = new ApiQueryUpdates(args);
            statistics.Send();
            Assert.Null(statistics.UpdateUrl);
            Assert.Contains("PV=1.0.0.0", _server.Statistics.Single());

            // The feedback host is fixed in the library: only a proxy setting brings it here.
            var zip = new byte[] { 0x50, 0x4B, 3, 4, 0xFF, 0 };
            var proxy = WebRequest.DefaultWebProxy;
            try
            {
                WebRequest.DefaultWebProxy = new WebProxy(_server.Root);
                new ApiUploadFeedback("CamCard_Outlook_Plugin", "PC", "127.0.0.1", "1.0.0.0", "Installation%20Failure") { PostBytes = zip }.Send();
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
            Assert.Equal(zip, _server.Feedback.Single().Value);
            Assert.StartsWith("id=127.0.0.1&version=1.0.0.0&product=CamCard_Outlook_Plugin", _server.Feedback.Single().Key);
        }
    }
}
