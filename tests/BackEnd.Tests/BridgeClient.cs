using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using BrideDex.Bridge.VisualStudio.Host;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Starts the program's BridgeHost once and calls it over HTTP.</summary>
    public class BridgeFixture : IDisposable
    {
        /// <summary>
        /// The host starts once for the whole "Bridge" collection and stops after its last test, so
        /// every test class in that collection shares one running host.
        /// </summary>
        public BridgeFixture() => BridgeHost.Singleton.Start();

        public void Dispose() => BridgeHost.Singleton.Stop();
    }

    [CollectionDefinition("Bridge")]
    public class BridgeCollection : ICollectionFixture<BridgeFixture>
    {
    }

    public static class BridgeClient
    {
        private static readonly HttpClient Http = new HttpClient();

        public static string Url => BridgeHost.Singleton.Address + "/api/Bridge";

        public static string Get() => Http.GetStringAsync(Url).Result;

        /// <summary>POSTs a Request.Single and answers the Response.Single.</summary>
        public static JObject Call(string type, string method, params object[] parameters)
        {
            var body = JsonConvert.SerializeObject(new { Type = type, Method = method, Parameters = parameters });
            var response = Http.PostAsync(Url, new StringContent(body, Encoding.UTF8, "application/json")).Result;
            return JObject.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>Adds a back-office user with access to every system (once) and signs in over HTTP: the uid.</summary>
        public static string SignIn()
        {
            // The check and the assignment of signedInUser run under one lock, so tests that sign
            // in at the same time still add only one user.
            lock (Http)
            {
                if (signedInUser == null)
                {
                    signedInUser = "tester-" + Guid.NewGuid().ToString("N");
                    new BackOffice.Service.User().Add(new EvviVio.Database.USER { USER1 = signedInUser, NAME = "Tester", PASSWORD = "secret" });
                }
            }
            // The user is added only once, but every call signs in again and answers the uid of
            // that sign-in.
            return (string)Value("BackOffice.Service.Authentication, BackOffice.Service", "SignIn", signedInUser, "secret");
        }

        private static string signedInUser;

        /// <summary>One column of a table's rows.</summary>
        public static string[] Column(JArray rows, string header) => rows.Select(r => (string)r[header]).ToArray();

        /// <summary>Calls and answers the first row, failing with the response's message when it did not succeed.</summary>
        public static JToken Value(string type, string method, params object[] parameters)
        {
            var response = Call(type, method, parameters);
            // The response's own message is the failure text, so a failing test shows the host's
            // error.
            Assert.True((bool)response["Success"], (string)response["Message"]);
            // Rows[0] is taken as the call's value; a response with no rows throws here.
            return response["Rows"][0];
        }
    }
}
