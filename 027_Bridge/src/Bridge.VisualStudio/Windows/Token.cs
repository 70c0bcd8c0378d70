/*
 * Manages bridge sessions kept in the State cache. GetToken builds a Token from a user's
 * credentials and stores it under a random key that lives for SessionTimeOut minutes. It returns
 * that key encrypted with the caller's uid and stores the uid under the encrypted key plus "_UID".
 * GetTokenConnection reverses both steps to find the Token again. InitBridgeServer stores the
 * server connection settings separately. The password is held in a SecureString.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;

using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using BrideDex.Bridge.VisualStudio.Model;

using EvviVio.Resources;

namespace BrideDex.Bridge.Windows
{
    public class Token : Disposable
    {
        public const string BridgeServer = "BRIDGE_SERVER";

        /* Fields */

        private SecureString password;

        /* Methods */

        public static string GetToken
        (
            string machine,
            string user,
            string password,
            string uid
        )
        {
            // The incoming password is decrypted with uid before it is stored in the SecureString.
            var token = new Token()
            {
                FullUser = user,
                Machine = machine,
                Password = Encryption.Decrpyt
                (
                    password, uid
                )
            };
            // Only a name in "DOMAIN\name" form fills Domain and User; a name without a backslash
            // leaves both null, and with extra backslashes only the first two parts are kept.
            if (user.Contains("\\"))
            {
                string[] splits;

                splits = user.Split('\\');
                token.Domain = splits[0];
                token.User = splits[1];
            }
            // Both cache entries share this lifetime, so the default SessionTimeOut of 20 gives 20
            // minutes before GetTokenConnection rejects the token.
            var ttl = TimeSpan.FromMinutes(VisualStudio.Properties.Settings.Default.SessionTimeOut);
            var key = ShortGuid.NewGuid();
            State.Add
            (
                key.Value, token,ttl
            );
            var returnToken = key.Value;
            if (!string.IsNullOrEmpty(returnToken))
            {
                returnToken = Encryption.Encrypt(returnToken, uid);
                State.Add
                (
                    returnToken + "_UID", uid, ttl
                );
            }
            // Impersonation is started with the parsed credentials and undone immediately, so
            // nothing after this runs under that identity.
            var imp = new Impersonation();
            imp.ImpersonateValidUser
            (
                token.User, token.Domain, token.Password
            );
            imp.UndoImpersonation();

            return returnToken;
        }

        public static Token GetTokenConnection
        (
            string token
        )
        {
            // The client holds only the encrypted key. The uid stored beside it decrypts that key
            // back to the cache key of the Token, and a missing entry at either step ends in the
            // MSG_005 exception.
            var uid = State.Get(token + "_UID") as string;
            Token result = null;
            if (uid != null)
            {
                result = State.Get
                (
                    Encryption.Decrpyt(token, uid)
                ) as Token;
            }
            if (result == null)
            {
                throw new Exception(Messages.MSG_005);
            }

            return result;
        }

        public static string InitBridgeServer
        (
            string server,
            long port,
            string ssl,
            string token,
            string validateSSL
        )
        {
            // The port passes through its invariant string form into int, so a value outside int
            // range throws OverflowException; each SSL flag is true only for the exact text "S".
            var bridgeServer = new VisualStudio.Model.BridgeServer
            {
                Server = server,
                Port = int.Parse
                (
                    port.ToString(CultureInfo.InvariantCulture)
                ),
                SSL = ssl == "S",
                ValidateSSL = validateSSL == "S",
                Token = token
            };
            // Stored under the same key as the BridgeServer constant and, unlike session entries,
            // with no lifetime argument.
            State.Add("BRIDGE_SERVER", bridgeServer);
            return string.Empty;
        }

        /* Properties */

        public string FullUser
        {
            get;
            set;
        }

        public string User
        {
            get;
            set;
        }

        public string Password
        {
            get
            {
                return password.ToPlainString();
            }
            set
            {
                // Each assignment copies the characters into a new read-only SecureString, and the
                // getter turns it back into a plain string on every read.
                var array = value.ToCharArray();
                password = new SecureString();
                foreach (var t in array)
                {
                    password.AppendChar(t);
                }
                password.MakeReadOnly();
            }
        }

        public string Machine
        {
            get;
            set;
        }

        public string Domain
        {
            get;
            set;
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            password.Dispose();
        }
    }
}
