/*
 * Supplies the installer's user-interface text for the install, upgrade and uninstall screens from
 * an in-memory table of keys and strings, with the language chosen once from the UI culture. The
 * static constructor calls Init, which reads the current thread's UI culture name, creates the
 * dictionary and fills it from exactly one of five per-language methods. After that, GetUiString
 * only reads the table. The choice is made during type initialization, so the culture of whichever
 * thread first touches the class fixes the language for the rest of the process, and later culture
 * changes have no effect.
 */
using System.Collections.Generic;
using System.Threading;

namespace Installation.Common.Resources.Strings
{
    internal static class CultureResFetcher
    {
        /// <summary>
        /// Shared lookup table, filled once during type initialization and only read afterwards. It
        /// uses the default string comparer, which is ordinal and case-sensitive, so
        /// "key_common_cancel" would not match "KEY_COMMON_CANCEL".
        /// </summary>
        private static Dictionary<string, string> cultureStringDic;

        /// <summary>
        /// Runs once, before the first use of any member. If Init throws, for example on a
        /// duplicate Add, the runtime wraps the error in a TypeInitializationException, and every
        /// later use of the class throws that same exception.
        /// </summary>
        static CultureResFetcher()
        {
            Init();
        }

        private static void Init()
        {
            // Name is the full culture tag, such as "zh-CN", and the switch below matches it
            // exactly. Neutral or other-region names therefore fall through to English: "zh-HK",
            // "zh-Hans", "ja" and "en-GB" all reach InitEnUs.
            string currCulture = Thread.CurrentThread.CurrentUICulture.Name;
            // A fresh dictionary is created before the switch so that the chosen method can Add
            // into it; those methods assume the table starts empty.
            cultureStringDic = new Dictionary<string, string>();
            // Exactly one table is loaded and nothing is merged with English. A key missing from a
            // non-English method therefore makes GetUiString return "" in that culture rather than
            // the English text.
            switch (currCulture)
            {
                case "zh-CN":
                    InitZhCn();
                    break;
                case "zh-TW":
                    InitZhTw();
                    break;
                case "ja-JP":
                    InitJaJp();
                    break;
                case "ko-KR":
                    InitKoKr();
                    break;
                // Every culture name not listed above gets the English table as a whole.
                default:
                    InitEnUs();
                    break;
            }
        }

