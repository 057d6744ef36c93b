/*
 * Requests a batch of identifiers from the personal "sapi" gen_xguid endpoint and splits the
 * response text into one entry per line.
 */
using System;
using System.Collections.Generic;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiGenerateXGuid : ApiBase
    {
            private readonly string _token;

            private readonly uint _num;

            public IEnumerable<string> XGuids { get; private set; }

            public ApiGenerateXGuid(string token, uint num)
            {
                _token = token;
                // Counts from 1 through 256 are accepted; 0 or 257 throws
                // ArgumentOutOfRangeException before _num is set.
                if (num == 0 || num > 256)
                {
                    throw new ArgumentOutOfRangeException("num", "The number should be 1~256.");
                }
                _num = num;
            }

            #region Implementation of ApiBase

            protected override string RequestUriString
            {
                get
                {
                    string url = string.Format("{0}gen_xguid?",
                        ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                    url += string.Format("token={0}&num={1}", _token, _num);
                    return url;
                }
            }

            protected override void HandleOkResponse(HttpWebResponse response)
            {
                // Lines are split on the platform's Environment.NewLine and blank entries are
                // dropped, so a body of "a", newline, "b", newline yields two entries.
                string[] separators = {Environment.NewLine};
                XGuids = response.GetString().Split(separators, StringSplitOptions.RemoveEmptyEntries);
            }

            #endregion
        }
}
