/*
 * Data contracts for JSON messages, read and written with DataContractJsonSerializer. The JSON
 * keys come from each DataMember name. SyncMessage nests one SyncMessageContent, and every value
 * in both is kept as a string, so any conversion is left to callers. BriefEventMessageCollection
 * pairs a "ret" code with a single BriefEventMessage under "data", not a list. It is the only type
 * here that parses from a JSON string and writes back to one.
 */
#region

using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

#endregion

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    /// <summary>
    /// Members missing from the incoming JSON stay null, because a property is set only when its
    /// key is present.
    /// </summary>
    [DataContractAttribute]
    public class SyncMessage
    {
        [DataMember(Name = "from_uid")]
        public string FromUid { get; set; }

        [DataMember(Name = "from_name")]
        public string FromName { get; set; }

        [DataMember(Name = "to_uid")]
        public string ToUid { get; set; }

        [DataMember(Name = "to_gid")]
        public string ToGid { get; set; }

        [DataMember(Name = "to_name")]
        public string ToName { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }

        [DataMember(Name = "content")]
        public SyncMessageContent Content { get; set; }

        [DataMember(Name = "msg_id")]
        public string MessageId { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }
    }

    /// <summary>
    /// 信息内容类
    /// </summary>
    [DataContractAttribute]
    public class SyncMessageContent
    {
        /// <summary>
        /// 文本信息
        /// </summary>
        [DataMember(Name = "text")]
        public string Text { get; set; }

        /// <summary>
        /// 文件地址
        /// </summary>
        [DataMember(Name = "url")]
        public string Url { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        [DataMember(Name = "size")]
        public string Size { get; set; }

        /// <summary>
        /// 图片宽
        /// </summary>
        [DataMember(Name = "w")]
        public string Width { get; set; }

        /// <summary>
        /// 图片高
        /// </summary>
        [DataMember(Name = "h")]
        public string Height { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// 公司
        /// </summary>
        [DataMember(Name = "company")]
        public string Company { get; set; }

        /// <summary>
        /// 职位
        /// </summary>
        [DataMember(Name = "position")]
        public string Position { get; set; }

        /// <summary>
        /// 录音长度
        /// </summary>
        [DataMember(Name = "timelong")]
        public string TimeLength { get; set; }

        /// <summary>
        /// Kept as a string like the other fields, so whatever value the JSON sends is stored as
        /// is.
        /// </summary>
        [DataMember(Name = "islink")]
        public string IsLink { get; set; }
    }

    /// <summary>
    /// 事件信息集合类
    /// </summary>
    [DataContractAttribute]
    public class BriefEventMessageCollection
    {
        /// <summary>
        /// 返回码
        /// </summary>
        [DataMember(Name = "ret")]
        public string StatusCode { get; set; }

        /// <summary>
        /// 信息实体
        /// </summary>
        [DataMember(Name = "data")]
        public BriefEventMessage Message { get; set; }

        /// <summary>
        /// 将JSON字符串解析为信息实体集合
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static BriefEventMessageCollection ParseFromJson(string json)
        {
            // A new serializer is built on every call. A null json throws from GetBytes, and
            // malformed JSON throws from ReadObject; neither is caught here.
            DataContractJsonSerializer dcjs = new DataContractJsonSerializer(typeof(BriefEventMessageCollection));
            using (var ms = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                // ReadObject returns object, so the cast is needed. The "data" object fills
                // Message.
                return (BriefEventMessageCollection) dcjs.ReadObject(ms);
            }
        }

        /// <summary>
        /// 将信息集合序列化为JSON字符串
        /// </summary>
        /// <returns>JSON字符串</returns>
        public string ParseToJson()
        {
            // Serializes this instance with the same contract that ParseFromJson reads, so the
            // output can be parsed back.
            DataContractJsonSerializer dcjs = new DataContractJsonSerializer(typeof(BriefEventMessageCollection));
            using (var ms = new System.IO.MemoryStream())
            {
                dcjs.WriteObject(ms, this);
                // WriteObject leaves the stream at its end. Without rewinding, ReadToEnd would
                // return an empty string.
                ms.Position = 0;
                // StreamReader reads UTF-8 by default, which matches the serializer's output.
                return new System.IO.StreamReader(ms).ReadToEnd();
            }
        }
    }

    /// <summary>
    /// Carries only the "type" field of the event.
    /// </summary>
    [DataContractAttribute]
    public class BriefEventMessage
    {
        /// <summary>
        /// 信息类别
        /// </summary>
        [DataMember(Name = "type")]
        public string Type { get; set; }
    }
}