        /// <summary>
        /// Each of the five Init methods adds the same key set in the same groups: common, install,
        /// upgrade and uninstall. Dictionary.Add throws on a repeated key, so each key may appear
        /// only once per method. A new key should be added to all five methods, or the cultures
        /// that lack it will get an empty string.
        /// </summary>
        private static void InitZhCn()
        {
            //公共资源键值对
            cultureStringDic.Add("KEY_COMMON_PRODUCT_NAME", "名片全能王Outlook插件");
            cultureStringDic.Add("KEY_COMMON_CANCEL", "取消");
            cultureStringDic.Add("KEY_COMMON_CONFIRM", "确认");
            cultureStringDic.Add("KEY_COMMON_INTRODUCTION", "将名片全能王中的联系人导入到Outlook");
            // This value contains a \n escape, so the returned string carries a line break. The
            // zh-TW, Korean and English values of this key do too; the Japanese value is a single
            // line.
            cultureStringDic.Add("KEY_COMMON_CLOSE_OUTLOOK", "您的Outlook处于打开状态\n是否立即关闭并继续？");

            //安装界面资源键值对
            cultureStringDic.Add("KEY_INSTALL_PRIVACY_FILE_PATH", "license_zhcn.rtf");
            // The KEY_INSTALL_PRIVACY_FILE_PATH entry just above holds a file name rather than
            // display text. zh-TW maps it to the same license_zhcn.rtf, while ja-JP, ko-KR and
            // English all map it to license_enus.rtf, so only two license files are referenced.
            cultureStringDic.Add("KEY_INSTALL_INSTALL_LOCATION", "安装路径");
            cultureStringDic.Add("KEY_INSTALL_CHANGE_INSTALL_LOCATION", "更改...");
            cultureStringDic.Add("KEY_INSTALL_AGREE_PRIVACY", "已阅读同意名片全能王用户服务协议");
            cultureStringDic.Add("KEY_INSTALL_START_INSTALL", "开始安装");
            cultureStringDic.Add("KEY_INSTALL_INSTALLING_PROGRESS", "安装进度");
            cultureStringDic.Add("KEY_INSTALL_EXIT_INSTALL", "退出安装");
            cultureStringDic.Add("KEY_INSTALL_SUCCESSFUL_INTRODUCTION", "安装成功！");
			cultureStringDic.Add("KEY_INSTALL_FAIL_INTRODUCTION", "安装失败！");
			
            cultureStringDic.Add("KEY_INSTALL_AUTO_OPEN_OUTLOOK", "完成后自动打开Outlook");
            cultureStringDic.Add("KEY_INSTALL_SUCCESSFUL_FINISH", "完成");
            cultureStringDic.Add("KEY_INSTALL_FAIL_FINISH", "退出");
			
			// These two labels end in a colon: full-width in the Chinese and Japanese tables,
			// ASCII in Korean and English. Only the English values add a trailing space, so text
			// appended directly after them is already separated.
			cultureStringDic.Add("KEY_INSTALL_FAIL_ERROR_CODE", "错误代码：");
			cultureStringDic.Add("KEY_INSTALL_FAIL_ERROR_MESSAGE", "错误原因：");
			cultureStringDic.Add("KEY_INSTALL_OPEN_LOG_FILE", "打开日志文件...");

            //升级资源键值对
            cultureStringDic.Add("KEY_UPGRADE_INTRODUCTION", "是否用最新版名片全能王覆盖当前版本？");
            cultureStringDic.Add("KEY_UPGRADE_CONFIRM_UPGRADE", "更新");

            //卸载资源键值对
            cultureStringDic.Add("KEY_UNINSTALL_UNINSTALLING_PROGRESS", "卸载进度");
            cultureStringDic.Add("KEY_UNINSTALL_CONFIRM_UNINSTALL", "卸载");
            cultureStringDic.Add("KEY_UNINSTALL_INTRODUCTION", "是否卸载名片全能王Outlook插件？");
            cultureStringDic.Add("KEY_UNINSTALL_SUCCESS", "卸载成功！");
            // Unlike its neighbours, this key lacks the UNINSTALL_ prefix. Lookups must spell it
            // KEY_CANCEL_UNINSTALL exactly, because a near-miss silently yields "".
            cultureStringDic.Add("KEY_CANCEL_UNINSTALL", "取消卸载");
        }

        /// <summary>
        /// Mirrors InitZhCn key for key with traditional-script text; apart from those strings,
        /// only the license file name entry is the same value.
        /// </summary>
        private static void InitZhTw()
        {
            //公共资源键值对
            cultureStringDic.Add("KEY_COMMON_PRODUCT_NAME", "名片全能王Outlook外掛程式");
            cultureStringDic.Add("KEY_COMMON_CANCEL", "取消");
            cultureStringDic.Add("KEY_COMMON_CONFIRM", "確認");
            cultureStringDic.Add("KEY_COMMON_INTRODUCTION", "將名片全能王中的連絡人導入到Outlook");
            cultureStringDic.Add("KEY_COMMON_CLOSE_OUTLOOK", "您的Outlook處於打開狀態\n是否立即關閉並繼續？");

            //安装界面资源键值对
            cultureStringDic.Add("KEY_INSTALL_PRIVACY_FILE_PATH", "license_zhcn.rtf");
            cultureStringDic.Add("KEY_INSTALL_INSTALL_LOCATION", "安裝路徑");
            cultureStringDic.Add("KEY_INSTALL_CHANGE_INSTALL_LOCATION", "更改...");
            cultureStringDic.Add("KEY_INSTALL_AGREE_PRIVACY", "已閱讀同意名片全能王使用者服務協定");
            cultureStringDic.Add("KEY_INSTALL_START_INSTALL", "開始安裝");
            cultureStringDic.Add("KEY_INSTALL_INSTALLING_PROGRESS", "安裝進度");
            cultureStringDic.Add("KEY_INSTALL_EXIT_INSTALL", "退出安裝");
            cultureStringDic.Add("KEY_INSTALL_SUCCESSFUL_INTRODUCTION", "安裝成功！");
			cultureStringDic.Add("KEY_INSTALL_FAIL_INTRODUCTION", "安裝失敗！");
            cultureStringDic.Add("KEY_INSTALL_AUTO_OPEN_OUTLOOK", "完成後自動打開Outlook");
            cultureStringDic.Add("KEY_INSTALL_SUCCESSFUL_FINISH", "完成");
            cultureStringDic.Add("KEY_INSTALL_FAIL_FINISH", "退出");

			cultureStringDic.Add("KEY_INSTALL_FAIL_ERROR_CODE", "錯誤代碼：");
			cultureStringDic.Add("KEY_INSTALL_FAIL_ERROR_MESSAGE", "錯誤原因：");
			cultureStringDic.Add("KEY_INSTALL_OPEN_LOG_FILE", "打開日誌檔...");

            //升级资源键值对
            cultureStringDic.Add("KEY_UPGRADE_INTRODUCTION", "是否用最新版名片全能王覆蓋當前版本？");
            cultureStringDic.Add("KEY_UPGRADE_CONFIRM_UPGRADE", "更新");

            //卸载资源键值对
            cultureStringDic.Add("KEY_UNINSTALL_UNINSTALLING_PROGRESS", "卸載進度");
            cultureStringDic.Add("KEY_UNINSTALL_CONFIRM_UNINSTALL", "卸載");
            cultureStringDic.Add("KEY_UNINSTALL_INTRODUCTION", "是否卸載名片全能王Outlook外掛程式？");
            cultureStringDic.Add("KEY_UNINSTALL_SUCCESS", "卸載成功！");
            cultureStringDic.Add("KEY_CANCEL_UNINSTALL", "取消卸載");
        }

