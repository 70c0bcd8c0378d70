/*
 * Issues session tokens for TFS credentials and turns those tokens back into live wrapper
 * connections. GetToken stores the connection parameters in the shared cache under a raw short
 * GUID, encrypts that GUID with the caller's uid, and stores the uid under the encrypted token
 * plus "_UID". GetTokenConnection reverses that chain, and the Get* factories build one wrapper
 * object per call around the connection it returns.
 */
using System;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.TFS;
using EvviVio.Resources;
using Cache = BrideDex.Aura.Cache;
using Backoffice = BackOffice.Service;

namespace BrideDex.Bridge.TFS
{
    public class Connection
    {
        /// <summary>
        /// Throws MSG_005 when either cache entry is missing, for instance after the timeout set in
        /// GetToken has expired.
        /// </summary>
        public static BrideDex.Wrapper.TFS.Connection GetTokenConnection(string token)
        {
            var uid = Cache.State.Get(token + "_UID") as string;
            BrideDex.Wrapper.TFS.Connection _connection = null;
            if (uid != null)
            {
                var pars = Cache.State.Get(Encryption.Decrpyt(token, uid)) as ConnectionParameters;
                if (pars != null)
                {
                    _connection = new BrideDex.Wrapper.TFS.Connection(pars);
                }
            }
            if (_connection == null)
                throw new Exception(Messages.MSG_005);
            return _connection;
        }

        public static string GetToken(string url, string userid, string password, string uid)
        {
            Backoffice.Authentication.ValidateToken(uid, 7);
            var pars = new ConnectionParameters
            {
                User = userid,
                Password = Encryption.Decrpyt(password, uid),
                ServerUrl = url
            };
            if (pars.User.Contains(@"\"))
            {
                var part = pars.User.Split('\\');
                pars.Domain = part[0];
                pars.DomainUser = part[1];
            }
            var conn = new BrideDex.Wrapper.TFS.Connection(pars);
            // Opening before any cache entry is written means a failure here throws before a token
            // exists.
            conn.Open();
            var token = ShortGuid.NewGuid();
            Cache.State.Add(token.Value, pars, Config.GetTSTimeOut());
            string result = token.Value;
            conn.Close();
            // Both cache entries take their lifetime from the same Config timeout.
            if (!string.IsNullOrEmpty(result))
            {
                result = Encryption.Encrypt(result, uid);
                Cache.State.Add(result + "_UID", uid, Config.GetTSTimeOut());
            }
            return result;
        }

        public static BrideDex.Wrapper.TFS.Branch GetBranch(string token)
        {
            return new BrideDex.Wrapper.TFS.Branch(GetTokenConnection(token));
        }

        public static BrideDex.Wrapper.TFS.Build GetBuild(string token)
        {
            return new BrideDex.Wrapper.TFS.Build(GetTokenConnection(token));
        }

        public static BrideDex.Wrapper.TFS.Changeset GetChangeset(string token)
        {
            return new BrideDex.Wrapper.TFS.Changeset(GetTokenConnection(token));
        }

        public static BrideDex.Wrapper.TFS.Server GetServer(string token)
        {
            return new BrideDex.Wrapper.TFS.Server(GetTokenConnection(token));
        }

        public static BrideDex.Wrapper.TFS.WorkItem GetWorkItem(string token)
        {
            return new BrideDex.Wrapper.TFS.WorkItem(GetTokenConnection(token));
        }

        public static BrideDex.Wrapper.TFS.Query GetQuery(string token)
        {
            return new BrideDex.Wrapper.TFS.Query(GetTokenConnection(token));
        }
    }
}
