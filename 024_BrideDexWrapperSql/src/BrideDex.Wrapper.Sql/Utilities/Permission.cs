/*
 * Turns one SMO object-permission entry into a DataContract.Permission that holds one
 * ExplicitPermission for each property of the entry's permission set.
 */
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using Reflection = System.Reflection;

namespace BrideDex.Wrapper.Sql.Utilities
{
    public class Prmission
    {
        /// <summary>
        /// Reads every public property of the runtime type of opi.PermissionType and unboxes each
        /// one as bool, so a property of any other type throws InvalidCastException. Every entry
        /// gets the same Grantor and the same state tests.
        /// </summary>
        public static BrideDex.Wrapper.Sql.DataContract.Permission GetPermission(ObjectPermissionInfo opi)
        {
            DataContract.Permission permission = new DataContract.Permission();
            permission.Name = opi.Grantee;
            permission.Type = opi.GranteeType.ToString();
            List<DataContract.Permission.ExplicitPermission> eExplicitPermissions = new List<DataContract.Permission.ExplicitPermission>();
            foreach (Reflection.PropertyInfo prop in (opi.PermissionType).GetType().GetProperties())
            {
                var perm = new DataContract.Permission.ExplicitPermission();
                perm.Permission = prop.Name;
                var permState = (bool)(prop.GetValue(opi.PermissionType, null));
                // Grant and WithGrant are set through HasFlag bit tests, while Deny needs exact
                // equality; a field whose test fails keeps its default value.
                if (opi.PermissionState.HasFlag(PermissionState.Grant))
                {
                    perm.Grant = permState;
                }
                if (opi.PermissionState.HasFlag(PermissionState.GrantWithGrant))
                {
                    perm.WithGrant = permState;
                }
                if (opi.PermissionState == PermissionState.Deny)
                {
                    perm.Deny = permState;
                }
                perm.Grantor = opi.Grantor;
                eExplicitPermissions.Add(perm);



            }
            permission.ExplicitPermissions = eExplicitPermissions;
            return permission;
        }
    }
   
}
