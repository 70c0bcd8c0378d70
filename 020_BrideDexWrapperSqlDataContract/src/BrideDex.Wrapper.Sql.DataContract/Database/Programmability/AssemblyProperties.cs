/*
 * Describes one database assembly: its name, owner, permission set, path, version and strong name,
 * plus lists of Permission and DBExtendedProperties entries. CreationDate is kept as a string
 * rather than a DateTime, and the class has no DataContract attributes.
 */
using System;
using System.Collections.Generic;

namespace BrideDex.Wrapper.Sql.DataContract.Programmability
{
    public class AssemblyProperties
    {
        public string AssemblyName { get; set; }
        public string Owner { get; set; }
        public string PermissionSet { get; set; }
        public string PathTAssembly { get; set; }
        public string CreationDate { get; set; }
        public string StrongName { get; set; }
        public string Version { get; set; }
        public List<Permission> Permission { get; set; }
        public List<DBExtendedProperties> ExtendProperty { get; set; }
    }
}
