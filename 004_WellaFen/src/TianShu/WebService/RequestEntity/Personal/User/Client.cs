namespace WellaFen.TianShu.WebService.RequestEntity.Personal.User
{
    /// <summary>
    /// 客户端信息。
    /// </summary>
    public class Client
    {
        /// <summary>
        /// 获取或设置客户端名称。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置IP地址。
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// 获取或设置客户端Id。
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 获取或设置客户端是否为默认客户端。
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// 获取或设置此客户端是否是实际的客户端。
        /// </summary>
        public bool IsCurrent { get; set; }

        /// <summary>
        /// 返回表示当前对象的字符串。
        /// 如果这是对象的ToSting的输出，则返回值类型相同的，相等对象。
        /// </summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            return string.Format("[{0}] {1}", Ip, Name);
        }
    }
}
