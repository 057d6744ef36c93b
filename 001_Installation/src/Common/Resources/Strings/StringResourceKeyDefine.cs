namespace Installation.Common.Resources.Strings
{
    /// <summary>
    /// 字符串资源key定义
    /// </summary>
    internal static class StringResourceKeyDefine
    {
        /// <summary>
        /// 常规字符串key
        /// </summary>
        public static class Common
        {
            /// <summary>
            /// 産品名称
            /// </summary>
            public const string ProductName = "KEY_COMMON_PRODUCT_NAME";

            /// <summary>
            /// 取消
            /// </summary>
            public const string Cancel = "KEY_COMMON_CANCEL";

            /// <summary>
            /// 确定
            /// </summary>
            public const string Confirm = "KEY_COMMON_CONFIRM";
            /// <summary>
            /// 说明
            /// </summary>
            public const string Introduction = "KEY_COMMON_INTRODUCTION";
            /// <summary>
            /// 关闭Outlook
            /// </summary>
            public const string CloseOutlook = "KEY_COMMON_CLOSE_OUTLOOK";
        }

        /// <summary>
        /// 安装时的字符串key
        /// </summary>
        public static class Install
        {
            /// <summary>
            /// 隐私档位置
            /// </summary>
            public const string PrivacyFilePath = "KEY_INSTALL_PRIVACY_FILE_PATH";

            /// <summary>
            /// 安装位置
            /// </summary>
            public const string InstallLocation = "KEY_INSTALL_INSTALL_LOCATION";

            /// <summary>
            /// 安更改装位置
            /// </summary>
            public const string ChangeInstallLocation = "KEY_INSTALL_CHANGE_INSTALL_LOCATION";

            /// <summary>
            /// 同意隐私档
            /// </summary>
            public const string AgreePrivacy = "KEY_INSTALL_AGREE_PRIVACY";

            /// <summary>
            /// 开始安装
            /// </summary>
            public const string StartInstall = "KEY_INSTALL_START_INSTALL";
            /// <summary>
            /// 安装进度
            /// </summary>
            public const string InstallingProgress = "KEY_INSTALL_INSTALLING_PROGRESS";
            /// <summary>
            /// 退出安装
            /// </summary>
            public const string ExitInstall = "KEY_INSTALL_EXIT_INSTALL";
            /// <summary>
            /// 安装成功时的说明
            /// </summary>
            public const string SuccessfulIntroduction = "KEY_INSTALL_SUCCESSFUL_INTRODUCTION";
            /// <summary>
            /// 安装失败时的说明
            /// </summary>
            public const string FailIntroduction = "KEY_INSTALL_FAIL_INTRODUCTION";
            /// <summary>
            /// 自动打开Outlook
            /// </summary>
            public const string AutoOpenOutlook = "KEY_INSTALL_AUTO_OPEN_OUTLOOK";
            /// <summary>
            /// 安装成功
            /// </summary>
            public const string SuccessfulFinish = "KEY_INSTALL_SUCCESSFUL_FINISH";
            /// <summary>
            /// 安装失败
            /// </summary>
            public const string FailFinish = "KEY_INSTALL_FAIL_FINISH";
            /// <summary>
            /// 错误代码
            /// </summary>
            public const string FailErrorCode = "KEY_INSTALL_FAIL_ERROR_CODE";
            /// <summary>
            /// 错误信息
            /// </summary>
            public const string FailErrorMessage = "KEY_INSTALL_FAIL_ERROR_MESSAGE";
            /// <summary>
            /// 打开日志文件
            /// </summary>
            public const string OpenLogFile = "KEY_INSTALL_OPEN_LOG_FILE";

        }
        /// <summary>
        /// 卸载时的字符串key
        /// </summary>
        public static class Uninstall
        {
            /// <summary>
            /// 卸载前的说明
            /// </summary>
            public const string Introduction = "KEY_UNINSTALL_INTRODUCTION";

            /// <summary>
            /// 确认卸载
            /// </summary>
            public const string ConfirmUninstall = "KEY_UNINSTALL_CONFIRM_UNINSTALL";

            /// <summary>
            /// 卸载中
            /// </summary>
            public const string UninstallingProgress = "KEY_UNINSTALL_UNINSTALLING_PROGRESS";
            /// <summary>
            /// 卸载成功
            /// </summary>
            public const string UninstallSuccess = "KEY_UNINSTALL_SUCCESS";
            /// <summary>
            /// 取消卸载
            /// </summary>
            public const string CancelUninstall = "KEY_CANCEL_UNINSTALL";        

        }
        /// <summary>
        /// 更新时的字符串key
        /// </summary>
        public static class Upgrade
        {
            /// <summary>
            /// 更新时的说明
            /// </summary>
            public const string Introduction = "KEY_UPGRADE_INTRODUCTION";

            /// <summary>
            /// 确认更新
            /// </summary>
            public const string ConfirmUpgrade = "KEY_UPGRADE_CONFIRM_UPGRADE";
        }
    }
}
