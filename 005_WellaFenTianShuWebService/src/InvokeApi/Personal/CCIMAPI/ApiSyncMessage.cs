/*
 * Requests messages from the CCIMAPI sync_msg endpoint for an stoken, optionally starting from a
 * timeline, and parses the JSON reply into a SyncMessageCollection. The URL is built the same way
 * as in the contacts sync request.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
	public class ApiSyncMessage : ApiBase
	{
		private readonly string _stoken;
		private readonly int? _timeline;

		public SyncMessageCollection SyncMessageCollection { get; private set; }

		protected override string RequestUriString
		{
			get
			{
                var sb = new StringBuilder(String.Format("{0}sync_msg?stoken={1}", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI"), _stoken));

                // Only null is skipped, so a timeline of 0 still sends &timeline=0. Leaving
                // timeline null omits the parameter instead of sending a default.
                if (_timeline != null)
                    sb.Append(String.Format("&timeline={0}", _timeline.Value.ToString(CultureInfo.InvariantCulture)));

                return sb.ToString();
			}
		}

		public ApiSyncMessage(string stoken, int? timeline = null)
		{
			_stoken = stoken;
			_timeline = timeline;
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
            SyncMessageCollection = SyncMessageCollection.ParseFromJson(response.GetString());
		}
	}
}
