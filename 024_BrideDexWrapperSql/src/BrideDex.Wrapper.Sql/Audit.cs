/*
 * Lists the server audits visible through the inherited SMOConnection and reads one audit's
 * settings into an Audit_General object. GetAudits returns just the names. GetAuditGeneralProperty
 * looks up a single audit by name, copies its queue delay, file path and rollover limits, and maps
 * its destination, failure action and size unit onto strings and flags. A missing name or an
 * unknown audit raises an exception rather than returning an empty result.
 */
using Microsoft.SqlServer.Management.Smo;

using BrideDex.Wrapper.Sql.DataContract;

using System;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace BrideDex.Wrapper.Sql
{
    public class Audit : ConnectionInfo
    {
        /// <summary>
        /// Initializes a new instance of the Audit class.
        /// </summary>
        /// <param name="connection">The connection parameters</param>
        public Audit(SqlConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Gets The List Of The Audits
        /// </summary>
        /// <returns>List Of The Audits</returns>
        /// <example>
        /// This Example Shows How To Use Get Audits Method
        /// </example>
        public string[] GetAudits()
        {
            List<string> list = new List<string>();
            // Asking SMO to load only Name up front lets the loop read every audit's name without
            // fetching each audit's full property set.
            SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.Audit), new string[] { "Name" });

            foreach (Microsoft.SqlServer.Management.Smo.Audit item in SMOConnection.Audits)
            {
                list.Add(item.Name);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gets The Audit General Property List
        /// </summary>
        /// <param name="auditname">Audit Name</param>
        /// <returns>Audit General Property List</returns>
        /// <example>
        /// This Example Shows How To Use Get Audit General Property 
        /// </example>
        public Audit_General GetAuditGeneralProperty(string auditname = null)
        {
            // The default of null is not a usable value, because GetGeneralProperties throws
            // ArgumentNullException for null or empty names.
            return GetGeneralProperties(auditname);
        }

        /// <summary>
        /// Gets Audit GeneralProperties
        /// </summary>
        /// <param name="Auditname">Audit Name</param>
        /// <returns>Audit General Propertis</returns>
        private Audit_General GetGeneralProperties(string Auditname)
        {
            Audit_General clsaudit = new Audit_General();
            if (string.IsNullOrEmpty(Auditname))
            {
                throw new ArgumentNullException("Audit Name Is Null Choose Any Name");
            }

            // The name indexer yields null when no audit has that name, which sends control to the
            // generic exception below.
            Microsoft.SqlServer.Management.Smo.Audit selaudit = SMOConnection.Audits[Auditname];
            if (selaudit != null)
            {
                clsaudit.AuditName = selaudit.Name;
                clsaudit.Delay = selaudit.QueueDelay;
                // All three branches store the enum's name, so a File destination gives "File".
                // Any other destination type leaves AuditType unchanged.
                if (AuditDestinationType.File.Equals(selaudit.DestinationType))
                {
                    clsaudit.AuditType = selaudit.DestinationType.ToString();
                }
                else if (AuditDestinationType.ApplicationLog.Equals(selaudit.DestinationType))
                {
                    clsaudit.AuditType = selaudit.DestinationType.ToString();
                }
                else if (AuditDestinationType.SecurityLog.Equals(selaudit.DestinationType))
                {
                    clsaudit.AuditType = selaudit.DestinationType.ToString();
                }

                // ShutDown becomes true only for Shutdown and false only for Continue. Any other
                // failure action leaves it at the object's initial value.
                if (OnFailureAction.Continue.Equals(selaudit.OnFailure))
                {
                    clsaudit.ShutDown = false;
                }
                else if (OnFailureAction.Shutdown.Equals(selaudit.OnFailure))
                {
                    clsaudit.ShutDown = true;
                }

                // The file settings are copied whatever the destination type, so log-based audits
                // still fill these fields.
                clsaudit.FilePath = selaudit.FilePath;
                clsaudit.Maximum = selaudit.MaximumRolloverFiles;
                clsaudit.MaximumFile = selaudit.MaximumFileSize;

                // At most one size flag is set. A Gb unit sets only ISGB, and an unlisted unit
                // sets none.
                if (AuditFileSizeUnit.Gb.Equals(selaudit.MaximumFileSizeUnit))
                {
                    clsaudit.ISGB = true;
                }
                else if (AuditFileSizeUnit.Mb.Equals(selaudit.MaximumFileSizeUnit))
                {
                    clsaudit.IsMB = true;
                }
                else if (AuditFileSizeUnit.Tb.Equals(selaudit.MaximumFileSizeUnit))
                {
                    clsaudit.IsTB = true;
                }
                clsaudit.ReserverDiskPlace = selaudit.ReserveDiskSpace;
            }
            else
            {
                throw new Exception("Audit Name Is Not Found Select Another Name");
            }
            return clsaudit;
        }
    }

}
