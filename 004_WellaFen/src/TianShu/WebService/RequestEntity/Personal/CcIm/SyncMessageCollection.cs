/*
 * Carries a message sync reply in both directions. ParseFromJson decodes the UTF-8 bytes of a JSON
 * string into the envelope and its data array, and ParseToJson writes the object back to JSON
 * under the same key names. Each data entry pairs a time string with a msg object whose fields are
 * defined by SyncMessage.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    /// <summary>
    /// SyncMessageCollection:
    /// {
    ///   "ret":"0",
    ///   "stoken":"48ebbaf8-0c91-4582-b57a-a4ba808a36ac",
    ///   "time":"1359510890.2121",
    ///   "data":[{...}]
    /// }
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

        [DataMember(Name = "data")]
        public SyncMessageData[] Datas { get; set; }

        public static SyncMessageCollection ParseFromJson(string json)
        {
            var ser = new DataContractJsonSerializer(typeof(SyncMessageCollection));
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                return (SyncMessageCollection)ser.ReadObject(ms);
        }

        /// <summary>
        /// The stream is rewound after WriteObject because writing leaves it at the end; ReadToEnd
        /// then returns the full JSON text.
        /// </summary>
        public string ParseToJson()
        {
            var ser = new DataContractJsonSerializer(typeof(SyncMessageCollection));
            using (var ms = new MemoryStream())
            {
                ser.WriteObject(ms, this);
                ms.Position = 0;
                return new StreamReader(ms).ReadToEnd();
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
}