        /// <summary>
        /// Same key set as the other tables. KEY_COMMON_CONFIRM is the ASCII "OK", the same as in
        /// the English table.
        /// </summary>
        private static void InitJaJp()
        {
            //公共资源键值对
            cultureStringDic.Add("KEY_COMMON_PRODUCT_NAME", "CamCard Outlookプラグイン ");
            cultureStringDic.Add("KEY_COMMON_CANCEL", "キャンセル");
            cultureStringDic.Add("KEY_COMMON_CONFIRM", "OK");
            cultureStringDic.Add("KEY_COMMON_INTRODUCTION", "CamCardの連絡先をOutlookにエクスポート");
            cultureStringDic.Add("KEY_COMMON_CLOSE_OUTLOOK", "Outlookは起動中です。閉じてからインストールしますか？");

            //安装界面资源键值对
            cultureStringDic.Add("KEY_INSTALL_PRIVACY_FILE_PATH", "license_enus.rtf");
            cultureStringDic.Add("KEY_INSTALL_INSTALL_LOCATION", "インストールパス");
            cultureStringDic.Add("KEY_INSTALL_CHANGE_INSTALL_LOCATION", "変更…");
            cultureStringDic.Add("KEY_INSTALL_AGREE_PRIVACY", "CamCardの利用規約に同意します");
            cultureStringDic.Add("KEY_INSTALL_START_INSTALL", "インストール");
            cultureStringDic.Add("KEY_INSTALL_INSTALLING_PROGRESS", "インストール状況");
            cultureStringDic.Add("KEY_INSTALL_EXIT_INSTALL", "終了しますか？");
            cultureStringDic.Add("KEY_INSTALL_SUCCESSFUL_INTRODUCTION", "インストールが完了しました。");
			cultureStringDic.Add("KEY_INSTALL_FAIL_INTRODUCTION", "インストールに失敗しました。");
            cultureStringDic.Add("KEY_INSTALL_AUTO_OPEN_OUTLOOK", "インストール完了後、自動でOutlookを起動");
            cultureStringDic.Add("KEY_INSTALL_SUCCESSFUL_FINISH", "完了");
            cultureStringDic.Add("KEY_INSTALL_FAIL_FINISH", "終了");

			cultureStringDic.Add("KEY_INSTALL_FAIL_ERROR_CODE", "エラーコード：");
			cultureStringDic.Add("KEY_INSTALL_FAIL_ERROR_MESSAGE", "エラー原因：");
			cultureStringDic.Add("KEY_INSTALL_OPEN_LOG_FILE", "LOGファイルを開く…");

            //升级资源键值对
            cultureStringDic.Add("KEY_UPGRADE_INTRODUCTION", "最新バージョンのCamCardに更新しますか？");
            cultureStringDic.Add("KEY_UPGRADE_CONFIRM_UPGRADE", "更新");

            //卸载资源键值对
            cultureStringDic.Add("KEY_UNINSTALL_UNINSTALLING_PROGRESS", "アンインストール状況");
            cultureStringDic.Add("KEY_UNINSTALL_CONFIRM_UNINSTALL", "アンインストール");
            cultureStringDic.Add("KEY_UNINSTALL_INTRODUCTION", "CamCard Outlookプラグインをアンインストールしますか？");
            cultureStringDic.Add("KEY_UNINSTALL_SUCCESS", "アンインストールが完了しました。");
            cultureStringDic.Add("KEY_CANCEL_UNINSTALL", "アンインストールをキャンセル");
        }

