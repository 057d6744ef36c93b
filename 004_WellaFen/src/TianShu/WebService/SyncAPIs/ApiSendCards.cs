/*
 * Sends one or more vCards to an email address through send_cards. The constructor requires a
 * non-empty card sequence and validates the token and the email. RequestUriString puts the token
 * and email in the query, and Data builds the text body. HandleOkResponse reads nothing from the
 * reply.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using WellaFen.Utilities;

namespace WellaFen.Tianshu.WebService.SyncAPIs
{
    public class ApiSendCards : ApiPostBase
    {
        private readonly string _token;
        private readonly string _email;
        private readonly string _message;
        private readonly IEnumerable<string> _cards;

        public ApiSendCards(string token, string email, IEnumerable<string> vCards, string message)
        {
            if (vCards == null)
            {
                throw new System.ArgumentNullException("vCards");
            }
            // ToList enumerates the caller's sequence once. The emptiness check and Data then use
            // the same fixed list, even if the source is lazy.
            var cards = vCards.ToList();
            if (cards.Any() == false)
            {
                throw new System.ArgumentException("No card specified.", "vCards");
            }
            _cards = cards;

            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64E, email);
            _email = email;
            _message = message;
        }

        protected override string RequestUriString
        {
            get
            {
                return SApi + "send_cards?" + string.Format("token={0}&email={1}", _token, _email);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
 
        }

        /// <summary>
        /// Each item goes on its own line: the message first if it is non-empty, then each card.
        /// For example, message "Hi" and two cards give three lines.
        /// </summary>
        protected override object Data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrEmpty(_message))
                {
                    sb.AppendLine(_message);
                }
                _cards.ForEach(i => sb.AppendLine(i));
                return sb.ToString();
            }
        }
    }
}
