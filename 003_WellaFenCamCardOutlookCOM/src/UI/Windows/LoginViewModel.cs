/*
 * A login view model built on MVVM Light that holds the account text and error message bound by
 * the login window, and exposes relay commands for the window's actions. Login validates the
 * account and password on the calling thread, then runs the network login on a new thread. It
 * reports progress to the view only through Messenger messages: LoginStateSwitch toggles the busy
 * state, focus messages pick the input box, and LoginCloseWindow closes the window on success.
 * Register and forgot-password open a localized URL in the system browser and fall back to an
 * in-app WebNavigateFrame when that fails.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using WellaFen.CamCard.Outlook.COM.Manage.Cache;
using WellaFen.CamCard.Outlook.COM.Manage.DB.Dao;
using System;
using System.Threading;
using System.Windows.Controls;
using WellaFen.CamCard.Outlook.COM.Manage.User;
using WellaFen.CamCard.Outlook.COM.UI.Messages;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using WellaFen.TianShu.VCardProtocal;
using System.Net.Sockets;
using WellaFen.TianShu.WebService.InvokeApi;
using WellaFen.CamCard.Outlook.COM.Manage.Utility.ExtensionMethods;
using WellaFen.TianShu.WebService.RequestEntity.Common;
using System.Diagnostics;
using System.Globalization;

namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    public class LoginViewModel : ViewModelBase
    {
        #region 底层字段/属性
        private string _errorMessage;
        private string _account;

        /// <summary>
        /// 错误提示信息
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            // MVVM Light's Set stores the value and raises PropertyChanged only when it differs
            // from the current one.
            set { Set("ErrorMessage", ref _errorMessage, value); }
        }


        public string Account
        {
            get { return _account; }
            set { Set("Account", ref _account, value); }
        }

        #endregion

        /// <summary>
        /// 初始化界面命令（由界面触发）
        /// </summary>
        public RelayCommand InitWindowCommand
        {
            get;
            private set;
        }
        private void InitWindowCommandExecute()
        {
            // Prefills the account with the current user's name, or an empty string when no user
            // is cached.
            Account = UserDao.CurrentUser != null ? UserDao.CurrentUser.UserName : string.Empty;
        }

        /// <summary>
        /// 注册命令
        /// </summary>
        public RelayCommand RegisterCommand
        {
            get;
            private set;
        }
        private static void RegisterCommandExecute()
        {
            try
            {
                // The URL template gets the lower-cased UI culture name, so "zh-CN" becomes
                // "zh-cn"; any exception from Process.Start, such as no handler for the URL, falls
                // through to the in-app frame.
                Process.Start(string.Format(GlobalCache.UrlSignUp, CultureInfo.CurrentUICulture.Name.ToLower()));
            }
            catch
            {
                WebNavigateFrame frame = new WebNavigateFrame(string.Format(GlobalCache.UrlSignUp, CultureInfo.CurrentUICulture.Name.ToLower()));
                frame.Show();
            }
        }

        /// <summary>
        /// 忘记密码命令
        /// </summary>
        public RelayCommand ForgetPasswordCommand
        {
            get;
            private set;
        }
        private static void ForgetPasswordCommandExecute()
        {
            try
            {
                // Same lookup and fallback as the register command, using the forgot-password URL
                // template.
                Process.Start(string.Format(GlobalCache.UrlForgotPassword, CultureInfo.CurrentUICulture.Name.ToLower()));
            }
            catch
            {
                WebNavigateFrame frame = new WebNavigateFrame(string.Format(GlobalCache.UrlForgotPassword, CultureInfo.CurrentUICulture.Name.ToLower()));
                frame.Show();
            }
        }

        /// <summary>
        /// 清除错误信息
        /// </summary>
        public RelayCommand ResetMessageCommand
        {
            get;
            private set;
        }
        private void ResetMessageCommandExecute()
        {
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// 登录命令
        /// </summary>
        public RelayCommand<PasswordBox> LoginCommand
        {
            get;
            private set;
        }
        private void LoginCommandExecute(PasswordBox passwordBox)
        {
            // The busy state is switched on before any checks, so every early return below must
            // send LoginStateSwitch false to undo it.
            Messenger.Default.Send(new MvvmMessage(MessageType.LoginStateSwitch, true));

            //1）检测登录中
            if (LogStatusHandler.IsLogining)
            {
                // A login already in progress is rejected rather than started a second time.
                ErrorMessage = CultureRes.Logining;
                Messenger.Default.Send(new MvvmMessage(MessageType.LoginStateSwitch, false));
                return;
            }

            //2) 检测已经登录
            if (ConfigurationDao.GetConfig("IsLogin", "0") == "1")
            {
                // The "IsLogin" setting defaults to "0" when absent; only "1" counts as already
                // logged in.
                ErrorMessage = CultureRes.Logined;
                Messenger.Default.Send(new MvvmMessage(MessageType.LoginStateSwitch, false));
                return;
            }

            //3) 校验名片夹账号正确性
            bool isEmail = true;
            // Both validators signal failure by throwing, and the account is accepted when at
            // least one of them passes, so it may be either an email address or a phone number.
            bool isPhoneNumber = true;
            try
            {
                ParamValidater.ValidateEmail(Account);
            }
            catch
            {
                isEmail = false;
            }

            try
            {
                ParamValidater.Validate(ParamType.PhoneNumbers, Account);
            }
            catch (Exception)
            {
                isPhoneNumber = false;
            }

            if (!isEmail && !isPhoneNumber)
            {
                ErrorMessage = CultureRes.RegisterAccountNotAcceptable;
                Messenger.Default.Send(new MvvmMessage(MessageType.LoginStateSwitch, false));
                Messenger.Default.Send(new MvvmMessage(MessageType.LoginAccountBoxFocus));
                return;
            }

            //4) 校验密码正确性
            try
            {
                // The password validator also throws on failure, which sends focus back to the
                // password box.
                ParamValidater.ValidatePassword(passwordBox.Password);
            }
            catch
            {
                ErrorMessage = CultureRes.PasswordNotAcceptable;
                Messenger.Default.Send(new MvvmMessage(MessageType.LoginStateSwitch, false));
                Messenger.Default.Send(new MvvmMessage(MessageType.LoginPasswordBoxFocus));
                return;
            }

            //5) 调用登录
            // The password box belongs to the UI thread: its text is read here, before the thread starts.
            string password = passwordBox.Password;
            // The login call runs off the UI thread; success sends LoginCloseWindow, and any
            // exception ends the busy state and sets an error message.
            Thread loginThread = new Thread(() =>
            {
                try
                {
                    LogStatusHandler.Login(Account, password, false);
                    Messenger.Default.Send(new MvvmMessage(MessageType.LoginCloseWindow));
                }
                catch (Exception ex)
                {
                    Messenger.Default.Send(new MvvmMessage(MessageType.LoginStateSwitch, false));
                    if (ex is WebErrorException)
                    {
                        var error = ex as WebErrorException;
                        // A WebErrorException without a TsErrorCode is shown as network
                        // unavailable; otherwise the code's localized message is shown.
                        ErrorMessage = error.TsErrorCode == null ? CultureRes.NetworkNotAvaliable : error.TsErrorCode.Value.GetLocalizationMessage();
                        if (error.TsErrorCode != null)
                        {
                            // These four account-related codes move focus to the account box, and
                            // any other code moves it to the password box; without a code, focus
                            // is left unchanged.
                            if (error.TsErrorCode.Value == ErrorCode.ContactsOfAccoutNotExists /* 账户不存在 */ || error.TsErrorCode.Value == ErrorCode.ContractInfoError /* 账户错误 */ ||
                            error.TsErrorCode.Value == ErrorCode.VerifyCodeHasExpires /* 账户对应的验证码过期 */ || error.TsErrorCode.Value == ErrorCode.ContactsAccountLimit /* 账户登录次数限制 */)
                            {
                                Messenger.Default.Send(new MvvmMessage(MessageType.LoginAccountBoxFocus));
                            }
                            else
                                Messenger.Default.Send(new MvvmMessage(MessageType.LoginPasswordBoxFocus));
                        }
                    }
                    else if (ex is SocketException)
                        ErrorMessage = CultureRes.NetworkNotAvaliable;
                    else
                        ErrorMessage = ex.Message;
                }
            });
            // The thread is not marked as a background thread, so it keeps the process alive until
            // the login call returns.
            loginThread.Start();
        }

        /// <summary>
        /// 窗口关闭时，清除错误信息
        /// </summary>
        public RelayCommand UnLoadWindowCommand
        {
            get;
            private set;
        }
        private void UnLoadWindowCommandExecute()
        {
            // Clears the message on unload, as ResetMessageCommand does on demand.
            ErrorMessage = string.Empty;
        }

        public LoginViewModel()
        {
            // Each command is created once here; the private setters keep the view bound to these
            // same instances.
            RegisterCommand = new RelayCommand(RegisterCommandExecute);
            ForgetPasswordCommand = new RelayCommand(ForgetPasswordCommandExecute);
            InitWindowCommand = new RelayCommand(InitWindowCommandExecute);
            ResetMessageCommand = new RelayCommand(ResetMessageCommandExecute);
            LoginCommand = new RelayCommand<PasswordBox>(LoginCommandExecute);
            UnLoadWindowCommand = new RelayCommand(UnLoadWindowCommandExecute);
        }
    }
}
