/*
 * Wraps one FTPSnapShotAndInternet as the single data contract member FTPSnaphotAccess, which
 * stays null until assigned.
 */
using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class FTPSnapshot
    {
        /// <summary>
        /// Backing field for FTPSnaphotAccess; the attribute sits on the property, so the member is
        /// serialized through it.
        /// </summary>
        private FTPSnapShotAndInternet pvtsnpashotinternet;
        [DataMember]
        public FTPSnapShotAndInternet FTPSnaphotAccess { get { return pvtsnpashotinternet; } set { pvtsnpashotinternet = value; } }
    }
}
