/*
 * Sends one or more vCards, with an optional leading message, to an email address through the
 * personal sapi service. The constructor validates the cards and builds the body text up front.
 * RequestUriString adds the token and the escaped email, and no response data is kept.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using WellaFen.TianShu.WebService.InvokeApi.Utility;

    public class ApiSendCards : ApiBase
    {
        private readonly string _token;
        private readonly string _email;

        public ApiSendCards(string token, string email, IEnumerable<string> vCards, string message)
        {
            if (vCards == null)
            {
                throw new ArgumentNullException("vCards");
            }

            // The cards are copied to a list once, so the emptiness check and the loop below see
            // the same items.
            var cardList = vCards.ToList();
            if (!cardList.Any())
            {
                throw new ArgumentException("No card specified.", "vCards");
            }

            this._token = token;
            this._email = email;

            var sbCards = new StringBuilder();
            // The message, if any, is the first line, and each card follows on its own line.
            // Message "Hi" with cards A and B gives "Hi", "A", "B", each ended by
            // Environment.NewLine.
            if (!string.IsNullOrEmpty(message))
            {
                sbCards.AppendLine(message);
            }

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
                    "send_cards?token={0}&email={1}",
                    this._token,
                    Uri.EscapeDataString(this._email));
            }
        }
    }
}
