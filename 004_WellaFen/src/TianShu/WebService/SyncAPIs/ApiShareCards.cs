/*
 * Shares vCards and collects the URLs the service returns for them. The constructor requires a
 * non-empty card list and a valid token. Data sends the cards one per line. HandleOkResponse
 * splits the text reply into the list behind Urls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using WellaFen.Utilities;

namespace WellaFen.Tianshu.WebService.SyncAPIs
{
    public class ApiShareCards : ApiPostBase
    {
        private readonly string _token;
        private readonly IEnumerable<string> _cards;

        private List<string> _urls;
        /// <summary>
        /// Read this only after a response has been handled; until then _urls is null.
        /// </summary>
        public ReadOnlyCollection<string> Urls
        {
            get { return _urls.AsReadOnly(); }
        }

        public ApiShareCards(string token, IEnumerable<string> vCards)
        {
            if (vCards == null)
            {
                throw new System.ArgumentNullException("vCards");
            }
            var cards = vCards.ToList();
            if (cards.Any() == false)
            {
                throw new System.ArgumentException("No card specified.", "vCards");
            }
            _cards = cards;

            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
        }

        protected override string RequestUriString
        {
            get
            {
                return SApi + "share_cards?" + string.Format("token={0}", _token);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var textData = HttpBodyAnalyzer.GetTextData(response);
            // The reply is split on Environment.NewLine and blank entries are dropped. On Windows,
            // "a\r\nb\r\n" yields two URLs.
            _urls = new List<string>(textData.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            
        }

        protected override object Data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Unlike ApiSendCards, the body holds only the cards, with no message line.
                _cards.ForEach(i => sb.AppendLine(i));
                return sb.ToString();
            }
        }
    }
}
