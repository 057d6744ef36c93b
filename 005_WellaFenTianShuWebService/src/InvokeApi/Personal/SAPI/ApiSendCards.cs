/*
 * Builds a send_cards request that emails one or more cards. The constructor checks the card list
 * and writes a UTF-8 body: an optional message line, then one line per card string. The query
 * carries the token and the URL-encoded address. No response handler is overridden, so nothing is
 * read back from a successful reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.Sync;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 邮件发送指定名片
    /// </summary>
    public class ApiSendCards : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;

        /// <summary>
        /// 目标email地址
        /// </summary>
        private readonly string _email;

        /// <summary>
        /// 邮件发送指定名片
        /// </summary>
        /// <param name="token"></param>
        /// <param name="email"></param>
        /// <param name="vCards"></param>
        /// <param name="message"></param>
        public ApiSendCards(string token, string email, IEnumerable<String> vCards, string message)
        {
            // A null sequence is rejected before any field is stored. ToList then enumerates the
            // input once, so the emptiness test and the body loop see the same items.
            if (vCards == null)
            {
                throw new ArgumentNullException("vCards");
            }
            var list = vCards.ToList();
            if (list.Any() == false)
            {
                throw new ArgumentException("No card specified.", "vCards");
            }
            _token = token;
            _email = email;


            // Each AppendLine ends with Environment.NewLine, so message "hi" with cards "A" and
            // "B" gives three lines: "hi", "A", "B". A null or empty message adds no line at all.
            var content = new StringBuilder();
            if (!string.IsNullOrEmpty(message))
            {
                content.AppendLine(message);
            }
            foreach (var json in list)
            {
                content.AppendLine(json);
            }

            // The body is UTF-8 encoded. The email goes into the query, URL-encoded.
            PostBytes = Encoding.UTF8.GetBytes(content.ToString());
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "send_cards?" +
                    string.Format("token={0}&email={1}",
                                  _token, Uri.EscapeDataString(_email));
            }
        }
    }
}
