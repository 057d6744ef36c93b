/*
 * Asks the server for between 1 and 256 new identifiers and splits the text response into separate
 * strings. The range check runs in the constructor, so an out-of-range count never reaches the
 * network.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiGenerateXGuid : ApiBase
    {
        private readonly string _token;
        private readonly uint _num;

        public IEnumerable<string> XGuids { get; private set; }

        public ApiGenerateXGuid(string token, uint num)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            if (num == 0 || num > 256)
            {
                throw new ArgumentOutOfRangeException("num", "The number should be 1~256.");
            }
            _num = num;
        }

        protected override string RequestUriString
        {
            get
            {
                return SApi + "gen_xguid?" + string.Format("token={0}&num={1}", _token, _num);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var data = HttpBodyAnalyzer.GetTextData(response);

            // Entries are split on Environment.NewLine only, and empty entries are removed, so a
            // trailing newline adds no blank identifier.
            XGuids = data.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
