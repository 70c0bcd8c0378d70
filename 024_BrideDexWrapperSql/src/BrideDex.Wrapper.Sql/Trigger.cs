using Smo = Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Lists and scripts the database-level DDL triggers of a database through SMO.
    /// </summary>
    public class Trigger : DatabaseInfo
    {
        public Trigger(SqlConnection connection, string database = null) : base(connection, database)
        {

        }


        /// <summary>
        /// Get Trigger Script. Select Trigger.
        /// </summary>
        /// <param name="trgname">Select sql Trigger name.</param>
        /// <param name="database">sql Database Name(By Default  "master" Database is selected.) </param>
        /// <returns></returns>
        public string GetTriggerScript(string trgname, string database = null)
        {
            Smo.Database db;
            if (String.IsNullOrEmpty(database))
            {
                db = Database;
            }
            else
            {
                db = SMOConnection.Databases[database];
            }
            // The trigger is looked up by name in the same collection GetTriggers lists.
            return Conversion.ToString(db.Triggers[trgname].Script());
        }



        /// <summary>
        /// Get database Triggers.
        /// </summary>
        /// <param name="database">sql database. By Default, "master" database is selected.</param>
        /// <returns></returns>
        public string[] GetTriggers(string database = null)
        {
            List<string> sTings = new List<string>();
            // Only Name is preloaded, since that is all the loop reads.
            SMOConnection.SetDefaultInitFields(typeof(DatabaseDdlTrigger), new string[] { "Name" });
            Smo.Database db;
            if (String.IsNullOrEmpty(database))
            {
                db = Database;
            }
            else
            {
                db = SMOConnection.Databases[database];
            }
            // These are the database's own DDL triggers; triggers on a table are listed by
            // Table.GetTriggers.
            foreach (DatabaseDdlTrigger trg in db.Triggers)
            {
                sTings.Add(trg.Name);
            }
            return sTings.ToArray();
        }

    }
}
