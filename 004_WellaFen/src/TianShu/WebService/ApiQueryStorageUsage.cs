/*
 * Reads the account's storage figures from the Storage response header, which holds a used value
 * and a total value separated by a slash.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{

    public class ApiQueryStorageUsage : ApiBase
    {
        private readonly string _token;

        public long UsedStorage { get; private set; }
        public long TotalStorage { get; private set; }

        public ApiQueryStorageUsage(string token)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        protected override string RequestUriString
        {
            get
            {
                return SApi + "query_storage?" + string.Format("token={0}", _token);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var header = HttpHeaderAnalyzer.GetValue(HttpHeader.Storage, response);
            // Example: a header of 1024 / 4096 gives UsedStorage 1024 and TotalStorage 4096 after
            // trimming. A missing second part or a non-number is caught and logged, and any value
            // not yet parsed stays 0.
            var storages = header.Split('/');
            try
            {
                UsedStorage = long.Parse(storages[0].Trim());
                TotalStorage = long.Parse(storages[1].Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("Storage format error : {0}", e.Message);
            }
        }
    }
}
