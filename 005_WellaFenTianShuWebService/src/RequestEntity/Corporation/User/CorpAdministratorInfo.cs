/*
 * Holds the JSON reply to an administrator login: a token with its expiry, the user, corporation
 * and group identifiers, and an ApiList that groups the API names the server returns by category.
 * Only DataMember properties take part in serialization, so a key missing from the reply leaves
 * its property null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Corporation.User
{
    // The object returned by Administrator login request.
    [DataContract]
    public class CorpAdministratorInfo
    {
        [DataMember(Name = "token")]
        public string Token { get; set; }

        [DataMember(Name = "exptime")]
        public string ExpireSeconds { get; set; }

        /// <summary>
        /// Not a DataMember, so it is never read from or written to JSON; it is recomputed from the
        /// raw ExpireSeconds string by DateTimeUtil.TimeSpanFromNow on every read.
        /// </summary>
        public TimeSpan TokenExpires
        {
            get
            {
                return DateTimeUtil.TimeSpanFromNow(ExpireSeconds);
            }
        }

        [DataMember(Name = "user_id")]
        public string UserId { get; set; }

        [DataMember(Name = "corp_id")]
        public string CorpId { get; set; }

        [DataMember(Name = "group_id")]
        public string GroupId { get; set; }

        [DataMember(Name = "corp_gid")]
        public string CorpGId { get; set; }

        [DataMember(Name = "APIList")]
        public ApiList ApiList { get; set; }
    }

    [DataContract]
    public class ApiList
    {
        /// <summary>
        /// Keys such as CORPAPI and SyncAPI must match the server's spelling and case exactly; a
        /// list whose key is absent stays null rather than empty.
        /// </summary>
        [DataMember(Name = "CORPAPI")]
        public List<string> CorpApi { get; set; }

        [DataMember(Name = "MAPI")]
        public List<string> MApi { get; set; }

        [DataMember(Name = "SyncAPI")]
        public List<string> SyncApi { get; set; }

        [DataMember(Name = "FSAPI")]
        public List<string> FsApi { get; set; }

        [DataMember(Name = "FSAPI2")]
        public List<string> FsApi2 { get; set; }

        [DataMember(Name = "ProgressAPI")]
        public List<string> ProgressApi { get; set; }

        [DataMember(Name = "TaskAPI")]
        public List<string> TaskApi { get; set; }

        [DataMember(Name = "NoteAPI")]
        public List<string> NoteApi { get; set; }

        [DataMember(Name = "TagAPI")]
        public List<string> TagApi { get; set; }
    }
}
