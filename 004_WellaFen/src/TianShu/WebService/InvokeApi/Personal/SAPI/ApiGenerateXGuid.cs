/*
 * Requests a batch of identifiers through gen_xguid on the "sapi" root and splits the text reply
 * into XGuids, one per line.
 */
using System;
using System.Collections.Generic;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiGenerateXGuid : ApiBase
    {
        public ApiGenerateXGuid(string token, uint num)
        {
            _token = token;
            // The count must be from 1 to 256 inclusive; because it is a uint, it cannot be
            // negative.
            if (num == 0 || num > 256)
                throw new ArgumentOutOfRangeException("num", "The number should be 1~256.");
            _num = num;
        }

        private readonly string _token;
        private readonly uint _num;
        public IEnumerable<string> XGuids { get; private set; }

        #region ApiBase
        protected override string RequestUriString
        {
            get
            {
                return string.Format("{0}gen_xguid?token={1}&num={2}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"),
                    _token, _num);
            }
        }
        
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // The split uses the running platform's Environment.NewLine and drops empty entries,
            // so blank lines and a trailing newline add no items.
            XGuids = response.GetString(null).Split(new[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);

        }
        #endregion
    }
}
