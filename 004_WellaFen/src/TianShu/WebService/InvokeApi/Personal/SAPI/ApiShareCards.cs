/*
 * Uploads vCards to be shared and collects the URLs the service returns, one per line. The
 * constructor joins the cards into a UTF-8 body, one card per line. HandleOkResponse splits the
 * response text into the list that Urls exposes read-only.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Net;

    using WellaFen.TianShu.WebService.InvokeApi.Utility;

    public class ApiShareCards : ApiBase
    {
        private readonly string _token;
        private List<string> _urls;

        /// <summary>
        /// Wraps _urls in a new read-only view on every read. Before a successful response _urls is
        /// null, and the ReadOnlyCollection constructor throws on it.
        /// </summary>
        public ReadOnlyCollection<string> Urls
        {
            get
            {
                return new ReadOnlyCollection<string>(this._urls);
            }
        }

        public ApiShareCards(string token, IEnumerable<string> vCards)
        {
            if (vCards == null)
            {
                throw new ArgumentNullException("vCards");
            }

            var cardList = vCards.ToList();
            if (!cardList.Any())
            {
                throw new ArgumentException("No card specified.", "vCards");
            }

            this._token = token;
            var sbCards = new StringBuilder();
            foreach (var vCard in cardList)
            {
                sbCards.AppendLine(vCard);
            }

            this.PostBytes = Encoding.UTF8.GetBytes(sbCards.ToString());
        }

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + string.Format(
                    "share_cards?token={0}",
                    this._token);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // Splitting on Environment.NewLine with empty entries removed means a trailing newline
            // adds no blank URL. On Windows, "u1\r\nu2\r\n" gives two items.
            this._urls = new List<string>(response.GetString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
