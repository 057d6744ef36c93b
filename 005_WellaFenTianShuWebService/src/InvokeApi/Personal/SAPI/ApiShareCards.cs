/*
 * Sends card strings to share_cards and collects the links the server returns. The constructor
 * turns the list into a UTF-8 body of one line per card. After a successful reply,
 * HandleOkResponse splits the text body into lines, and Urls exposes them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 分享指定收藏
    /// </summary>
    public class ApiShareCards : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;

        /// <summary>
        /// 分享地址
        /// </summary>
        private List<String> _urls;
        /// <summary>
        /// 分享地址
        /// </summary>
        public ReadOnlyCollection<string> Urls { get { return new ReadOnlyCollection<string>(_urls); } }

        /// <summary>
        /// 分享指定收藏
        /// </summary>
        /// <param name="token"></param>
        /// <param name="vCards"></param>
        public ApiShareCards(string token, IEnumerable<String> vCards)
        {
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

            // Unlike send_cards, there is no message line here: the body holds only the cards,
            // each ended by Environment.NewLine.
            var content = new StringBuilder();
            foreach (var json in list)
            {
                content.AppendLine(json);
            }
            PostBytes = Encoding.UTF8.GetBytes(content.ToString());
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                // Only the token goes in the query, and it is not escaped.
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "share_cards?" +
                    string.Format("token={0}", _token);
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // _urls stays null until this runs. Urls wraps it in a new read-only view on every
            // read, so reading Urls before a successful reply throws ArgumentNullException from
            // the ReadOnlyCollection constructor. The split uses the local Environment.NewLine and
            // drops empty entries, so a body of "u1", newline, "u2", newline gives two URLs.
            _urls = new List<string>(response.GetString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
