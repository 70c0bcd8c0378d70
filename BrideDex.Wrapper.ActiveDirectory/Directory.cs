using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Reflection;

namespace BrideDex.Wrapper.ActiveDirectory
{
    public static class Utils
    {
        /// <summary>corp.example.com → DC=corp,DC=example,DC=com</summary>
        public static string ConvertDomainNameToDN(string domainName) =>
            string.Join(",", domainName.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Select(part => "DC=" + part));

        /// <summary>
        /// Returns null when the property is absent or has no values. Otherwise only the first
        /// value is returned.
        /// </summary>
        internal static object RawValue(DirectoryEntry entry, string property) =>
            entry.Properties.Contains(property) && entry.Properties[property].Count > 0 ? entry.Properties[property][0] : null;

        internal static string Value(DirectoryEntry entry, string property) => RawValue(entry, property)?.ToString();

        /// <summary>
        /// A missing whenCreated gives DateTime.MinValue.
        /// </summary>
        internal static DateTime WhenCreated(DirectoryEntry entry) =>
            entry.Properties.Contains("whenCreated") ? Convert.ToDateTime(entry.Properties["whenCreated"][0]) : DateTime.MinValue;
    }

    /// <summary>An object of the directory: its name, description, creation and distinguished name.</summary>
    public class DirectoryObject
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime WhenCreated { get; set; }
        public string Dn { get; set; }

