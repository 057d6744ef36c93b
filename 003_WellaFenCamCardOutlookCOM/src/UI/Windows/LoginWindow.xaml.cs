using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WellaFen.CamCard.Outlook.COM.UI.Messages;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using WellaFen.CamCard.Outlook.COM.UI.ViewModels;
namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        #region - life -

        /// <summary>
        /// Initializes a new instance of the LoginWindow class.
        /// </summary>
        public LoginWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region - window event -

        /// <summary>
        /// Handles the Loaded event of the Window control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Wired on Loaded rather than in the constructor, so the content control's drag and
            // close actions only work once the window has loaded.
            xSignIn.DragMove = new Action(DragMove);
            xSignIn.WindowClose = new Action(Close);
            xAccount.Focus();
            // Registered here and removed in Unloaded, so messages sent before the window loads
            // are never received by it.
            Messenger.Default.Register<MvvmMessage>(this, MvvmMessagesReceived);
            ViewModelLocator.Default.Login.InitWindowCommand.Execute(null);
        }

        private void LoginWindow_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Default.Login.UnLoadWindowCommand.Execute(null);
            Messenger.Default.Unregister<MvvmMessage>(this,MvvmMessagesReceived);
        }

        #endregion

        #region - privatre function -

        /// <summary>
        /// Handles the <see cref="MvvmMessage"/> instance containing the event data.
        /// </summary>
        /// <param name="message">The <see cref="WellaFen.CamCard.Outlook.COM.UI.Messages.MvvmMessage"/> instance containing the event data.</param>
        private void MvvmMessagesReceived(MvvmMessage message)
        {
            switch (message.Type)
            {
                case MessageType.LoginAccountBoxFocus:
                    // Invoke runs the focus change on the UI thread and makes the sender wait
                    // until it is done.
                    this.Dispatcher.Invoke(new Action(() => xAccount.Focus()));
                    break;
                case MessageType.LoginPasswordBoxFocus:
                    this.Dispatcher.Invoke(new Action(() => xPassword.Focus()));
                    break;
                case MessageType.LoginCloseWindow:
                    // Queued rather than run inline, so the sender returns before the window
                    // closes and Unloaded unregisters this handler.
                    this.Dispatcher.BeginInvoke(new Action(Close));
                    break;
                case MessageType.LoginStateSwitch:
                    // Parameter must be a boxed bool; null or any other type throws here.
                    bool islogin =(bool) message.Parameter;
                    LoginStateSwitch(islogin);
                    break;
                    default:
                    break;
            }
        }

        /// <summary>
        /// Logins the state switch.
        /// </summary>
        /// <param name="islogin">if set to <c>true</c> [islogin].</param>
        private void LoginStateSwitch(bool islogin)
        {
            // While signing in, both the close button and the login button are disabled so the
            // window can't be closed mid-login. False restores both and the normal button text.
            Dispatcher.BeginInvoke(new Action((() =>
                                                   {
                                                       if(islogin)
                                                       {
                                                           xSignIn.IsCloseEnable = false;
                                                           xbtnLogin.IsEnabled = false;
                                                           xbtnLogin.Content = Resource.CultureRelated.CultureRes.Logining;
                                                       }
                                                       else
                                                       {
                                                           xbtnLogin.Content = Resource.CultureRelated.CultureRes.Login;
                                                           xSignIn.IsCloseEnable = true;
                                                           xbtnLogin.IsEnabled = true;
                                                       }
                                                   }))
                );
        }

        private void root_KeyDown(object sender, KeyEventArgs e)
        {
            // Typing clears the error; a message set before the window opens (auto login) stays
            // until then.
            ViewModelLocator.Default.Login.ResetMessageCommand.Execute(null);
            // The handler is on the window, so Enter works from any focused control, including the
            // password box.
            if(e.Key != Key.Return)
            {
                return;
            }
            // The PasswordBox itself is passed as the command parameter to the shared Login view
            // model.
            ViewModelLocator.Default.Login.LoginCommand.Execute(xPassword);
        }
        #endregion
    }
}
