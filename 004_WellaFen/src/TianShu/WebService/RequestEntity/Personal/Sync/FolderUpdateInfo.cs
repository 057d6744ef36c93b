#region


#endregion

namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    /// <summary>
    /// 文件夹更新信息
    /// </summary>
    public class FolderUpdateInfo
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 当前修订版本
        /// </summary>
        public long Revision { get; set; }

        /// <summary>
        /// 应新增的文件个数
        /// </summary>
        public int FilesToBeAdded { get; set; }

        /// <summary>
        /// 应删除的文件个数
        /// </summary>
        public int FilesToBeDeleted { get; set; }

        /// <summary>
        /// 上一版本文件夹大小
        /// </summary>
        public long Size { get; set; }
    }
}
