/*
 * Exposes directory operations to callers that pass only a token id: listing groups, built-in
 * groups, computers and users, reading a user's group memberships, and changing, creating or
 * removing users. Each method resolves the id with Token.GetTokenConnection and impersonates that
 * record's user, domain and password. It then calls ADUtil or ADManager and undoes the
 * impersonation in a finally block, so impersonation ends even when the directory call throws.
 * Listing methods copy results into DataTables whose columns are added by name only, so they are
 * string columns. Write methods return a fixed message whenever no exception escapes.
 */
using System.Data;
using System.Linq;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.ActiveDirectory;
using Utils = BrideDex.Wrapper.ActiveDirectory.Utils;

namespace BrideDex.Bridge.Windows
{
    public class ActiveDirectory
    {
        /// <summary>
        /// Returns the domain's groups as a bare DataTable, whereas the other listing methods wrap
        /// their table in a DataSet.
        /// </summary>
        public static DataTable GetGroups(string tokenid)
        {

            var objtkn = Token.GetTokenConnection(tokenid);
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Description");
            table.Columns.Add("CreatedAt");
            table.Columns.Add("DN");
            var impersonation = new Impersonation();
            // Impersonation starts before the try is entered, and every directory read until
            // UndoImpersonation runs under the token's credentials rather than the process's own.
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                var result = ADUtil.GetGroups(objtkn.Domain);
                foreach (var group in result)
                {
                    // Values are added positionally, so their order must match the columns above:
                    // name, description, creation time through ToDateString, then DN.
                    table.Rows.Add(group.Name, group.Description, group.WhenCreated.ToDateString(),
                        group.Dn);
                    // AcceptChanges marks the rows added so far as Unchanged, so callers receive a
                    // table with no pending edits; with an empty result the loop never runs and
                    // only the four columns come back.
                    table.AcceptChanges();
                }
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return table;
        }

        /// <summary>
        /// Same flow as GetGroups but reads ADUtil.GetBuiltIn and returns the table inside a
        /// DataSet named "Services".
        /// </summary>
        public static DataSet GetBuiltIn(string tokenid)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var dataSet = new DataSet("Services");
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Description");
            table.Columns.Add("CreatedAt");
            table.Columns.Add("DN");
            dataSet.Tables.Add(table);
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                var result = ADUtil.GetBuiltIn(objtkn.Domain);
                foreach (var builtin in result)
                {
                    table.Rows.Add(builtin.Name, builtin.Description, builtin.WhenCreated.ToDateString(),
                        builtin.Dn);
                    table.AcceptChanges();
                }
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return dataSet;
        }

        /// <summary>
        /// Same flow again for computer objects, also wrapped in a DataSet named "Services".
        /// </summary>
        public static DataSet GetComputers(string tokenid)
        {

            var objtkn = Token.GetTokenConnection(tokenid);
            var dataSet = new DataSet("Services");
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Description");
            table.Columns.Add("CreatedAt");
            table.Columns.Add("DN");
            dataSet.Tables.Add(table);
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                var result = ADUtil.GetComputers(objtkn.Domain);
                foreach (var computer in result)
                {
                    table.Rows.Add(computer.Name, computer.Description, computer.WhenCreated.ToDateString(),
                        computer.Dn);
                    table.AcceptChanges();
                }
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return dataSet;
        }

