using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using WellaFen.Stubs.Cloud;
using WellaFen.TianShu.VCardProtocal;
using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.TianShu.WebService.InvokeApi.Corporation.SAPI;
using WellaFen.TianShu.WebService.InvokeApi.Personal.BAPI;
using WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;
using Xunit;
using PersonalSapi = WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI;

namespace WellaFen.Tests.Library
{
    public class LibraryTests
    {
        /// <summary>A loopback port that is free now (for the test servers).</summary>
        internal static int FreePort()
        {
            // Port 0 lets the system pick an unused loopback port; stopping the listener straight
            // away releases it so a test server can bind it next.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>A one-request loopback listener answering with the given handler.</summary>
        private static string Serve(Action<HttpListenerContext> handler, out Thread thread)
        {
            // HttpListener prefixes must end with a slash, and the same string serves as the API
            // root.
            var prefix = string.Format("http://127.0.0.1:{0}/", FreePort());
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            // The handler runs on its own thread while the test blocks in Send; callers Join it
            // before asserting, so the values the handler captured are complete.
            thread = new Thread(() =>
            {
                var ctx = listener.GetContext();
                // No pooled connection may outlive this one-request listener (ports are reused).
                ctx.Response.KeepAlive = false;
                handler(ctx);
                ctx.Response.Close();
                // Stopping after the first response is what makes the listener single-use.
                listener.Stop();
            });
            thread.Start();
            return prefix;
        }

        private static void Write(HttpListenerContext ctx, string text)
        {
            var data = Encoding.UTF8.GetBytes(text);
            // The length is the UTF-8 byte count, not the character count: "张ab" is 3 + 1 + 1 = 5
            // bytes, matching the Size=5 line the tests send.
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
        }

        [Fact]
        public void Send_GetsPostsAndReportsErrors()
        {
            Thread t;
            string query = null;
            var root = Serve(ctx =>
            {
                query = ctx.Request.Url.Query;
                ctx.Response.AddHeader("X-IS-UserID", "12345");
            }, out t);
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Mapping, "uapi", root);
            // The plus sign and the at sign in the address must reach the server percent-encoded,
            // as the query assertion below checks.
            var get = new ApiQueryUserIdByEmail("jane+work@example.com");
            get.Send();
            t.Join();
            Assert.Equal("12345", get.UserId);
            Assert.StartsWith("?email=jane%2Bwork%40example.com&hashcode=", query);
            // After a completed Send no request should remain registered as active.
            Assert.Empty(ApiBase.ActiveRequests);

            string body = null, method = null;
            var corpRoot = Serve(ctx =>
            {
                method = ctx.Request.HttpMethod;
                body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                // Each entry's Size counts UTF-8 bytes: "张ab" is 5 and "é" is 2 (0xC3 0xA9). The
                // .vcf entry comes back as text and the .jpg entry as raw bytes.
                Write(ctx, "Time=1500000000\nName=a.vcf\nSize=5\n张ab\nTime=1500000000\nName=张.jpg\nSize=2\né\n");
            }, out t);
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Fixed, "CorpSyncApi", corpRoot);
            var post = new ApiDownloadCorpFile(Encoding.UTF8.GetBytes("[\"a\"]"), "tok");
            post.Send();
            t.Join();
            Assert.Equal("POST", method);
            Assert.Equal("[\"a\"]", body);
            Assert.Equal("张ab", post.Result["a.vcf"].Data);
            Assert.Equal(new byte[] { 0xC3, 0xA9 }, post.Result["张.jpg"].Data);

            // User info with self-closing entries, read where the decimal separator is a comma.
            root = Serve(ctx => Write(ctx, "<UserInfo><API><UAPI/><SAPI>http://s/</SAPI></API><UserStatus>" +
                "<Location auth=\"public\" time=\"1500000000\" accuracy=\"12.5\"/><Status>ok</Status></UserStatus>" +
                "<ClientList><Client ID=\"1\"/><Client ID=\"2\">PC</Client></ClientList></UserInfo>"), out t);
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, "uapi", root);
            var culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes decimals with a comma, so reading 12.5 back shows the accuracy
            // attribute is parsed independent of culture; the finally restores the thread's
            // culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            var info = new ApiQueryUserInfo("t");
            try { info.Send(); } finally { Thread.CurrentThread.CurrentCulture = culture; }
            t.Join();
            Assert.Equal(new[] { "http://s/" }, info.UserInfo.Api.SApis);
            Assert.Equal(12.5, info.UserInfo.UserStatus.Location.Accuracy);
            Assert.Equal("ok", info.UserInfo.UserStatus.Status);
            // A self-closing Client element yields an empty name rather than being skipped.
            Assert.Equal(new[] { "", "PC" }, info.UserInfo.ClientList.Clients.Select(c => c.Name));

