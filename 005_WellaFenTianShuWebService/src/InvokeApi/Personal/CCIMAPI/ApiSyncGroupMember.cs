/*
 * Posts a JSON body naming a group and a timeline to the CCIMAPI sync_group_member endpoint, with
 * the stoken in the query, and parses the reply into a SyncGroupMemberMessage.
 */
using System;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.CCIMAPI
{
	public class ApiSyncGroupMember : ApiBase
	{
		private readonly string _stoken;

		public SyncGroupMemberMessage SyncGroupMemberMessage { get; private set; }

		protected override string RequestUriString
		{
			get
			{
                return String.Format("{0}sync_group_member?stoken={1}", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "CCIMAPI"), _stoken);
			}
		}

		public ApiSyncGroupMember(string stoken, string gid, string timeline = "0")
		{
			_stoken = stoken;
            // With gid "g1" and the default timeline, the body is {"gid":"g1","timeline":"0"}. gid
            // is not checked, so a null gid gives "gid":"".
            PostBytes = Encoding.UTF8.GetBytes(String.Format("{{\"gid\":\"{0}\",\"timeline\":\"{1}\"}}", gid, timeline));
		}

		protected override void HandleOkResponse(HttpWebResponse response)
		{
            SyncGroupMemberMessage = SyncGroupMemberMessage.ParseFromJson(response.GetString());
		}
	}
}
