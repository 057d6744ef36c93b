/*
 * Describes one client card record exchanged as JSON with the corporation sync service.
 * DataContractJsonSerializer maps each property to the snake_case key in its DataMember attribute,
 * so renaming a property is harmless, but changing a Name breaks the mapping.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace WellaFen.TianShu.WebService.RequestEntity.Corporation.Sync
{
    // The CanSeeClient project can see client cntainer.
    [DataContract]
    public class CanSeeClient
    {
        [DataMember(Name = "vcf_id")]
        public string VcfId { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "company")]
        public string Company { get; set; }

        [DataMember(Name = "photo")]
        public string Photo { get; set; }

        [DataMember(Name = "create_time")]
        public string CreateTime { get; set; }

        [DataMember(Name = "upload_time")]
        public string UploadTime { get; set; }

        [DataMember(Name = "md5")]
        public string Md5 { get; set; }

        /// <summary>
        /// The C# name Templete is spelled differently from its JSON key; only the key "template"
        /// matters on the wire.
        /// </summary>
        [DataMember(Name = "template")]
        public string Templete { get; set; }

        [DataMember(Name = "rotate")]
        public string Rotate { get; set; }

        [DataMember(Name = "file_name")]
        public string FileName { get; set; }
    }
}
