/*
 * Describes the account and session data returned for a corporate user: a token and its expiry,
 * the user's corp and group ids, and the API names the user may call, grouped by API family. Both
 * classes are data contracts, so only members marked DataMember are read from or written to the
 * payload, and each is matched by the exact name given.
 */
using System;
using System.Runtime.Serialization;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.RequestEntity.Corporation.User
{
    [DataContract]
    public class CorpAdministratorInfo
    {
        /// <summary>
        /// token
        /// </summary>
        [DataMember(Name = "token")]
        public string Token { get; set; }
        
        /// <summary>
        /// token expire time (in seconds)
        /// </summary>
        [DataMember(Name = "exptime")]
        public string ExpireSeconds { get; set; }
        
        /// <summary>
        /// Has no DataMember attribute, so it never travels in the payload. It is computed on every
        /// read by passing the raw ExpireSeconds string to DateTimeUtil.TimeSpanFromNow, so it
        /// depends entirely on ExpireSeconds having been filled in.
        /// </summary>
        public TimeSpan TokenExpires
        {
            get
            { return DateTimeUtil.TimeSpanFromNow(ExpireSeconds); }
        }

        /// <summary>
        /// user id
        /// </summary>
        [DataMember(Name = "user_id")]
        public string UserId { get; set; }
        
        /// <summary>
        /// company id of this user
        /// </summary>
        [DataMember(Name = "corp_id")]
        public string CorpId { get; set; }

        /// <summary>
        /// group id of this user 
        /// </summary>
        [DataMember(Name = "group_id")]
        public string GroupId { get; set; }
        
        /// <summary>
        /// company group id of this user 
        /// </summary>
        [DataMember(Name = "corp_gid")]
        public string CorpGId { get; set; }
        
        /// <summary>
        /// ApiList that this user can see
        /// </summary>
        [DataMember(Name = "APIList")]
        public ApiList ApiList { get; set; }
    }

    /// <summary>
    /// Each list holds the API names of one family, keyed by the JSON names below, which must match
    /// the payload exactly. A family missing from the payload leaves its list null rather than
    /// empty, because deserialization does not run constructors or initializers.
    /// </summary>
    [DataContract]
    public class ApiList
    {
        [DataMember(Name = "CORPAPI")]
        public System.Collections.Generic.List<string> CorpApi { get; set; }
        
        [DataMember(Name = "MAPI")]
        public System.Collections.Generic.List<string> MApi { get; set; }
        
        [DataMember(Name = "SyncAPI")]
        public System.Collections.Generic.List<string> SyncApi { get; set; }
        
        [DataMember(Name = "FSAPI")]
        public System.Collections.Generic.List<string> FsApi { get; set; }
        
        [DataMember(Name = "FSAPI2")]
        public System.Collections.Generic.List<string> FsApi2 { get; set; }
        
        [DataMember(Name = "ProgressAPI")]
        public System.Collections.Generic.List<string> ProgressApi { get; set; }
        
        [DataMember(Name = "TaskAPI")]
        public System.Collections.Generic.List<string> TaskApi { get; set; }
        
        [DataMember(Name = "NoteAPI")]
        public System.Collections.Generic.List<string> NoteApi { get; set; }
        
        [DataMember(Name = "TagAPI")]
        public System.Collections.Generic.List<string> TagApi { get; set; }
    }
}
