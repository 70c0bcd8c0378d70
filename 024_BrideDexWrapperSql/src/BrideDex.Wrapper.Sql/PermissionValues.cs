/*
 * Gives SMO's permission and securable-class values names of their own. Each member takes its
 * number straight from an SMO enum, so a cast in either direction keeps the value.
 * Objectclassvalues draws most members from DatabaseObjectTypes, one from ObjectClass, and has one
 * member with no SMO counterpart.
 */
using Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Permission names as the numbers Role.GetPermissionValueno answers (SMO's ObjectPermissionSetValue).
    /// </summary>
    public enum PermissionNameValue
    {
        /// <summary>
        /// These values are SMO's own, so casting an ObjectPermissionSetValue to this enum and back
        /// keeps the number.
        /// </summary>
        Alter = ObjectPermissionSetValue.Alter,
        Control = ObjectPermissionSetValue.Control,
        Connect = ObjectPermissionSetValue.Connect,
        Delete = ObjectPermissionSetValue.Delete,
        Execute = ObjectPermissionSetValue.Execute,
        Impersonate = ObjectPermissionSetValue.Impersonate,
        Insert = ObjectPermissionSetValue.Insert,
        Receive = ObjectPermissionSetValue.Receive,
        References = ObjectPermissionSetValue.References,
        Select = ObjectPermissionSetValue.Select,
        Send = ObjectPermissionSetValue.Send,
        Takeownership = ObjectPermissionSetValue.TakeOwnership,
        Update = ObjectPermissionSetValue.Update,
        Viewdefination = ObjectPermissionSetValue.ViewDefinition,
        Viewchangetracking = ObjectPermissionSetValue.ViewChangeTracking
    }

    /// <summary>
    /// Securable classes as the numbers Role.GetObjectClassValues answers (SMO's DatabaseObjectTypes and ObjectClass).
    /// </summary>
    public enum Objectclassvalues : long
    {
        /// <summary>
        /// Renaming a member changes the text that ToString and Enum.Parse use, but not its value.
        /// </summary>
        Applicationrole = DatabaseObjectTypes.ApplicationRole,
        Assymetrickey = DatabaseObjectTypes.AsymmetricKey,
        Certificate = DatabaseObjectTypes.Certificate,
        DataBaseRole = DatabaseObjectTypes.DatabaseRole,
        Extendedstoredprocedure = DatabaseObjectTypes.ExtendedStoredProcedure,
        Fulltextcatalog = DatabaseObjectTypes.FullTextCatalog,
        Remoteservicebinding = DatabaseObjectTypes.RemoteServiceBinding,
        SQLAssemblies = DatabaseObjectTypes.SqlAssembly,
        Schema = DatabaseObjectTypes.Schema,
        Storedprocudre = DatabaseObjectTypes.StoredProcedure,
        Symmetrickey = DatabaseObjectTypes.SymmetricKey,
        Table = DatabaseObjectTypes.Table,
        User = DatabaseObjectTypes.User,
        Userdefinedfunctionscalar = DatabaseObjectTypes.UserDefinedFunction,
        Userdefinedtype = DatabaseObjectTypes.UserDefinedType,
        View = DatabaseObjectTypes.View,
        Xmlschemacollection = DatabaseObjectTypes.XmlSchemaCollection,
        /// <summary>
        /// Endpoint is the only member whose number comes from ObjectClass rather than
        /// DatabaseObjectTypes.
        /// </summary>
        Endpoint = ObjectClass.Endpoint,
        // SMO has no class for conversation priorities: GetObjectClassValues never answers it.
        Conversationpriority = -1
    }
}
