using System.Runtime.Serialization;

namespace WellaFen.TianShu.WebService.RequestEntity.Corporation.Sync
{
    /// <summary>
    /// Field names in DataMember must match the server JSON keys exactly; renaming a property is
    /// safe, changing Name is not.
    /// </summary>
    [DataContract]
    public class CanSeeClient
    {
        /// <summary>
        /// 客戶的 vcfid.并没有共享的名片请返回空字符串
        /// </summary>
        [DataMember(Name = "vcf_id")]
        public string VcfId { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }
        /// <summary>
        /// 职称
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        [DataMember(Name = "company")]
        public string Company { get; set; }
        /// <summary>
        /// 客户提供的名片的访问地址
        /// </summary>
        [DataMember(Name = "photo")]
        public string Photo { get; set; }
        /// <summary>
        /// 创建时间	YYYYMMDDThhmmssZ
        /// </summary>
        [DataMember(Name = "create_time")]
        public string CreateTime { get; set; }
        /// <summary>
        /// 名片修改时间	YYYYMMDDThhmmssZ
        /// </summary>
        [DataMember(Name = "upload_time")]
        public string UploadTime { get; set; }
        /// <summary>
        /// 图片 md5
        /// </summary>
        [DataMember(Name = "md5")]
        public string Md5 { get; set; }
        /// <summary>
        /// 客户的 Templete
        /// </summary>
        [DataMember(Name = "template")]
        public string Templete { get; set; }
        /// <summary>
        /// 客户的 Rotate
        /// </summary>
        [DataMember(Name = "rotate")]
        public string Rotate { get; set; }
        /// <summary>
        /// 客户的 filename，从ios同步数据结构获取到
        /// </summary>
        [DataMember(Name = "file_name")]
        public string FileName { get; set; }
    }
}
