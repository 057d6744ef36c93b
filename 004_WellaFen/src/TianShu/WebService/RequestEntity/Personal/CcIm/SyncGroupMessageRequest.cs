/*
 * Serializes a group-message sync request to JSON with the keys gid, timeline and direction.
 * ParseToJson writes through DataContractJsonSerializer into a memory stream, rewinds it and reads
 * the text back.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    [DataContract]
    public class SyncGroupMessageRequest
    {
        /// <summary>
        /// Has no DataMember attribute, so it never appears in the JSON that ParseToJson produces.
        /// </summary>
        public string Stoken { get; set; }
        [DataMember(Name = "gid")]
        public string Gid { get; set; }
        [DataMember(Name = "timeline")]
        public string Timeline { get; set; }
        [DataMember(Name = "direction")]
        public string Direction { get; set; }

        public string ParseToJson()
        {
            var ser = new DataContractJsonSerializer(typeof (SyncGroupMessageRequest));
            using (var ms = new MemoryStream())
            {
                ser.WriteObject(ms, this);
                ms.Position = 0;
                return new StreamReader(ms).ReadToEnd();
            }
        }
    }
}
