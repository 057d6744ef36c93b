using System;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.User
{
    /// <summary>
    /// 用户许可。
    /// </summary>
    public class UserLicense
    {
        /// <summary>
        /// 获取或设置 PID。
        /// </summary>
        public string Pid { get; set; }

        /// <summary>
        /// 获取或设置过期时间。
        /// </summary>
        public DateTime ExpireTime { get; set; }

        /// <summary>
        /// 获取或设置主机数。包含此客户端。
        /// </summary>
        public int ClientsIncludeThis { get; set; }

        /// <summary>
        /// 获取或设置最大运行数。
        /// </summary>
        public int MaxNumber { get; set; }

        /// <summary>
        /// 获取或设置许可序列号。
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 获取或设置许可描述。
        /// </summary>
        public string Ad { get; set; }

        /// <summary>
        /// 返回表示当前对象的字符串。
        /// 如果这是对象的ToSting的输出，则返回值类型相同的，相等对象。
        /// </summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("  PID : {0}", Pid));
            // Uses the current culture's date format, so this text is for display only, not for
            // round-tripping.
            sb.AppendLine(string.Format("  expire_time : {0}", ExpireTime));
            sb.AppendLine(string.Format("  clients : {0}", ClientsIncludeThis));
            return sb.ToString();
        }
    }
}
