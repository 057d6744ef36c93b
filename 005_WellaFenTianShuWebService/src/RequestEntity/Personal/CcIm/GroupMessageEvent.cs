/*
 * Parses a JSON reply with a "ret" status, an "err" text and a "data" array of group ids, so a
 * caller can check the status before reading Gids.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    [DataContract]
    public class GroupMessageEvent
    {
        [DataMember(Name = "ret")]
        public string StatusCode { get; set; }

        [DataMember(Name = "err")]
        public string Error { get; set; }

        /// <summary>
        /// Null when "data" is missing from the reply, and empty when it is an empty array.
        /// </summary>
        [DataMember(Name = "data")]
        public string[] Gids { get; set; }

        public static GroupMessageEvent ParseFromJson(string json)
        {
            var serializer = new DataContractJsonSerializer(typeof(GroupMessageEvent));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (GroupMessageEvent)serializer.ReadObject(ms);
            }
        }
    }
}
