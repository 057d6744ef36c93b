namespace WellaFen.CamCard.Outlook.COM.UI.Messages
{
    /// <summary>
    /// 视图模型发给窗口的消息类型
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Parameter: true while a login runs, false when it ends.
        /// </summary>
        LoginStateSwitch,
        LoginAccountBoxFocus,
        LoginPasswordBoxFocus,
        LoginCloseWindow,
        SyncCloseWindow,
        /// <summary>
        /// Parameter: the error text.
        /// </summary>
        SyncShowError,
        AboutCheckedState,
        AboutDownloadingState,
        AboutCanInstallState,
        AboutCloseWindow,
        AboutSwitchToAboutView
    }
}
