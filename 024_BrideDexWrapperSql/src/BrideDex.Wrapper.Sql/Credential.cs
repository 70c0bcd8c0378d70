using BrideDex.Wrapper.Sql.DataContract;

using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Lists, reads and alters server credentials through the inherited SMO connection. The SMO
    /// type is written in full because this class is also named Credential.
    /// </summary>
    public class Credential : ConnectionInfo
    {
        /// <summary>
        /// Initializes a new instance of the Credential class.
        /// </summary>
        /// <param name="connection">The connection parameters</param>
        public Credential(SqlConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Gets All The Credentail List Of The SQL Server
        /// </summary>
        /// <returns>List Of Credential</returns>
        /// <example>
        /// This Example Shows How To Use Get Credentials
        /// </example>
        public string[] GetCredentials()
        {
            List<string> list = new List<string>();

            // Only Name is preloaded. Other properties are fetched when read. If the server has no
            // credentials, the result is an empty array.
            SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.Credential),
                new string[] { "Name" });

            foreach (Microsoft.SqlServer.Management.Smo.Credential item in SMOConnection.Credentials)
            {
                list.Add(item.Name);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gets the General Properties
        /// </summary>
        /// <param name="credentialname">Credential Name</param>
        /// <returns>General Proerties Of Crediential</returns>
        /// <example>
        /// This Example Shows How To Use Get General Proerty
        /// </example>
        public Credential_General GetGeneralProperties(string credentialname = null)
        {
            return GetGenralproperty(credentialname);
        }

        /// <summary>
        /// Gets Genral property
        /// </summary>
        /// <param name="credentialname">Credential Name</param>
        /// <returns>GEneral Propertyof Crediential</returns>
        private Credential_General GetGenralproperty(string credentialname)
        {
            Credential_General cred = new Credential_General();

            // Null and empty names are rejected before the lookup.
            if (String.IsNullOrEmpty(credentialname))
            {
                throw new ArgumentNullException("Credential Name Is Null Please Choose Any Credential Name");
            }
            // The SMO indexer yields null for an unknown name, which leads to the else branch.
            Microsoft.SqlServer.Management.Smo.Credential crths = SMOConnection.Credentials[credentialname];
            if (crths != null)
            {
                cred.CredentialName = crths.Name;
                cred.Identity = crths.Identity;

                // IsUseEncryption is derived only from the provider name. A credential with an
                // empty provider name reports false.
                if (crths.ProviderName != string.Empty)
                {
                    cred.IsUseEncryption = true;
                }
                else
                {
                    cred.IsUseEncryption = false;
                }
                
                cred.ProviderName = crths.ProviderName;
                crths.EnumLogins();
            }
            else
            {
                throw new Exception("Credential Name Is Not Found Select Credential Name");
            }
            return cred;
        }

        /// <summary>
        /// Alters Credential
        /// </summary>
        /// <example>
        /// This Example Shows How To Use Alter Credential
        /// </example>
        public void AlterCredential(Credential_General clsgenral)
        {
            // The credential is found by CredentialName and cannot be renamed here. Only its
            // identity and secret change.
            Microsoft.SqlServer.Management.Smo.Credential crths = SMOConnection.Credentials[clsgenral.CredentialName];
            if (crths != null)
            {
                // ConfirmPassword is the value sent to the server as the new secret.
                crths.Alter(clsgenral.Identity, clsgenral.ConfirmPassword);
            }
            else
            {
                // An unknown name fails without changing anything.
                throw new Exception("Credential Name Is Not Found Select Credential Name");
            }
        }
    }
}
