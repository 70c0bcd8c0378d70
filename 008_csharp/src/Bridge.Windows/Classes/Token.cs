/*
 * Issues and resolves connection tokens that hold a remote machine name, user, domain and
 * password. GetToken stores a Token in State under a new ShortGuid, returns that guid encrypted
 * with the uid, and records the uid under the returned string plus "_UID". GetTokenConnection
 * reverses those steps, so it works only on a value GetToken returned and while both cache entries
 * are within Config.GetTSTimeOut().
 */
using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using System;
using System.Runtime.InteropServices;
using System.Security;
using EvviVio.Resources;

namespace BrideDex.Bridge.Windows
{
    public class Token
    {
        #region public members
        public string FullUser { get; set; }
        public string User { get; set; }
        /// <summary>
        /// The password is held in a read-only SecureString and turned back into a plain string on
        /// every read.
        /// </summary>
        public string Password
        {
            get
            {
                return this.password.ToPlainString();
            }
            set
            { 

                // A null value throws here, before the stored password is replaced.
                char[] passwordChars = value.ToCharArray();
                this.password = new SecureString();
                foreach (char pswchar in passwordChars)
                {
                    this.password.AppendChar(pswchar);
                }
                this.password.MakeReadOnly();
            }
        }
        public string Machine { get; set; }
        public string Domain { get; set; }
        #endregion

        #region private members
        private SecureString password;
        #endregion

        #region public methods
        public static string GetToken(string machine, string user, string password, string domain, string uid)
        {
            // Stays empty when any step throws, because the catch below swallows the exception.
            string clReturnValue = String.Empty;
            try
            {
                //check if machine is valid datasource in case of api call is made parametereds can be changed
                Config.CheckDataSourceAllowed(machine);

                //Validate internal token
                BackOffice.Service.Authentication.ValidateToken(uid, 6);

                Token token = new Token()
                {
                    User = user,
                    Domain = domain,
                    Machine = machine,
                    Password = Encryption.Decrpyt(password, uid)
                };

                ShortGuid guid = ShortGuid.NewGuid();

                State.Add(guid.Value, token, Config.GetTSTimeOut());

                clReturnValue = guid.Value;

                if (!String.IsNullOrEmpty(clReturnValue))
                {
                    clReturnValue = Encryption.Encrypt(clReturnValue, uid);
                    State.Add(String.Concat(clReturnValue, "_UID"), uid, Config.GetTSTimeOut());
                }
            }
            catch
            {

            }

            return clReturnValue;
        }

        public static Token GetTokenConnection(string token)
        {
            // Without a "_UID" entry the decrypt and lookup are skipped and the exception below is
            // thrown.
            string uid = State.Get(String.Concat(token, "_UID")) as string;

            Token clReturnValue = null;

            if (uid != null)
            {
                clReturnValue = State.Get(Encryption.Decrpyt(token, uid)) as Token;
            }

            if (clReturnValue == null)
            {
                throw new Exception(Messages.MSG_005);
            }

            return clReturnValue;
        }
        #endregion


    }
}
