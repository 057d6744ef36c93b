using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    /// <summary>
    /// 交换备注的集合。
    /// </summary>
    [DataContract]
    public class NoteCollection
    {
        /// <summary>
        /// 获取或设置备注集合。
        /// </summary>
        [DataMember(Name = "Notes")]
        public CcNote[] Notes { get; set; }

        /// <summary>
        /// 以 Json 字符串创建 <see cref="NoteCollection"/> 的实例。
        /// </summary>
        /// <param name="json">Json 字符串</param>
        /// <returns> <see cref="NoteCollection"/> 的实例</returns>
        public static NoteCollection ParseFromJson(string json)
        {
            // The same contract type is used for both directions, so ParseFromJson can read back
            // what ParseToJson writes.
            var js = new DataContractJsonSerializer(typeof(NoteCollection));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                // Invalid JSON throws from ReadObject; JSON without "Notes" leaves Notes null.
                return (NoteCollection)js.ReadObject(ms);
            }
        }

        /// <summary>
        /// 以 Json 字符串的形式导出。
        /// </summary>
        /// <returns>Json 字符串</returns>
        public string ParseToJson()
        {
            var js = new DataContractJsonSerializer(typeof(NoteCollection));
            using (var ms = new MemoryStream())
            {
                js.WriteObject(ms, this);
                // Rewinds the stream after writing; without this ReadToEnd would start at the end
                // and return an empty string.
                ms.Position = 0;
                using (var sr = new StreamReader(ms))
                {
                    return sr.ReadToEnd();
                }
            }
        }
    }
}
