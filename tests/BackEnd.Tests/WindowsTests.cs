using BrideDex.Aura.Instruments;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>The Windows part; this machine has no service control manager, WMI, IIS or Active Directory.</summary>
    [Collection("Bridge")]
    public class WindowsTests
    {
        private const string Bridge = "BrideDex.Bridge.Windows.{0}, BrideDex.Bridge.Windows";

        [Fact]
        public void GetTokenStoresASessionBehindSignIn()
        {
            var uid = SignIn();
            var token = (string)Value(string.Format(Bridge, "Token"), "GetToken", "winhost", "ana", Encryption.Encrypt("pw", uid), "CORP", uid);
            dynamic session = System.Type.GetType("BrideDex.Bridge.Windows.Token, BrideDex.Bridge.Windows").GetMethod("GetTokenConnection").Invoke(null, new object[] { token });
            Assert.Equal("winhost", (string)session.Machine);
            Assert.Equal("CORP", (string)session.Domain);
            Assert.Equal("pw", (string)session.Password);

            Assert.Equal("", (string)Value(string.Format(Bridge, "Token"), "GetToken", "winhost", "ana", "x", "CORP", "never-issued"));
            Assert.Contains(EvviVio.Resources.Messages.MSG_005, (string)Call(string.Format(Bridge, "Services"), "GetServices", "never-issued")["Message"]);
        }

        [Fact]
        public void JobsReachTheirWindowsApi()
        {
            var uid = SignIn();
            var token = (string)Value(string.Format(Bridge, "Token"), "GetToken", "127.0.0.1", "ana", Encryption.Encrypt("pw", uid), "corp.example", uid);
            var services = Call(string.Format(Bridge, "Services"), "GetServices", token);
            Assert.False((bool)services["Success"]);
            Assert.DoesNotContain("not available", (string)services["Message"]);
            var groups = Call(string.Format(Bridge, "ActiveDirectory"), "GetGroups", token);
            Assert.False((bool)groups["Success"]);
            Assert.DoesNotContain("not available", (string)groups["Message"]);
        }
    }
}
