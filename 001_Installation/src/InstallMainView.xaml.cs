/*
 * Drives the WiX Burn engine from a WPF window that swaps pages in xgdFrame. Detection of the
 * CamCardForOutlook package picks the install, update or uninstall page. A start request first
 * checks for Outlook, then calls Plan; PlanComplete calls Apply, Progress feeds the progress page,
 * and ApplyComplete shows the end or error page. While the engine runs, exiting asks for
 * confirmation, and an AutoResetEvent holds the next Progress callback until the user answers, so
 * the engine can be cancelled. After the dispatcher shuts down, the window may start Outlook and,
 * after an uninstall, removes a per-user documents folder.
 */
using Installation.Common.Control.MessageBoxes;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Installation.InstalStateControl;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Win32;
using System.IO;
using Installation.CommonControl;
using Installation.Common.Resources.Strings;
using Installation.UnInstallStateControl;

namespace Installation
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class InstallMainView : Window
    {
        /// <summary>
        /// Hand-off between the confirmation dialog on the UI thread and the thread raising
        /// Progress, which blocks on this event while _isSuspend is set.
        /// </summary>
        private AutoResetEvent autoEvent;
        private ErrorHelp _ErrorHelp;
        /// <summary>
        /// Set by ExitFinishFunction so that the next Progress callback waits for the user's
        /// answer.
        /// </summary>
        private bool _isSuspend;
        /// <summary>
        /// When true after the wait, Progress returns Cancel so the engine stops and rolls back.
        /// </summary>
        private bool _isRoback;
        private bool _isNeedOpenOutlook;//是否打开outlook
        /// <summary>
        /// Refreshed by every IsOutlookOpenFunc call; ApplyComplete reads it to decide whether
        /// Outlook is reopened after an uninstall.
        /// </summary>
        private bool _isOutlookOpened;//outlook是否已经打开
        private bool _isProcessFinish;//安装或卸载过程是否完成
        private bool _isUpdate;//是否全新安装
        private bool _isInstallState;//是否安装模式
        private Process[] _outlookProcesses; //檢測outlook 進程 
        private InstallControl InstallView;
        private ProcessControl ProcessView;
        private EndControl EndView;
        private ErrorControl ErrorView;
        private UnInstallControl UnInstallView;
        private UpdatePageControl UpdateView;
        /// <summary>
        /// Holds whichever confirmation dialog is current, so ApplyComplete can close one that is
        /// still open.
        /// </summary>
        private CamCardConfirmMessageBox box;
        private static InstallMainView currentInstance;
        public static InstallMainView CurrentInstance {
            get
            {
                return InstallMainView.currentInstance;
            }
        }
        public InstallMainView(BootstrapperApplication bootstrapper)
        {
            this.InitializeComponent();
            // Stored statically so that page controls such as InstallControl can reach this window
            // and its Bootstrapper.
            currentInstance = this;//当前窗口实例
            this.Bootstrapper = bootstrapper;
            this.Bootstrapper.ApplyComplete += Bootstrapper_ApplyComplete;
            this.Bootstrapper.DetectPackageComplete += new EventHandler<DetectPackageCompleteEventArgs>(this.OnDetectPackageComplete);
            this.Bootstrapper.PlanComplete += new EventHandler<PlanCompleteEventArgs>(OnPlanComplete);
            this.Bootstrapper.Progress += new EventHandler<ProgressEventArgs>(Bootstrapper_Progress);
            this.Bootstrapper.Error += new EventHandler<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs>(Bootstrapper_Error);
            autoEvent = new AutoResetEvent(false);
            _ErrorHelp = new ErrorHelp();
            //订阅相关事件
            EventHandler.IsOpenOutlookEvent += new Action<bool>(EventHandler_IsOpenOutlookEvent);
            EventHandler.InstallStartEvent += new Action<bool>(EventHandler_InstallStartEvent );
            EventHandler.ExitEvent += new Action<bool>(EventHandler_CompleteEvent);
            EventHandler.UnInstallStartEvent += new Action<bool>(EventHandler_UnInstallStartEvent);
        }
        //进度条处理
        private void Bootstrapper_Progress(object sender, ProgressEventArgs e)
        {
            // The flag is cleared before waiting, so only one Progress call blocks per exit
            // request.
            if (_isSuspend)
            {
                _isSuspend = false;
                autoEvent.WaitOne();
                // The user confirmed the exit, so the Cancel result tells the engine to abort.
                if (_isRoback)
                    e.Result = Result.Cancel;
            }
            EventHandler.ProcessFunction(e.OverallPercentage);
        }
        public BootstrapperApplication Bootstrapper { get; private set ; }

        private void Bootstrapper_ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            // Set before the UI update, so a later exit or close skips the confirmation and shuts
            // down at once.
            _isProcessFinish = true;
            Dispatcher.Invoke(new Action(() => {
                // If an exit confirmation is still open, closing it with a Cancel result makes
                // ExitFinishFunction take its decline branch, which releases autoEvent and keeps
                // the window.
                if (box != null)
                    box.CloseAndSetResultToCancel();
                // _ErrorHelp was filled by Bootstrapper_Error during Apply; any error reported
                // there switches to the error page.
                if (_ErrorHelp.IsError)
                {
                    if (ErrorView == null)
                        ErrorView = new ErrorControl();
                    ErrorView.xlblErrorCode.Content = _ErrorHelp.ErrorCode.ToString( System.Globalization .CultureInfo.InvariantCulture );
                    ErrorView.xlblErrorMessage.Content = _ErrorHelp.ErrorReson;
                    xgdFrame.Children.Clear();
                    xgdFrame.Children.Add(ErrorView);
                }
                else
                {
                    if (EndView == null)
                        EndView = new EndControl();
                    xgdFrame.Children.Clear();
                    xgdFrame.Children.Add(EndView);
                    if (!_isInstallState)
                    {
                        // In uninstall mode, Outlook is offered again only if it was running at
                        // the last check; otherwise the option is cleared and unchecked.
                        if (!_isOutlookOpened)
                        {
                            _isNeedOpenOutlook = false;
                            EndView.ChBIsOpenOutlook.IsChecked = false;
                        }
                        EndView.MtxtSuccess.Text = CultureResFetcher.GetUiString("KEY_UNINSTALL_SUCCESS");
                    }
                    else
                    {
                        // After an install, Outlook is always set to open unless the end page
                        // later changes the choice through IsOpenOutlookEvent or ExitEvent.
                        _isNeedOpenOutlook = true;
                        EndView.MtxtSuccess.Text = CultureResFetcher.GetUiString("KEY_INSTALL_SUCCESSFUL_INTRODUCTION"); 
                    }
                }               
            }));
            
        }

        private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            // Detection results for every other package are ignored.
            if (e.PackageId == "CamCardForOutlook")
            {
                if (e.State == PackageState.Absent)
                {
                    _isInstallState = true;
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // The package is absent, yet an existing CamCard add-in registry entry
                        // selects the update page instead of a fresh install.
                        if (IsUpdateFunc())
                        {
                            if (UpdateView == null)
                                UpdateView = new UpdatePageControl();
                            xgdFrame.Children.Clear();
                            xgdFrame.Children.Add(UpdateView);
                        }
                        else
                        {
                            if (InstallView == null)
                                InstallView = new InstallControl();
                            xgdFrame.Children.Clear();
                            xgdFrame.Children.Add(InstallView);
                            // FormatString expands any bundle variables inside InstallFolder
                            // before the path is shown.
                            InstallView.DefaultFilePath = Bootstrapper.Engine.FormatString(Bootstrapper.Engine.StringVariables["InstallFolder"]);
                        }
                    }));
                }
                else if (e.State == PackageState.Present)
                {
                    _isInstallState = false;
                    Dispatcher.Invoke(new Action(() =>
                    {
                        if (UnInstallView == null)
                            UnInstallView = new UnInstallControl();
                        xgdFrame.Children.Clear();
                        xgdFrame.Children.Add(UnInstallView);                       
                    }));
                }
            }
        }

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // A negative status is a failed HRESULT; in that case Apply is never called and no
            // page changes here.
            if (e.Status >= 0)
            {
                // IntPtr.Zero passes no parent window handle for any engine UI.
                Bootstrapper.Engine.Apply(IntPtr.Zero);
            }
        }

        private void BootstrapperDispatcher_ShutdownFinished(object sender, EventArgs e)
        {
            if (_isNeedOpenOutlook)
            {
                // Outlook is started only if no OUTLOOK process exists, so a second instance is
                // not launched.
                if (Process.GetProcessesByName("OUTLOOK").Count().Equals(0))
                        Process.Start("OUTLOOK");
            }
            //卸载成功后删除各用户文档中遗留的文件夹
            if (_isProcessFinish && !_isUpdate && !_isInstallState && !_ErrorHelp.IsError)
            {
                // Runs only after an uninstall that finished without error and was not an update.
                // It scans every folder under C:\Users and deletes Documents\CamCard4Outlook in
                // each profile.
                string[] userfoldername = Directory.GetDirectories(@"C:\Users");
                foreach (var folder in userfoldername)
                {//删除我的文档中文件夹
                    try
                    {
                        var path =System.IO.Path .Combine (folder,@"Documents\CamCard4Outlook");
                        if (Directory.Exists(path))
                            Directory.Delete(path,true);
                    }
                    catch (Exception ex)
                    {
                        // Each failure is shown and the loop moves on to the next profile.
                        MessageBox.Show(ex.ToString());
                    }
                }                
            }
        }

        private void Bootstrapper_Error(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
        {
            // Only the latest engine error is kept; later errors overwrite earlier ones.
            _ErrorHelp.IsError = true;
            _ErrorHelp.ErrorCode = e.ErrorCode;
            _ErrorHelp.ErrorReson = e.ErrorMessage;
        }      
        //代理方法
        private void EventHandler_IsOpenOutlookEvent(bool obj)
        {
            _isNeedOpenOutlook = obj;
        }

        private void EventHandler_InstallStartEvent(bool obj)
        {
            // Install and uninstall share the same Outlook check and differ only by the flag
            // passed to DelegateFunc.
            IsOutlookOpen(DelegateFunc, true);
        }

        private void EventHandler_CompleteEvent(bool obj)
        {
            _isNeedOpenOutlook = obj;
            ExitFinishFunction();
        }
        private void EventHandler_UnInstallStartEvent(bool obj)
        {
            IsOutlookOpen(DelegateFunc, false);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled only when the user declines the exit confirmation while work is
            // still running.
            if (!ExitFinishFunction())
                e.Cancel = true;
        }
        //委托方法相关
        public delegate void DelegateFunction(bool _IsInstall);
        private void DelegateFunc(bool _IsInstall)
        {
            if (_IsInstall)
                InstallFunction();
            else
                UnInstallFunction();
        }
        //安装方法
        private void InstallFunction()
        {
            if (_isUpdate)//是否重新安装
            {
                // An update reinstalls into the path recorded by the existing add-in rather than
                // the one shown on the install page.
                var value = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Office\Outlook\AddIns\CamCard", "InstallPath", "");
                Bootstrapper.Engine.StringVariables["InstallFolder"] = value.ToString();
            }
            else
                Bootstrapper.Engine.StringVariables["InstallFolder"] = InstallView.TxtFilePath.Text;
            if (ProcessView == null)
                ProcessView = new ProcessControl();
            ProcessView.mInstallProcess.Text = CultureResFetcher.GetUiString("KEY_INSTALL_INSTALLING_PROGRESS");
            xgdFrame.Children.Clear();
            xgdFrame.Children.Add(ProcessView);
            // Plan is called after the progress page is in place; OnPlanComplete then starts
            // Apply.
            Bootstrapper.Engine.Plan(LaunchAction.Install);
        }
        //卸载方法
        private void UnInstallFunction()
        {
            if (ProcessView == null)
                ProcessView = new ProcessControl();
            ProcessView.mInstallProcess.Text = CultureResFetcher.GetUiString("KEY_UNINSTALL_UNINSTALLING_PROGRESS");
            xgdFrame.Children.Clear();
            xgdFrame.Children.Add(ProcessView);
            // Plan is called once the progress page (and its progress handler) exists; PlanComplete
            // then starts Apply.
            Bootstrapper.Engine.Plan(LaunchAction.Uninstall);
        }
        //检测Outlook是否打开
        private void IsOutlookOpen(DelegateFunction _DelegateFunction,bool _IsInstall)
        {
            // If Outlook is running and the user does not confirm, nothing happens and the current
            // page stays.
            if (IsOutlookOpenFunc())
            {
                box = new CamCardConfirmMessageBox{ Message = CultureResFetcher.GetUiString("KEY_COMMON_CLOSE_OUTLOOK") };
                box.ShowDialog();
                if (box.Result == MessageBoxResult.OK)
                {
                    CloseOutlook();
                    _DelegateFunction(_IsInstall);
                }
            }
            else
            {
                _DelegateFunction(_IsInstall);
            }
        }
        private bool IsOutlookOpenFunc()
        {
            // The process list is kept for CloseOutlook, which kills exactly the processes found
            // here.
            _outlookProcesses = Process.GetProcessesByName("OUTLOOK");
            if (!_outlookProcesses.Count().Equals(0))
                _isOutlookOpened=true;
            else
                _isOutlookOpened=false;
            return _isOutlookOpened;
        }
        private void CloseOutlook()
        {
            if (_outlookProcesses == null)
            {
                return;
            }
            foreach (var outlookProcess in _outlookProcesses)
            {
                try
                {
                    // Failures are swallowed, so a process that has already exited does not stop
                    // the rest.
                    outlookProcess.Kill();
                }
                catch { }
            }
        }
        //退出并完成方法
        private bool ExitFinishFunction()
        {
            var result = true;
            // While the engine is running, the user must confirm; after that, exit proceeds at
            // once and returns true.
            if (!_isProcessFinish)
            {
                // Arms the progress handler to wait for this dialog's answer before the engine
                // continues; a signal left by an earlier answer that no handler took is dropped.
                autoEvent.Reset();
                _isSuspend = true;
                if (_isInstallState)
                    box = new CamCardConfirmMessageBox { Message = CultureResFetcher.GetUiString("KEY_INSTALL_EXIT_INSTALL") };
                else
                    box = new CamCardConfirmMessageBox { Message = CultureResFetcher.GetUiString("KEY_CANCEL_UNINSTALL") };
                box.ShowDialog();
                if (box.Result == MessageBoxResult.OK)
                {
                    // ExitFunction shuts down the dispatcher here, and the Set below then releases
                    // Progress, which returns Cancel.
                    _isRoback = true;
                    ExitFunction();
                }
                else
                {
                    // On a decline, the suspend request is withdrawn and Set lets a waiting
                    // Progress continue normally.
                    _isSuspend = false;
                    result = false;
                }                
                autoEvent.Set();               
            }
            else
            {
                ExitFunction();
            }
            return result;
        }
        private void ExitFunction ()
        {
            // The shutdown ends Dispatcher.Run in Startup.RunWizard; the ShutdownFinished handler
            // then handles Outlook and folder cleanup.
            Startup.BootstrapperDispatcher.InvokeShutdown();
            Startup.BootstrapperDispatcher.ShutdownFinished += new System.EventHandler(BootstrapperDispatcher_ShutdownFinished);                 
        }

        private bool IsUpdateFunc()
        {
            // A null default separates a missing key or value (fresh install) from a recorded
            // InstallPath (update); the result is also kept in _isUpdate for InstallFunction and
            // the post-shutdown cleanup.
            var value = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Office\Outlook\AddIns\CamCard", "InstallPath", null);
            bool result;
            if (value == null)
                result = false;
            else
                result = true;
            _isUpdate = result;
            return result;
        }
        //窗口大小变化时计算窗口位置
        private void root_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the window centred as it resizes; for example, a working area 1920 wide and a
            // window 800 wide give Left = 560.
            Left = (System.Windows.Forms.SystemInformation.WorkingArea.Width - e.NewSize.Width) / 2;
            Top = (System.Windows.Forms.SystemInformation.WorkingArea.Height - e.NewSize.Height) / 2;
        }
    }
    //错误提示
    public class ErrorHelp
    {
        /// <summary>
        /// Filled by Bootstrapper_Error and read by ApplyComplete and the shutdown cleanup.
        /// </summary>
        public bool IsError { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorReson { get; set; }
    }
}
