/*
 * Wraps a short event reply, a "ret" status with a single "data" object that carries only its
 * type, and converts it to and from UTF-8 JSON with DataContractJsonSerializer.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    [DataContract]
    public class BriefEventMessageCollection
    {
        [DataMember(Name = "ret")]
        public string StatusCode { get; set; }

        [DataMember(Name = "data")]
        public BriefEventMessage Message { get; set; }

        /// <summary>
        /// Throws if json is null or is not valid JSON for this contract; keys not declared here
        /// are ignored.
        /// </summary>
        public static BriefEventMessageCollection ParseFromJson(string json)
        {
            var serializer = new DataContractJsonSerializer(typeof(BriefEventMessageCollection));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (BriefEventMessageCollection)serializer.ReadObject(ms);
            }
        }

        public string ParseToJson()
        {
            var serializer = new DataContractJsonSerializer(typeof(BriefEventMessageCollection));
            using (var ms = new MemoryStream())
            {
                serializer.WriteObject(ms, this);
                // WriteObject leaves the stream at its end, so without this rewind ReadToEnd would
                // return an empty string.
                ms.Position = 0;
                return new StreamReader(ms).ReadToEnd();
            }
        }
    }

    [DataContract]
    public class BriefEventMessage
    {
        [DataMember(Name = "type")]
        public string Type { get; set; }
    }
}