        /// <summary>
        /// In this table four different keys share the same text "취소": KEY_COMMON_CANCEL,
        /// KEY_INSTALL_EXIT_INSTALL, KEY_INSTALL_FAIL_FINISH and KEY_CANCEL_UNINSTALL. The returned
        /// text alone cannot tell which of these keys was asked for.
        /// </summary>
        private static void InitKoKr()
        {
            //公共资源键值对
            cultureStringDic.Add("KEY_COMMON_PRODUCT_NAME", "캠카드 아웃룩 플러그인");
            cultureStringDic.Add("KEY_COMMON_CANCEL", "취소");
            cultureStringDic.Add("KEY_COMMON_CONFIRM", "확인");
            cultureStringDic.Add("KEY_COMMON_INTRODUCTION", "CamCard에 있는 연락처를 Outlook에 가져옵니다.");
            cultureStringDic.Add("KEY_COMMON_CLOSE_OUTLOOK", "설치하도록 Outlook을 닫으십시오.\n 지금 바로 닫으시겠습니까?");

            //安装界面资源键值对
            cultureStringDic.Add("KEY_INSTALL_PRIVACY_FILE_PATH", "license_enus.rtf");
            cultureStringDic.Add("KEY_INSTALL_INSTALL_LOCATION", "설치 경로");
            cultureStringDic.Add("KEY_INSTALL_CHANGE_INSTALL_LOCATION", "변경…");
            cultureStringDic.Add("KEY_INSTALL_AGREE_PRIVACY", "CamCard의 이용약관을 얽어보고 동의했습니다.");
            cultureStringDic.Add("KEY_INSTALL_START_INSTALL", "설치");
            cultureStringDic.Add("KEY_INSTALL_INSTALLING_PROGRESS", "설치 상태");
            cultureStringDic.Add("KEY_INSTALL_EXIT_INSTALL", "취소");
            cultureStringDic.Add("KEY_INSTALL_SUCCESSFUL_INTRODUCTION", "설치 성공!");
			cultureStringDic.Add("KEY_INSTALL_FAIL_INTRODUCTION", "설치 실패!");
            cultureStringDic.Add("KEY_INSTALL_AUTO_OPEN_OUTLOOK", "설치 후 자동 Outlook을 엽니다.");
            cultureStringDic.Add("KEY_INSTALL_SUCCESSFUL_FINISH", "완료");
            cultureStringDic.Add("KEY_INSTALL_FAIL_FINISH", "취소");

			cultureStringDic.Add("KEY_INSTALL_FAIL_ERROR_CODE", "오류 코드:");
			cultureStringDic.Add("KEY_INSTALL_FAIL_ERROR_MESSAGE", "오류 원인:");
			cultureStringDic.Add("KEY_INSTALL_OPEN_LOG_FILE", "log 파일 열기");

            //升级资源键值对
            cultureStringDic.Add("KEY_UPGRADE_INTRODUCTION", "CamCard 최신 버전으로 업데이트하시겠습니까?");
            cultureStringDic.Add("KEY_UPGRADE_CONFIRM_UPGRADE", "업데이트");

            //卸载资源键值对
            cultureStringDic.Add("KEY_UNINSTALL_UNINSTALLING_PROGRESS", "삭제 진행 상황");
            cultureStringDic.Add("KEY_UNINSTALL_CONFIRM_UNINSTALL", "삭제");
            cultureStringDic.Add("KEY_UNINSTALL_INTRODUCTION", "캠카드 아웃룩 플러그인을 삭제하시겠습니까?");
            cultureStringDic.Add("KEY_UNINSTALL_SUCCESS", "삭제 성공!");
            cultureStringDic.Add("KEY_CANCEL_UNINSTALL", "취소");
        }