            // Corporation folder names reach the server whole.
            foreach (var api in new ApiBase[] { new ApiQueryFolder("tok", "R&D #1"), new ApiCreateFolder("tok", "R&D #1"), new ApiBatchUploadFile("tok", "R&D #1", new BatchInfo[0]) })
            {
                string folder = null;
                // Each API gets a fresh listener because Serve handles one request only.
                ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Fixed, "CorpSyncApi", Serve(ctx =>
                {
                    folder = ctx.Request.QueryString["folder_name"];
                    ctx.Response.AddHeader("X-IS-Revision", "3");
                    Write(ctx, "<folder id=\"1\" rev=\"3\" create_time=\"0\" last_modified=\"0\" size=\"0\" file_num=\"0\">R&amp;D #1</folder>");
                }, out t));
                api.Send();
                t.Join();
                // The ampersand and the hash sign would cut the value short if sent unescaped;
                // QueryString decodes it back to the whole name.
                Assert.Equal("R&D #1", folder);
            }

            // Recognise-and-crop: the vCard keeps its last line feed, the image starts after it.
            var bcrRoot = Serve(ctx => Write(ctx, "BEGIN:VCARD\r\nFN:A\r\nEND:VCARD\r\nPNG"), out t);
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, "bapi", bcrRoot);
            var bcr = new ApiBcrRecognizeAndCrop("jane@example.com", 1, new byte[] { 1 });
            bcr.Send();
            t.Join();
            // The split puts the vCard's final CRLF with the text, and the image bytes start right
            // after it.
            Assert.Equal("BEGIN:VCARD\r\nFN:A\r\nEND:VCARD\r\n", bcr.ResultVCardString);
            Assert.Equal(Encoding.ASCII.GetBytes("PNG"), bcr.ResultImageData);

            root = Serve(ctx =>
            {
                // A 406 status with the TianShu error header should surface as both an HTTP status
                // and a typed error code on the exception.
                ctx.Response.StatusCode = 406;
                ctx.Response.AddHeader("X-IS-Error-Code", ((int)ErrorCode.UserTokenHasExpired).ToString());
            }, out t);
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, "uapi", root);
            var ex = Assert.Throws<WebErrorException>(() => new ApiQueryUserInfo("expired").Send());
            t.Join();
            Assert.Equal(HttpStatusCode.NotAcceptable, ex.StatusCode);
            Assert.Equal(ErrorCode.UserTokenHasExpired, ex.TsErrorCode);

            // Nothing listens on a freshly freed port, so the request fails before any response.
            // StatusCode is then null and only the socket-level status is set.
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, "uapi", string.Format("http://127.0.0.1:{0}/", FreePort()));
            ex = Assert.Throws<WebErrorException>(() => new ApiQueryUserInfo("t").Send());
            Assert.Null(ex.StatusCode);
            Assert.Equal(WebExceptionStatus.ConnectFailure, ex.WebExceptionStatus);
        }

        [Fact]
        public void VCard_RoundTripsQuotedPrintableAndNonAsciiText()
        {
            // The note holds an equals sign and CRLFs, which force quoted-printable. Its 60 CJK
            // characters are 180 UTF-8 bytes, each written as =XX, so soft line breaks are needed.
            // The trailing space must survive too.
            var note = "第一行 first line with = sign\r\n" + new string('名', 60) + "\r\nend ";
            var card = new VCard(new[]
            {
                VCardItem.CreateItem("VERSION", "2.1"),
                VCardItem.CreateItem("FN", "张三"),
                VCardItem.CreateItem("NOTE", note),
            });
            var vcf = card.ToVcf();
            Assert.Contains("ENCODING=QUOTED-PRINTABLE", vcf);
            Assert.All(vcf.Split(new[] { "\r\n" }, StringSplitOptions.None).Skip(1), l => Assert.True(l.Length <= 80, l));

            var parsed = VCard.Parse(vcf);
            Assert.Equal(note, parsed.Properties.Single(p => p.Name == "NOTE").DecodedValue);
            Assert.Equal("张三", parsed.Properties.Single(p => p.Name == "FN").DecodedValue);
            // Serializing the parsed card must reproduce the original text exactly.
            Assert.Equal(vcf, parsed.ToVcf());

            // A nested card keeps its properties and the outer card's rest; binary data is Base64.
            var outer = VCard.Parse("BEGIN:VCARD\r\nAGENT:\r\nBEGIN:VCARD\r\nFN:Agent\r\nEND:VCARD\r\nFN:Outer\r\nEND:VCARD");
            Assert.Equal("Outer", outer.Properties.Single(p => p.Name == "FN").DecodedValue);
            Assert.Equal("Agent", outer.Properties.Single(p => p.NestingVCard != null).NestingVCard.Properties.Single(p => p.Name == "FN").DecodedValue);
            // Bytes 1, 2, 3 encode in Base64 as "AQID".
            Assert.EndsWith(":AQID", VCardItem.CreateItem("PHOTO", new byte[] { 1, 2, 3 }).ToVcfString());
        }

        [Fact]
        public void BatchUpdate_ParsesAddModifyRemovePackage()
        {
            var vcf = "BEGIN:VCARD\r\nFN:李四\r\nEND:VCARD";
            // A longer card with LF-only line endings.
            var lf = "BEGIN:VCARD\nFN:王五\n" + string.Concat(Enumerable.Repeat("TEL:555\n", 20)) + "NOTE:last\nEND:VCARD";
            // The first line "8" precedes the entries. Each entry begins with its revision and
            // operation; Add and Modify carry Time, Name, a UTF-8 byte Size and the card text.
            // Remove has no Size or body, and None has only its header line.
            var package = string.Format(
                "8\r\n5 Add\r\nTime=1500000000\r\nName=a.vcf\r\nSize={0}\r\n{1}\r\n" +
                "6 Modify\r\nTime=1500000001\r\nName=b.vcf\r\nSize={2}\r\n{3}\r\n" +
                "7 Remove\r\nTime=1500000002\r\nName=c.vcf\r\n" +
                "8 None\r\n", Encoding.UTF8.GetByteCount(vcf), vcf, Encoding.UTF8.GetByteCount(lf), lf);
            Thread t;
            var root = Serve(ctx =>
            {
                Write(ctx, package);
            }, out t);
            ApiBase.ApiRootUrlProvider.SetRootApi(ApiRootUrlMode.Personal, "sapi", root);
            // With AutoCloseResponse off the response stays open after Send, so BatchInfos is
            // copied with ToList before Close.
            var api = new PersonalSapi.ApiBatchUpdate("tok", "CamCard", 4) { AutoCloseResponse = false };
            api.Send();
            var infos = api.BatchInfos.ToList();
            api.Close();
            t.Join();

            Assert.Equal(new[] { SyncOperation.Add, SyncOperation.Modify, SyncOperation.Remove, SyncOperation.None },
                infos.Select(i => i.Operation).ToArray());
            Assert.Equal(new long[] { 5, 6, 7, 8 }, infos.Select(i => i.Revision).ToArray());
            Assert.Equal("c.vcf", infos[2].Name);
            Assert.Equal("李四", VCard.Parse((string)infos[0].Data).Properties.Single(p => p.Name == "FN").DecodedValue);
            Assert.Equal("last", VCard.Parse((string)infos[1].Data).Properties.Single(p => p.Name == "NOTE").DecodedValue);
        }

        /// <summary>
        /// The installer's error page uploads the zipped logs; the feedback host is fixed in the
        /// library, so only a proxy setting brings it to the cloud stand-in.
        /// </summary>
        [Fact]
        public void UploadFeedback_PostsTheZipWithItsQuery()
        {
            var server = new CloudServer(FreePort()) { Log = TextWriter.Null };
            server.Start();
            // The payload only needs to start with the ZIP local-file signature ("PK\x03\x04");
            // the remaining bytes are arbitrary.
            var zip = new byte[] { 0x50, 0x4B, 3, 4, 0xFF, 0 };
            var proxy = WebRequest.DefaultWebProxy;
            try
            {
                // The proxy is swapped inside try so the finally always restores the shared
                // default proxy and stops the server.
                WebRequest.DefaultWebProxy = new WebProxy(server.Root);
                new PersonalSapi.ApiUploadFeedback("CamCard_Outlook_Plugin", "PC", "127.0.0.1", "1.0.0.0", "Installation Failure") { PostBytes = zip }.Send();
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                server.Stop();
            }
            Assert.Equal(zip, server.Feedback.Single().Value);
            // The query must begin with id, version and product in this order.
            Assert.StartsWith("id=127.0.0.1&version=1.0.0.0&product=CamCard_Outlook_Plugin", server.Feedback.Single().Key);
        }

        [Fact]
        public void RootUrlProvider_FixedAndMappingFileUnderTheirModes()
        {
            // A private provider instance keeps these settings out of the process-wide one the
            // other tests use.
            var provider = new ApiRootUrlProvider();
            provider.SetRootApi(ApiRootUrlMode.Fixed, "corpapi", "http://127.0.0.1:1/corp");
            provider.SetRootApi(ApiRootUrlMode.Mapping, "SAPI", "http://127.0.0.1:1/sync/");
            // A Fixed entry is returned under Corporation mode with a different-case name and a
            // trailing slash added. A Mapping entry answers Personal lookups, and the Fixed name
            // stays invisible under Personal.
            Assert.Equal("http://127.0.0.1:1/corp/", provider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpApi"));
            Assert.Equal("http://127.0.0.1:1/sync/", provider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
            Assert.Null(provider.GetFirstRootUrl(ApiRootUrlMode.Personal, "corpapi"));

            // Switching to the Pre type changes the built-in roots; the Personal uapi root then
            // contains "api-pre.".
            provider.SwitchDefaultApiMode(ApiRootUrlType.Pre);
            Assert.Contains("api-pre.", provider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi"));
        }
    }
}
