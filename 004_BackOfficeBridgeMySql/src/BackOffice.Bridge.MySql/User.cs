using System.Data;

namespace BrideDex.Bridge.MySql
{
    ///<summary>
    ///User
    ///</summary>
    public class User
    {
        #region Public members

        /// <summary>
        /// method for getting all the users
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetAllUsers(string token)
        {
            // An unknown or expired token throws before the user list is read.
            BrideDex.Wrapper.MySql.User user = Connection.GetUser(token);
            System.Data.DataTable table = user.AllUsers();
            return table;
        }
        #endregion
    }
}