        /// <summary>
        /// Used for every culture not matched in Init. Because there is no per-key fallback, it
        /// serves only cultures routed here as a whole, never single keys missing from another
        /// table.
        /// </summary>
        private static void InitEnUs()
        {
            //公共资源键值对
            cultureStringDic.Add("KEY_COMMON_PRODUCT_NAME", "CamCard Outlook Plug-in");
            cultureStringDic.Add("KEY_COMMON_CANCEL", "Cancel");
            cultureStringDic.Add("KEY_COMMON_CONFIRM", "OK");
            cultureStringDic.Add("KEY_COMMON_INTRODUCTION", "Export CamCard Contacts to Outlook");
            cultureStringDic.Add("KEY_COMMON_CLOSE_OUTLOOK", "Please close Outlook to continue.\nShut down now?");

            //安装界面资源键值对
            cultureStringDic.Add("KEY_INSTALL_PRIVACY_FILE_PATH", "license_enus.rtf");
            cultureStringDic.Add("KEY_INSTALL_INSTALL_LOCATION", "Install Path");
            cultureStringDic.Add("KEY_INSTALL_CHANGE_INSTALL_LOCATION", "Modify...");
            cultureStringDic.Add("KEY_INSTALL_AGREE_PRIVACY", "I Agree to CamCard Terms of Service");
            cultureStringDic.Add("KEY_INSTALL_START_INSTALL", "Start Installation");
            cultureStringDic.Add("KEY_INSTALL_INSTALLING_PROGRESS", "Installation Progress");
            cultureStringDic.Add("KEY_INSTALL_EXIT_INSTALL", "Exit");
            cultureStringDic.Add("KEY_INSTALL_SUCCESSFUL_INTRODUCTION", "Successfully installed");
			cultureStringDic.Add("KEY_INSTALL_FAIL_INTRODUCTION", "Failed to install");
            cultureStringDic.Add("KEY_INSTALL_AUTO_OPEN_OUTLOOK", "Open Outlook after complete");
            cultureStringDic.Add("KEY_INSTALL_SUCCESSFUL_FINISH", "Done");
            cultureStringDic.Add("KEY_INSTALL_FAIL_FINISH", "Quit");

			cultureStringDic.Add("KEY_INSTALL_FAIL_ERROR_CODE", "Error Code: ");
			cultureStringDic.Add("KEY_INSTALL_FAIL_ERROR_MESSAGE", "Error Details: ");
			cultureStringDic.Add("KEY_INSTALL_OPEN_LOG_FILE", "Open log file");

            //升级资源键值对
            cultureStringDic.Add("KEY_UPGRADE_INTRODUCTION", "Update CamCard to the latest version?");
            cultureStringDic.Add("KEY_UPGRADE_CONFIRM_UPGRADE", "Update");

            //卸载资源键值对
            cultureStringDic.Add("KEY_UNINSTALL_UNINSTALLING_PROGRESS", "Uninstallation Process");
            cultureStringDic.Add("KEY_UNINSTALL_CONFIRM_UNINSTALL", "Uninstall");
            cultureStringDic.Add("KEY_UNINSTALL_INTRODUCTION", "Are you sure you want to uninstall CamCard Outlook Plug-in?");
            cultureStringDic.Add("KEY_UNINSTALL_SUCCESS", "Successfully uninstalled");
            cultureStringDic.Add("KEY_CANCEL_UNINSTALL", "Cancel");
        }

        /// <summary>
        /// Never throws for an unknown key: a missing table and a missing key both give "", so a
        /// misspelt key shows up as a blank label. For example, under en-US, "KEY_COMMON_CANCEL"
        /// gives "Cancel", while "KEY_COMMON_CANCELL" gives "". A null key does throw
        /// ArgumentNullException, from ContainsKey.
        /// </summary>
        public static string GetUiString(string key)
        {
            if (cultureStringDic == null)
                return "";

            if (cultureStringDic.ContainsKey(key))
            {
                return cultureStringDic[key];
            }
            return "";
        }
    }
}
