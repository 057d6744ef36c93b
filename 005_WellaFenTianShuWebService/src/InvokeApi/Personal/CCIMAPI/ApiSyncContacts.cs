/*
 * Requests contact changes from the CCIMAPI sync_contacts endpoint for an stoken, optionally
 * starting from a timeline value, and parses the JSON reply into a SyncContactMessageCollection.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
	public class ApiSyncContacts : ApiBase
	{
		private readonly string _stoken;
		private readonly int? _timeline;

		public SyncContactMessageCollection SyncContactMessageCollection { get; private set; }

		protected override string RequestUriString
		{
			get
			{
                var sb = new StringBuilder(String.Format("{0}sync_contacts?stoken={1}", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI"), _stoken));

			    // A null timeline leaves the parameter out. Otherwise the invariant culture fixes
			    // the digits and the sign, so 1234 gives &timeline=1234 and -5 gives &timeline=-5
			    // whatever the current culture is.
			    if (_timeline != null)
                    sb.Append(String.Format("&timeline={0}", _timeline.Value.ToString(CultureInfo.InvariantCulture)));

                return sb.ToString();
			}
		}

		public ApiSyncContacts(string stoken, int? timeline = null)
		{
			_stoken = stoken;
			_timeline = timeline;
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
			SyncContactMessageCollection = SyncContactMessageCollection.ParseFromJson(response.GetString());
		}
	}
}
