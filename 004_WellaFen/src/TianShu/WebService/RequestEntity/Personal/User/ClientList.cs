/*
 * Holds the version and the clients read from a ClientList element, and formats them with one line
 * per client.
 */
using System.Collections.Generic;
using System.Text;

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.User
{
    /// <summary>
    /// 客户端列表。
    /// </summary>
    public class ClientList
    {
        /// <summary>
        /// 获取或设置语义版本号。
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 获取或设置登录列表中的客户端列表。
        /// </summary>
        public List<Client> Clients { get; set; }

        /// <summary>
        /// 初始化 <see cref="ClientList"/> 类的新实例。
        /// </summary>
        public ClientList()
        {
            // Starts empty so the parser can call Add without a null check.
            Clients = new List<Client>();
        }

        /// <summary>
        /// 返回表示当前对象的字符串。
        /// 如果这是对象的ToSting的输出，则返回值类型相同的，相等对象。
        /// </summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            // Clients has a public setter and can be set to null, in which case nothing is
            // printed.
            if (Clients == null)
            {
                return string.Empty;
            }
            var sb = new StringBuilder();
            foreach (var client in Clients)
            {
                // Each line comes from Client.ToString, giving a line of the form "Client [ip]
                // name".
                sb.AppendLine("Client " + client);
            }
            return sb.ToString();
        }
    }
}
