/*
 * Wraps SQL Server Management Objects (SMO) access to server audit specifications, working through
 * the SMOConnection member this class uses but does not declare. It lists every specification name
 * on the server, reads one named specification into a flat result with its audit name and a
 * DataTable of its action details, lists the audit action names callers may choose from, and adds
 * one action to a named specification. The read and add methods both look the specification up by
 * name in the ServerAuditSpecifications collection. Both throw when the name is null or empty, or
 * when no specification with that name exists. There is no required call order between the
 * methods; each one fetches what it needs on its own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Microsoft.SqlServer.Management.Smo;
using BrideDex.Wrapper.Sql.DataContract;
using Action = BrideDex.Wrapper.Sql.DataContract.Action;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Derives from ConnectionInfo and declares no fields, so every method's server access rests on
    /// what the base class exposes. It shares its simple name with the SMO class, which is why the
    /// SMO type is always written fully qualified below.
    /// </summary>
    public class ServerAuditSpecification : ConnectionInfo
    {
        #region Public Constructors
        /// <summary>
        /// The connection is passed straight to the base constructor and is not checked or stored
        /// here.
        /// </summary>
        public ServerAuditSpecification(SqlConnection connection) : base(connection) { }
        #endregion
        #region Public Methods
        /// <summary>
        /// Getting the Server Audit Specifications from active session.
        /// </summary>
        /// <returns>
        /// Server Audit Specifications available in the session
        /// </returns>
        public string[] GetServerAuditSpecifications()
        {
            // Names are gathered in the order the SMO collection enumerates them; if the server
            // has no specifications the method returns an empty array, not null.
            List<string> server_audit_specifications_list = new List<string>();
            // Asks SMO to load the Name property when it fills objects of this type, so the loop
            // below can read each name without fetching every object's full property set.
            SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.ServerAuditSpecification),
                                "Name");
            // The fully qualified name is required because an unqualified ServerAuditSpecification
            // would resolve to this wrapper class, not to the SMO type.
            foreach (Microsoft.SqlServer.Management.Smo.ServerAuditSpecification server_audit_specifications in SMOConnection.ServerAuditSpecifications)
            {
                server_audit_specifications_list.Add(server_audit_specifications.Name);
            }
            // A new array is built on each call, so callers can change it without affecting later
            // results.
            return server_audit_specifications_list.ToArray();
        }
        /// <summary>
        /// To get the Server Audit Specification data.
        /// </summary>
        /// <param name="serverauditname">
        /// Specification name to fetch the specification
        /// </param>
        /// <returns>
        /// Server Audit Specification details
        /// </returns>
        public ServerAuditSpecification_General GetGeneralProperty(string serverauditname = null)
        {
            // The parameter defaults to null, so calling this with no argument always ends in the
            // ArgumentNullException thrown by GetGeneralProperties.
            return GetGeneralProperties(serverauditname);
        }
        /// <summary>
        /// To get the Server Audit Specification data.
        /// </summary>
        /// <param name="serverauditname">
        /// Specification Name to fetch the specification
        /// </param>
        /// <returns>
        /// Server Audit Specification details
        /// </returns>
        private ServerAuditSpecification_General GetGeneralProperties(string serverauditname)
        {
            // The result is filled only when the named specification is found; every other path
            // throws before it is returned.
            ServerAuditSpecification_General ser_audi_spe = new ServerAuditSpecification_General();
            // One scratch Action is reused for every detail, and each list entry is a new Action
            // copied from it, so the entries do not share a single object.
            Action action = new Action();
            List<Action> actions = new List<Action>();
            // Null and the empty string are both rejected here, before any server lookup.
            if (string.IsNullOrEmpty(serverauditname))
            {
                throw new ArgumentNullException("Server Specification Name Is Null,Select The Valid Name");
            }
            else
            {
                // The null check below treats a name the indexer does not find as a missing
                // specification.
                Microsoft.SqlServer.Management.Smo.ServerAuditSpecification spec = SMOConnection.ServerAuditSpecifications[serverauditname];
                if (spec != null)
                {
                    ser_audi_spe.Name = spec.Name;
                    ser_audi_spe.Audit = spec.AuditName;
                    // Each audit detail becomes one Action, in enumeration order. The SMO enum
                    // value is turned into text with ToString, so AuditActionType.FailedLoginGroup
                    // is stored as "FailedLoginGroup".
                    foreach (AuditSpecificationDetail detail in spec.EnumAuditSpecificationDetails())
                    {
                        action.AuditActionType = detail.Action.ToString();
                        action.ObjectClass = detail.ObjectClass;
                        // The detail's schema is stored in the Action's Object property and later
                        // appears under the "Object" column, not "Object Name".
                        action.Object = detail.ObjectSchema;
                        action.ObjectName = detail.ObjectName;
                        action.Principal = detail.Principal;
                        actions.Add(new Action
                        {
                            AuditActionType = action.AuditActionType,
                            ObjectClass = action.ObjectClass,
                            Object = action.Object,
                            ObjectName = action.ObjectName,
                            Principal = action.Principal
                        });
                    }
                    // The table gets five string columns whose display names are also the keys the
                    // row loop uses below, so renaming a column means changing both places.
                    DataTable act_tab = new DataTable();
                    DataColumn co11 = new DataColumn("Audit Action Type", Type.GetType("System.String"));
                    DataColumn co22 = new DataColumn("Object Class", Type.GetType("System.String"));
                    DataColumn co33 = new DataColumn("Object", Type.GetType("System.String"));
                    DataColumn co44 = new DataColumn("Object Name", Type.GetType("System.String"));
                    DataColumn co55 = new DataColumn("Principal", Type.GetType("System.String"));
                    act_tab.Columns.Add(co11);
                    act_tab.Columns.Add(co22);
                    act_tab.Columns.Add(co33);
                    act_tab.Columns.Add(co44);
                    act_tab.Columns.Add(co55);
                    // Adds one row per collected action, in the same order; a specification with
                    // no details gives a table with its columns but zero rows.
                    foreach (Action ac in actions)
                    {
                        DataRow row = act_tab.NewRow();
                        row["Audit Action Type"] = ac.AuditActionType;
                        row["Object Class"] = ac.ObjectClass;
                        row["Object"] = ac.Object;
                        row["Object Name"] = ac.ObjectName;
                        row["Principal"] = ac.Principal;
                        act_tab.Rows.Add(row);
                    }

                    // The view has no filter or sort, so ToTable returns a new table with the same
                    // columns and rows in the same order, and it replaces act_tab.
                    DataView view = new DataView(act_tab);
                    act_tab = view.ToTable();

                    // Callers get the actions only as this DataTable; the typed actions list is
                    // not kept on the result.
                    ser_audi_spe.Actions = act_tab;
                }
                else
                {
                    // A name that passes validation but matches no specification throws a plain
                    // Exception, not an argument exception.
                    throw new Exception("Server Specification Name Is Not Found");
                }
            }
            // Reached only when the specification was found and its actions were loaded.
            return ser_audi_spe;
        }
        /// <summary>
        /// To get the action types available for the Server Specification
        /// </summary>
        /// <returns>
        /// Action list in the Audit Action type
        /// </returns>
        public List<Action> GetActionType()
        {
            // Builds a fresh list on each call from SMO's AuditActionType enum, not from anything
            // on the server, so the list can be built without a server lookup.
            List<Action> actions = new List<Action>();
            Action action = new Action();
            // Enum.GetNames returns every name declared in the enum, including the ones filtered
            // out below.
            string[] actionlist = Enum.GetNames(typeof(AuditActionType));
            foreach (string ac in actionlist)
            {
                // Leaves out exactly seven names with case-sensitive comparisons; every other enum
                // name is kept. The non-short-circuit & evaluates all seven tests, but it gives
                // the same result as && here.
                if (ac != "Select" & ac != "Delete" & ac != "Update" & ac != "References" & ac != "Receive" & ac != "Execute" & ac != "Insert")
                {
                    // The same scratch-and-copy pattern as in GetGeneralProperties: each list
                    // entry is a new Action that carries only AuditActionType.
                    action.AuditActionType = ac;
                    actions.Add(new Action { AuditActionType = action.AuditActionType });
                }
            }
            // Sorts the names with string.CompareTo, which is culture-aware, so they come out
            // alphabetically and not in enum order; for example, "AuditChangeGroup" sorts before
            // "BackupRestoreGroup".
            actions.Sort((action1, action2) => action1.AuditActionType.CompareTo(action2.AuditActionType));

            // Every returned Action has only AuditActionType set; its other properties keep their
            // defaults.
            return actions;
        }
        /// <summary>
        /// To add the action to the Server Audit Specification
        /// </summary>
        /// <param name="specificationame">
        /// Specification name to fetch the specification
        /// </param>
        /// <param name="actionname">
        /// Action name to add the action
        /// </param>
        public void GetServerAuditOk(string specificationame, string actionname)
        {
            ServerAuditSpecification_General audi_spe = new ServerAuditSpecification_General();
            // Uses the same null-or-empty rule as GetGeneralProperties, so both methods reject the
            // same input.
            if (string.IsNullOrEmpty(specificationame))
            {
                throw new ArgumentNullException("Server Specification Name Is Null,Select Value Name");
            }
            else
            {
                // The same name lookup as in GetGeneralProperties; the else branch at the end
                // handles a name that is not found.
                Microsoft.SqlServer.Management.Smo.ServerAuditSpecification spec = SMOConnection.ServerAuditSpecifications[specificationame];
                if (spec != null)
                {
                    // actionname is matched with case-sensitive string Equals against each enum
                    // name in turn, and only the first matching branch runs. For example,
                    // "FailedLoginGroup" skips the earlier branches and adds one detail for
                    // FailedLoginGroup.
                    if (AuditActionType.ApplicationRoleChangePasswordGroup.ToString().Equals(actionname))
                    {
                        // AddAuditSpecificationDetail is called on the SMO specification object
                        // fetched above, with a detail that holds only an action and no object or
                        // principal.
                        AuditSpecificationDetail detail = new AuditSpecificationDetail(AuditActionType.ApplicationRoleChangePasswordGroup);
                        spec.AddAuditSpecificationDetail(detail);
                    }
                    else if (AuditActionType.AuditChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail0 = new AuditSpecificationDetail(AuditActionType.AuditChangeGroup);
                        spec.AddAuditSpecificationDetail(detail0);
                    }
                    else if (AuditActionType.BackupRestoreGroup.ToString().Equals(actionname))
                    {
                        // Each branch does the same two steps with a different enum constant:
                        // build a detail holding only that action, then add it to the
                        // specification.
                        AuditSpecificationDetail detail1 = new AuditSpecificationDetail(AuditActionType.BackupRestoreGroup);
                        spec.AddAuditSpecificationDetail(detail1);
                    }
                    else if (AuditActionType.BrokerLoginGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail2 = new AuditSpecificationDetail(AuditActionType.BrokerLoginGroup);
                        spec.AddAuditSpecificationDetail(detail2);
                    }
                    else if (AuditActionType.DatabaseChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail3 = new AuditSpecificationDetail(AuditActionType.DatabaseChangeGroup);
                        spec.AddAuditSpecificationDetail(detail3);
                    }
                    else if (AuditActionType.DatabaseMirroringLoginGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail4 = new AuditSpecificationDetail(AuditActionType.DatabaseMirroringLoginGroup);
                        spec.AddAuditSpecificationDetail(detail4);
                    }
                    else if (AuditActionType.DatabaseObjectAccessGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail6 = new AuditSpecificationDetail(AuditActionType.DatabaseObjectAccessGroup);
                        spec.AddAuditSpecificationDetail(detail6);
                    }
                    else if (AuditActionType.DatabaseObjectChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail7 = new AuditSpecificationDetail(AuditActionType.DatabaseObjectChangeGroup);
                        spec.AddAuditSpecificationDetail(detail7);
                    }
                    else if (AuditActionType.DatabaseObjectOwnershipChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail8 = new AuditSpecificationDetail(AuditActionType.DatabaseObjectOwnershipChangeGroup);
                        spec.AddAuditSpecificationDetail(detail8);
                    }
                    else if (AuditActionType.DatabaseObjectAccessGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail9 = new AuditSpecificationDetail(AuditActionType.DatabaseObjectAccessGroup);
                        spec.AddAuditSpecificationDetail(detail9);
                    }
                    else if (AuditActionType.DatabaseObjectPermissionChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail10 = new AuditSpecificationDetail(AuditActionType.DatabaseObjectPermissionChangeGroup);
                        spec.AddAuditSpecificationDetail(detail10);
                    }
                    else if (AuditActionType.DatabaseOperationGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail11 = new AuditSpecificationDetail(AuditActionType.DatabaseOperationGroup);
                        spec.AddAuditSpecificationDetail(detail11);
                    }
                    else if (AuditActionType.DatabaseOwnershipChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail12 = new AuditSpecificationDetail(AuditActionType.DatabaseOwnershipChangeGroup);
                        spec.AddAuditSpecificationDetail(detail12);
                    }
                    else if (AuditActionType.DatabasePermissionChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail13 = new AuditSpecificationDetail(AuditActionType.DatabasePermissionChangeGroup);
                        spec.AddAuditSpecificationDetail(detail13);
                    }
                    else if (AuditActionType.DatabasePrincipalChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail14 = new AuditSpecificationDetail(AuditActionType.DatabasePrincipalChangeGroup);
                        spec.AddAuditSpecificationDetail(detail14);
                    }
                    else if (AuditActionType.DatabaseOwnershipChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail15 = new AuditSpecificationDetail(AuditActionType.DatabaseOwnershipChangeGroup);
                        spec.AddAuditSpecificationDetail(detail15);
                    }
                    else if (AuditActionType.DatabasePrincipalChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail16 = new AuditSpecificationDetail(AuditActionType.DatabasePrincipalChangeGroup);
                        spec.AddAuditSpecificationDetail(detail16);
                    }
                    else if (AuditActionType.DatabasePrincipalImpersonationGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail17 = new AuditSpecificationDetail(AuditActionType.DatabasePrincipalImpersonationGroup);
                        spec.AddAuditSpecificationDetail(detail17);
                    }
                    else if (AuditActionType.DatabaseRoleMemberChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail18 = new AuditSpecificationDetail(AuditActionType.DatabaseRoleMemberChangeGroup);
                        spec.AddAuditSpecificationDetail(detail18);
                    }
                    else if (AuditActionType.DbccGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail19 = new AuditSpecificationDetail(AuditActionType.DbccGroup);
                        spec.AddAuditSpecificationDetail(detail19);
                    }
                    else if (AuditActionType.FailedLoginGroup.ToString().Equals(actionname))
                    {
                        // A name in a different case, such as "failedlogingroup", does not match
                        // here or in any other branch and is handed to the fallback at the end.
                        AuditSpecificationDetail detail20 = new AuditSpecificationDetail(AuditActionType.FailedLoginGroup);
                        spec.AddAuditSpecificationDetail(detail20);
                    }
                    else if (AuditActionType.FullTextGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail21 = new AuditSpecificationDetail(AuditActionType.FullTextGroup);
                        spec.AddAuditSpecificationDetail(detail21);
                    }
                    else if (AuditActionType.LoginChangePasswordGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail22 = new AuditSpecificationDetail(AuditActionType.LoginChangePasswordGroup);
                        spec.AddAuditSpecificationDetail(detail22);
                    }
                    else if (AuditActionType.LogoutGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail23 = new AuditSpecificationDetail(AuditActionType.LogoutGroup);
                        spec.AddAuditSpecificationDetail(detail23);
                    }
                    else if (AuditActionType.SchemaObjectAccessGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail24 = new AuditSpecificationDetail(AuditActionType.SchemaObjectAccessGroup);
                        spec.AddAuditSpecificationDetail(detail24);
                    }
                    else if (AuditActionType.SchemaObjectChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail25 = new AuditSpecificationDetail(AuditActionType.SchemaObjectChangeGroup);
                        spec.AddAuditSpecificationDetail(detail25);
                    }
                    else if (AuditActionType.SchemaObjectOwnershipChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail26 = new AuditSpecificationDetail(AuditActionType.SchemaObjectOwnershipChangeGroup);
                        spec.AddAuditSpecificationDetail(detail26);
                    }
                    else if (AuditActionType.SchemaObjectPermissionChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail27 = new AuditSpecificationDetail(AuditActionType.SchemaObjectPermissionChangeGroup);
                        spec.AddAuditSpecificationDetail(detail27);
                    }
                    else if (AuditActionType.ServerObjectChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail28 = new AuditSpecificationDetail(AuditActionType.ServerObjectChangeGroup);
                        spec.AddAuditSpecificationDetail(detail28);
                    }
                    else if (AuditActionType.ServerObjectOwnershipChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail29 = new AuditSpecificationDetail(AuditActionType.ServerObjectOwnershipChangeGroup);
                        spec.AddAuditSpecificationDetail(detail29);
                    }
                    else if (AuditActionType.ServerObjectPermissionChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail30 = new AuditSpecificationDetail(AuditActionType.ServerObjectPermissionChangeGroup);
                        spec.AddAuditSpecificationDetail(detail30);
                    }
                    else if (AuditActionType.ServerOperationGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail31 = new AuditSpecificationDetail(AuditActionType.ServerOperationGroup);
                        spec.AddAuditSpecificationDetail(detail31);
                    }
                    else if (AuditActionType.ServerPermissionChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail32 = new AuditSpecificationDetail(AuditActionType.ServerPermissionChangeGroup);
                        spec.AddAuditSpecificationDetail(detail32);
                    }
                    else if (AuditActionType.ServerPrincipalChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail34 = new AuditSpecificationDetail(AuditActionType.ServerPrincipalChangeGroup);
                        spec.AddAuditSpecificationDetail(detail34);
                    }
                    else if (AuditActionType.ServerPrincipalImpersonationGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail35 = new AuditSpecificationDetail(AuditActionType.ServerPrincipalImpersonationGroup);
                        spec.AddAuditSpecificationDetail(detail35);
                    }
                    else if (AuditActionType.ServerRoleMemberChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail36 = new AuditSpecificationDetail(AuditActionType.ServerRoleMemberChangeGroup);
                        spec.AddAuditSpecificationDetail(detail36);
                    }
                    else if (AuditActionType.ServerStateChangeGroup.ToString().Equals(actionname))
                    {
                        AuditSpecificationDetail detail37 = new AuditSpecificationDetail(AuditActionType.ServerStateChangeGroup);
                        spec.AddAuditSpecificationDetail(detail37);
                    }
                    else if (AuditActionType.SuccessfulLoginGroup.ToString().Equals(actionname))
                    {
                        // Like every branch here, this adds exactly one detail per call; calling
                        // the method twice with the same name asks SMO to add the action twice.
                        AuditSpecificationDetail detail38 = new AuditSpecificationDetail(AuditActionType.SuccessfulLoginGroup);
                        spec.AddAuditSpecificationDetail(detail38);
                    }
                    else if (AuditActionType.TraceChangeGroup.ToString().Equals(actionname))
                    {
                        // This is the last explicit branch; any name not matched so far, including
                        // the seven that GetActionType leaves out, such as "Select", goes to the
                        // fallback below.
                        AuditSpecificationDetail detail39 = new AuditSpecificationDetail(AuditActionType.TraceChangeGroup);
                        spec.AddAuditSpecificationDetail(detail39);
                    }
                    else
                    {
                        // Enum.Parse, called without ignoreCase, accepts any exact AuditActionType
                        // name and builds the same detail a matching branch above would. It throws
                        // ArgumentException for an unknown or wrongly cased name and
                        // ArgumentNullException when actionname is null, because every Equals test
                        // above returns false for null.
                        spec.AddAuditSpecificationDetail(new AuditSpecificationDetail((AuditActionType)Enum.Parse(typeof(AuditActionType), actionname)));
                    }
                }
                else
                {
                    // Reached when the specification name passed validation but was not found, so
                    // no detail is added to any specification.
                    throw new Exception("Server Specification Name Cannot Found");
                }
            }
        }
        #endregion
    }
}
