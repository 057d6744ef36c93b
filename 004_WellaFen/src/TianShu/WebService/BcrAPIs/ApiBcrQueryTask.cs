/*
 * Posts a byte payload to the bcr_query_task endpoint under BApi, with app and account values in
 * the query string, and turns the text reply into a map from task id to a finished flag. The
 * overridden Data, RequestUriString and HandleOkResponse members supply the body, the address and
 * the reply handling to ApiPostBase, and TaskIdFinishStatusDic is assigned only in the reply
 * handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace WellaFen.Tianshu.WebService.BcrAPIs
{
    public class ApiBcrQueryTask : ApiPostBase
    {
        private byte[] _data;
        private string _appId;
        private string _appKey;
        private string _account;
        private string _key;
        private string _clientId;

        public Dictionary<string, bool> TaskIdFinishStatusDic { get; private set; }

        public ApiBcrQueryTask(byte[] data,
                          string appId,
                          string appKey,
                          string account,
                          string key,
                          string clientId)
        {
            // A null payload is rejected at construction. The other strings are stored as given
            // and go into the address unescaped.
            if (data == null)
                throw new ArgumentNullException("data");
            _data = data;
            _appId = appId;
            _appKey = appKey;
            _account = account;
            _key = key;
            _clientId = clientId;
        }

        protected override object Data
        {
            get { return _data; }
        }

        protected override string RequestUriString
        {
            get
            {
                return string.Format(BApi + "bcr_query_task?app_id={0}&app_key={1}&account={2}&key={3}&client_id={4}", _appId, _appKey, _account, _key, _clientId);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var streamReader = new StreamReader(response.GetResponseStream());
            var result = streamReader.ReadToEnd(); 
            // Flattens a one-level reply by removing braces, spaces and double quotes and then
            // splitting on commas, so {"t1": 1, "t2": 0} becomes t1:1 and t2:0.
            var resultArr = result.Replace("{", "").Replace("}", "").Replace(" ", "").Replace("\"", "").Split(new char[] { ',' });
            TaskIdFinishStatusDic = new Dictionary<string, bool>(); 
            foreach (var item in resultArr)
            {
                // Fragments that are empty or have no colon are skipped. A value counts as
                // finished only when it is exactly 1, so t2:0 maps to false. A repeated task id
                // makes Add throw.
                if (!string.IsNullOrEmpty(item) && item.IndexOf(':') >= 0)
                {
                    var arr= item.Split(new char[] { ':' });
                    TaskIdFinishStatusDic.Add(arr[0], arr[1] == "1");
                }
            }
        }

    }
}
