using System.Runtime.Serialization;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    /// <summary>
    /// 交换备注。
    /// </summary>
    [DataContract]
    public class CcNote
    {
        /// <summary>
        /// 获取或设置备注类型。
        /// </summary>
        [DataMember(Name = "Type")]
        public int Type { get; set; }

        /// <summary>
        /// 获取或设置创建时间。
        /// </summary>
        [DataMember(Name = "Time")]
        public int CreateTimeStamp { get; set; }

        /// <summary>
        /// 获取或设置闹钟时间。
        /// </summary>
        [DataMember(Name = "Alarm")]
        public int AlarmTimeStamp { get; set; }

        /// <summary>
        /// 获取或设置备注内容。
        /// </summary>
        [DataMember(Name = "Content")]
        public string Content { get; set; }

        /// <summary>
        /// 获取或设置资源Id。
        /// </summary>
        [DataMember(Name = "ResID", IsRequired = false)]
        public string ResourceId { get; set; }

        /// <summary>
        /// 获取或设置音频长度。
        /// </summary>
        [DataMember(Name = "VoiceLen", IsRequired = false)]
        public int VoiceSeconds { get; set; }
    }
}
