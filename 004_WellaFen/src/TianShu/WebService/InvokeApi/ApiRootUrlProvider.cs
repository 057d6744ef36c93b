/*
 * Keeps two tables of service root URLs, one for ApiRootUrlMode.Personal and one for
 * ApiRootUrlMode.Corporation, each keyed by a lower-cased type name and holding one or more URLs.
 * The constructor fills both tables from the Runtime XML text. SwitchDefaultApiMode reloads them
 * from the PreRuntime or Sandbox text, and SetRootApi can override single entries at any time.
 * Every write goes through SetRootApi and every read goes through GetAllRootUrl, and both lock the
 * table they touch. GetFirstRootUrl is what the request classes call when they build their URLs.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace WellaFen.TianShu.WebService.InvokeApi
{
    /// <summary>
    /// API Root地址提供者
    /// </summary>
    public class ApiRootUrlProvider
    {
        /// <summary>
        /// Each environment text has the same layout: a Personal block and a Corporation block,
        /// whose child element names become type keys and whose text becomes the URL. The three
        /// texts use the same element names, so switching environments overwrites each key loaded
        /// from a previous text.
        /// </summary>
        private const string RuntimeRootApiConfig =
            "\r\n<root>\r\n  <Personal>\r\n" +
            "    <UApi>https://api.service.example/user/</UApi>\r\n" +
            "    <SApi>https://api.service.example/sync/</SApi>\r\n" +
            "    <AApi>https://api.service.example/app/</AApi>\r\n" +
            "    <OldBApi>https://bcr1.service.example/BCRService/</OldBApi>\r\n" +
            "    <BApi>https://bcrs1.service.example/bcr/</BApi>\r\n" +
            "    <MApi>https://api.service.example/msg/</MApi>\r\n" +
            "    <PApi>https://api.service.example/purchase/</PApi>\r\n" +
            "    <DApi>https://api.service.example/dps/</DApi>\r\n" +
            "    <QRAPI>https://api.service.example/qr/</QRAPI>\r\n" +
            "    <CCIMAPI>https://api.service.example/ccim/</CCIMAPI>\r\n" +
            "  </Personal>\r\n  <Corporation>\r\n" +
            "    <CorpApi>https://api.service.example/corp/</CorpApi>\r\n" +
            "    <CorpSyncApi>https://ent.service.example/corp/sync/</CorpSyncApi>\r\n" +
            "  </Corporation>\r\n</root>";

        private const string PreRuntimeRootApiConfig =
            "\r\n<root>\r\n  <Personal>\r\n" +
            "    <UApi>https://api-pre.service.example/user/</UApi>\r\n" +
            "    <SApi>https://api-pre.service.example/sync/</SApi>\r\n" +
            "    <AApi>https://api-pre.service.example/app/</AApi>\r\n" +
            "    <OldBApi>https://bcr1-pre.service.example/BCRService/</OldBApi>\r\n" +
            "    <BApi>https://bcrs1-pre.service.example/bcr/</BApi>\r\n" +
            "    <MApi>https://api-pre.service.example/msg/</MApi>\r\n" +
            "    <PApi>https://api-pre.service.example/purchase/</PApi>\r\n" +
            "    <DApi>https://api-pre.service.example/dps/</DApi>\r\n" +
            "    <QRAPI>https://api-pre.service.example/qr/</QRAPI>\r\n" +
            "    <CCIMAPI>https://api-pre.service.example/ccim/</CCIMAPI>\r\n" +
            "  </Personal>\r\n  <Corporation>\r\n" +
            "    <CorpApi>https://api-pre.service.example/corp/</CorpApi>\r\n" +
            "    <CorpSyncApi>https://api-pre.service.example/corp/sync/</CorpSyncApi>\r\n" +
            "  </Corporation>\r\n</root>";

        private const string SandboxRootApiConfig =
            "\r\n<root>\r\n  <Personal>\r\n" +
            "    <UApi>https://api-sandbox.service.example/user/</UApi>\r\n" +
            "    <SApi>https://api-sandbox.service.example/sync/</SApi>\r\n" +
            "    <AApi>https://api-sandbox.service.example/app/</AApi>\r\n" +
            "    <OldBApi>https://bcr1-sandbox.service.example/BCRService/</OldBApi>\r\n" +
            "    <BApi>https://bcrs1-sandbox.service.example/bcr/</BApi>\r\n" +
            "    <MApi>https://api-sandbox.service.example/msg/</MApi>\r\n" +
            "    <PApi>https://api-sandbox.service.example/purchase/</PApi>\r\n" +
            "    <DApi>https://api-sandbox.service.example/dps/</DApi>\r\n" +
            "    <QRAPI>https://api-sandbox.service.example/qr/</QRAPI>\r\n" +
            "    <CCIMAPI>https://api-sandbox.service.example/ccim/</CCIMAPI>\r\n" +
            "  </Personal>\r\n  <Corporation>\r\n" +
            "    <CorpApi>https://api-sandbox.service.example/corp/</CorpApi>\r\n" +
            "    <CorpSyncApi>https://api-sandbox.service.example/corp/sync/</CorpSyncApi>\r\n" +
            "  </Corporation>\r\n</root>";

        /// <summary>
        /// Keys are the lower-cased type names written by SetRootApi; each value is the URL array
        /// for that type, with every entry ending in "/".
        /// </summary>
        private readonly Dictionary<string, string[]> _personalApiRootUrlDic = new Dictionary<string, string[]>();
        private readonly Dictionary<string, string[]> _corporationApiRootUrlDic = new Dictionary<string, string[]>();

        /// <summary>
        /// 默认使用正式环境的地址
        /// </summary>
        public ApiRootUrlProvider()
        {
            // Loading Runtime here means GetFirstRootUrl returns a value for each built-in type
            // even if SwitchDefaultApiMode is never called.
            SwitchDefaultApiMode(ApiRootUrlType.Runtime);
        }

        /// <summary>
        /// 切换到指定环境的默认地址
        /// </summary>
        /// <param name="mode">环境类型</param>
        public void SwitchDefaultApiMode(ApiRootUrlType mode)
        {
            string config;
            switch (mode)
            {
                case ApiRootUrlType.Runtime:
                    config = RuntimeRootApiConfig;
                    break;
                case ApiRootUrlType.PreRuntime:
                    config = PreRuntimeRootApiConfig;
                    break;
                case ApiRootUrlType.Sandbox:
                    config = SandboxRootApiConfig;
                    break;
                // Any other mode value leaves both tables as they are.
                default:
                    return;
            }

            // The tables are not cleared first: types found in the text are overwritten, while
            // types added only through SetRootApi keep their URLs.
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(config)))
            using (var reader = XmlReader.Create(stream))
            {
                while (reader.Read())
                {
                    // Only start tags are examined here; the outer root element matches neither
                    // name below and is passed over.
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;

                    if (reader.Name == "Personal")
                    {
                        // Reads forward until the matching Personal end tag, so the outer loop
                        // resumes after this block.
                        while (reader.Read())
                        {
                            if (reader.Name == "Personal" && reader.NodeType == XmlNodeType.EndElement)
                                break;
                            // Whitespace nodes and each child's end tag fall through this test,
                            // since only start tags carry a type name.
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                var name = reader.Name;
                                reader.Read();
                                SetRootApi(ApiRootUrlMode.Personal, name, reader.Value);
                            }
                        }
                    }
                    else if (reader.Name == "Corporation")
                    {
                        // Same walk as the Personal block, writing into the Corporation table.
                        while (reader.Read())
                        {
                            if (reader.Name == "Corporation" && reader.NodeType == XmlNodeType.EndElement)
                                break;
                            // A child start tag is followed by its text node, so one extra Read
                            // lands on the text, and its Value is the URL. Example:
                            // "<CorpApi>x</CorpApi>" stores key "corpapi" with the URL "x/".
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                var name = reader.Name;
                                reader.Read();
                                SetRootApi(ApiRootUrlMode.Corporation, name, reader.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置API Root地址
        /// </summary>
        /// <param name="mode">个人或企业</param>
        /// <param name="type">API类型</param>
        /// <param name="values">地址集合</param>
        public void SetRootApi(ApiRootUrlMode mode, string type, params string[] values)
        {
            // Personal selects the personal table; any other mode value selects the corporation
            // table.
            var dic = mode == ApiRootUrlMode.Personal ? _personalApiRootUrlDic : _corporationApiRootUrlDic;
            // Lower-casing makes lookups case-insensitive: "CorpSyncApi" and "corpsyncapi" refer
            // to the same entry.
            type = type.ToLower();
            // The lock is on the chosen dictionary, so writers and GetAllRootUrl calls on the same
            // table wait for each other, while the two tables are locked separately.
            lock (dic)
            {
                if (!dic.ContainsKey(type))
                    dic.Add(type, null);

                var urls = new List<string>(values);
                // A missing trailing slash is added so request classes can append a path directly:
                // "a/b" becomes "a/b/", while "a/b/" is kept. Passing no values stores an empty
                // array, which GetAllRootUrl reports as null.
                for (var i = 0; i < urls.Count; i++)
                {
                    if (!urls[i].EndsWith("/"))
                        urls[i] = string.Format("{0}/", urls[i]);
                }
                // The whole array is replaced, so earlier URLs for this type are dropped rather
                // than merged.
                dic[type] = urls.ToArray();
            }
        }

        /// <summary>
        /// 获取第一个API Root地址
        /// </summary>
        public string GetFirstRootUrl(ApiRootUrlMode mode, string type)
        {
            var urls = GetAllRootUrl(mode, type);
            // Null means the type has no entry or only an empty one; request classes that add a
            // path to this result then get just the path.
            if (urls == null)
                return null;
            // When several URLs are stored, only the first is used.
            return urls[0];
        }

        /// <summary>
        /// 获取所有API Root地址
        /// </summary>
        public string[] GetAllRootUrl(ApiRootUrlMode mode, string type)
        {
            var dic = mode == ApiRootUrlMode.Personal ? _personalApiRootUrlDic : _corporationApiRootUrlDic;
            type = type.ToLower();
            lock (dic)
            {
                if (!dic.ContainsKey(type))
                    return null;
                if (dic[type] == null || dic[type].Length == 0)
                    return null;
                // The stored array itself is returned, so a caller that changes its entries
                // changes what later lookups see.
                return dic[type];
            }
        }
    }
}
