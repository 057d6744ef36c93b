/*
 * Serves as the Burn bootstrapper application, registered through the assembly attribute. Run
 * publishes the current dispatcher and the localized bundle name. An embedded uninstall then runs
 * headless, from detect through plan and apply to quit; every other launch opens the wizard window
 * and runs its message loop until InstallMainView shuts the dispatcher down.
 */
using Installation.Common.Resources.Strings;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

[assembly: BootstrapperApplication(typeof(Installation.Startup))]

namespace Installation
{
    /// <summary>
    /// Bootstrapper application for Standard Installation.
    /// </summary>
    public class Startup :BootstrapperApplication
    {
        /// <summary>
        /// Captured on the thread that runs Run and RunWizard, so InstallMainView can shut down the
        /// same message loop.
        /// </summary>
        public static Dispatcher BootstrapperDispatcher { get; private set; }
        protected override void Run()
        {
            Engine.Log(LogLevel.Verbose, "Launching custom Installation UX");
            BootstrapperDispatcher = Dispatcher.CurrentDispatcher ;
            Engine.StringVariables["WixBundleName"] = CultureResFetcher.GetUiString("KEY_COMMON_PRODUCT_NAME");//初始化绑定名称
            if (Command.Action == LaunchAction.Uninstall)
            {
                // An embedded uninstall has no window: the splash screen is closed and the
                // handlers chain Plan into Apply and Apply into Quit.
                if (base.Command.Display == Display.Embedded)
                {
                    this.Engine.CloseSplashScreen();
                    this.ApplyComplete += new EventHandler<ApplyCompleteEventArgs>(Bootstrapper_ApplyComplete);
                    this.PlanComplete += new EventHandler<PlanCompleteEventArgs>(Bootstrapper_PlanComplete);
                    this.Engine.Detect();
                    this.Engine.Plan(LaunchAction.Uninstall);
                }
                else
                {
                    RunWizard();
                }
            }
            else
            {
                RunWizard();
            }
        }

        /// <summary>
        /// The wizard window and its message loop. Kept out of Run so that Run itself names no WPF
        /// type: the embedded path then runs where PresentationFramework cannot load.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunWizard()
        {
            // The constructor subscribes the window to the engine events first, so the
            // page-choosing DetectPackageComplete handler is in place when Detect runs.
            var view = new InstallMainView(this);
            view.Bootstrapper.Engine.Detect();
            view.Show();
            //开启消息回路
            Dispatcher.Run();
            // 关闭安装程序
            Engine.Quit(0);
        }

        private void Bootstrapper_PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // Unlike the window's handler, this applies without checking the plan status.
            this.Engine.Apply(IntPtr.Zero);
        }

        private void Bootstrapper_ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            // The engine exits with the apply status, whereas the wizard path always quits with 0.
            this.Engine.Quit(e.Status);
        }
    }
}
