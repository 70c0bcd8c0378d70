using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrideDex.Aura.Instruments;
using BrideDex.Bridge.VisualStudio.GUI;
using BrideDex.Bridge.VisualStudio.Host;
using Newtonsoft.Json.Linq;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>The Visual Studio part's jobs that need no Visual Studio (the configuration screen needs an X display).</summary>
    [Collection("Bridge")]
    public class StudioTests
    {
        private const string Service = "BrideDex.Bridge.VisualStudio.Service, BrideDex.Bridge.VisualStudio";

        private static string StudioToken()
        {
            // Any fixed uid works for the Windows token; it only has to match the one the password
            // was encrypted with.
            const string uid = "studio-uid";
            return (string)Value("BrideDex.Bridge.Windows.Token, BrideDex.Bridge.VisualStudio", "GetToken", "localhost", "ana", Encryption.Encrypt("pw", uid), uid);
        }

        /// <summary>
        /// Searches nested controls too. Single throws if the name is missing or used twice.
        /// </summary>
        private static T Control<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void ConfigurationScreenLoadsSavesAndRestartsTheHost()
        {
            // Settings is reached through reflection on its static Default property.
            var settings = (System.Configuration.ApplicationSettingsBase)Type.GetType("BrideDex.Bridge.VisualStudio.Properties.Settings, BrideDex.Bridge.VisualStudio")
                .GetProperty("Default").GetValue(null);
            // Kept so the saved path can be put back once the test is done.
            var originalPath = (string)settings["MSTestPath"];
            using (var main = new FrmMain())
            {
                main.Show();
                var config = FrmConfig.SingleTon(main);
                Assert.Equal((int)settings["Port"], (int)Control<NumericUpDown>(config, "nudPort").Value);
                Assert.Equal(originalPath, Control<TextBox>(config, "txtMSTestPath").Text);

                Control<TextBox>(config, "txtMSTestPath").Text = "/opt/mstest/mstest.exe";
                // Saving shows a modal message. This timer closes every open form other than the
                // two screens, so PerformClick can return.
                var closeMessage = new Timer { Interval = 200 };
                closeMessage.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f is not FrmConfig && f is not FrmMain).ToList().ForEach(f => f.Close());
                closeMessage.Start();
                try
                {
                    Control<Button>(config, "butSave").PerformClick();
                }
                finally
                {
                    // Stopped in finally so the timer cannot close forms that later tests open.
                    closeMessage.Stop();
                }
                // Reload reads the persisted values, so the check sees what Save wrote rather than
                // the in-memory copy.
                settings.Reload();
                Assert.Equal("/opt/mstest/mstest.exe", (string)settings["MSTestPath"]);
                // Save restarts the host. It must be running again and answering Get.
                Assert.True(BridgeHost.Singleton.IsRunning);
                Assert.Equal("\"test\"", Get());

                Control<Button>(config, "butCancel").PerformClick();
                // Cancel may either dispose the screen or only hide it.
                Assert.True(config.IsDisposed || !config.Visible);
                settings["MSTestPath"] = originalPath;
                settings.Save();
            }
        }

        [Fact]
        public void ReflectionOpensAnAssemblyListsItsTreeAndDecompilesAMember()
        {
            var token = StudioToken();
            var file = Path.Combine(Paths.CurrentDirectory, "MSTestSample.dll");
            Value(Service, "OpenReflectionAssembly", token, file);
            // An empty parent Id lists namespaces. Each row's Id is the parent for the next level:
            // namespace, then type, then member.
            var namespaces = (JArray)Value(Service, "GetReflectionChilds", token, file, "");
            var sample = namespaces.Single(n => (string)n["Name"] == "MSTestSample");
            var types = (JArray)Value(Service, "GetReflectionChilds", token, file, (string)sample["Id"]);
            var arithmetic = types.Single(t => (string)t["Name"] == "Arithmetic");
            Assert.Equal("TypeInfo", (string)arithmetic["Type"]);
            var members = (JArray)Value(Service, "GetReflectionChilds", token, file, (string)arithmetic["Id"]);
            var adds = members.First(m => (string)m["Name"] == "Adds");
            var source = Call(Service, "Decompile", token, file, (string)adds["Id"]);
            Assert.True((bool)source["Success"], (string)source["Message"]);
            Assert.Contains("Assert.AreEqual(42, start + 2)", (string)source["Rows"][0]);
            Assert.Equal("Adds.cs", (string)source["Rows"][3]);
            // A path never opened is refused with a prompt to reopen it, not an empty list.
            Assert.Contains("Reopen the assembly", (string)Call(Service, "GetReflectionChilds", token, "/nowhere.dll", "")["Message"]);
        }

        [Fact]
        public void ARebuiltAssemblyIsReadAnewAndACopyElsewhereIsNotMistakenForIt()
        {
            var token = StudioToken();
            // A fresh folder per run, so copies from earlier runs cannot be picked up.
            var folder = Path.Combine(Path.GetTempPath(), "geo-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "copy"));
            var file = Path.Combine(folder, "MSTestSample.dll");
            var copy = Path.Combine(folder, "copy", "MSTestSample.dll");
            var rebuilt = Path.Combine(Paths.CurrentDirectory, "Rebuilt", "MSTestSample.dll");
            // Reopens the assembly before each listing, as a client does after a build.
            string[] Classes(string path)
            {
                Value(Service, "OpenReflectionAssembly", token, path);
                var sample = ((JArray)Value(Service, "GetReflectionChilds", token, path, "")).Single(n => (string)n["Name"] == "MSTestSample");
                return Column((JArray)Value(Service, "GetReflectionChilds", token, path, (string)sample["Id"]), "Name");
            }
            // Only the first result row's outcome is read.
            string Outcome(string path, string type, string method) => (string)Value(Service, "RunUnitTest", token, path, type, method)["UnitTest"][0]["Outcome"];

            File.Copy(Path.Combine(Paths.CurrentDirectory, "MSTestSample.dll"), file);
            Assert.DoesNotContain("AddedByTheRebuild", Classes(file));
            Assert.Equal("Passed", Outcome(file, "MSTestSample.Arithmetic", "Adds"));
            // Same file name in another folder, so anything keyed by name alone would return the
            // first build's contents.
            File.Copy(rebuilt, copy);
            Assert.Contains("AddedByTheRebuild", Classes(copy));
            Assert.Equal("Passed", Outcome(copy, "MSTestSample.AddedByTheRebuild", "IsNew"));
            // Rebuilds rewrite the file in place: the rebuilt, then the first build, then the rebuilt one run before reopening.
            File.Copy(rebuilt, file, true);
            Assert.Contains("AddedByTheRebuild", Classes(file));
            File.Copy(Path.Combine(Paths.CurrentDirectory, "MSTestSample.dll"), file, true);
            Assert.DoesNotContain("AddedByTheRebuild", Classes(file));
            File.Copy(rebuilt, file, true);
            // Run before reopening, yet it must still find the class only the rebuilt file has.
            Assert.Equal("Passed", Outcome(file, "MSTestSample.AddedByTheRebuild", "IsNew"));
            Assert.Contains("AddedByTheRebuild", Classes(file));
        }

        [Fact]
        public void UnitTestsRunWithTheirInitializeAndExpectedExceptions()
        {
            var token = StudioToken();
            var file = Path.Combine(Paths.CurrentDirectory, "MSTestSample.dll");
            // Listing goes through VisualStudio.Instance, which asks Visual Studio's shell (not on this machine).
            Assert.False((bool)Call(Service, "GetUnitTests", token, file)["Success"]);

            // The first row is the only one read. Arithmetic tests yield one row each.
            Assert.Equal("Passed", (string)Value(Service, "RunUnitTest", token, file, "MSTestSample.Arithmetic", "Adds")["UnitTest"][0]["Outcome"]);
            Assert.Equal("Passed", (string)Value(Service, "RunUnitTest", token, file, "MSTestSample.Arithmetic", "Divides")["UnitTest"][0]["Outcome"]);
            var failed = Value(Service, "RunUnitTest", token, file, "MSTestSample.Arithmetic", "FailsOnPurpose")["UnitTest"][0];
            Assert.Equal("Failed", (string)failed["Outcome"]);
            // The failure message carries the assertion's text.
            Assert.Contains("forty-two is not forty-one", (string)failed["Message"]);

            // Single: an async test gives exactly one row, and its failure message comes from the
            // awaited assertion.
            var later = Value(Service, "RunUnitTest", token, file, "MSTestSample.AsyncTests", "LaterFails")["UnitTest"].Single();
            Assert.Equal("Failed", (string)later["Outcome"]);
            Assert.Contains("Expected:<1>. Actual:<2>", (string)later["Message"]);
            Assert.Equal("Passed", (string)Value(Service, "RunUnitTest", token, file, "MSTestSample.AsyncTests", "LaterPasses")["UnitTest"][0]["Outcome"]);
            // Each data row runs as its own test, named with its arguments. The row (4, 15) fails
            // because 4 squared is 16.
            var rows = (JArray)Value(Service, "RunUnitTest", token, file, "MSTestSample.Squares", "SquareOf")["UnitTest"];
            Assert.Equal(new[] { "MSTestSample.Squares.SquareOf (2, 4)", "MSTestSample.Squares.SquareOf (3, 9)", "MSTestSample.Squares.SquareOf (4, 15)" }, Column(rows, "Test"));
            Assert.Equal(new[] { "Passed", "Passed", "Failed" }, Column(rows, "Outcome"));
            // A test that needs an argument but has no data is reported as failed, with a message
            // about the parameter.
            var uninvoked = Value(Service, "RunUnitTest", token, file, "MSTestSample.Squares", "NeedsASide")["UnitTest"].Single();
            Assert.Equal("Failed", (string)uninvoked["Outcome"]);
            Assert.Contains("parameter", (string)uninvoked["Message"]);
        }
    }
}
