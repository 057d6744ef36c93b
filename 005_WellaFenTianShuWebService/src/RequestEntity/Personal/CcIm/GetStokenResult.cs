/*
 * Reads the server's stoken reply, a "ret" status plus the stoken and time strings, from a UTF-8
 * JSON string; any key absent from the reply leaves its property null.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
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

        /// <summary>
        /// Malformed JSON or a null argument raises an exception rather than returning a partly
        /// filled object.
        /// </summary>
        public static GetStokenResult ParseFromJson(string json)
        {
            var serializer = new DataContractJsonSerializer(typeof(GetStokenResult));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (GetStokenResult)serializer.ReadObject(ms);
            }
        }
    }
}
