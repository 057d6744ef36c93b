// Stand-in for the WiX v3 Burn engine: the start of a bundle run. Loads the installer's
// bootstrapper application as Burn's managed host (mbahost) does, in an AppDomain of its own
// whose configuration file is BootstrapperCore.config (<host assemblyName="Installation"/>).
using System;
using System.IO;

namespace WellaFen.Stubs.Burn
{
    /// <summary>Runs one bundle session with the bootstrapper application beside this assembly.</summary>
    public static class BurnHost
    {
        /// <summary>
        /// Runs <paramref name="args"/> (see <see cref="BurnEngine.Run"/>); returns the code the
        /// application passed to Quit and, in <paramref name="calls"/>, every line printed.
        /// </summary>
        public static int Run(string[] args, out string[] calls)
        {
            // The application's base, not this assembly's (possibly shadow-copied) location.
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            var setup = new AppDomainSetup
            {
                ApplicationBase = dir,
                ConfigurationFile = Path.Combine(dir, "BootstrapperCore.config")
            };
            var domain = AppDomain.CreateDomain("BootstrapperApplication", null, setup);
            try
            {
                var engine = (BurnEngine)domain.CreateInstanceAndUnwrap(typeof(BurnEngine).Assembly.FullName, typeof(BurnEngine).FullName);
                var code = engine.Run(args);
                calls = engine.Calls;
                return code;
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: WellaFen.Stubs.Burn.exe <install|uninstall|repair> <full|passive|none|embedded> [present|absent] [--error <code>] [Name=Value ...]");
                return 87;
            }
            string[] calls;
            var code = BurnHost.Run(args, out calls);
            Console.WriteLine("[burn] exit code " + code);
            return code;
        }
    }
}