        /// <summary>
        /// Fills the fields every directory object shares. User adds its own fields on top.
        /// </summary>
        internal static T From<T>(DirectoryEntry entry) where T : DirectoryObject, new() => new T
        {
            Name = Utils.Value(entry, "name"),
            Description = Utils.Value(entry, "description"),
            WhenCreated = Utils.WhenCreated(entry),
            Dn = Utils.Value(entry, "distinguishedName")
        };
    }

    public class Group : DirectoryObject
    {
    }

    public class Computer : DirectoryObject
    {
    }

    public class User : DirectoryObject
    {
        private const int AccountDisabled = 0x2;
        private const int PasswordNeverExpires = 0x10000;

        private DirectoryEntry entry;

        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public string Mobile { get; set; }
        public string Mail { get; set; }
        public bool IsLocked { get; set; }
        public bool Enabled { get; set; }
        private int UserAccountControl { get; set; }

        internal static User From(DirectoryEntry entry)
        {
            var user = From<User>(entry);
            // The entry is kept so later calls act on the same directory object.
            user.entry = entry;
            user.DisplayName = Utils.Value(entry, "displayName");
            user.FirstName = Utils.Value(entry, "givenName");
            user.LastName = Utils.Value(entry, "sn");
            user.UserName = Utils.Value(entry, "sAMAccountName");
            user.Mobile = Utils.Value(entry, "mobile");
            user.Mail = Utils.Value(entry, "mail");
            // A missing userAccountControl counts as 0, which reads as enabled with a password
            // that expires.
            user.UserAccountControl = Convert.ToInt32(Utils.Value(entry, "userAccountControl") ?? "0");
            // Enabled means the AccountDisabled bit is clear. For example, 0x202 reads as disabled
            // and 0x200 as enabled.
            user.Enabled = (user.UserAccountControl & AccountDisabled) == 0;
            // Any nonzero lockoutTime counts as locked.
            user.IsLocked = LargeInteger(Utils.RawValue(entry, "lockoutTime")) != 0;
            return user;
        }

        /// <summary>
        /// lockoutTime may arrive as a plain number or as a COM large integer with HighPart and
        /// LowPart. LowPart is cast to uint so it doesn't sign-extend over the high bits. For
        /// example, high 1 and low -1 give 0x1FFFFFFFF.
        /// </summary>
        private static long LargeInteger(object value)
        {
            if (value == null) return 0;
            if (value is IConvertible) return Convert.ToInt64(value);
            var type = value.GetType();
            var high = (int)type.InvokeMember("HighPart", BindingFlags.GetProperty, null, value, null);
            var low = (int)type.InvokeMember("LowPart", BindingFlags.GetProperty, null, value, null);
            return ((long)high << 32) | (uint)low;
        }

        public bool IsAccountActive() => Enabled;

        /// <summary>
        /// True unless the never-expires bit is set.
        /// </summary>
        public bool IsPasswordExpires() => (UserAccountControl & PasswordNeverExpires) == 0;

        /// <summary>Writes Enabled to the account (bound as the given user, or the current one).</summary>
        public void EnableDisable(string user, string password)
        {
            var account = Bind(user, password);
            // The control value is read fresh from the bound entry, so only the AccountDisabled
            // bit changes and all other bits are kept.
            var control = Convert.ToInt32(account.Properties["userAccountControl"].Value);
            account.Properties["userAccountControl"].Value = Enabled ? control & ~AccountDisabled : control | AccountDisabled;
            account.CommitChanges();
        }

        public void UnLockAccount(string user, string password)
        {
            var account = Bind(user, password);
            account.Properties["lockoutTime"].Value = 0;
            account.CommitChanges();
        }

        public void SetPassword(string password) => entry.Invoke("SetPassword", password);

        public IEnumerable<string> GetMemberOfDN(bool recursive)
        {
            // The list grows while it is walked, so each newly found group is expanded in turn.
            // The Contains check keeps duplicates out and stops cycles from looping forever.
            var groups = entry.Properties["memberOf"].Cast<string>().ToList();
            if (recursive)
            {
                for (var i = 0; i < groups.Count; i++)
                {
                    groups.AddRange(ADManager.MemberOf(groups[i]).Where(g => !groups.Contains(g)).ToList());
                }
            }
            return groups;
        }

        public void Remove() => entry.DeleteTree();

        /// <summary>Creates the user in the container with the password, enabled.</summary>
        public void Add(string container, string password)
        {
            using (var parent = new DirectoryEntry("LDAP://" + container))
            {
                entry = parent.Children.Add("CN=" + Name, "user");
                entry.Properties["sAMAccountName"].Value = UserName;
                entry.Properties["givenName"].Value = FirstName;
                entry.Properties["sn"].Value = LastName;
                entry.Properties["displayName"].Value = DisplayName;
                // The user is committed first so the object exists before SetPassword runs. The
                // account control is written only after the password.
                entry.CommitChanges();
                entry.Invoke("SetPassword", password);
                // This value has the AccountDisabled bit clear, so the new account is enabled.
                entry.Properties["userAccountControl"].Value = 0x200;
                entry.CommitChanges();
            }
        }

        /// <summary>
        /// A null user means the entry as already loaded. Otherwise a new entry is bound at the
        /// same path with the given credentials.
        /// </summary>
        private DirectoryEntry Bind(string user, string password) =>
            user == null ? entry : new DirectoryEntry(entry.Path, user, password);
    }

    public static class ADManager
    {
        public static string FriendlyDomainToLdapDomain(string friendlyDomain)
        {
            var context = new System.DirectoryServices.ActiveDirectory.DirectoryContext(
                System.DirectoryServices.ActiveDirectory.DirectoryContextType.Domain, friendlyDomain);
            return System.DirectoryServices.ActiveDirectory.Domain.GetDomain(context).Name;
        }

        public static User GetUserByDN(string dn) => User.From(new DirectoryEntry("LDAP://" + dn));

        public static void AddUserToGroup(string groupDn, string[] userDns) => Members(groupDn, userDns, (members, dn) => members.Add(dn));

        public static void RemoveUserFromGroup(string groupDn, string[] userDns) => Members(groupDn, userDns, (members, dn) => members.Remove(dn));

        internal static IEnumerable<string> MemberOf(string dn) =>
            new DirectoryEntry("LDAP://" + dn).Properties["memberOf"].Cast<string>();

        private static void Members(string groupDn, string[] userDns, Action<PropertyValueCollection, string> change)
        {
            using (var group = new DirectoryEntry("LDAP://" + groupDn))
            {
                foreach (var dn in userDns)
                {
                    change(group.Properties["member"], dn);
                }
                // All member changes are committed once, after the loop. An exception partway
                // through commits none of them.
                group.CommitChanges();
            }
        }
    }

    public static class ADUtil
    {
        public static List<Group> GetGroups(string domain) => Find(domain, null, "(objectCategory=group)").Select(DirectoryObject.From<Group>).ToList();

        public static List<Group> GetBuiltIn(string domain) => Find(domain, "CN=Builtin", "(objectCategory=group)").Select(DirectoryObject.From<Group>).ToList();

        public static List<Computer> GetComputers(string domain) => Find(domain, null, "(objectCategory=computer)").Select(DirectoryObject.From<Computer>).ToList();

        public static List<User> GetUserAll(string domain) => Find(domain, null, "(&(objectCategory=person)(objectClass=user))").Select(User.From).ToList();

        /// <summary>
        /// This is lazy: the search runs only when the result is enumerated, and the searcher is
        /// disposed when enumeration ends.
        /// </summary>
        private static IEnumerable<DirectoryEntry> Find(string domain, string container, string filter)
        {
            var root = Utils.ConvertDomainNameToDN(ADManager.FriendlyDomainToLdapDomain(domain));
            // A container is placed in front of the domain DN, e.g. "CN=Builtin,DC=corp,DC=com".
            var path = "LDAP://" + (container == null ? root : container + "," + root);
            using (var searcher = new DirectorySearcher(new DirectoryEntry(path), filter))
            {
                foreach (SearchResult result in searcher.FindAll())
                {
                    yield return result.GetDirectoryEntry();
                }
            }
        }
    }
}
