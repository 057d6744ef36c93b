/*
 * Builds the JSON body of a group message sync request from the group id, timeline and direction.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.CcIm
{
    [DataContract]
    public class SyncGroupMessageRequest
    {
        /// <summary>
        /// Has no DataMember attribute, so it is left out of the JSON that ParseToJson produces.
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
            var serializer = new DataContractJsonSerializer(typeof(SyncGroupMessageRequest));
            using (var ms = new MemoryStream())
            {
                // Members without an Order are written in alphabetical order, giving direction,
                // gid, timeline; a null property is written as null.
                serializer.WriteObject(ms, this);
                ms.Position = 0;
                return new StreamReader(ms).ReadToEnd();
            }
        }
    }
}
