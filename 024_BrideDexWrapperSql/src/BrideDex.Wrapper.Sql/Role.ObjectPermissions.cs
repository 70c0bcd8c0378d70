/*
 * Applies one grant, deny or revoke of an object permission set to a single named securable in a
 * database, with a separate private method for each kind of securable. Each method compares an
 * integer with the SMO PermissionState values, looks up the object by granteename in the named
 * database through SMOConnection, and calls that object's own Grant, Deny or Revoke with
 * grantorname as the principal. Before a deny or revoke, the method reads the current permissions
 * and counts entries in the GrantWithGrant state. If that count is above zero, it switches to the
 * cascading overload, because SQL Server rejects a plain deny or revoke of a permission that was
 * granted with grant option. Every branch fetches its object afresh, so the methods keep no state
 * of their own, and an integer matching none of the four states changes nothing.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
namespace BrideDex.Wrapper.Sql
{
    using Microsoft.SqlServer.Management.Smo;
    using System.Linq;

    public partial class Role : DatabaseInfo
    {
        #region Object Permissions

        /// <summary>
        /// Sets one permission state on the user-defined function named granteename in database,
        /// for the principal named grantorname. The permissiontype argument is matched against the
        /// integer values of PermissionState, so a caller passes (int)PermissionState.Deny and so
        /// on. The switch has no default, so any other integer returns without a lookup or a server
        /// call.
        /// </summary>
        private void UserDefinedFunctionObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                // The deny path chooses its cascade flag from the principal's existing rows for
                // this permission set on this function.
                case (int)PermissionState.Deny:
                    UserDefinedFunction _dfunction = SMOConnection.Databases[database].UserDefinedFunctions[granteename];
                    // Asks SMO for grantorname's rows in permissionset, then keeps only rows whose
                    // Grantee equals grantorname under C# string ==, which is ordinal and
                    // case-sensitive. A row reported as Sales when the caller passed sales is
                    // dropped and counts as having no grant option.
                    var _dfpermission = _dfunction.EnumObjectPermissions(grantorname, permissionset)
                                                  .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    // Counts the kept rows that are in the GrantWithGrant state. With one Grant
                    // row and one GrantWithGrant row the count ends at 1; with only Grant rows, or
                    // no rows at all, it stays 0.
                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dfpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // A count above zero picks the overload whose third argument is cascade, since
                    // SQL Server refuses to deny a permission held with grant option unless
                    // CASCADE is given; cascading also denies it to principals who received it
                    // through that option. A count of 0 uses the plain overload.
                    if (_i0 > 0)
                        _dfunction.Deny(permissionset, grantorname, true);
                    else
                        _dfunction.Deny(permissionset, grantorname);

                break;


                // A plain grant gives the principal the permissions without the right to pass them
                // on, so later denies and revokes of it need no cascade.
                case (int)PermissionState.Grant:
                    UserDefinedFunction _gfunction = SMOConnection.Databases[database].UserDefinedFunctions[granteename];
                    _gfunction.Grant(permissionset, grantorname);
                break;


                // The revoke path counts grant-option rows like the deny path, but over a wider
                // set of rows.
                case (int)PermissionState.Revoke:
                    UserDefinedFunction _rfunction = SMOConnection.Databases[database].UserDefinedFunctions[granteename];
                    int _i2 = 0;
                    // With no arguments, EnumObjectPermissions lists the function's rows for every
                    // principal and every permission. A GrantWithGrant row held by some other
                    // principal, or for another permission, therefore also lifts the count above
                    // zero.
                    foreach (ObjectPermissionInfo permission in _rfunction.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;
 
                    // The four-argument overload passes false for revokeGrant, which removes the
                    // permission itself rather than only its grant option, and true for cascade.
                    // For example, if one row in the full listing is GrantWithGrant, _i2 is 1 and
                    // the revoke cascades.
                    if (_i2 > 0)
                        _rfunction.Revoke(permissionset, grantorname, false, true);
                    else
                        _rfunction.Revoke(permissionset, grantorname);
                break;


                // Passing true as the third argument grants the permissions together with the
                // right to grant them onward, which produces the GrantWithGrant rows that the deny
                // and revoke paths count.
                case (int)PermissionState.GrantWithGrant:
                    UserDefinedFunction _wfunction = SMOConnection.Databases[database].UserDefinedFunctions[granteename];
                    _wfunction.Grant(permissionset, grantorname, true);
                break;
            }
        }
        /// <summary>
        /// Runs the same four-state dispatch as the function method, here against the table named
        /// granteename. The lookup uses the one-argument Tables indexer, so no schema name is
        /// supplied with the table name.
        /// </summary>
        private void TablesObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    // Each case keeps its own table reference; the Grant, Revoke and
                    // GrantWithGrant cases fetch the table again instead of sharing this one.
                    Smo.Table _tTable = SMOConnection.Databases[database].Tables[granteename];
                    var _tpermission = _tTable.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _tpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // Example: if grantorname holds SELECT with grant option on the table, _i0 is
                    // 1 and the deny cascades; if it holds SELECT only as a plain Grant, _i0 is 0
                    // and the plain deny runs.
                    if (_i0 > 0)
                        _tTable.Deny(permissionset, grantorname, true);
                    else
                        _tTable.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    Smo.Table _gTable = SMOConnection.Databases[database].Tables[granteename];
                    _gTable.Grant(permissionset, grantorname);
                break;


                case (int)PermissionState.Revoke:
                    Smo.Table _rTable = SMOConnection.Databases[database].Tables[granteename];

                    int _i2 = 0;
                    // This listing is unfiltered, so a GrantWithGrant row belonging to any
                    // principal on this table sets _i2 above zero, even when grantorname holds
                    // only plain grants.
                    foreach (ObjectPermissionInfo permission in _rTable.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rTable.Revoke(permissionset, grantorname, false, true);
                    else
                        _rTable.Revoke(permissionset, grantorname);
                break;

                case (int)PermissionState.GrantWithGrant:
                    Smo.Table _wTable = SMOConnection.Databases[database].Tables[granteename];
                    // The grant option given here is what later sends a deny or revoke on this
                    // table down its cascading branch.
                    _wTable.Grant(permissionset, grantorname, true);
                break;
            }
        }
        /// <summary>
        /// Applies the permission state to a Service Broker queue, found by name in the database's
        /// ServiceBroker.Queues collection. The queue type is written with its full namespace, and
        /// the four branches follow the same counting and cascade rules as the other methods here.
        /// </summary>
        private void ServerBrokerObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    Microsoft.SqlServer.Management.Smo.Broker.ServiceQueue _bqueue = SMOConnection.Databases[database].ServiceBroker.Queues[granteename];
                    // The rows are limited to the given principal and permission set before any
                    // grant-option rows are counted.
                    var _bqpermission = _bqueue.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _bqpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // With two GrantWithGrant rows the count is 2. Any value above zero leads to
                    // the same cascading deny, so the count serves only as a yes-or-no test.
                    if (_i0 > 0)
                        _bqueue.Deny(permissionset, grantorname, true);
                    else
                        _bqueue.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    Microsoft.SqlServer.Management.Smo.Broker.ServiceQueue _gqueue = SMOConnection.Databases[database].ServiceBroker.Queues[granteename];
                    _gqueue.Grant(permissionset, grantorname);
                break;


                case (int)PermissionState.Revoke:
                    Microsoft.SqlServer.Management.Smo.Broker.ServiceQueue _rqueue = SMOConnection.Databases[database].ServiceBroker.Queues[granteename];

                    int _i2 = 0;
                    // This counts across every principal's rows on the queue, not only
                    // grantorname's, before choosing the revoke overload.
                    foreach (ObjectPermissionInfo permission in _rqueue.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rqueue.Revoke(permissionset, grantorname, false, true);
                    else
                        _rqueue.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    Microsoft.SqlServer.Management.Smo.Broker.ServiceQueue _wqueue = SMOConnection.Databases[database].ServiceBroker.Queues[granteename];
                    // Grants the permission set on the queue with grant option, letting
                    // grantorname pass it to others.
                    _wqueue.Grant(permissionset, grantorname, true);
                break;
            }
        }
        /// <summary>
        /// Applies the permission state to the CLR assembly named granteename in the database's
        /// Assemblies collection, using the same deny, grant, revoke and grant-with-grant branches.
        /// </summary>
        private void SQLAssembliesObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    SqlAssembly _aAssembly = SMOConnection.Databases[database].Assemblies[granteename];
                    // The filter drops rows for other grantees, so only grantorname's own grant
                    // option on the assembly decides the deny overload.
                    var _apermission = _aAssembly.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _apermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // The cascading overload runs only when the filtered listing has at least one
                    // GrantWithGrant row; otherwise the two-argument Deny is used.
                    if (_i0 > 0)
                        _aAssembly.Deny(permissionset, grantorname, true);
                    else
                        _aAssembly.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    SqlAssembly _gAssembly = SMOConnection.Databases[database].Assemblies[granteename];
                    _gAssembly.Grant(permissionset, grantorname);
                break;


                case (int)PermissionState.Revoke:
                    SqlAssembly _rAssembly = SMOConnection.Databases[database].Assemblies[granteename];

                    int _i2 = 0;
                    // The assembly's full permission listing is scanned, so the revoke cascades
                    // whenever anyone holds a grant option on it.
                    foreach (ObjectPermissionInfo permission in _rAssembly.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rAssembly.Revoke(permissionset, grantorname, false, true);
                    else
                        _rAssembly.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    SqlAssembly _wAssembly = SMOConnection.Databases[database].Assemblies[granteename];
                    // Grants with the grant option set, which makes this principal's rows appear
                    // as GrantWithGrant in later listings.
                    _wAssembly.Grant(permissionset, grantorname, true);
                break;
            }
        }
        /// <summary>
        /// Applies the permission state to the view named granteename, taken from the database's
        /// Views collection with the one-argument indexer, following the same four branches.
        /// </summary>
        private void ViewObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    Smo.View _dview = SMOConnection.Databases[database].Views[granteename];
                    // The LINQ filter is lazy and is evaluated once, by the foreach loop below.
                    var _dpermission = _dview.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // Example: a principal holding SELECT and GrantWithGrant rows on the view
                    // gives _i0 = 1 and a cascading deny; a principal with no rows gives 0 and a
                    // plain deny.
                    if (_i0 > 0)
                        _dview.Deny(permissionset, grantorname, true);
                    else
                        _dview.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    Smo.View _gview = SMOConnection.Databases[database].Views[granteename];
                    _gview.Grant(permissionset, grantorname);
                break;


                case (int)PermissionState.Revoke:
                    Smo.View _rview = SMOConnection.Databases[database].Views[granteename];

                    int _i2 = 0;
                    // Counting starts from zero for every call, and any GrantWithGrant row on the
                    // view from any principal selects the cascading revoke.
                    foreach (ObjectPermissionInfo permission in _rview.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rview.Revoke(permissionset, grantorname, false, true);
                    else
                        _rview.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    Smo.View _wview = SMOConnection.Databases[database].Views[granteename];
                    // Grants the set on the view with grant option for grantorname.
                    _wview.Grant(permissionset, grantorname, true);
                break;
            }
        }

        /// <summary>
        /// Applies the permission state to the application role named granteename, taken from the
        /// database's ApplicationRoles collection. Unlike most methods in this region, its Grant
        /// branch also calls Alter.
        /// </summary>
        private void ApplicationRoleObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    ApplicationRole _dAppRole = SMOConnection.Databases[database].ApplicationRoles[granteename];
                    // Reads grantorname's rows for this permission set on the application role and
                    // keeps those whose Grantee matches exactly.
                    var _dpermission = _dAppRole.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // A grant-option row for the principal forces the cascade overload; none
                    // leaves the plain deny.
                    if (_i0 > 0)
                        _dAppRole.Deny(permissionset, grantorname, true);
                    else
                        _dAppRole.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    ApplicationRole _gAppRole = SMOConnection.Databases[database].ApplicationRoles[granteename];
                    _gAppRole.Grant(permissionset, grantorname);
                    // Alter is called on the application role after the plain grant. In this
                    // method, the Deny, Revoke and GrantWithGrant branches stop after their
                    // permission call and do not call it.
                    _gAppRole.Alter();
                break;


                case (int)PermissionState.Revoke:
                    ApplicationRole _rAppRole = SMOConnection.Databases[database].ApplicationRoles[granteename];

                    int _i2 = 0;
                    // The unfiltered listing covers every principal's permissions on the
                    // application role.
                    foreach (ObjectPermissionInfo permission in _rAppRole.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rAppRole.Revoke(permissionset, grantorname, false, true);
                    else
                        _rAppRole.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    ApplicationRole _wAppRole = SMOConnection.Databases[database].ApplicationRoles[granteename];
                    // This grant-with-grant call is not followed by Alter, unlike the plain Grant
                    // branch above.
                    _wAppRole.Grant(permissionset, grantorname, true);
                break;
            }
        }
        /// <summary>
        /// Applies the permission state to the schema named granteename in the database's Schemas
        /// collection. As with application roles, its plain Grant branch calls Alter afterwards.
        /// </summary>
        private void SchemaObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    Smo.Schema _dSchema = SMOConnection.Databases[database].Schemas[granteename];
                    // Limits the schema's rows to grantorname and permissionset, then to rows
                    // whose Grantee is exactly grantorname.
                    var _dpermission = _dSchema.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // For example, one GrantWithGrant row out of three gives _i0 = 1 and a
                    // cascading deny on the schema.
                    if (_i0 > 0)
                        _dSchema.Deny(permissionset, grantorname, true);
                    else
                        _dSchema.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    Smo.Schema _gSchema = SMOConnection.Databases[database].Schemas[granteename];
                    _gSchema.Grant(permissionset, grantorname);
                    // Alter follows only this plain grant; the other branches on the schema do not
                    // call it.
                    _gSchema.Alter();
                break;


                case (int)PermissionState.Revoke:
                    Smo.Schema _rSchema = SMOConnection.Databases[database].Schemas[granteename];

                    int _i2 = 0;
                    // Any principal's grant-option row on the schema counts here, so the revoke
                    // can cascade even when grantorname holds no grant option.
                    foreach (ObjectPermissionInfo permission in _rSchema.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rSchema.Revoke(permissionset, grantorname, false, true);
                    else
                        _rSchema.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    Smo.Schema _wSchema = SMOConnection.Databases[database].Schemas[granteename];
                    // Grants the set on the schema with grant option and no Alter call afterwards.
                    _wSchema.Grant(permissionset, grantorname, true);
                break;
            }
        }
        /// <summary>
        /// Applies the permission state to the database user named granteename, found in the
        /// database's Users collection. Permissions here are set on the user as the securable, with
        /// grantorname as the principal, and the plain Grant branch again calls Alter.
        /// </summary>
        private void UserObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    Smo.User _dUser = SMOConnection.Databases[database].Users[granteename];
                    // The filter keeps rows whose Grantee exactly matches grantorname, so
                    // grant-option rows held by other principals on this user are ignored for the
                    // deny.
                    var _dpermission = _dUser.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    if (_i0 > 0)
                        _dUser.Deny(permissionset, grantorname, true);
                    else
                        _dUser.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    Smo.User _gUser = SMOConnection.Databases[database].Users[granteename];
                    _gUser.Grant(permissionset, grantorname);
                    // Alter runs after the plain grant on the user; the other branches end at
                    // their permission call.
                    _gUser.Alter();
                break;


                case (int)PermissionState.Revoke:
                    Smo.User _rUser = SMOConnection.Databases[database].Users[granteename];

                    int _i2 = 0;
                    // The revoke decision scans every row on the user, whoever holds it.
                    foreach (ObjectPermissionInfo permission in _rUser.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rUser.Revoke(permissionset, grantorname, false, true);
                    else
                        _rUser.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    Smo.User _wUser = SMOConnection.Databases[database].Users[granteename];
                    // Grants the set on the user with grant option for grantorname.
                    _wUser.Grant(permissionset, grantorname, true);
                break;
            }
        }
        /// <summary>
        /// Applies the permission state to the XML schema collection named granteename in the
        /// database's XmlSchemaCollections collection, using the usual four branches with no Alter
        /// calls.
        /// </summary>
        private void XMlSchemaObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    XmlSchemaCollection _dXmlSchema = SMOConnection.Databases[database].XmlSchemaCollections[granteename];
                    // Fetches only grantorname's rows in permissionset for the collection, then
                    // requires an exact Grantee match.
                    var _dpermission = _dXmlSchema.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // A count of 0, including the case where the principal has no rows at all,
                    // selects the plain deny.
                    if (_i0 > 0)
                        _dXmlSchema.Deny(permissionset, grantorname, true);
                    else
                        _dXmlSchema.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    XmlSchemaCollection _gXmlSchema = SMOConnection.Databases[database].XmlSchemaCollections[granteename];
                    _gXmlSchema.Grant(permissionset, grantorname);
                break;


                case (int)PermissionState.Revoke:
                    XmlSchemaCollection _rXmlSchema = SMOConnection.Databases[database].XmlSchemaCollections[granteename];

                    int _i2 = 0;
                    // The count covers all principals, so one GrantWithGrant row anywhere on the
                    // collection makes _i2 at least 1.
                    foreach (ObjectPermissionInfo permission in _rXmlSchema.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rXmlSchema.Revoke(permissionset, grantorname, false, true);
                    else
                        _rXmlSchema.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    XmlSchemaCollection _wXmlSchema = SMOConnection.Databases[database].XmlSchemaCollections[granteename];
                    // Grants with grant option on the XML schema collection.
                    _wXmlSchema.Grant(permissionset, grantorname, true);
                break;
            }
        }

        /// <summary>
        /// Applies the permission state to the symmetric key named granteename, taken from the
        /// database's SymmetricKeys collection, through the same deny, grant, revoke and
        /// grant-with-grant branches.
        /// </summary>
        private void SymmetricKeyObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    SymmetricKey _dSymmy = SMOConnection.Databases[database].SymmetricKeys[granteename];
                    // Lists the key's rows for grantorname and permissionset and keeps only those
                    // whose Grantee is exactly grantorname.
                    var _dpermission = _dSymmy.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // With a GrantWithGrant row present the deny cascades on the key; otherwise
                    // the two-argument deny runs.
                    if (_i0 > 0)
                        _dSymmy.Deny(permissionset, grantorname, true);
                    else
                        _dSymmy.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    SymmetricKey _gSymmy = SMOConnection.Databases[database].SymmetricKeys[granteename];
                    _gSymmy.Grant(permissionset, grantorname);
                break;


                case (int)PermissionState.Revoke:
                    SymmetricKey _rSymmy = SMOConnection.Databases[database].SymmetricKeys[granteename];

                    int _i2 = 0;
                    // The full listing of the key's permissions is counted, not just grantorname's
                    // rows.
                    foreach (ObjectPermissionInfo permission in _rSymmy.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rSymmy.Revoke(permissionset, grantorname, false, true);
                    else
                        _rSymmy.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    SymmetricKey _wSymmy = SMOConnection.Databases[database].SymmetricKeys[granteename];
                    // Grants the set on the key along with the right to grant it onward.
                    _wSymmy.Grant(permissionset, grantorname, true);
                break;
            }
        }
        /// <summary>
        /// Applies the permission state to the full-text catalog named granteename in the
        /// database's FullTextCatalogs collection, following the same four branches.
        /// </summary>
        private void FullTextCatalogObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    FullTextCatalog _dCatalog = SMOConnection.Databases[database].FullTextCatalogs[granteename];
                    // Only grantorname's rows for the given permission set on the catalog are
                    // considered for the deny.
                    var _dpermission = _dCatalog.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // Example: if grantorname was earlier granted through the GrantWithGrant
                    // branch below, _i0 is 1 here and the cascade overload runs.
                    if (_i0 > 0)
                        _dCatalog.Deny(permissionset, grantorname, true);
                    else
                        _dCatalog.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    FullTextCatalog _gCatalog = SMOConnection.Databases[database].FullTextCatalogs[granteename];
                    _gCatalog.Grant(permissionset, grantorname);
                break;


                case (int)PermissionState.Revoke:
                    FullTextCatalog _rCatalog = SMOConnection.Databases[database].FullTextCatalogs[granteename];

                    int _i2 = 0;
                    // A GrantWithGrant row from any principal on the catalog selects the cascading
                    // revoke.
                    foreach (ObjectPermissionInfo permission in _rCatalog.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rCatalog.Revoke(permissionset, grantorname, false, true);
                    else
                        _rCatalog.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    FullTextCatalog _wCatalog = SMOConnection.Databases[database].FullTextCatalogs[granteename];
                    // Grants the set on the catalog with grant option.
                    _wCatalog.Grant(permissionset, grantorname, true);
                break;
            }
        }
        /// <summary>
        /// Applies the permission state to the certificate named granteename in the database's
        /// Certificates collection, following the same four branches.
        /// </summary>
        private void CertificateObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    Certificate _dCert = SMOConnection.Databases[database].Certificates[granteename];
                    // Reads grantorname's rows on the certificate for permissionset and keeps
                    // exact Grantee matches only.
                    var _dpermission = _dCert.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // Any grant-option row kept by the filter switches the deny on the certificate
                    // to its cascading form.
                    if (_i0 > 0)
                        _dCert.Deny(permissionset, grantorname, true);
                    else
                        _dCert.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    Certificate _gCert = SMOConnection.Databases[database].Certificates[granteename];
                    _gCert.Grant(permissionset, grantorname);
                break;


                case (int)PermissionState.Revoke:
                    Certificate _rCert = SMOConnection.Databases[database].Certificates[granteename];

                    int _i2 = 0;
                    // Counts grant-option rows across the certificate's whole permission listing
                    // before choosing the revoke overload.
                    foreach (ObjectPermissionInfo permission in _rCert.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rCert.Revoke(permissionset, grantorname, false, true);
                    else
                        _rCert.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    Certificate _wCert = SMOConnection.Databases[database].Certificates[granteename];
                    // Grants the set on the certificate together with the grant option.
                    _wCert.Grant(permissionset, grantorname, true);
                break;
            }
        }
        /// <summary>
        /// Applies the permission state to the asymmetric key named granteename in the database's
        /// AsymmetricKeys collection, following the same four branches.
        /// </summary>
        private void AssymetricObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    AsymmetricKey _dAssy = SMOConnection.Databases[database].AsymmetricKeys[granteename];
                    // Filters the key's rows to grantorname and permissionset, with an ordinal,
                    // case-sensitive Grantee match.
                    var _dpermission = _dAssy.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // For instance, a principal with two GrantWithGrant rows gives _i0 = 2, which
                    // takes the same cascading branch as a count of 1.
                    if (_i0 > 0)
                        _dAssy.Deny(permissionset, grantorname, true);
                    else
                        _dAssy.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    AsymmetricKey _gAssy = SMOConnection.Databases[database].AsymmetricKeys[granteename];
                    _gAssy.Grant(permissionset, grantorname);
                break;


                case (int)PermissionState.Revoke:
                    AsymmetricKey _rAssy = SMOConnection.Databases[database].AsymmetricKeys[granteename];

                    int _i2 = 0;
                    // The unfiltered listing makes the revoke cascade whenever any principal holds
                    // a grant option on the key.
                    foreach (ObjectPermissionInfo permission in _rAssy.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rAssy.Revoke(permissionset, grantorname, false, true);
                    else
                        _rAssy.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    AsymmetricKey _wAssy = SMOConnection.Databases[database].AsymmetricKeys[granteename];
                    // Grants the set on the asymmetric key with grant option.
                    _wAssy.Grant(permissionset, grantorname, true);
                break;
            }
        }

        /// <summary>
        /// Applies the permission state to the extended stored procedure named granteename, taken
        /// from the database's ExtendedStoredProcedures collection, using the same deny, grant,
        /// revoke and grant-with-grant branches as the rest of this region.
        /// </summary>
        private void ExtendedStoredProcedureRoleObjectPermission(int permissiontype, ObjectPermissionSet permissionset, string grantorname, string granteename, string database)
        {
            switch (permissiontype)
            {
                case (int)PermissionState.Deny:
                    ExtendedStoredProcedure _dxp = SMOConnection.Databases[database].ExtendedStoredProcedures[granteename];
                    // Restricts the procedure's rows to grantorname and permissionset before
                    // counting grant-option rows.
                    var _dpermission = _dxp.EnumObjectPermissions(grantorname, permissionset)
                                                 .Where<ObjectPermissionInfo>(info => info.Grantee == grantorname);

                    int _i0 = 0;
                    foreach (ObjectPermissionInfo permission in _dpermission)
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i0++;

                    // A count above zero gives the cascading deny on the procedure; zero gives the
                    // plain one.
                    if (_i0 > 0)
                        _dxp.Deny(permissionset, grantorname, true);
                    else
                        _dxp.Deny(permissionset, grantorname);
                break;


                case (int)PermissionState.Grant:
                    ExtendedStoredProcedure _gxp = SMOConnection.Databases[database].ExtendedStoredProcedures[granteename];
                    _gxp.Grant(permissionset, grantorname);
                break;


                case (int)PermissionState.Revoke:
                    ExtendedStoredProcedure _rxp = SMOConnection.Databases[database].ExtendedStoredProcedures[granteename];

                    int _i2 = 0;
                    // Every principal's rows on the procedure are scanned, so a grant option held
                    // by anyone makes the revoke cascade.
                    foreach (ObjectPermissionInfo permission in _rxp.EnumObjectPermissions())
                        if (permission.PermissionState.Equals(PermissionState.GrantWithGrant))
                            _i2++;

                    if (_i2 > 0)
                        _rxp.Revoke(permissionset, grantorname, false, true);
                    else
                        _rxp.Revoke(permissionset, grantorname);
                break;


                case (int)PermissionState.GrantWithGrant:
                    ExtendedStoredProcedure _wxp = SMOConnection.Databases[database].ExtendedStoredProcedures[granteename];
                    // Grants the set on the procedure with grant option for grantorname.
                    _wxp.Grant(permissionset, grantorname, true);
                break;
            }
        }

        #endregion
    }
}
