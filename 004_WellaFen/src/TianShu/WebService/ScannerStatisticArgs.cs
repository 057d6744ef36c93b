/*
 * Carries scanner usage details for data-contract serialization. Each DataMember name sets the key
 * used when serialized, so VcfId is written as jpg_id and IsSerial as serial, which holds a string
 * rather than a bool.
 */
using System;
using System.Runtime.Serialization;

namespace WellaFen.Tianshu.WebService
{
    [DataContract]
    public class ScannerStatisticArgs
    {
        [DataMember(Name = "sid")]
        public string ScannerId { get; set; }

        [DataMember(Name = "user_id")]
        public string UserId { get; set; }

        [DataMember(Name = "jpg_id")]
        public string VcfId { get; set; }

        [DataMember(Name = "version")]
        public string Version { get; set; }

        [DataMember(Name = "language")]
        public string Language { get; set; }

        [DataMember(Name = "serial")]
        public string IsSerial { get; set; }

        public ScannerStatisticArgs()
        {

        }
    }
}