        /// <summary>
        /// Lists every user from ADUtil.GetUserAll into nine columns, adding account state and
        /// contact fields to the name, creation time and DN.
        /// </summary>
        public static DataSet GetUsers(string tokenid)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var dataSet = new DataSet("Services");
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("DisplayName");
            table.Columns.Add("IsActive");
            table.Columns.Add("IsLocked");
            table.Columns.Add("PasswordExpires");
            table.Columns.Add("Mobile");
            table.Columns.Add("Mail");
            table.Columns.Add("CreatedAt");
            table.Columns.Add("DN");
            dataSet.Tables.Add(table);
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                var getuserall = ADUtil.GetUserAll(objtkn.Domain);
                foreach (User user in getuserall)
                {
                    // The three state flags pass through ToSN before storage; IsAccountActive and
                    // IsPasswordExpires are method calls while IsLocked is read as a member.
                    table.Rows.Add(user.Name, user.DisplayName, user.IsAccountActive().ToSN(), user.IsLocked.ToSN(),
                        user.IsPasswordExpires().ToSN(), user.Mobile, user.Mail, user.WhenCreated.ToDateString(),
                        user.Dn);
                    table.AcceptChanges();
                }
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return dataSet;
        }

        /// <summary>
        /// Only the exact, case-sensitive string "Yes" enables the account; any other value,
        /// including "yes" or null, disables it. The flag is set on the user object first, and
        /// EnableDisable then applies it.
        /// </summary>
        public static string ChangeUserState(string tokenid, string userdn, string state)
        {
            var objtkn = Token.GetTokenConnection(tokenid);

            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                var user = ADManager.GetUserByDN(userdn);
                user.Enabled = state == "Yes";
                user.EnableDisable(null, null);
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            // The message is constant; a failed lookup or update surfaces as an exception after
            // impersonation is undone, never as a different return value.
            return "User State Change successfully";
        }

        /// <summary>
        /// Looks the user up by DN under impersonation and calls UnLockAccount; it returns the same
        /// text whatever the account's prior lock state.
        /// </summary>
        public static string UnlockUser(string tokenid, string userdn)
        {
            var objtkn = Token.GetTokenConnection(tokenid);

            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                var user = ADManager.GetUserByDN(userdn);
                user.UnLockAccount(null, null);
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return "User Unlocked Successfully";
        }

        public static string ChangeUserPassword(string tokenid, string userdn, string password)
        {
            var objtkn = Token.GetTokenConnection(tokenid);

            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                var user = ADManager.GetUserByDN(userdn);
                // The incoming password goes through Decrpyt with the token id before SetPassword,
                // so callers must send it in the form Decrpyt accepts.
                user.SetPassword(password.Decrpyt(tokenid));
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return "User Password Changed Successfully";
        }

        /// <summary>
        /// Turns the user's membership DNs into rows of group name and DN, matching them against
        /// the domain's group and built-in lists.
        /// </summary>
        public static DataSet GetUserMemberof(string tokenid, string userdn)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var dataSet = new DataSet("Groups");
            var table = new DataTable();
            table.Columns.Add("Group");
            table.Columns.Add("DN");
            dataSet.Tables.Add(table);
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                var user = ADManager.GetUserByDN(userdn);
                var memberOf = user.GetMemberOfDN(false);
                // Both full lists are fetched once before the loop, so each membership is matched
                // in memory instead of by another directory query per DN.
                var group = ADUtil.GetGroups(objtkn.Domain);
                var builtins = ADUtil.GetBuiltIn(objtkn.Domain);
                foreach (var grp in memberOf)
                {
                    // Regular groups are searched first and built-ins only on a miss, using exact,
                    // case-sensitive DN equality; a DN present only among built-ins fails the
                    // first FirstOrDefault and is found by the second.
                    var found = group.FirstOrDefault(a => a.Dn == grp) ?? builtins.FirstOrDefault(a => a.Dn == grp);
                    // DNs found in neither list are skipped, so the table can hold fewer rows than
                    // the user has memberships.
                    if (found != null)
                    {
                        table.Rows.Add(found.Name, grp);
                    }
                    table.AcceptChanges();
                }
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return dataSet;
        }

        /// <summary>
        /// Only remove equal to "Yes" removes; any other value adds. Either way the user DN is
        /// wrapped in a one-element array for the ADManager call.
        /// </summary>
        public static string AddRemoveUserToGroup(string tokenid, string userdn, string groupPath, string remove)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                if (@remove == "Yes")
                {
                    ADManager.RemoveUserFromGroup(groupPath, new[] { userdn });
                }
                else
                {
                    ADManager.AddUserToGroup(groupPath, new[] { userdn });
                }
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return "Operation Completed Successfully";
        }

        public static string CreateUser(string tokenid, string user, string firstname, string lastname,
            string password)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                // The target container is "CN=Users," prefixed to the DN that
                // Utils.ConvertDomainNameToDN builds from the domain's LDAP form.
                var users = "CN=Users," + Utils.ConvertDomainNameToDN(ADManager.FriendlyDomainToLdapDomain(objtkn.Domain));
                // Name and UserName both take the user argument; DisplayName joins first and last
                // name with one space, so "F" and "L" give "F L".
                var newUser = new User
                {
                    FirstName = firstname,
                    LastName = lastname,
                    Name = user,
                    UserName = user,
                    DisplayName = $"{firstname} {lastname}"
                };
                // As in ChangeUserPassword, the password is passed through Decrpyt with the token
                // id before the account is added under the container.
                newUser.Add(users, password.Decrpyt(tokenid));
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return "User Created Successfully";
        }

        /// <summary>
        /// Finds the user by DN and calls Remove under the token's impersonated credentials.
        /// </summary>
        public static string RemoveUser(string tokenid, string userdn)
        {
            var objtkn = Token.GetTokenConnection(tokenid);
            var impersonation = new Impersonation();
            impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
            try
            {
                var user = ADManager.GetUserByDN(userdn);
                user.Remove();
            }
            finally
            {
                impersonation.UndoImpersonation();
            }
            return "User Removed Successfully";
        }
    }
}
