/*
 * Deserializes a JSON reply with a status in ret, an error text in err and a data array of group
 * ids. ParseFromJson reads the UTF-8 bytes of the text through DataContractJsonSerializer; a
 * missing data key leaves Gids null rather than an empty array.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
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

        [DataMember(Name = "data")]
        public string[] Gids { get; set; }

        public static GroupMessageEvent ParseFromJson(string json)
        {
            var ser = new DataContractJsonSerializer(typeof(GroupMessageEvent));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                return (GroupMessageEvent)ser.ReadObject(ms);
        }
    }
}
