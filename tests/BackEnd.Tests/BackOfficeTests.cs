/*
 * Integration tests for the back-office service cover users, menu access, the license row, sign-in
 * tokens, error logging and keyword lists. They call it both directly and over the bridge through
 * the statically imported BridgeClient helpers. Value is read as a call's result, and Call as the
 * whole response whose Message and Success fields are inspected. The tests share the database, the
 * cache, the log file and the Visual Studio bridge settings, so each creates its own user with a
 * fresh name and restores any setting it changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BackOffice.Service;
using BrideDex.Aura.Instruments;
using EvviVio.Database;
using EvviVio.Resources;
using Xunit;
using static BackEnd.Tests.BridgeClient;

namespace BackEnd.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these never overlap CoreTests,
    /// which uses the same collection name.
    /// </summary>
    [Collection("Bridge")]
    public class BackOfficeTests
    {
        private const string AuthenticationType = "BackOffice.Service.Authentication, BackOffice.Service";

        /// <summary>
        /// A fresh GUID in the name keeps users unique across tests and runs, which matters because
        /// Add refuses a reused name. "pw" is the plain password that Add hashes.
        /// </summary>
        private static USER NewUser(bool admin = false) =>
            new USER { USER1 = "user-" + Guid.NewGuid().ToString("N"), NAME = "Name", PASSWORD = "pw", ADMIN = admin };

        [Fact]
        public void SignedInTokenIsValidForTheSystemsTheUserMayUse()
        {
            var user = NewUser();
            new User().Add(user);
            // Writes back every access row of the new user with only menu 2 switched off, the menu
            // the token is refused for below.
            new Access().UpdateAccess(user.ID, new Access().GetAccess(user.ID)
                .Select(a => new ACCESS { USER_ID = a.USER_ID, MENU_ID = a.MENU_ID, ACCESS1 = a.MENU_ID != 2 }).ToList());

            // The sign-in goes over the bridge, and the token it returns is then checked
            // in-process.
            var token = (string)Value(AuthenticationType, "SignIn", user.USER1, "pw");
            Authentication.ValidateToken(token, 4);
            Authentication.ValidateToken(token, -1);
            // Passing for 4 and -1 but failing for 2 ties token validation to the access rows
            // written above, and the refusal carries MSG_003.
            Assert.Equal(Messages.MSG_003, Assert.Throws<Exception>(() => Authentication.ValidateToken(token, 2)).Message);
        }

        [Fact]
        public void SignInRefusesWrongPasswordsAndUnknownTokens()
        {
            var user = NewUser();
            new User().Add(user);
            // A wrong password comes back as a Message in the bridge response rather than as a
            // token.
            Assert.Contains(Messages.MSG_006, (string)Call(AuthenticationType, "SignIn", user.USER1, "wrong")["Message"]);
            Assert.Equal(Messages.MSG_005, Assert.Throws<Exception>(() => Authentication.ValidateToken("never-issued", -1)).Message);
            Assert.Equal(Messages.MSG_005, Assert.Throws<Exception>(() => Authentication.ValidateToken(null, -1)).Message);
            var token = Authentication.SignIn(user.USER1, "pw");
            // Sessions live in the shared cache under BACKOFFICE_SESSION_ plus the token. Dropping
            // that entry makes a token just issued fail in the same way as one never issued.
            BrideDex.Aura.Cache.State.Remove("BACKOFFICE_SESSION_" + token);
            Assert.Equal(Messages.MSG_005, Assert.Throws<Exception>(() => Authentication.ValidateToken(token, -1)).Message);
        }

        [Fact]
        public void UsersAreVerifiedAddedUpdatedAndDeleted()
        {
            var users = new User();
            // A single Add on an empty USER reports USR_002, USR_003 and USR_004 together in one
            // message.
            var empty = Assert.Throws<Exception>(() => users.Add(new USER())).Message;
            Assert.Contains(Messages.USR_002, empty);
            Assert.Contains(Messages.USR_003, empty);
            Assert.Contains(Messages.USR_004, empty);

            var admin = NewUser(admin: true);
            users.Add(admin);
            // Add writes the MD5 hash back into the object it was given, and the later calls rely
            // on that.
            Assert.Equal(Encryption.GetMd5Hash("pw"), admin.PASSWORD);
            var reused = NewUser();
            reused.USER1 = admin.USER1;
            Assert.Contains(Messages.USR_001, Assert.Throws<Exception>(() => users.Add(reused)).Message);

            Assert.Equal(admin.ID, users.Login(admin.USER1, Encryption.GetMd5Hash("pw")).ID);
            var plain = NewUser();
            users.Add(plain);
            // plain.PASSWORD already holds the hash Add wrote back, so this user differs from the
            // admin's login only by ADMIN. Login refuses it with MSG_001, while LoginFromiOS
            // accepts it.
            Assert.Equal(Messages.MSG_001, Assert.Throws<Exception>(() => users.Login(plain.USER1, plain.PASSWORD)).Message);
            Assert.Equal(plain.ID, users.LoginFromiOS(plain.USER1, plain.PASSWORD).ID);

            var stored = users.GetUsers().Single(u => u.ID == plain.ID);
            stored.NAME = "Renamed";
            users.Update(stored);
            var renamed = users.GetUsers().Single(u => u.ID == plain.ID);
            Assert.Equal("Renamed", renamed.NAME);
            // Updating with the stored hash does not hash it a second time.
            Assert.Equal(plain.PASSWORD, renamed.PASSWORD);
            // stored still holds the values from before the first Update, and an update from that
            // outdated copy is refused with MSG_002.
            Assert.Contains(Messages.MSG_002, Assert.Throws<Exception>(() => users.Update(stored)).Message);
            renamed.PASSWORD = "new";
            users.Update(renamed);
            Assert.Equal(Encryption.GetMd5Hash("new"), users.GetUsers().Single(u => u.ID == plain.ID).PASSWORD);

            users.Delete(renamed);
            Assert.DoesNotContain(users.GetUsers(), u => u.ID == plain.ID);
            // Deleting a user also removes its access rows.
            Assert.Empty(new Access().GetAccess(plain.ID));
        }

        [Fact]
        public void AccessCoversEveryMenuAndCanBeChanged()
        {
            var access = new Access();
            var menus = access.GetMenus();
            // The menu list is fixed at IDs 1 to 9 in that order, and a new user starts with
            // access to all of them.
            Assert.Equal(Enumerable.Range(1, 9).Select(i => (long)i), menus.Select(m => m.ID));
            var user = NewUser();
            new User().Add(user);
            var granted = access.GetAccess(user.ID);
            Assert.Equal(9, granted.Count(a => a.ACCESS1));
            // Each access row comes with its MENU loaded, matching its MENU_ID.
            Assert.All(granted, a => Assert.Equal(a.MENU_ID, a.MENU.ID));
            access.UpdateAccess(user.ID, granted.Take(2).Select(a => new ACCESS { USER_ID = user.ID, MENU_ID = a.MENU_ID, ACCESS1 = false }).ToList());
            Assert.Equal(2, access.GetAccess(user.ID).Count(a => !a.ACCESS1));
            // UpdateAccess replaces the user's whole set: after two rows are sent, only those two
            // remain, both denied.
            Assert.Equal(2, access.GetAccess(user.ID).Count);
        }

        [Fact]
        public void LicenseIsEmptyUntilInsertedThenUpdated()
        {
            using (var entity = Connection.GetEntityConnection())
            {
                // The table is emptied first because License reads one shared row.
                entity.LICENSEs.RemoveRange(entity.LICENSEs);
                entity.SaveChanges();
            }
            var license = new License();
            // With no row present, GetLicense returns an object with a null EMAIL rather than
            // null.
            Assert.Null(license.GetLicense().EMAIL);
            license.Update(new LICENSE { EMAIL = "a@b.c", FIRSTNAME = "A", LASTNAME = "B" });
            license.Update(new LICENSE { EMAIL = "d@e.f", FIRSTNAME = "D", LASTNAME = "E" });
            Assert.Equal("d@e.f", license.GetLicense().EMAIL);
            using (var entity = Connection.GetEntityConnection())
            {
                // The first Update inserts and the second overwrites, leaving one row that holds
                // the latest values.
                Assert.Equal(1, entity.LICENSEs.Count());
            }
        }

        [Fact]
        public void ErrorsAreLoggedOverHttpAndForwardedFromTheVisualStudioSide()
        {
            var token = SignIn();
            Value("BackOffice.Service.Error, BackOffice.Service", "LogError", token, "logged over http");
            Assert.Contains("logged over http", File.ReadAllText(Log.LogFile));
            // A bad token is reported in the response Message rather than being logged.
            Assert.Contains(Messages.MSG_005, (string)Call("BackOffice.Service.Error, BackOffice.Service", "LogError", "bad", "x")["Message"]);

            // The Visual Studio side's settings are reached by reflection, through its
            // assembly-qualified type name and its static Default property.
            var settings = (SettingsBase)Type.GetType("BrideDex.Bridge.VisualStudio.Properties.Settings, BrideDex.Bridge.VisualStudio")
                .GetProperty("Default").GetValue(null);
            // Points the Visual Studio bridge at the port from those settings, together with the
            // signed-in token.
            Value("BrideDex.Bridge.Windows.Token, BrideDex.Bridge.VisualStudio", "InitBridgeServer", "localhost", (int)settings["Port"], "N", token, "N");
            // LogErrors decides whether Bridge.Error forwards. It is reset in finally so later
            // tests see it off even if forwarding throws.
            settings["LogErrors"] = true;
            try
            {
                BrideDex.Bridge.VisualStudio.Bridge.Error.LogError(new InvalidOperationException("forwarded from studio"));
            }
            finally
            {
                settings["LogErrors"] = false;
            }
            Assert.Contains("forwarded from studio", File.ReadAllText(Log.LogFile));
        }

        [Fact]
        public void ForwardingWithoutCertificateValidationLeavesOtherRequestsChecked()
        {
            // Port 0 lets the system pick a free loopback port, which is read back from
            // LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/api/Bridge";
            // The post runs on another task so that this thread can accept the connection and
            // answer it.
            var post = Task.Run(() => new BrideDex.Aura.Instruments.HTTP.WebApiClient(url).Post<string, string>("x", false));
            using (var client = listener.AcceptTcpClient())
            {
                // while the forward waits for its answer, the rest of the process still validates certificates
                Assert.Null(ServicePointManager.ServerCertificateValidationCallback);
                var stream = client.GetStream();
                var request = "";
                // The request can arrive over several reads, so bytes accumulate until the JSON
                // body "x" has come in.
                while (!request.Contains("\"x\""))
                {
                    var buffer = new byte[4096];
                    request += Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                }
                // Content-Length 4 covers exactly the quoted body "ok", and Connection: close ends
                // the exchange so Post can return.
                var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: 4\r\nConnection: close\r\n\r\n\"ok\"");
                stream.Write(answer, 0, answer.Length);
            }
            listener.Stop();
            // Result blocks until the post finishes and yields the deserialized string.
            Assert.Equal("ok", post.Result);
        }

        [Fact]
        public void KeywordsAndCommentsAreServedPerExtensionAndCached()
        {
            var token = SignIn();
            const string Provider = "BackOffice.Service.KeywordsProvider, BackOffice.Service";
            // Keywords are looked up by extension with or without the leading dot. An unlisted
            // extension gives empty strings rather than an error.
            var sql = (string)Value(Provider, "GetKeywords", token, "sql");
            Assert.Contains("SELECT", sql);
            Assert.Equal(sql, (string)Value(Provider, "GetKeywords", token, ".sql"));
            Assert.Equal("--", (string)Value(Provider, "GetComments", token, ".sql"));
            Assert.Equal("", (string)Value(Provider, "GetKeywords", token, "unlisted"));
            Assert.Equal("", (string)Value(Provider, "GetComments", token, "unlisted"));

            Value("BrideDex.Bridge.Windows.Token, BrideDex.Bridge.VisualStudio", "InitBridgeServer", "localhost", 12300, "N", token, "N");
            // The Visual Studio side fetches through the bridge and stores each list in the shared
            // cache under Keywords plus the extension.
            Assert.Contains("namespace", BrideDex.Bridge.VisualStudio.Bridge.KeywordsCache.GetKeywords("cs"));
            Assert.Equal("//", BrideDex.Bridge.VisualStudio.Bridge.KeywordsCache.GetComments("cs"));
            Assert.Equal(BrideDex.Bridge.VisualStudio.Bridge.KeywordsCache.GetKeywords("cs"), BrideDex.Aura.Cache.State.Get("Keywordscs"));
        }
    }
}
