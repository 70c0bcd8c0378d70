/*
 * Holds a database's change-tracking settings as four serialized values: whether tracking is on,
 * how long changes are kept and in what unit, and whether old entries are cleaned up
 * automatically.
 */
#region Imported NameSpace
using System.Runtime.Serialization;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class DBChangeTracking
    {
        private bool prvChangetracking;
        private int prvRetentionperiod;
        /// <summary>
        /// The unit is free text kept beside Retentionperiod, so a period of 2 means nothing
        /// without this string; neither value is checked here.
        /// </summary>
        private string prvRetentionperiodunits;
        private bool prvAutocleanup;

        [DataMember]
        public bool Changetracking
        {
            get { return prvChangetracking; }
            set { prvChangetracking = value; }
        }

        [DataMember]
        public int Retentionperiod
        {
            get { return prvRetentionperiod; }
            set { prvRetentionperiod = value; }
        }

        [DataMember]
        public string Retentionperiodunits
        {
            get { return prvRetentionperiodunits; }
            set { prvRetentionperiodunits = value; }
        }

        [DataMember]
        public bool Autocleanup
        {
            get { return prvAutocleanup; }
            set { prvAutocleanup = value; }
        }
    }
}
