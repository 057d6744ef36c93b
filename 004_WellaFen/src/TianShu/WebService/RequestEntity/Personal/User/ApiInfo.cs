using System.Collections.Generic;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.User
{
    /// <summary>
    /// API 结构树。
    /// </summary>
    public class ApiInfo
    {
        /// <summary>
        /// 获取或设置语义版本号。
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 获取或设置 UAPI 返回的子 URL 列表。
        /// </summary>
        public List<string> UApis { get; set; }

        /// <summary>
        /// 获取或设置 SAPI 返回的子 URL 列表。
        /// </summary>
        public List<string> SApis { get; set; }

        /// <summary>
        /// 获取或设置 AAPI 返回的子 URL 列表。
        /// </summary>
        public List<string> AApis { get; set; }

        /// <summary>
        /// 获取或设置 BAPI 返回的子 URL 列表。
        /// </summary>
        public List<string> BApis { get; set; }

        /// <summary>
        /// 获取或设置 MAPI 返回的子 URL 列表。
        /// </summary>
        public List<string> MApis { get; set; }

        /// <summary>
        /// 获取或设置 PAPI 返回的子 URL 列表。
        /// </summary>
        public List<string> PApis { get; set; }

        /// <summary>
        /// 获取或设置 DAPI 返回的子 URL 列表。
        /// </summary>
        public List<string> DApis { get; set; }

        /// <summary>
        /// 获取或设置 CCIMAPI 返回的子 URL 列表。
        /// </summary>
        public List<string> CcImApis { get; set; }

        /// <summary>
        /// 获取或设置 IMAPI 返回的子 URL 列表。
        /// </summary>
        public List<string> ImApis { get; set; }

        /// <summary>
        /// 获取或设置 其他 API 返回的 URL 列表。
        /// </summary>
        public Dictionary<string, List<string>> Categories { get; set; }

        /// <summary>
        /// 初始化 <see cref="ApiInfo"/> 类的新实例。
        /// </summary>
        public ApiInfo()
        {
            // Only Categories is created here; the named lists stay null until the parser meets a
            // URL of that kind.
            Categories = new Dictionary<string, List<string>>();
        }
    }
}
