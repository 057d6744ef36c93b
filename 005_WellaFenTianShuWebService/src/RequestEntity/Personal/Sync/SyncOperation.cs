namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Sync
{
    /// <summary>
    /// 推送数据的类型，移除推送数据，更新推送数据
    /// </summary>
    public enum SyncOperation
    {
        /// <summary>
        /// None is 0, the default of an unset field, so an operation never given reads as none
        /// rather than Add.
        /// </summary>
        None    = 0,

        /// <summary>
        /// 添加推送数据
        /// </summary>
        Add     = 1,

        /// <summary>
        /// 移除推送数据
        /// </summary>
        Remove  = 2,

        /// <summary>
        /// 更新推送数据
        /// </summary>
        Modify  = 3
    }
}
