/*
 * Holds the general settings of one server login: its name, authentication choice, password and
 * policy flags, default database and language, and the credentials mapped to it.
 */
using System.Collections.Generic;
using System.Data;

namespace BrideDex.Wrapper.Sql.DataContract
{
    public  class Login_General
    {
        public string LoginName { get; set; }

        public bool WindowsAuthentication { get; set; }

        public bool SQLAuthentication { get; set; }

        public bool Mappedcertificate { get; set; }
        public bool MappedAssymetrickeys { get; set; }

        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        public bool EnforcePasswordPolicy { get; set; }

        public bool EnforcePasswordExpirations { get; set; }

        public bool MustChangePassword { get; set; }

        public bool MapToCredential { get; set; }

        /// <summary>
        /// Credentials arrive in two forms, as a typed list here and as the MappedCredentials
        /// table, and the class keeps no link between them.
        /// </summary>
        public List<Credential_General> CredentialName {get;set;}

        public DataTable MappedCredentials { get; set; }
        public string DefaultDatabase { get; set; }
        public string DefaultLanguage { get; set; }

        public string OldPassword { get; set; }
        public bool SpecifyOldPassword { get; set; }
    }
}
