/*
 * Carries an owner picker's state: a table of object types and the chosen types as text.
 */
#region imported Namespace
using System.Data;
using System.Text;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class SelectRoleDatabaseUserorRole
    {
        public DataTable Objecttypes { get; set; }
        public StringBuilder SelectObjecttypes { get; set; }
    }
}
