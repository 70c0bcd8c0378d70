/*
 * Carries explicit and effective permission lists, plus a fixed catalogue of permission type
 * names, for transfer. The two permission lists are plain get/set wrappers over protected fields.
 * PermissionTypes has only a getter and is rebuilt on every read. The nested entry classes are
 * plain types, written as part of the [DataMember] lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data.Services.Client;
using BrideDex.Wrapper.Sql.DataContract;

namespace BrideDex.Wrapper.Sql.DataContract
{
     [DataContract]
    public class Permissions
    {
        
        
        /// <summary>
        /// These backing fields are protected rather than private, so a derived class can read or
        /// replace the lists directly, bypassing the properties.
        /// </summary>
        protected List<ExplicitPermissionCls> prvExplicitPermissionCls;
        [DataMember]
        public List<ExplicitPermissionCls> ExplicitPermissions
        {
            get
            {
                return prvExplicitPermissionCls;
            }
            set
            {
                prvExplicitPermissionCls = value;
            }
        }
        protected List<EffectivePermissionCls> prvEffectivePermissionCls;
        [DataMember]
        public List<EffectivePermissionCls> EffectivePermission
        {
            get
            {
                return prvEffectivePermissionCls;
            }
            set
            {
                prvEffectivePermissionCls = value;
            }
        }
        /// <summary>
        /// There is no setter and no backing field. Each read calls getPermissionType and returns a
        /// new list.
        /// </summary>
        [DataMember]
        public List<string> PermissionTypes
        {
            get
            {
                return getPermissionType();
            }
        }
        /// <summary>
        /// Builds a new list of 53 permission names in the fixed order shown, on every call.
        /// Because nothing is cached, changes a caller makes to a returned list are lost: the next
        /// read of PermissionTypes again returns all 53 names in the same order.
        /// </summary>
        private  List<string> getPermissionType()
        {
            List<String> ObjectPermissionTypes = new List<String>();
            ObjectPermissionTypes.Add("Alter");
            ObjectPermissionTypes.Add("AlterAnyApplicationRole");
            ObjectPermissionTypes.Add("AlterAnyAssembly");
            ObjectPermissionTypes.Add("AlterAnyAsymmetricKey");
            ObjectPermissionTypes.Add("AlterAnyCertificate");
            ObjectPermissionTypes.Add("AlterAnyContract");
            ObjectPermissionTypes.Add("AlterAnyDatabaseAudit");
            ObjectPermissionTypes.Add("AlterAnyDatabaseDdlTrigger");
            ObjectPermissionTypes.Add("AlterAnyDatabaseEventNotification");
            ObjectPermissionTypes.Add("AlterAnyDataspace");
            ObjectPermissionTypes.Add("AlterAnyFulltextCatalog");
            ObjectPermissionTypes.Add("AlterAnyMessageType");
            ObjectPermissionTypes.Add("AlterAnyRemoteServiceBinding");
            ObjectPermissionTypes.Add("AlterAnyRole");
            ObjectPermissionTypes.Add("AlterAnyRoute");
            ObjectPermissionTypes.Add("AlterAnySchema");
            ObjectPermissionTypes.Add("AlterAnyService");
            ObjectPermissionTypes.Add("AlterAnySymmetricKey");
            ObjectPermissionTypes.Add("AlterAnyUser");
            ObjectPermissionTypes.Add("Authenticate");
            ObjectPermissionTypes.Add("BackupDatabase");
            ObjectPermissionTypes.Add("BackupLog");
            ObjectPermissionTypes.Add("Checkpoint");
            ObjectPermissionTypes.Add("Connect");
            ObjectPermissionTypes.Add("ConnectReplication");
            ObjectPermissionTypes.Add("Control");
            ObjectPermissionTypes.Add("CreateAggregate");
            ObjectPermissionTypes.Add("CreateAssembly");
            ObjectPermissionTypes.Add("CreateAsymmetricKey");
            ObjectPermissionTypes.Add("CreateCertificate");
            ObjectPermissionTypes.Add("CreateContract");
            ObjectPermissionTypes.Add("CreateDatabase");
            ObjectPermissionTypes.Add("CreateDatabaseDdlEventNotification");
            ObjectPermissionTypes.Add("CreateDefault");
            ObjectPermissionTypes.Add("CreateFulltextCatalog");
            ObjectPermissionTypes.Add("CreateFunction");
            ObjectPermissionTypes.Add("CreateMessageType");
            ObjectPermissionTypes.Add("CreateProcedure");
            ObjectPermissionTypes.Add("CreateQueue");
            ObjectPermissionTypes.Add("CreateRemoteServiceBinding");
            ObjectPermissionTypes.Add("CreateRole");
            ObjectPermissionTypes.Add("CreateRoute");
            ObjectPermissionTypes.Add("CreateRule");
            ObjectPermissionTypes.Add("CreateSchema");
            ObjectPermissionTypes.Add("CreateService");
            ObjectPermissionTypes.Add("CreateSymmetricKey");
            ObjectPermissionTypes.Add("CreateSynonym");
            ObjectPermissionTypes.Add("CreateTable");
            ObjectPermissionTypes.Add("CreateType");
            ObjectPermissionTypes.Add("CreateView");
            ObjectPermissionTypes.Add("CreateXmlSchemaCollection");
            ObjectPermissionTypes.Add("Delete");
            ObjectPermissionTypes.Add("Execute");
          
            return ObjectPermissionTypes;
        }

        /// <summary>
        /// Unlike Permission.ExplicitPermission, this class stores Grant, WithGrant and Deny as
        /// strings rather than bools, so converting between the two needs parsing. UserName and
        /// ObjectType let one flat list cover several principals and object kinds.
        /// </summary>
        public class ExplicitPermissionCls
        {
            public string Permission { get; set; }
            public string Grantor { get; set; }
            public string Grant { get; set; }
            public string WithGrant { get; set; }
            public string Deny { get; set; }
            public string UserName { get; set; }
            public string ObjectType { get; set; }
        }

        /// <summary>
        /// Holds only a permission name, a user and an object type, with no grant or deny state;
        /// being listed here is the only information it gives.
        /// </summary>
        public class EffectivePermissionCls
        {
            public string Permission { get; set; }
            public string UserName { get; set; }
            public string ObjectType { get; set; }
        } 
    }
}
