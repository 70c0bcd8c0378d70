/*
 * Lists, describes and scripts database roles and application roles. The two list methods share
 * one shape: a new role wrapper built from the session token, then a DataTable from the Owner and
 * Name pairs. GetScript picks the wrapper call from a DatabaseObjects name parsed ignoring case,
 * and the property getters forward to the roles field.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract.Database.Security.Roles;
using System;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class Role
    {
        Wrapper.Sql.Role roles;

        public static DataTable GetDatabaseRoles(String token,String database)
        {
            Wrapper.Sql.Role roles = Connection.GetRole(token);
            var role = roles.GetDatabaseRoles(database);
            OrderedDictionary<string, string> output = new OrderedDictionary<string, string>();

            output.Add("Owner", "Owner");
            output.Add("Name", "Name");

            return role.ToDataTable(output);
        }

        public static DataTable GetApplicationRoles(String token,String database)
        {
            Wrapper.Sql.Role roles = Connection.GetRole(token);
            var role = roles.GetApplicationRoles(database);
            OrderedDictionary<string, string> output = new OrderedDictionary<string, string>();

            output.Add("Owner", "Owner");
            output.Add("Name", "Name");

            return role.ToDataTable(output);
        }

        public DataBaseRoleProperties GetDatabaseRolePropreties(String database = null, string rolename = null)
        {
            return roles.GetDatabaseRolePropreties(database,rolename);
        }

        public ApplicationRoleProperties GetApplicationRolePropreties(String database = null, String rolename = null)
        {
            return roles.GetApplicationRoleProperties(database,rolename);
        }

        public static string GetScript(string token,string objtype, string objname, string database = null)
        {
            // A name outside the enum throws ArgumentException before the token is resolved. A
            // valid name other than ApplicationRoles or DataBaseRoles returns an empty string.
            var dbobject = (BrideDex.Wrapper.Sql.DatabaseObjects)Enum.Parse(typeof(BrideDex.Wrapper.Sql.DatabaseObjects), objtype, true);
            var role = Connection.GetRole(token);
            var script = string.Empty;

            switch (dbobject)
            {
                case BrideDex.Wrapper.Sql.DatabaseObjects.ApplicationRoles:
                    script = role.GetApplicationRoleScript(objname, database);
                    break;
                case BrideDex.Wrapper.Sql.DatabaseObjects.DataBaseRoles:
                    script = role.GetDatabaseRoleScript(objname, database);
                    break;
            }
            return script;
        }
    }
}
