/*
 * Maps the JSON of a message-sync reply onto a tree of data-contract classes and back. A
 * collection carries a status code, a token, a time and an array of entries. Each entry wraps one
 * message, and each message carries sender, receiver and a content object whose fields depend on
 * the message kind. ParseFromJson and ParseToJson both use DataContractJsonSerializer, so only
 * members marked DataMember take part, under the JSON names given in their attributes. Every
 * scalar, including times, sizes and image dimensions, is typed as string.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    /// <summary>
    /// Root of the reply. The JSON key names come from the DataMember Name values, so a property
    /// can be renamed freely, but changing a Name value changes what is read and written.
    /// </summary>
    [DataContract]
    public class SyncMessageCollection
    {
        [DataMember(Name = "ret")]
        public string StatusCode { get; set; }
        [DataMember(Name = "stoken")]
        public string Stoken { get; set; }
        [DataMember(Name = "time")]
        public string Time { get; set; }
        /// <summary>
        /// Each entry pairs its own "time" with the message found under "msg".
        /// </summary>
        [DataMember(Name = "data")]
        public SyncMessageData[] Datas { get; set; }

        /// <summary>
        /// Encodes the text as UTF-8 bytes and deserializes from a memory stream. The "as" cast
        /// gives null instead of throwing when the result is not this type, and a null json makes
        /// GetBytes throw ArgumentNullException.
        /// </summary>
        public static SyncMessageCollection ParseFromJson(string json)
        {
            var serializer = new DataContractJsonSerializer(typeof(SyncMessageCollection));
            using (var stream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(json)))
            {
                return serializer.ReadObject(stream) as SyncMessageCollection;
            }
        }
        public string ParseToJson()
        {
            var serializer = new DataContractJsonSerializer(typeof(SyncMessageCollection));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, this);
                // WriteObject leaves the position at the end, so without this rewind ReadToEnd
                // would return an empty string.
                stream.Position = 0;
                return new StreamReader(stream).ReadToEnd();
            }
        }
    }

    [DataContract]
    public class SyncMessageData
    {
        [DataMember(Name = "time")]
        public string Time { get; set; }
        [DataMember(Name = "msg")]
        public SyncMessage Message { get; set; }
    }
    [DataContract]
    public class SyncMessage
    {
        [DataMember(Name = "from_uid")]
        public string FromUid { get; set; }
        /// <summary>
        /// 发送者用户名
        /// </summary>
        [DataMember(Name = "from_name")]
        public string FromName { get; set; }
        [DataMember(Name = "to_uid")]
        public string ToUid { get; set; }
        [DataMember(Name = "to_gid")]
        public string ToGid { get; set; }
        /// <summary>
        /// 接收者用户名
        /// </summary>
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
    /// One content shape is shared by every message kind. Members whose keys are absent from the
    /// JSON are not set by the deserializer and stay null.
    /// </summary>
    [DataContract]
    public class SyncMessageContent
    {
        /// <summary>
        /// 文本消息
        /// </summary>
        [DataMember(Name = "text")]
        public string Text { get; set; }
        /// <summary>
        /// 图片文件的完整链接地址，该字段仅对图片消息有效
        /// 如果和链接地址是真实链接地址则为“islink=1”，如完整的图片URL
        /// 如果非真实链接地址则是“islink=0”，如“ccim+1377168618644”,这种情况下需要得到原始文件，需要使用接口GET /message/media
        /// </summary>
        [DataMember(Name = "url")]
        public string Url { get; set; }
        /// <summary>
        /// 文件大小，单位为字节，仅图片消息有效
        /// </summary>
        [DataMember(Name = "size")]
        public string Size { get; set; }
        /// <summary>
        /// 图片宽度，仅图片消息有效
        /// </summary>
        [DataMember(Name = "w")]
        public string Width { get; set; }
        /// <summary>
        /// 图片高度，仅图片消息有效
        /// </summary>
        [DataMember(Name = "h")]
        public string Height { get; set; }
        /// <summary>
        /// 发送名片的姓名
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }
        /// <summary>
        /// 发送名片的公司
        /// </summary>
        [DataMember(Name = "company")]
        public string Company { get; set; }
        /// <summary>
        /// 发送名片的职位
        /// </summary>
        [DataMember(Name = "position")]
        public string Position { get; set; }
        /// <summary>
        /// 语音时长（单位为秒），仅语音消息有效
        /// </summary>
        [DataMember(Name = "timelong")]
        public string TimeLength { get; set; }
        /// <summary>
        /// String类型(0/1)
        /// 是否真是链接：1是真实，0是非真实
        /// </summary>
        [DataMember(Name = "islink", IsRequired = false)]
        public string IsLink { get; set; }
    }
}
