/*
 * Looks up a transaction by its ID and deserializes the XML body into Transaction. The constructor
 * stores the ID without a ParamValidater call, and the ID is inserted into the query as given.
 */
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    public class ApiQueryTransaction : ApiBase
    {
        private readonly string _transId;

        public Transaction Transaction { get; private set; }

        public ApiQueryTransaction(string transId)
        {
            _transId = transId;
        }

        protected override string RequestUriString
        {
            get
            {
                return PApi + "query_transaction?" + string.Format("trans_id={0}", _transId);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            Transaction = HttpBodyAnalyzer.GetXmlData<Transaction>(response);
        }
    }
}
