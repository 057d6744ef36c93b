using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Corporation.SAPI
{
    /// <summary>
    /// API：4.8 批量获取企业文件
    /// </summary>
    public sealed class ApiDownloadCorpFile : ApiBase
    {
        private readonly string _token;
        private readonly string _type; 

        /// <summary>
        /// ISO-8859-1: each byte of the reply is read as one char and turns back into that byte.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        
        /// <summary>
        /// 批量获取企业文件json结果
        /// </summary>
        public Dictionary<string, BatchInfo> Result;

        /// <summary>
        /// 批量获取企业文件的构造函数
        /// </summary>
        /// <param name="content">上传的corpid+=+usrid+\n的文本内容</param>
        /// <param name="token">会话令牌</param>
        /// <param name="type">下载文件 "clientvcf"表示下发系统联系人	，"outlook"表示下发Outlook联系人	,"link" 表示下发关系链（连接），如果没有该字段则表示完整下发</param>
        public ApiDownloadCorpFile(byte[] content, string token, string type = "clientvcf")
        {
            _token = token;
            // content is posted as-is, as lines of corpid=userid.
            PostBytes = content;
            _type = type;
        }

        protected override string RequestUriString
        {
            get
            {
                return
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Corporation, "CorpSyncApi") + "download_corp_file?" +
                    string.Format("token={0}&type={1}", _token, _type);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var stream = response.GetResponseStream();
            if (stream == null) return;
            using (var reader = new StreamReader(stream, Latin1))
            {
                ParseBatchInfo(reader);
            }
        }

        private void ParseBatchInfo(TextReader reader)
        {
            Result = new Dictionary<string, BatchInfo>();
            while (true)
            {
                // End of stream ends the parse. Blank lines between records are skipped.
                var line = reader.ReadLine();
                if (line == null) return;
                if (string.IsNullOrEmpty(line))
                    continue;

                // Each record is three header lines, Time=, Name= and Size=, followed by Size
                // bytes of payload. Every entry is treated as a modification.
                var info = new BatchInfo
                {
                    Operation = SyncOperation.Modify,
                    Time = DateTimeUtil.ParseSecondsFrom1970(line.Trim().Replace("Time=", string.Empty))
                };
                line = reader.ReadLine();
                info.Name = Encoding.UTF8.GetString(Latin1.GetBytes(line.Trim().Replace("Name=", string.Empty)));
                line = reader.ReadLine();
                info.Size = long.Parse(line.Trim().Replace("Size=", string.Empty));

                // ".jpg" payloads are read one char at a time and truncated to a byte; each char
                // read is one payload byte.
                if (info.Name.ToLower().EndsWith(".jpg"))
                {
                    var idx = 0;
                    var bytes = new byte[info.Size];
                    while (idx < info.Size)
                        bytes[idx++] = (byte)reader.Read();
                    info.Data = bytes;
                }
                else
                {
                    // Get string data count of until reached "Size"
                    // Magic: Data.Length != Size
                    // Thus we will use a temp str
                    var builder = new StringBuilder();
                    var idx = 0;
                    // Size counts UTF-8 bytes, not chars. Each char read here is one byte, so "张a"
                    // consumes Size 4 as 4 chars that decode to 2.
                    while (idx < info.Size)
                    {
                        var temp = ((char)reader.Read()).ToString(); // Read a char 
                        builder.Append(temp);
                        idx += Latin1.GetByteCount(temp);
                    }
                    info.Data = Encoding.UTF8.GetString(Latin1.GetBytes(builder.ToString()));
                }

                // When a name repeats, the later record replaces the earlier one.
                if (!Result.ContainsKey(info.Name))
                    Result.Add(info.Name, info);
                else
                    Result[info.Name] = info;
            }
        }
    }
}
