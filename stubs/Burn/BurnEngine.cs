// Stand-in for the WiX v3 Burn engine (burn.exe with its managed host mbahost), the host of the
// installer's bootstrapper application (001_Installation, class Installation.Startup). It
// implements the real IBootstrapperEngine of BootstrapperCore.dll, creates the application
// through the real BootstrapperApplicationFactory and plays Burn's callbacks for a bundle with
// one MSI package, "CamCardForOutlook". Every engine call it receives is printed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace WellaFen.Stubs.Burn
{
    /// <summary>
    /// The engine side of one bundle run. Lives in the application's AppDomain (see
    /// <see cref="BurnHost"/>), as the engine object that Burn hands to the managed host.
    /// </summary>
    public sealed class BurnEngine : MarshalByRefObject, IBootstrapperEngine
    {
        private const string PackageId = "CamCardForOutlook";
        private const int S_OK = 0;
        private const int E_MOREDATA = unchecked((int)0x800700EA);
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const int ERROR_INSTALL_USEREXIT = 1602;

        private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
        private readonly Dictionary<string, string> _variables = new Dictionary<string, string>();
        private readonly List<string> _calls = new List<string>();
        private IBootstrapperApplication _ba;
        private PackageState _state;
        private RequestState _requested;
        private int _errorCode;
        private int _exitCode;

        /// <summary>Everything printed so far: engine calls and the callbacks played.</summary>
        public string[] Calls
        {
            get { lock (_calls) return _calls.ToArray(); }
        }

        /// <summary>
        /// Runs the bundle: <c>action display [present|absent] [--error code] [Name=Value ...]</c>,
        /// e.g. <c>uninstall embedded</c>. Returns the code the application passes to Quit.
        /// </summary>
        public int Run(string[] args)
        {
            var action = (LaunchAction)Enum.Parse(typeof(LaunchAction), args[0], true);
            var display = (Display)Enum.Parse(typeof(Display), args[1], true);
            _state = action == LaunchAction.Install ? PackageState.Absent : PackageState.Present;
            _variables["ProgramFilesFolder"] = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\";
            _variables["InstallFolder"] = @"[ProgramFilesFolder]CamCard for Outlook";
            for (var i = 2; i < args.Length; i++)
            {
                if (args[i] == "--error")
                    _errorCode = int.Parse(args[++i]);
                else if (args[i].Contains("="))
                    _variables[args[i].Substring(0, args[i].IndexOf('='))] = args[i].Substring(args[i].IndexOf('=') + 1);
                else
                    _state = (PackageState)Enum.Parse(typeof(PackageState), args[i], true);
            }

            // A thread of the application that dies (the wizard's UI thread where WPF cannot
            // load) would end the process with a stack dump: say what happened instead.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                Print("the bootstrapper application's thread stopped: " + e.ExceptionObject.GetType().Name + ": " + ((Exception)e.ExceptionObject).Message);
                if (((Exception)e.ExceptionObject).Message.Contains("PresentationFramework"))
                    Print("the wizard is a WPF window; WPF (PresentationFramework) is not available on this runtime");
                Environment.Exit(1);
            };

            var engineThread = new Thread(() =>
            {
                try
                {
                    var command = MakeCommand(action, display, string.Join(" ", args));
                    _ba = new BootstrapperApplicationFactory().Create(this, ref command);
                    Print("created " + _ba.GetType().FullName + " for " + action + "/" + display + ", package " + _state);
                    _ba.OnStartup();
                    // Burn's engine loop: queued Detect/Plan/Apply work in order, until Quit.
                    for (var work = _work.Take(); work != null; work = _work.Take())
                        work();
                    Back("OnShutdown()");
                    _ba.OnShutdown();
                }
                catch (Exception ex)
                {
                    // Burn turns an exception of the application into a failed HRESULT and stops.
                    Print("the engine stopped: " + ex.GetType().Name + ": " + ex.Message);
                    _exitCode = ex.HResult;
                }
            });
            engineThread.Name = "Engine";
            engineThread.IsBackground = true;
            engineThread.Start();
            engineThread.Join();
            return _exitCode;
        }

        /// <summary>Command is filled by Burn; its fields are read-only to everyone else.</summary>
        private static Command MakeCommand(LaunchAction action, Display display, string commandLine)
        {
            object command = new Command();
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(Command).GetField("action", flags).SetValue(command, action);
            typeof(Command).GetField("display", flags).SetValue(command, display);
            typeof(Command).GetField("wzCommandLine", flags).SetValue(command, commandLine);
            typeof(Command).GetField("nCmdShow", flags).SetValue(command, 1);
            return (Command)command;
        }

        private void Print(string line)
        {
            lock (_calls) _calls.Add(line);
            Console.WriteLine("[burn] " + line);
        }

        private void Back(string callback)
        {
            Print("  -> " + callback);
        }

        private static int HResultFromWin32(int code)
        {
            return unchecked((int)0x80070000) | code;
        }

        public void Detect(IntPtr hwndParent)
        {
            Print("Detect()");
            _work.Add(() =>
            {
                Back("OnDetectBegin / OnDetectPackageBegin(" + PackageId + ")");
                _ba.OnDetectBegin(_state == PackageState.Present, 1);
                _ba.OnDetectPackageBegin(PackageId);
                Back("OnDetectPackageComplete(" + PackageId + ", " + _state + ")");
                _ba.OnDetectPackageComplete(PackageId, S_OK, _state);
                Back("OnDetectComplete(0)");
                _ba.OnDetectComplete(S_OK);
            });
        }

        public void Plan(LaunchAction action)
        {
            Print("Plan(" + action + ")");
            _work.Add(() =>
            {
                Back("OnPlanBegin / OnPlanPackageBegin(" + PackageId + ")");
                _ba.OnPlanBegin(1);
                _requested = action == LaunchAction.Uninstall ? RequestState.Absent : RequestState.Present;
                _ba.OnPlanPackageBegin(PackageId, ref _requested);
                var execute = ExecuteAction();
                var rollback = execute == ActionState.Install ? ActionState.Uninstall : execute == ActionState.Uninstall ? ActionState.Install : ActionState.None;
                Back("OnPlanPackageComplete(" + PackageId + ", requested " + _requested + ", execute " + execute + ")");
                _ba.OnPlanPackageComplete(PackageId, S_OK, _state, _requested, execute, rollback);
                Back("OnPlanComplete(0)");
                _ba.OnPlanComplete(S_OK);
            });
        }

        private ActionState ExecuteAction()
        {
            if (_requested == RequestState.Present && _state != PackageState.Present)
                return ActionState.Install;
            if (_requested == RequestState.Absent && _state == PackageState.Present)
                return ActionState.Uninstall;
            return ActionState.None;
        }

        public void Apply(IntPtr hwndParent)
        {
            Print("Apply()");
            _work.Add(() =>
            {
                var hr = S_OK;
                Back("OnApplyBegin / OnExecuteBegin / OnExecutePackageBegin(" + PackageId + ")");
                // Burn's Apply also raises the registration and cache callbacks (OnRegisterBegin,
                // OnCacheBegin and their completions) before execution; this stub goes straight to
                // the execute phase.
                _ba.OnApplyBegin();
                _ba.OnExecuteBegin(1);
                _ba.OnExecutePackageBegin(PackageId, true);
                for (var p = 0; p <= 100 && hr == S_OK; p += 10)
                {
                    if (_errorCode != 0 && p == 50)
                    {
                        hr = HResultFromWin32(_errorCode);
                        var message = new Win32Exception(_errorCode).Message;
                        Back("OnError(" + PackageId + ", " + _errorCode + ", \"" + message + "\")");
                        _ba.OnError(ErrorType.WindowsInstaller, PackageId, _errorCode, message, 0x10, 0, new string[0], 0);
                        continue;
                    }
                    // Burn reports execute progress through OnExecuteProgress as well as
                    // OnProgress; only OnProgress is raised here, in steps of ten.
                    var result = _ba.OnProgress(p, p);
                    Back("OnProgress(" + p + ") = " + result);
                    if (result == Result.Cancel)
                        hr = HResultFromWin32(ERROR_INSTALL_USEREXIT);
                }
                if (hr == S_OK && ExecuteAction() != ActionState.None)
                    _state = _requested == RequestState.Absent ? PackageState.Absent : PackageState.Present;
                else if (hr != S_OK)
                    Back("rolled back " + PackageId);
                Back(string.Format("OnExecutePackageComplete / OnExecuteComplete / OnApplyComplete(0x{0:X8})", hr));
                _ba.OnExecutePackageComplete(PackageId, hr, ApplyRestart.None, 0);
                _ba.OnExecuteComplete(hr);
                _ba.OnApplyComplete(hr, ApplyRestart.None);
            });
        }

        public void Quit(int dwExitCode)
        {
            Print("Quit(" + dwExitCode + ")");
            _exitCode = dwExitCode;
            _work.Add(null);
        }

        public void CloseSplashScreen()
        {
            // In this stub the call is only printed, while Burn closes the bundle's splash screen
            // window if one is shown.
            Print("CloseSplashScreen()");
        }

        public void Log(LogLevel level, string wzMessage)
        {
            Print("Log(" + level + ", \"" + wzMessage + "\")");
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            var value = wzValue == IntPtr.Zero ? null : Marshal.PtrToStringUni(wzValue);
            Print("StringVariables[" + wzVariable + "] = \"" + value + "\"");
            if (value == null)
                _variables.Remove(wzVariable);
            else
                _variables[wzVariable] = value;
        }

        /// <summary>
        /// Burn's buffer protocol: too small a buffer gives E_MOREDATA and the length needed
        /// (without the terminating NUL); the caller then asks again with a larger one.
        /// </summary>
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            string value;
            if (!_variables.TryGetValue(wzVariable, out value))
            {
                Print("StringVariables[" + wzVariable + "]: not found");
                return E_NOTFOUND;
            }
            if (wzValue == IntPtr.Zero || pcchValue < value.Length + 1)
            {
                pcchValue = value.Length;
                return E_MOREDATA;
            }
            Print("StringVariables[" + wzVariable + "] -> \"" + value + "\"");
            Marshal.Copy(value.ToCharArray(), 0, wzValue, value.Length);
            Marshal.WriteInt16(wzValue, value.Length * 2, 0);
            return S_OK;
        }

        /// <summary>Expands [Name] from the variables (unknown ones to nothing), as Burn does.</summary>
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            var value = wzIn;
            for (var i = 0; i < 8 && Regex.IsMatch(value, @"\[\w+\]"); i++)
                value = Regex.Replace(value, @"\[(\w+)\]", m => _variables.ContainsKey(m.Groups[1].Value) ? _variables[m.Groups[1].Value] : "");
            if (pcchOut < value.Length + 1)
            {
                pcchOut = value.Length;
                return E_MOREDATA;
            }
            Print("FormatString(\"" + wzIn + "\") -> \"" + value + "\"");
            wzOut.Clear().Append(value);
            return S_OK;
        }

        /// <summary>
        /// From here to the end, every call throws NotSupportedException in this stub, whereas
        /// Burn's engine carries each of them out. They cover numeric and version variables,
        /// condition evaluation, the package count, elevation, embedded messages, updates, local
        /// and download sources, and launching approved executables.
        /// </summary>
        public int GetVariableNumeric(string wzVariable, out long pllValue) { throw new NotSupportedException(); }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { throw new NotSupportedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotSupportedException(); }
        public void GetPackageCount(out int pcPackages) { throw new NotSupportedException(); }
        public void SetVariableNumeric(string wzVariable, long llValue) { throw new NotSupportedException(); }
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotSupportedException(); }
        public int Elevate(IntPtr hwndParent) { throw new NotSupportedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotSupportedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallPercentage, out int pnResult) { throw new NotSupportedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotSupportedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotSupportedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotSupportedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotSupportedException(); }
    }
}
