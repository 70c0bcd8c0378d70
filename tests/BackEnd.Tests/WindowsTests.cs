using System;
using System.Linq;
using BrideDex.Aura.Instruments;
using Newtonsoft.Json.Linq;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>
    /// The Windows part; this machine has no service control manager, WMI or Active Directory. IIS and VMware are the
    /// stand-ins of stubs/Microsoft.Web.Administration (its applicationHost.config) and stubs/VixCOM (its vmx folder).
    /// </summary>
    [Collection("Bridge")]
    public class WindowsTests
    {
        /// <summary>
        /// Assembly-qualified type name, where {0} takes the bridge class: "Token" gives
        /// BrideDex.Bridge.Windows.Token in the BrideDex.Bridge.Windows assembly.
        /// </summary>
        private const string Bridge = "BrideDex.Bridge.Windows.{0}, BrideDex.Bridge.Windows";

        [Fact]
        public void GetTokenStoresASessionBehindSignIn()
        {
            var uid = SignIn();
            // The password is sent encrypted with the uid from SignIn, and the stored session
            // holds it decrypted.
            var token = (string)Value(string.Format(Bridge, "Token"), "GetToken", "winhost", "ana", Encryption.Encrypt("pw", uid), "CORP", uid);
            dynamic session = System.Type.GetType("BrideDex.Bridge.Windows.Token, BrideDex.Bridge.Windows").GetMethod("GetTokenConnection").Invoke(null, new object[] { token });
            Assert.Equal("winhost", (string)session.Machine);
            Assert.Equal("CORP", (string)session.Domain);
            Assert.Equal("pw", (string)session.Password);

            // A uid that SignIn never issued gives an empty token, not an exception.
            Assert.Equal("", (string)Value(string.Format(Bridge, "Token"), "GetToken", "winhost", "ana", "x", "CORP", "never-issued"));
            // A token that was never issued is refused with MSG_005.
            Assert.Contains(EvviVio.Resources.Messages.MSG_005, (string)Call(string.Format(Bridge, "Services"), "GetServices", "never-issued")["Message"]);
        }

        [Fact]
        public void JobsReachTheirWindowsApi()
        {
            var uid = SignIn();
            // Nothing answers at this address, so both jobs fail. The message must still come from
            // the Windows call, not from the job being unavailable.
            var token = (string)Value(string.Format(Bridge, "Token"), "GetToken", "127.0.0.1", "ana", Encryption.Encrypt("pw", uid), "corp.example", uid);
            var services = Call(string.Format(Bridge, "Services"), "GetServices", token);
            Assert.False((bool)services["Success"]);
            Assert.DoesNotContain("not available", (string)services["Message"]);
            var groups = Call(string.Format(Bridge, "ActiveDirectory"), "GetGroups", token);
            Assert.False((bool)groups["Success"]);
            Assert.DoesNotContain("not available", (string)groups["Message"]);
        }

        /// <summary>
        /// Each call signs in again and passes an empty domain.
        /// </summary>
        private static string Token(string machine)
        {
            var uid = SignIn();
            return (string)Value(string.Format(Bridge, "Token"), "GetToken", machine, "ana", Encryption.Encrypt("pw", uid), "", uid);
        }

        private static JArray Table(string type, string method, params object[] parameters) => (JArray)Value(string.Format(Bridge, type), method, parameters)["Table1"];

        private static string Message(string type, string method, params object[] parameters) => (string)Call(string.Format(Bridge, type), method, parameters)["Message"];

        [Fact]
        public void IisPoolsAndSitesAreListedAndStartedOrStopped()
        {
            // Pool and site states are kept per machine name. A fresh name starts from the
            // config's states, which the last assertion checks, so the changes below stay within
            // this token.
            var token = Token("iis-" + Guid.NewGuid().ToString("N"));
            var pools = Table("ApplicationPools", "GetApplicationPools", token);
            Assert.Equal(new[] { "DefaultAppPool", "ShopPool", "LegacyPool" }, Column(pools, "Name"));
            Assert.Equal(new[] { "Started", "Started", "Stopped" }, Column(pools, "Status"));
            Assert.Equal(new[] { "v4.0", "v4.0", "v2.0" }, Column(pools, "DotNetVersion"));
            Assert.Equal("Classic", (string)pools[2]["ManagedPipeline"]);
            Value(string.Format(Bridge, "ApplicationPools"), "ChangeStatus", token, "ShopPool", "Stop");
            Assert.Equal(new[] { "Started", "Stopped", "Stopped" }, Column(Table("ApplicationPools", "GetApplicationPools", token), "Status"));
            // Recycling the pool that was just stopped fails with this code, while recycling the
            // started LegacyPool below succeeds.
            Assert.Contains("0x800710D8", Message("ApplicationPools", "ChangeStatus", token, "ShopPool", "Recycle"));
            Value(string.Format(Bridge, "ApplicationPools"), "ChangeStatus", token, "LegacyPool", "Start");
            Value(string.Format(Bridge, "ApplicationPools"), "ChangeStatus", token, "LegacyPool", "Recycle");
            Assert.Equal("Started", (string)Table("ApplicationPools", "GetApplicationPools", token)[2]["Status"]);
            // An unknown pool or site name comes back as a null reference message.
            Assert.Contains("Object reference not set", Message("ApplicationPools", "ChangeStatus", token, "NoPool", "Stop"));

            var sites = Table("Sites", "GetSites", token);
            Assert.Equal(new[] { "Default Web Site", "Shop", "Archive" }, Column(sites, "Name"));
            Assert.Equal(new[] { "Started", "Started", "Stopped" }, Column(sites, "Status"));
            Assert.Equal(new[] { "1", "2", "1" }, Column(sites, "Applications"));
            var applications = Table("Sites", "GetApplications", token, "Shop");
            Assert.Equal(new[] { "/", "/admin" }, Column(applications, "Path"));
            Assert.Equal(new[] { "ShopPool", "LegacyPool" }, Column(applications, "ApplicationPool"));
            Value(string.Format(Bridge, "Sites"), "ChangeStatus", token, "Archive", "Start");
            Value(string.Format(Bridge, "Sites"), "ChangeStatus", token, "Shop", "Stop");
            Assert.Equal(new[] { "Started", "Stopped", "Started" }, Column(Table("Sites", "GetSites", token), "Status"));
            Assert.Contains("Object reference not set", Message("Sites", "GetApplications", token, "Blog"));
            Assert.Equal(new[] { "Started", "Started", "Stopped" }, Column(Table("Sites", "GetSites", Token("iis-" + Guid.NewGuid().ToString("N"))), "Status"));
        }

        [Fact]
        public void VmwareGuestsArePoweredOnCapturedAndSuspended()
        {
            // The VMware host is addressed by this machine's own name.
            var token = Token(Environment.MachineName);
            var guests = Table("VmxHost", "GetVirtualMachines", token);
            Assert.Equal(new[] { "build01", "web01" }, Column(guests, "Guest"));
            Assert.Equal(new[] { "", "10.0.0.21" }, Column(guests, "IP"));
            Assert.Equal(new[] { "2048", "4096" }, Column(guests, "Memory"));
            Assert.Equal(new[] { "2", "2" }, Column(guests, "PowerState"));
            var web = (string)guests[1]["Path"];
            // Before web01 is powered on, both the screenshot and a change to Disabled fail.
            Assert.Contains("Unable to connect virtual machine", Message("VmxHost", "GetVMImage", token, web));
            Assert.Contains("needs to be powered on", Message("VmxHost", "ChangeGuestState", token, web, "Disabled"));

            Value(string.Format(Bridge, "VmxHost"), "ChangeGuestState", token, web, "Enabled");
            guests = Table("VmxHost", "GetVirtualMachines", token);
            // Only web01's state changes; build01 keeps its value.
            Assert.Equal(new[] { "2", "72" }, Column(guests, "PowerState"));
            Assert.Equal("2", (string)guests[1]["ToolsState"]);
            var png = Convert.FromBase64String((string)Value(string.Format(Bridge, "VmxHost"), "GetVMImage", token, web));
            using (var image = System.Drawing.Image.FromStream(new System.IO.MemoryStream(png)))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, image.RawFormat);
            }
            // Suspending changes web01's PowerState again, this time to 32.
            Value(string.Format(Bridge, "VmxHost"), "ChangeGuestState", token, web, "Suspended");
            Assert.Equal("32", (string)Table("VmxHost", "GetVirtualMachines", token)[1]["PowerState"]);
            // Pointing at a vmx file that is not in the folder gives a not-found message.
            Assert.Contains("The virtual machine cannot be found", Message("VmxHost", "ChangeGuestState", token, web.Replace("web01.vmx", "web02.vmx"), "Enabled"));
        }
    }
}
