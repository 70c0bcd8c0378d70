/*
 * Reads database metadata from a SQL Server instance through SQL Server Management Objects and
 * copies it into the project's data-contract objects. Each public method is a thin wrapper that
 * fixes whether system or user databases are wanted and calls one private reader. Every reader
 * walks the Databases collection of the SMO connection held by the base class. It keeps a database
 * only when its IsSystemObject flag equals the requested one and its name equals the argument, or
 * the argument is the empty string. It then adds one contract object per kept database to a new
 * list. Test is separate from the readers and creates a table on the server.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using System.Collections.Generic;
using Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    using BrideDex.Wrapper.Sql.DataContract;

    /// <summary>
    /// Exposes each reader as a pair of public methods, one for user databases and one for system
    /// databases, working over the SMO connection inherited from DatabaseInfo.
    /// </summary>
    public class Database : DatabaseInfo
    {
        /// <summary>
        /// Hands the ADO.NET connection and the optional database name straight to the base
        /// constructor and adds no setup of its own; every method below relies on the SMO
        /// connection the base class provides.
        /// </summary>
        public Database(System.Data.SqlClient.SqlConnection connection, string database = null)
            : base(connection, database)
        {
        }

        /// <summary>
        /// Get User Database
        /// </summary>
        /// <returns></returns>
        public string[] GetUserDatabase()
        {
            // Passing false keeps only databases whose IsSystemObject is false; the result is a
            // plain array of names in the order the collection enumerates them.
            return GetDatabase(false);
        }

        /// <summary>
        /// Get System Database
        /// </summary>
        /// <returns></returns>
        public string[] GetSystemDatabase()
        {
            // Same enumeration as the user variant with the flag inverted, so each database name
            // lands in exactly one of the two arrays.
            return GetDatabase(true);
        }

        /// <summary>
        /// Get User Database Property
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<General> GetUserDatabaseProperties(string database)
        {
            // An empty string returns one General entry per user database, while a name returns at
            // most one; a system database name returns an empty list here because the flag filter
            // runs before the name test.
            return GetDatabaseProperty(database, false);
        }

        /// <summary>
        /// Get System Database Property
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<General> GetSystemDatabaseProperties(string database)
        {
            // The name comparison in the reader is the string == operator, which is ordinal and
            // case-sensitive, so the casing must match what the server reports.
            return GetDatabaseProperty(database, true);
        }

        /// <summary>
        /// Get User Database File Property
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<Files> GetUserFileProperties(string database)
        {
            // Each Files entry bundles every data file and log file of one database;
            // GetFileProperty shows how the rows are built.
            return GetFileProperty(database, false);
        }

        /// <summary>
        /// Get System Database File Property
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<Files> GetSystemFileProperties(string database)
        {
            // An empty string lists the files of every system database, one Files entry per
            // database.
            return GetFileProperty(database, true);
        }

        /// <summary>
        /// Get System Database File Group Property
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<Filegroups> GetSystemFileGroupsProperties(string database)
        {
            // Returns one Filegroups wrapper per matching system database, each holding a row per
            // filegroup.
            return GetFilegroup(database, true);
        }

        /// <summary>
        /// Get User Database File Group Property
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<Filegroups> GetUserFileGroupsProperties(string database)
        {
            // Same filegroup listing restricted to user databases.
            return GetFilegroup(database, false);
        }

        /// <summary>
        /// Get Database DBOptions 
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<DBOptions> GetSystemDBOptionsProperties(string database)
        {
            // Returns one DBOptions object per matching system database, built by
            // GetDatabaseOptions.
            return GetDatabaseOptions(database, true);
        }

        /// <summary>
        /// Get Database DBOptions 
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<DBOptions> GetUserDBOptionsProperties(string database)
        {
            // Same option listing for user databases; an empty string covers them all.
            return GetDatabaseOptions(database, false);
        }

        /// <summary>
        /// Get Database DBChangetracking 
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<DBChangeTracking> GetSystemDBChangetrackingProperties(string database)
        {
            // Change-tracking settings for system databases, one entry per match.
            return GetDatabaseDBChangetracking(database, true);
        }

        /// <summary>
        /// Get Database DBChangetracking 
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<DBChangeTracking> GetUserDBChangetrackingProperties(string database)
        {
            // Change-tracking settings for user databases, one entry per match.
            return GetDatabaseDBChangetracking(database, false);
        }

        /// <summary>
        /// Get Database DBPermissions 
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<DBPermissions> GetDatabaseSystemDBPermissionsProperties(string database)
        {
            // Permissions for system databases; each entry holds explicit and effective lists
            // built per database user.
            return GetDatabaseDBPermissions(database, true);
        }

        /// <summary>
        /// Get Database DBPermissions 
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<DBPermissions> GetDatabaseUserDBPermissionsProperties(string database)
        {
            // Permissions for user databases; see GetDatabaseDBPermissions for how the flags are
            // derived.
            return GetDatabaseDBPermissions(database, false);
        }

        /// <summary>
        /// Get Database DBExtendedProperties 
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<DBExtendedProperties> GetDatabaseSystemDBExtendedProperties(string database)
        {
            // Extended properties of system databases, one entry per database even when it has no
            // properties.
            return GetDatabaseDBExtendedProperties(database, true);
        }

        /// <summary>
        /// Get Database DBExtendedProperties 
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<DBExtendedProperties> GetDatabaseUserDBExtendedProperties(string database)
        {
            // Extended properties of user databases.
            return GetDatabaseDBExtendedProperties(database, false);
        }

        /// <summary>
        /// Get Database DBMirroring 
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<DBMirroring> GetDatabaseSystemMirroringProperties(string database)
        {
            // Mirroring settings of system databases as text.
            return GetDatabaseDBMirroringProperties(database, true);
        }

        /// <summary>
        /// Get Database DBMirroring 
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public List<DBMirroring> GetDatabaseUserMirroringProperties(string database)
        {
            // Mirroring settings of user databases as text.
            return GetDatabaseDBMirroringProperties(database, false);
        }

        /// <summary>
        /// Get Database
        /// </summary>
        /// <param name="isSystemObject"></param>
        /// <returns></returns>
        private string[] GetDatabase(bool isSystemObject)
        {
            List<string> lstDatabase = new List<string>();

            // Tells SMO to load only IsSystemObject and Name when it fills Database objects, so
            // the loop below can read both from the initial fetch; the setting is made on the
            // shared SMO connection object and so stays in effect for later enumerations through
            // it.
            this.SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.Database), new string[] { "IsSystemObject", "Name" });

            foreach (Microsoft.SqlServer.Management.Smo.Database dbSortName in this.SMOConnection.Databases)
            {
                // Comparing the flag for equality lets one method serve both variants: true keeps
                // system databases, false keeps user databases.
                if (isSystemObject == dbSortName.IsSystemObject)
                {
                    lstDatabase.Add(dbSortName.Name);
                }
            }

            // Returns an empty array, not null, when no database matches.
            return lstDatabase.ToArray();
        }

        /// <summary>
        /// Get Database Property
        /// </summary>
        /// <param name="database"></param>
        /// <param name="isSystemObject"></param>
        /// <returns></returns>
        private List<General> GetDatabaseProperty(string database, bool isSystemObject)
        {
            List<General> lstGeneral = new List<General>();

            foreach (Microsoft.SqlServer.Management.Smo.Database db in this.SMOConnection.Databases)
            {
                // The flag filter runs before the name test, so a database with a matching name
                // but the other flag is skipped.
                if (isSystemObject == db.IsSystemObject)
                {
                    // The empty string is the value for all databases; null is not treated that
                    // way, because it does not equal string.Empty and does not equal any
                    // database's name.
                    if (database == db.Name || database == string.Empty)
                    {
                        // Each matching database yields one General built from three separately
                        // filled parts: backup dates, core database facts and maintenance
                        // settings.
                        General objSysGen = new General();
                        GeneralBackup objSysGenBackup = new GeneralBackup();
                        objSysGenBackup.LastDatabaseBackup = db.LastBackupDate;
                        objSysGenBackup.LastDatabaseLogBackup = db.LastLogBackupDate;

                        GeneralDatabase objSysGenDB = new GeneralDatabase();
                        objSysGenDB.Name = db.Name;
                        // Status is stored as the enum's name text rather than its numeric value.
                        objSysGenDB.Status = db.Status.ToString();
                        objSysGenDB.Owner = db.Owner;
                        objSysGenDB.DateCreated = db.CreateDate;
                        objSysGenDB.Size = db.Size;
                        objSysGenDB.SpaceAvailable = db.SpaceAvailable;
                        // NumberOfUsers is the count of the database's Users collection, so SMO
                        // has to enumerate that collection for every matching database.
                        objSysGenDB.NumberOfUsers = db.Users.Count;

                        GeneralMaintenance objSysGenMainten = new GeneralMaintenance();
                        // Only Collation is copied into the maintenance part.
                        objSysGenMainten.Collation = db.Collation;
                        // All three parts are attached before the entry is added, so no General
                        // from this method lacks a part.
                        objSysGen.DatabaseBackupProperty = objSysGenBackup;
                        objSysGen.DatabaseProperty = objSysGenDB;
                        objSysGen.MaintenanceProperty = objSysGenMainten;

                        lstGeneral.Add(objSysGen);
                    }
                }
            }

            // An empty list, not null, comes back when nothing matches, for example when the name
            // is misspelled.
            return lstGeneral;
        }

        /// <summary>
        /// Get Database File Property
        /// </summary>
        /// <param name="database"></param>
        /// <param name="isSystemObject"></param>
        /// <returns></returns>
        private List<Files> GetFileProperty(string database, bool isSystemObject)
        {
            List<Files> lstFiles = new List<Files>();
            
            foreach (Microsoft.SqlServer.Management.Smo.Database db in this.SMOConnection.Databases)
            {
                if (isSystemObject == db.IsSystemObject)
                {
                    if (database == db.Name || database == string.Empty)
                    {
                        // One Files object is built per database; its DatabaseFile list gathers
                        // the data files of every filegroup first and then the log files.
                        Files objSysFiles = new Files();
                        DatabaseFiles objSysFile = new DatabaseFiles();
                        objSysFiles.DatabaseName = db.Name;
                        objSysFiles.Owner = db.Owner;
                        // A new list is created for each database so that no database's file rows
                        // leak into another's entry.
                        var lstFile = new List<DatabaseFiles>();
                        // Data files belong to filegroups, so the outer loop walks filegroups and
                        // the inner loop walks their files; a database with two filegroups of one
                        // file each gives two "Rows Data" rows.
                        foreach (Microsoft.SqlServer.Management.Smo.FileGroup fileGroup in db.FileGroups)
                        {
                            foreach (Microsoft.SqlServer.Management.Smo.DataFile dataFile in fileGroup.Files)
                            {
                                // A fresh object per file is needed because each one is added to
                                // the list; reusing one instance would make every list entry the
                                // same object.
                                objSysFile = new DatabaseFiles();
                                // Path is taken from the database's PrimaryFilePath for every row,
                                // while FileName comes from the individual file.
                                objSysFile.Path = db.PrimaryFilePath;
                                objSysFile.FileName = dataFile.FileName;
                                objSysFile.InitialSize = dataFile.Size;
                                objSysFile.FileGroup = fileGroup.Name;
                                objSysFile.FileType = "Rows Data";
                                // AutoGrowth is derived from MaxSize alone: any nonzero MaxSize
                                // gives true and zero gives false, so MaxSize 1024 gives true.
                                if (dataFile.MaxSize != 0)
                                {
                                    objSysFile.AutoGrowth = true;
                                }
                                else
                                {
                                    objSysFile.AutoGrowth = false;
                                }
                                objSysFile.FileGrowth = dataFile.Growth;

                                Microsoft.SqlServer.Management.Smo.FileGrowthType fileGrowthTemp = dataFile.GrowthType;
                                // The growth type is stored as the enum member name next to the
                                // raw Growth number copied above, and that type determines how the
                                // number is read.
                                objSysFile.GrowthType = fileGrowthTemp.ToString();
                                objSysFile.MaxFileSize = dataFile.MaxSize;
                                lstFile.Add(objSysFile);
                            }
                        }

                        // Log files are in no filegroup, so they come from db.LogFiles and are
                        // appended after all data rows with an empty FileGroup and FileType "Log".
                        foreach (Microsoft.SqlServer.Management.Smo.LogFile logFile in db.LogFiles)
                        {
                            objSysFile = new DatabaseFiles();
                            objSysFile.Path = db.PrimaryFilePath;
                            objSysFile.FileName = logFile.FileName;
                            objSysFile.InitialSize = logFile.Size;
                            objSysFile.FileGroup = string.Empty;
                            objSysFile.FileType = "Log";
                            // Same rule as for data files: a nonzero MaxSize marks the log file as
                            // auto-growing.
                            if (logFile.MaxSize != 0)
                            {
                                objSysFile.AutoGrowth = true;
                            }
                            else
                            {
                                objSysFile.AutoGrowth = false;
                            }
                            objSysFile.FileGrowth = logFile.Growth;
                            Microsoft.SqlServer.Management.Smo.FileGrowthType fileGrowthTemp = logFile.GrowthType;
                            objSysFile.GrowthType = fileGrowthTemp.ToString();

                            objSysFile.MaxFileSize = logFile.MaxSize;
                            lstFile.Add(objSysFile);
                        }

                        // The file list is attached only after both loops, so a database with no
                        // files still gets an entry with an empty list.
                        objSysFiles.DatabaseFile = lstFile;
                        lstFiles.Add(objSysFiles);
                    }
                }
            }

            // One Files entry per matching database, or an empty list.
            return lstFiles;
        }

        /// <summary>
        /// Get Filegroup  
        /// </summary>
        /// <param name="database"></param>
        /// <param name="isSystemObject"></param>
        /// <returns></returns>
        private List<Filegroups> GetFilegroup(string database, bool isSystemObject)
        {
            List<Filegroups> lstFilegroups = new List<Filegroups>();
            foreach (Microsoft.SqlServer.Management.Smo.Database db in this.SMOConnection.Databases)
            {
                if (isSystemObject == db.IsSystemObject)
                {
                    if (database == db.Name || database == string.Empty)
                    {
                        // One Filegroups wrapper per database holds one Filegroupslist row per
                        // filegroup; log files are not counted because only filegroups are walked.
                        Filegroups objSysFilegroups = new Filegroups();
                        var lstFilegroup = new List<Filegroupslist>();
                        foreach (Microsoft.SqlServer.Management.Smo.FileGroup fileGroup in db.FileGroups)
                        {
                            Filegroupslist objSysFilegroup = new Filegroupslist();

                            objSysFilegroup.GroupName = fileGroup.Name;
                            // FilesCount is the number of data files in that group, so a group
                            // with two files gives 2.
                            objSysFilegroup.FilesCount = fileGroup.Files.Count;
                            objSysFilegroup.ReadOnly = fileGroup.ReadOnly;
                            // Default copies IsDefault, which marks the filegroup that new objects
                            // go to when no filegroup is named.
                            objSysFilegroup.Default = fileGroup.IsDefault;

                            lstFilegroup.Add(objSysFilegroup);
                        }

                        objSysFilegroups.Filegrouplist = lstFilegroup;
                        lstFilegroups.Add(objSysFilegroups);
                    }
                }
            }

            // Empty when no database passes both filters.
            return lstFilegroups;
        }

        /// <summary>
        /// Get Database Options
        /// </summary>
        /// <param name="database"></param>
        /// <param name="isSystemObject"></param>
        /// <returns></returns>
        private List<DBOptions> GetDatabaseOptions(string database, bool isSystemObject)
        {
            List<DBOptions> lstDBOptions = new List<DBOptions>();

            foreach (Microsoft.SqlServer.Management.Smo.Database db in this.SMOConnection.Databases)
            {
                if (isSystemObject == db.IsSystemObject)
                {
                    if (database == db.Name || database == string.Empty)
                    {
                        // The top-level fields take collation, recovery model and compatibility
                        // level, and the remaining settings come from db.DatabaseOptions split
                        // across six sub-objects.
                        DBOptions objSysDBOptions = new DBOptions();
                        objSysDBOptions.DBCollation = db.Collation;
                        Microsoft.SqlServer.Management.Smo.RecoveryModel recoveryModel = db.RecoveryModel;
                        // Enum values are stored as member names, so a Full recovery model becomes
                        // "Full".
                        objSysDBOptions.RecoveryModel = recoveryModel.ToString();
                        Microsoft.SqlServer.Management.Smo.CompatibilityLevel compatibilityLevel = db.CompatibilityLevel;
                        objSysDBOptions.CompatibilityLevel = compatibilityLevel.ToString();

                        // Read once into a local so every option below comes from the same
                        // DatabaseOptions object.
                        Microsoft.SqlServer.Management.Smo.DatabaseOptions databaseOptions = db.DatabaseOptions;

                        DBOtherOptions_Automatic objSysDBOptions_Automatic = new DBOtherOptions_Automatic();
                        DBOtherOptions_Cursor objSysDBOptions_Cursor = new DBOtherOptions_Cursor();
                        DBOtherOptions_Miscellaneous objSysDBOptions_Miscellaneous = new DBOtherOptions_Miscellaneous();
                        DBOtherOptions_Recovery objSysDBOptions_Recovery = new DBOtherOptions_Recovery();
                        DBOtherOptions_ServiceBroker objSysDBOptions_ServiceBroker = new DBOtherOptions_ServiceBroker();
                        DBOtherOptions_State objSysDBOptions_State = new DBOtherOptions_State();

                        objSysDBOptions_Automatic.AutoClose = databaseOptions.AutoClose;
                        objSysDBOptions_Automatic.AutoCreateStatistics = databaseOptions.AutoCreateStatistics;
                        objSysDBOptions_Automatic.AutoShrink = databaseOptions.AutoShrink;
                        objSysDBOptions_Automatic.AutoUpdate_Statistics = databaseOptions.AutoUpdateStatistics;
                        objSysDBOptions_Automatic.AutoUpdate_Statistics_Asynchronously = databaseOptions.AutoUpdateStatisticsAsync;

                        objSysDBOptions_Cursor.CloseCursorOnCommitEnabled = databaseOptions.CloseCursorsOnCommitEnabled;
                        // The boolean becomes the matching keyword: true gives "LOCAL" and false
                        // gives "GLOBAL".
                        if (databaseOptions.LocalCursorsDefault)
                        {
                            objSysDBOptions_Cursor.DefaultCursor = "LOCAL";
                        }
                        else
                        {
                            objSysDBOptions_Cursor.DefaultCursor = "GLOBAL";
                        }

                        objSysDBOptions_Cursor.CloseCursorOnCommitEnabled = databaseOptions.CloseCursorsOnCommitEnabled;
                        // Several target fields are named differently from their sources, for
                        // instance ANSINULLSPadingEnabled takes AnsiPaddingEnabled and
                        // CrossDatabaseOwnershipChainingEnabled takes DatabaseOwnershipChaining.
                        objSysDBOptions_Miscellaneous.ANSINULLDefault = databaseOptions.AnsiNullDefault;
                        objSysDBOptions_Miscellaneous.ANSINULLSEnabled = databaseOptions.AnsiNullsEnabled;
                        objSysDBOptions_Miscellaneous.ANSINULLSPadingEnabled = databaseOptions.AnsiPaddingEnabled;
                        objSysDBOptions_Miscellaneous.ANSINULLSWarningsEnabled = databaseOptions.AnsiWarningsEnabled;
                        objSysDBOptions_Miscellaneous.ARITHMATICAbortEnabled = databaseOptions.ArithmeticAbortEnabled;
                        objSysDBOptions_Miscellaneous.ConcentrateNullsYieldNull = databaseOptions.ConcatenateNullYieldsNull;
                        objSysDBOptions_Miscellaneous.CrossDatabaseOwnershipChainingEnabled = databaseOptions.DatabaseOwnershipChaining;
                        objSysDBOptions_Miscellaneous.DateCorrelationOptimizationEnabled = databaseOptions.DateCorrelationOptimization;
                        objSysDBOptions_Miscellaneous.NumericRoundAbort = databaseOptions.NumericRoundAbortEnabled;
                        // True gives "Forced" and false gives "Simple", the two parameterization
                        // settings.
                        if (databaseOptions.IsParameterizationForced)
                        {
                            objSysDBOptions_Miscellaneous.Parameterization = "Forced";
                        }
                        else
                        {
                            objSysDBOptions_Miscellaneous.Parameterization = "Simple";
                        }

                        objSysDBOptions_Miscellaneous.QuoteIdentifiersEnabled = databaseOptions.QuotedIdentifiersEnabled;
                        objSysDBOptions_Miscellaneous.RecirsiveTriggersEnabled = databaseOptions.RecursiveTriggersEnabled;
                        objSysDBOptions_Miscellaneous.TrustWorthy = databaseOptions.Trustworthy;
                        // VarDecimal storage format and, further down, HonorBrokerPriority are
                        // read from the Database object itself rather than from DatabaseOptions.
                        objSysDBOptions_Miscellaneous.VarDecimalStorageFormatEnabled = db.IsVarDecimalStorageFormatEnabled;

                        // pageVerify starts at the enum's zero value and is replaced at once, so
                        // only the value read from the options reaches the output, as its member
                        // name.
                        Microsoft.SqlServer.Management.Smo.PageVerify pageVerify = 0;
                        pageVerify = databaseOptions.PageVerify;

                        objSysDBOptions_Recovery.PageVerify = pageVerify.ToString();
                        objSysDBOptions_ServiceBroker.BrokerEnabled = databaseOptions.BrokerEnabled;
                        objSysDBOptions_ServiceBroker.HonorBrokerPriority = db.HonorBrokerPriority;
                        objSysDBOptions_State.DatabaseReadOnly = databaseOptions.ReadOnly;
                        // The sub-objects are attached last; each is created inside the loop, so
                        // none is shared between databases.
                        objSysDBOptions.DBOtherOption_Automatic = objSysDBOptions_Automatic;
                        objSysDBOptions.DBOtherOption_Cursor = objSysDBOptions_Cursor;
                        objSysDBOptions.DBOtherOption_Miscellaneous = objSysDBOptions_Miscellaneous;
                        objSysDBOptions.DBOtherOption_Recovery = objSysDBOptions_Recovery;
                        objSysDBOptions.DBOtherOption_ServiceBroker = objSysDBOptions_ServiceBroker;
                        objSysDBOptions.DBOtherOption_State = objSysDBOptions_State;

                        lstDBOptions.Add(objSysDBOptions);
                    }
                }
            }

            // One DBOptions per matching database.
            return lstDBOptions;
        }

        /// <summary>
        /// Get Database DBChangetracking
        /// </summary>
        /// <param name="database"></param>
        /// <param name="isSystemObject"></param>
        /// <returns></returns>
        private List<DBChangeTracking> GetDatabaseDBChangetracking(string database, bool isSystemObject)
        {
            List<DBChangeTracking> lstDBChangeTracking = new List<DBChangeTracking>();

            foreach (Microsoft.SqlServer.Management.Smo.Database db in this.SMOConnection.Databases)
            {
                if (isSystemObject == db.IsSystemObject)
                {
                    if (database == db.Name || database == string.Empty)
                    {
                        // Copies the four change-tracking settings SMO reports, keeping the
                        // retention unit as its member name next to the numeric period, for
                        // example period 2 with unit Days.
                        DBChangeTracking objSysDBChangeTracking = new DBChangeTracking();
                        objSysDBChangeTracking.Changetracking = db.ChangeTrackingEnabled;
                        objSysDBChangeTracking.Retentionperiod = db.ChangeTrackingRetentionPeriod;
                        objSysDBChangeTracking.Retentionperiodunits = db.ChangeTrackingRetentionPeriodUnits.ToString();
                        objSysDBChangeTracking.Autocleanup = db.ChangeTrackingAutoCleanUp;
                        
                        lstDBChangeTracking.Add(objSysDBChangeTracking);
                    }
                }
            }

            // Empty when nothing matches the flag and name filters.
            return lstDBChangeTracking;
        }

        /// <summary>
        /// Get Database DBPermissions
        /// </summary>
        /// <param name="database"></param>
        /// <param name="isSystemObject"></param>
        /// <returns></returns>
        private List<DBPermissions> GetDatabaseDBPermissions(string database, bool isSystemObject)
        {
            var lstDBPermissions = new List<DBPermissions>();

            foreach (Microsoft.SqlServer.Management.Smo.Database db in this.SMOConnection.Databases)
            {
                if (isSystemObject == db.IsSystemObject)
                {
                    if (database == db.Name || database == string.Empty)
                    {
                        // One DBPermissions entry per database, with the server name taken from
                        // the database's parent server and two lists filled across all of its
                        // users.
                        DBPermissions objSysDBPermissions = new DBPermissions();
                        objSysDBPermissions.Databasename = db.Name;
                        var lstExplicitPermissions = new List<Permissions.ExplicitPermissionCls>();
                        var lstEffectivePermissions = new List<Permissions.EffectivePermissionCls>();
                        var srv = db.Parent;
                        objSysDBPermissions.Servername = srv.Name;
                        // For each database user, EnumDatabasePermissions is called with that
                        // user's name as grantee, and each row it returns becomes one explicit
                        // entry.
                        foreach (Microsoft.SqlServer.Management.Smo.User dbu in db.Users)
                        {
                            foreach (Microsoft.SqlServer.Management.Smo.DatabasePermissionInfo perm in db.EnumDatabasePermissions(dbu.Name))
                            {
                                Permissions.ExplicitPermissionCls objSysExplicitPermissions = new Permissions.ExplicitPermissionCls();
                                objSysExplicitPermissions.Permission = perm.PermissionType.ToString();
                                objSysExplicitPermissions.Grantor = perm.Grantor;
                                objSysExplicitPermissions.Grant = perm.Grantee;

                                objSysExplicitPermissions.UserName = dbu.Name;
                                // The user's role names are joined with no separator, so roles
                                // db_datareader and db_datawriter give
                                // "db_datareaderdb_datawriter"; the string is rebuilt for every
                                // permission row of the same user.
                                string objects = string.Empty;
                                foreach (string item in dbu.EnumRoles())
                                {
                                    objects = objects + item;
                                }

                                objSysExplicitPermissions.ObjectType = objects;
                                // The three flags depend only on PermissionState: Grant gives
                                // Grant "1", WithGrant "0", Deny "0"; GrantWithGrant gives "0",
                                // "1", "0"; Deny gives "0", "0", "1".
                                if ((PermissionState.Grant == perm.PermissionState))
                                {
                                    // Grant was set to the grantee name above and is replaced
                                    // here, so the stored value ends up as "1" or "0".
                                    objSysExplicitPermissions.Grant = "1";
                                    Permissions.EffectivePermissionCls objSysEffectivePermissions = new Permissions.EffectivePermissionCls();
                                    objSysEffectivePermissions.Permission = perm.PermissionType.ToString();
                                    objSysEffectivePermissions.UserName = dbu.Name;
                                    objSysEffectivePermissions.ObjectType = objects;
                                    lstEffectivePermissions.Add(objSysEffectivePermissions);
                                }
                                else
                                {
                                    objSysExplicitPermissions.Grant = "0";
                                }

                                // The two state tests are separate if statements, but a row has
                                // one state, so at most one effective entry is added per row, and
                                // denied rows appear only in the explicit list.
                                if ((PermissionState.GrantWithGrant == perm.PermissionState))
                                {
                                    objSysExplicitPermissions.WithGrant = "1";
                                    Permissions.EffectivePermissionCls objSysEffectivePermissions = new Permissions.EffectivePermissionCls();
                                    objSysEffectivePermissions.Permission = perm.PermissionType.ToString();
                                    objSysEffectivePermissions.UserName = dbu.Name;
                                    objSysEffectivePermissions.ObjectType = objects;
                                    lstEffectivePermissions.Add(objSysEffectivePermissions);
                                }
                                else
                                {
                                    objSysExplicitPermissions.WithGrant = "0";
                                }

                                objSysExplicitPermissions.Deny = (perm.PermissionState == PermissionState.Deny) ? "1" : "0";
                                lstExplicitPermissions.Add(objSysExplicitPermissions);
                            }
                        }

                        // Both lists are attached after every user has been processed, so a
                        // database with no users still gets an entry with two empty lists.
                        objSysDBPermissions.EffectivePermission = lstEffectivePermissions;
                        objSysDBPermissions.ExplicitPermissions = lstExplicitPermissions;
                        lstDBPermissions.Add(objSysDBPermissions);
                    }
                }
            }

            // One DBPermissions per matching database.
            return lstDBPermissions;
        }

        /// <summary>
        /// Get Database DBExtendedProperties
        /// </summary>
        /// <param name="database"></param>
        /// <param name="isSystemObject"></param>
        /// <returns></returns>
        private List<DBExtendedProperties> GetDatabaseDBExtendedProperties(string database, bool isSystemObject)
        {
            List<DBExtendedProperties> lstDBExtendedProperties = new List<DBExtendedProperties>();
            foreach (Microsoft.SqlServer.Management.Smo.Database db in this.SMOConnection.Databases)
            {
                if (isSystemObject == db.IsSystemObject)
                {
                    if (database == db.Name || database == string.Empty)
                    {
                        // Builds one entry per database with its name, its collation and one name
                        // and value row per extended property.
                        DBExtendedProperties objSysDBExtendedProperties = new DBExtendedProperties();
                        List<DBExtendedProperties.ExtPropertiesCls> lstPropertiesCls = new List<DBExtendedProperties.ExtPropertiesCls>();
                        objSysDBExtendedProperties.DatabaseName = db.Name;
                        objSysDBExtendedProperties.Collation = db.Collation;
                        foreach (Microsoft.SqlServer.Management.Smo.ExtendedProperty extendedProperty in db.ExtendedProperties)
                        {
                            DBExtendedProperties.ExtPropertiesCls objSysExtPropertiesCls = new DBExtendedProperties.ExtPropertiesCls();
                            objSysExtPropertiesCls.Name = extendedProperty.Name;
                            // Values are turned into text with ToString, so non-string values
                            // appear in their default text form.
                            objSysExtPropertiesCls.Value = extendedProperty.Value.ToString();
                            lstPropertiesCls.Add(objSysExtPropertiesCls);
                        }

                        objSysDBExtendedProperties.ExtProperties = lstPropertiesCls;
                        lstDBExtendedProperties.Add(objSysDBExtendedProperties);
                    }
                }
            }

            // Each matching database appears once, even when its property list is empty.
            return lstDBExtendedProperties;
        }

        /// <summary>
        /// Get Database DBMirroring
        /// </summary>
        /// <param name="database"></param>
        /// <param name="isSystemObject"></param>
        /// <returns></returns>
        private List<DBMirroring> GetDatabaseDBMirroringProperties(string database, bool isSystemObject)
        {
            List<DBMirroring> lstDBMirroring = new List<DBMirroring>();
            foreach (Microsoft.SqlServer.Management.Smo.Database db in this.SMOConnection.Databases)
            {
                if (isSystemObject == db.IsSystemObject)
                {
                    if (database == db.Name || database == string.Empty)
                    {
                        // Each mirroring property is reduced to its ToString text: Principle takes
                        // MirroringPartner, Mirror takes MirroringPartnerInstance, Witness takes
                        // MirroringWitness and OperatingMode takes MirroringSafetyLevel.
                        DBMirroring objSysDBMirroring = new DBMirroring();
                        objSysDBMirroring.Principle = db.MirroringPartner.ToString();
                        objSysDBMirroring.Mirror = db.MirroringPartnerInstance.ToString();
                        objSysDBMirroring.Witness = db.MirroringWitness.ToString();
                        objSysDBMirroring.OperatingMode = db.MirroringSafetyLevel.ToString();
                        objSysDBMirroring.Status = db.MirroringStatus.ToString();
                        lstDBMirroring.Add(objSysDBMirroring);
                    }
                }
            }

            // One DBMirroring per matching database.
            return lstDBMirroring;
        }

        
        /// <summary>
        /// Database Test Case
        /// </summary>
        public void Test()
        {
            // Looks up the database named "pubs" on the connection, then builds in memory a table
            // "test1" in schema dbo with one VarChar(50) column named Col.
            Microsoft.SqlServer.Management.Smo.Database db = this.SMOConnection.Databases["pubs"];
            Microsoft.SqlServer.Management.Smo.Table tbCities = new Smo.Table(db, "test1");
            tbCities.Schema = "dbo";
            Microsoft.SqlServer.Management.Smo.Column colCity = new Column(tbCities, "Col", DataType.VarChar(50));
            tbCities.Columns.Add(colCity);
            // Create sends the definition to the server, so each call changes that database's
            // schema; the lines before it only build the object.
            tbCities.Create();
        }
    }
}
