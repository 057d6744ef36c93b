namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Application
{
    /// <summary>
    /// 购买对话框选项（广告、停止、支付）
    /// </summary>
    public enum PurchaseDialogOption
    {
        /// <summary>
        /// 新对话框
        /// </summary>
        NewDialog = 0,

        /// <summary>
        /// 两者
        /// </summary>
        Both = 1,
    }
}
