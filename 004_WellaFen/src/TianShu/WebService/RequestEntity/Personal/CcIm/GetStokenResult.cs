/*
 * Deserializes a small JSON reply that carries ret, stoken and time as strings. ParseFromJson
 * encodes the text as UTF-8 and reads it with DataContractJsonSerializer. Keys missing from the
 * JSON leave their properties null, and a null string makes Encoding.GetBytes throw.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    [DataContract]
    public class GetStokenResult
    {
        [DataMember(Name = "ret")]
        public string StatusCode { get; set; }

        [DataMember(Name = "stoken")]
        public string Stoken { get; set; }

        [DataMember(Name = "time")]
        public string Time { get; set; }

        public static GetStokenResult ParseFromJson(string json)
        {
            var ser = new DataContractJsonSerializer(typeof(GetStokenResult));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                return (GetStokenResult)ser.ReadObject(ms);
        }
    }
}
