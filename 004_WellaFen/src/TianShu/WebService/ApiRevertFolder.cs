using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     将文件夹恢复至历史状态的api封装。
    /// </summary>
    public class ApiRevertFolder : ApiBase
    {
        /// <summary>
        ///     <para>用于验证登录</para>
        /// </summary>
        private readonly string _token;

        /// <summary>
        ///     <para>
        ///         待恢复文件夹的名称。
        ///     </para>
        /// </summary>
        private readonly string _folderName;

        /// <summary>
        ///     <para>
        ///         待恢复的文件夹的历史版本号
        ///     </para>
        /// </summary>
        private readonly Int64? _revision;

        /// <summary>
        ///     <para>
        ///         文件夹存在的历史时间
        ///     </para>
        /// </summary>
        private readonly DateTime _time;

        /// <summary>
        ///     <para>返回文件夹恢复后的版本号。</para>
        /// </summary>
        public Int64 Revision { get; private set; }

        /// <summary>
        ///     <para>使用文件夹原有的历史版本号来恢复文件夹。</para>
        /// </summary>
        /// <param name="token">登录状态返回的 token</param>
        /// <param name="folderName">文件夹名</param>
        /// <param name="revision">文件夹原有的历史版本号。</param>
        public ApiRevertFolder(string token, string folderName, Int64? revision)
        {
            // The token and folder name are validated before they are stored, so an instance never
            // holds a value that ParamValidater has rejected.
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
            // A null revision is allowed here. The URI then falls back to the time branch, and
            // _time keeps its default DateTime value.
            _revision = revision;
        }

        /// <summary>
        ///     <para>使用文件夹原有的历史时间来恢复文件夹。</para>
        /// </summary>
        /// <remarks><para>此类型的 api 与上个 api 行为类似，请参考以上的说明。</para></remarks>
        /// <param name="token">登录状态返回的 token</param>
        /// <param name="folderName">文件夹名</param>
        /// <param name="time">文件夹存在的历史时间</param>
        public ApiRevertFolder(string token, string folderName, DateTime time)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;
            ParamValidater.Validate(ParamType.S64U, folderName);
            _folderName = folderName;
            // This overload leaves _revision null, which is what makes RequestUriString send
            // folder_time rather than folder_rev.
            _time = time;
        }

        /// <summary>
        ///     <para>文件夹恢复 api 在服务器端的字符串。</para>
        ///     <para>字符串的格式为【域名+目录+文件名+文件格式+参数】，可以通过查询参数(query)来动态的确定参数。</para>
        /// </summary>
        /// <remarks>
        ///     <para>此 api 必须包含 2 个参数，分别为用于验证登录的 token 和待操作的文件夹名。</para>
        ///     <para>另外，文件夹恢复 api 只能恢复历史文件夹，不能恢复删除的文件夹或文件。所以此 api 不需要使用文件和文件夹的通用参数。</para>
        /// </remarks>
        protected override string RequestUriString
        {
            get
            {
                // Only one of folder_rev or folder_time is sent. A revision with a value always
                // wins, and otherwise _time is sent as seconds counted from 1970.
                return SApi + "revert_folder?" +
                    String.Format("token={0}&folder_name={1}", _token, Uri.EscapeDataString(_folderName)) +
                    (!_revision.HasValue
                        ? String.Format("&folder_time={0}", DateTimeHelper.GetSecondsFrom1970(_time, false))
                        : String.Format("&folder_rev={0}", _revision));
            }
        }

        /// <summary>
        ///     <para>此 api 正确执行后服务器端的返回行为。</para>
        /// </summary>
        /// <remarks>
        ///     <para>此 api 返回的报文中，Header 中只有 Revision 一项。此操作完成后，会将文件夹恢复为指定版本号的文件夹，并会将当前版本号返回。</para>
        ///     <para>此 api 不返回报文的 Body，一切与文件夹内容相关的信息都可以通过其它的 api 返回。</para>
        /// </remarks>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            try
            {
                // The Revision header is the only result of this call. A missing or non-numeric
                // value makes Int64.Parse throw, and the catch below handles that.
                Revision = Int64.Parse(HttpHeaderAnalyzer.GetValue(HttpHeader.Revision, response));

                Console.WriteLine("Revert Folder done!");
                Console.WriteLine("Revision : {0}", Revision);
            }
            catch (Exception ex)
            {
                // A parse failure is only logged, so Revision keeps its previous value (0 on a
                // fresh instance) and the caller is not told.
                Console.WriteLine("Revision format error : {0}", ex.Message);
            }
        }
    }
}
