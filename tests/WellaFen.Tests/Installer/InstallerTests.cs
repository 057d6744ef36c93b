using System;
using System.Linq;
using System.Threading.Tasks;
using WellaFen.Stubs.Burn;
using Xunit;

namespace WellaFen.Tests.Installer
{
    public class InstallerTests
    {
        /// <summary>
        /// Burn runs the bundle with /uninstall embedded (a newer bundle removing this one):
        /// the application detects, plans the removal, applies it and quits, with no window, passing
        /// the apply status to Quit.
        /// </summary>
        [Fact]
        public async Task EmbeddedUninstall_DetectsPlansAppliesAndQuits()
        {
            string[] calls = null;
            var run = Task.Run(() => BurnHost.Run(new[] { "uninstall", "embedded" }, out calls));

            Assert.True(await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(60))) == run, "the application never called Quit");
            Assert.Equal(0, await run);
            var steps = new[] { "Detect()", "Plan(Uninstall)", "Apply()", "Quit(0)" }.Select(c => Array.IndexOf(calls, c)).ToArray();
            Assert.DoesNotContain(-1, steps);
            Assert.Equal(steps.OrderBy(i => i), steps);
            Assert.True(Array.IndexOf(calls, "  -> OnPlanComplete(0)") < steps[2]);

            // An MSI error during apply (1603, rolled back) is handed on to the parent process.
            run = Task.Run(() => BurnHost.Run(new[] { "uninstall", "embedded", "--error", "1603" }, out calls));
            Assert.True(await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(60))) == run, "the application never called Quit");
            Assert.Equal(unchecked((int)0x80070643), await run);
        }
    }
}
