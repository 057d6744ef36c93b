/*
 * Posts a small JSON body to the CCIMAPI sync_group_list endpoint, with the stoken in the query,
 * and parses the reply into a SyncGroupListMessage.
 */
using System;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
	public class ApiSyncGroupList : ApiBase
	{
		private readonly string _stoken;

		public SyncGroupListMessage SyncGroupListMessage { get; private set; }

		protected override string RequestUriString
		{
			get
			{
                return String.Format("{0}sync_group_list?stoken={1}", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI"), _stoken);
			}
		}

		public ApiSyncGroupList(string stoken, string timeline = "0", string type = "0")
		{
			_stoken = stoken;
            // Doubled braces are literal braces in String.Format, so the defaults produce
            // {"timeline":"0","type":"0"}. Both values are inserted inside the quotes as given.
            PostBytes = Encoding.UTF8.GetBytes(String.Format("{{\"timeline\":\"{0}\",\"type\":\"{1}\"}}", timeline, type));
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
            SyncGroupListMessage = SyncGroupListMessage.ParseFromJson(response.GetString());
		}
	}
}
