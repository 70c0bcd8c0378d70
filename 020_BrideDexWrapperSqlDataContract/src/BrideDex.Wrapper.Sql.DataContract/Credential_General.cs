/*
 * Carries one credential's name, identity, secret with its confirmation, provider name and an
 * encryption flag as a data contract, with each marked property travelling under its own name.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class Credential_General
    {
        [DataMember]
        public string CredentialName { get; set; }

        [DataMember]
        public string Identity { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string ConfirmPassword { get; set; }

        [DataMember]
        public string ProviderName { get; set; }

        [DataMember]
        public bool IsUseEncryption { get; set; }

    }
}
