/*
 * Reads and changes SQL Server tables through SMO, translating SMO objects into the DataContract
 * types and building SMO objects from them. Nearly every method first resolves the database,
 * falling back to the inherited default when the name is null or empty. It then finds the table by
 * name, qualified by schema when one is given. Readers often call SetDefaultInitFields first so
 * SMO loads the listed properties in its initial collection query. CreateTable, AlterTable and
 * DropTable run inside a transaction on the shared connection context. With script set, they
 * switch that context to capture mode, return the captured SQL, then clear the capture and restore
 * normal execution in their finally blocks.
 */
using DTC = BrideDex.Wrapper.Sql.DataContract;
using MS = Microsoft.SqlServer.Management.Smo;
using BrideDex.Aura.Instruments;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
namespace BrideDex.Wrapper.Sql
{
	/// <summary>
	/// Database and SMOConnection, used throughout, are inherited from DatabaseInfo.
	/// </summary>
	public class Table : DatabaseInfo
	{
		public Table(SqlConnection connection, string database = null):base(connection, database) { }
		public string[][] GetSystemTables(string database = null) => GetTable(database, true);
		public string[][] GetUserTables(string database = null) => GetTable(database);
		/// <summary>
		/// Resolves the optional database name before the overload below filters its tables.
		/// </summary>
		private string[][] GetTable(string database, bool isSystemObject = false) => GetTable(string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database], isSystemObject);

		private string[][] GetTable(MS::Database database, bool isSystemObject = false)
		{
			List<string[]> lstTables = new List<string[]>();
			// Preloads only the three properties the loop reads, so SMO fetches them with the
			// collection rather than table by table.
			SMOConnection.SetDefaultInitFields(typeof(MS::Table), nameof(MS::Table.IsSystemObject), nameof(MS::Table.Schema), nameof(MS::Table.Name));
			foreach (MS::Table table in database.Tables)
			{
				// One method serves both lists: isSystemObject true keeps system tables, false
				// keeps user tables.
				if (table.IsSystemObject.Equals(isSystemObject))
					lstTables.Add(new string[] { table.Schema, table.Name });
			}

			return lstTables.ToArray();
		}

		public string GetScript(string table, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			// Without a schema the table is looked up by name alone; otherwise name and schema
			// together select it. The same lookup recurs in the methods below.
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			// Script yields the table's statements as a StringCollection, which
			// Conversion.ToString turns into the returned text.
			return Conversion.ToString(sqlTable.Script());
		}

		public DTC.Table.Properties GetProperties(string database, string table = null, string schema = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			// The four sections are attached to tableProperties first and filled afterwards
			// through the same references.
			DTC.Table.Properties tableProperties = new();
			DTC.Table.General general = new();
			DTC.Table.ChangeTracking changeTracking = new();
			DTC.Table.Storage storage = new();
			List<DTC.ExtendedProperty> extendedProperties = new();

			tableProperties.General = general;
			tableProperties.ChangeTracking = changeTracking;
			tableProperties.Storage = storage;
			tableProperties.ExtendedProperties = extendedProperties;

			general.CreateDate = sqlTable.CreateDate;
			general.Schema = sqlTable.Schema;
			general.IsSystemObject = sqlTable.IsSystemObject;
			general.ANSINulls = sqlTable.AnsiNullsStatus;
			general.QuotedIdentifiers = sqlTable.QuotedIdentifierStatus;
			general.Replicated = sqlTable.Replicated;
			// Database-level values come from the resolved database: its name, its owner as User
			// and its collation. The server name comes from the connection.
			general.Database = tempDatabase.Name;
			general.Server = SMOConnection.Name;
			general.User = tempDatabase.Owner;
			general.Name = sqlTable.Name;
			general.Collations = tempDatabase.Collation;

			changeTracking.IsEnabled = sqlTable.ChangeTrackingEnabled;
			changeTracking.TrackColumnsUpdated = sqlTable.TrackColumnsUpdatedEnabled;

			storage.IsPartitioned = sqlTable.HasCompressedPartitions;
			storage.CompressionType = sqlTable.FileStreamPartitionScheme;
			storage.FileGroup = sqlTable.FileGroup;
			storage.FileStreamFileGroup = sqlTable.FileStreamFileGroup;
			storage.VarDecimalEnabled = sqlTable.IsVarDecimalStorageFormatEnabled;
			storage.IndexSpace = sqlTable.IndexSpaceUsed;
			storage.RowCount = sqlTable.RowCount;
			storage.DataSpace = sqlTable.DataSpaceUsed;

			// Each extended property becomes a name and value pair, the value converted with
			// ToString.
			foreach (MS::ExtendedProperty item in sqlTable.ExtendedProperties)
			{
				DTC.ExtendedProperty ep = new();
				ep.Name = item.Name;
				ep.Value = item.Value.ToString();
				extendedProperties.Add(ep);
			}

			// Each SMO permission entry on the table becomes one DTC.Permission through
			// Utilities.Prmission.GetPermission.
			tableProperties.Permissions = sqlTable.EnumObjectPermissions().Select<MS::ObjectPermissionInfo, DTC.Permission>(a => Utilities.Prmission.GetPermission(a)).ToList();
			return tableProperties;
		}

		public List<DTC.Table.ColumnProperties> GetColumProperties(string table, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			// Loads every column property up front, because CreateColumProperties reads most of
			// them for each column.
			SMOConnection.SetDefaultInitFields(typeof(MS::Column), true);
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			List<DTC.Table.ColumnProperties> columnProperties = new();
			foreach (MS::Column column in sqlTable.Columns)
			{
				columnProperties.Add(CreateColumProperties(column));
			}
			return columnProperties;
		}

		/// <summary>
		/// Looks for the key among the indexes first, which covers primary and unique keys, and
		/// searches the foreign keys only when no index matched. Names compare case-sensitively;
		/// with no match the script collection stays empty.
		/// </summary>
		public string GetKeyScript(string key, string table, string schema = null, string database = null)
		{
			StringCollection scrpt = new();
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			foreach (MS::Index item in sqlTable.Indexes)
			{
				if (item.Name == key)
				{
					scrpt = item.Script();
					break;
				}

			}
			// An empty collection means no index carried the name, so the foreign keys are tried
			// next.
			if (scrpt.Count == 0)
			{
				foreach (MS::ForeignKey item in sqlTable.ForeignKeys)
				{
					if (item.Name == key)
					{
						scrpt = item.Script();
						break;
					}
				}
			}
			return Conversion.ToString(scrpt);
		}

		public string[] GetKeys(string table, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			// Preloads just the properties the two loops below read.
			SMOConnection.SetDefaultInitFields(typeof(MS::Index), nameof(MS::Index.IndexKeyType), nameof(MS::Index.Name));
			SMOConnection.SetDefaultInitFields(typeof(MS::ForeignKey), nameof(MS::ForeignKey.Name));
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			List<string> lstKeys = new();
			foreach (MS::Index item in sqlTable.Indexes)
			{
				// Only primary and unique key indexes count as keys here; plain indexes are
				// skipped. Foreign keys are appended afterwards, so the array lists index keys
				// first.
				if (item.IndexKeyType == MS::IndexKeyType.DriPrimaryKey || item.IndexKeyType == MS::IndexKeyType.DriUniqueKey)
					lstKeys.Add(item.Name);
			}
			foreach (MS::ForeignKey item in sqlTable.ForeignKeys)
			{
				lstKeys.Add(item.Name);
			}
			return lstKeys.ToArray();
		}

		public string GetConstraintScript(string constraint, string table, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			// Only CHECK constraints are searched, matching the list GetConstraints returns.
			return Conversion.ToString(sqlTable.Checks[constraint].Script());
		}

		public string[] GetConstraints(string table, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			SMOConnection.SetDefaultInitFields(typeof(MS::Check), nameof(MS::Check.Name));
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			List<string> ls = new List<string>();
			foreach (MS::Check item in sqlTable.Checks)
			{
				ls.Add(item.Name);
			}
			return ls.ToArray();
		}

		public string GetTriggerScript(string trigger, string table, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			// Scripts the trigger found by name in the table's Triggers collection.
			return Conversion.ToString(sqlTable.Triggers[trigger].Script());
		}

		public string[] GetTriggers(string table, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			SMOConnection.SetDefaultInitFields(typeof(MS::Trigger), nameof(MS::Trigger.Name));
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			List<string> ls = new List<string>();
			foreach (MS::Trigger item in sqlTable.Triggers)
			{
				ls.Add(item.Name);
			}
			return ls.ToArray();
		}

		public string GetIndexeScript(string indexname, string table, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			// Scripts the index found by name in the table's Indexes collection.
			return Conversion.ToString(sqlTable.Indexes[indexname].Script());
		}

		public List<DTC.Table.Index> GetIndexes(string table, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			// Preloads the name and the two flags that the loop copies into each entry.
			SMOConnection.SetDefaultInitFields(typeof(MS::Index), nameof(MS::Index.Name), nameof(MS::Index.IsUnique), nameof(MS::Index.IsClustered));
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			List<DTC.Table.Index> indexes = new List<DTC.Table.Index>();

			foreach (MS::Index index in sqlTable.Indexes)
			{
				DTC.Table.Index userIndex = new DTC.Table.Index()
				{
					Name = index.Name,
					Unique = index.IsUnique,
					Clustered = index.IsClustered,
				};

				indexes.Add(userIndex);
			}
			return indexes;
		}

		/// <summary>
		/// Returns an empty string when no statistic carries the name. The loop does not stop at a
		/// match, so if several matched, the last one's script would be kept.
		/// </summary>
		public string GetStatisticScript(string staname, string table, string schema = null, string database = null)
		{
			string scrpt = string.Empty;
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];

			foreach (MS::Statistic item in sqlTable.Statistics)
			{
				if (item.Name == staname)
				{
					scrpt = Conversion.ToString(item.Script());
				}
			}

			return scrpt;
		}
		/// <summary>
		/// Each statistic becomes one entry with its options and the full properties of every
		/// column it covers.
		/// </summary>
		public List<DTC.Table.Statistic> GetStatistics(string table, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			List<DTC.Table.Statistic> st = new();
			foreach (MS::Statistic item in sqlTable.Statistics)
			{
				DTC.Table.Statistic dTTTTd = new DTC.Table.Statistic();
				dTTTTd.FileGroup = item.FileGroup;
				// Name holds the table's name; the statistic's own name goes into StatisticsName,
				// which is the field the bridge lists.
				dTTTTd.Name = sqlTable.Name;
				dTTTTd.FilterDefinition = item.FilterDefinition;
				dTTTTd.IsAutoCreated = item.IsAutoCreated;
				dTTTTd.IsFromIndexCreation = item.IsFromIndexCreation;
				// DateTime.MinValue is treated as never updated and shown as (never); any other
				// time uses its default string form.
				if (item.LastUpdated != DateTime.MinValue)
					dTTTTd.LastUpdated = item.LastUpdated.ToString();
				else
					dTTTTd.LastUpdated = "(never)";
				dTTTTd.NoAutomaticRecomputation = item.NoAutomaticRecomputation;
				dTTTTd.Columns = new();
				dTTTTd.StatisticsName = item.Name;
				foreach (MS::StatisticColumn x in item.StatisticColumns)
				{
					// Statistic columns are resolved by name against the table's columns and
					// passed through CreateColumProperties, so they carry the same fields as
					// GetColumProperties returns.
					dTTTTd.Columns.Add(CreateColumProperties(sqlTable.Columns[x.Name]));
				}
				st.Add(dTTTTd);
			}

			return st;
		}
		/// <summary>
		/// Copies one SMO column into a ColumnProperties. DataType holds the SqlDataType enum name,
		/// the form SetColumn parses back. OldName starts equal to Name, so AlterTable can match an
		/// edited row to this column.
		/// </summary>
		DTC.Table.ColumnProperties CreateColumProperties(MS::Column column) => new DTC.Table.ColumnProperties()
		{
			Name = column.Name,
			DataType = column.DataType.SqlDataType.ToString(),
			SystemType = column.DataType.Name,
			PrimaryKey = column.InPrimaryKey,
			AllowNulls = column.Nullable,
			IsComputed = column.Computed,
			ComputedText = column.ComputedText,
			Identity = column.Identity,
			IdentitySeed = column.IdentitySeed,
			IdentityIncrement = column.IdentityIncrement,
			DefaultBinding = column.Default,
			DefaultSchema = column.DefaultSchema,
			Rule = column.Rule,
			RuleSchema = column.RuleSchema,
			Length = column.DataType.MaximumLength,
			Collation = column.Collation,
			NumericPrecison = column.DataType.NumericPrecision,
			NumericScale = column.DataType.NumericScale,
			IsSparse = column.IsSparse,
			IsColumnSet = column.IsColumnSet,
			ANSIPaddingStatus = column.AnsiPaddingStatus,
			FullText = column.IsFullTextIndexed,
			NotForReplication = column.NotForReplication,
			OldName = column.Name
		};

		/// <summary>
		/// Gathers one column's extended properties into a single entry. The first property adds
		/// the entry and later ones only extend its list. A column with none still yields one entry
		/// with an empty list, so for an existing column the result always has exactly one element.
		/// </summary>
		public List<DTC.DBExtendedProperties> GetColumnExtendProperties(string table, string schema = null, string database = null, string columnname = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];

			List<DTC.DBExtendedProperties> dBExtendedProperties = new List<DTC.DBExtendedProperties>();
			List<DTC.DBExtendedProperties.ExtPropertiesCls> extPropertiesCls = new List<DTC.DBExtendedProperties.ExtPropertiesCls>();
			DTC.DBExtendedProperties d = new DTC.DBExtendedProperties();
			DTC.DBExtendedProperties.ExtPropertiesCls dTCls = new DTC.DBExtendedProperties.ExtPropertiesCls();
			MS::Column column = sqlTable.Columns[columnname];

			foreach (MS::ExtendedProperty item in column.ExtendedProperties)
			{
				d.DatabaseName = tempDatabase.Name;

				d.Collation = tempDatabase.Collation;
				dTCls.Name = item.Name;
				dTCls.Value = item.Value.ToString();
				extPropertiesCls.Add(new DTC.DBExtendedProperties.ExtPropertiesCls() { Name = dTCls.Name, Value = dTCls.Value });
				// Only the first property adds an entry; the list that entry holds keeps growing
				// as later properties are appended.
				if (dBExtendedProperties.Count == 0)
					dBExtendedProperties.Add(new DTC.DBExtendedProperties
					{
						DatabaseName = d.DatabaseName,
						Collation = d.Collation,

						ExtProperties = extPropertiesCls
					});
			}
			// A column without extended properties still yields one entry carrying the database
			// name and collation.
			if (column.ExtendedProperties.Count == 0)
			{
				d.DatabaseName = tempDatabase.Name;

				d.Collation = tempDatabase.Collation;
				dBExtendedProperties.Add(new DTC.DBExtendedProperties
				{
					DatabaseName = d.DatabaseName,
					Collation = d.Collation,
					ExtProperties = extPropertiesCls
				});
			}
			return dBExtendedProperties;
		}


		/// <summary>
		/// Fills one IndexGeneral from the table's indexes. With an index name only that index is
		/// read. With null, every index is read in turn: the scalar fields keep the last index's
		/// values and the grid collects key columns of all of them. For A on Id and B on Name,
		/// Date, IndexName ends as B and the grid has three rows. With no match the result keeps
		/// its defaults and an empty grid.
		/// </summary>
		public DTC.IndexGeneral GetIndexGeneralProperties(string table = null, string schema = null, string database = null, string indexname = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			DTC.IndexGeneral generalProperties = new DTC.IndexGeneral();
			DTC.IndexKeyColumns indexKeyColumns = new DTC.IndexKeyColumns();
			List<DTC.IndexKeyColumns> IKC = new List<DTC.IndexKeyColumns>();
			DataTable dt = new DataTable();
			foreach (MS::Index index in sqlTable.Indexes)
			{
				if (indexname != null && index.Name != indexname)
					continue;
				generalProperties.TableName = sqlTable.Name;
				generalProperties.IndexName = index.Name;
				// Checks run in order: clustered first, then spatial, then XML, which is labelled
				// Primary XML; anything else is Non Clustered.
				if (index.IsClustered.Equals(true))
					generalProperties.IndexType = "Clustered";
				else if (index.IsSpatialIndex.Equals(true))
					generalProperties.IndexType = "Spatial";

				else if (index.IsXmlIndex.Equals(true))
					generalProperties.IndexType = "Primary XML";
				else
					generalProperties.IndexType = "Non Clustered";

				if (index.IsUnique.Equals(true))
					generalProperties.IsUnique = true;
				else
					generalProperties.IsUnique = false;

				foreach (MS::IndexedColumn item in index.IndexedColumns)
				{
					// indexKeyColumns is scratch reused for every column; a fresh copy goes into
					// IKC so later columns do not overwrite earlier ones.
					indexKeyColumns.Name = item.Name;
					if (item.Descending.Equals(true))
						indexKeyColumns.SortOrder = "Descending";
					else
						indexKeyColumns.SortOrder = "Ascending";
					// The indexed column is resolved against the table to read its type, length,
					// identity and nullability.
					MS::Column col = sqlTable.Columns[item.Name];
					indexKeyColumns.Size = col.DataType.MaximumLength;
					indexKeyColumns.DataType = col.DataType.ToString();
					if (col.Identity.Equals(true))
						indexKeyColumns.Identity = "Yes";
					else
						indexKeyColumns.Identity = "No";
					if (col.Nullable.Equals(true))
						indexKeyColumns.AllowNull = "Yes";
					else
						indexKeyColumns.AllowNull = "No";
					IKC.Add(new DTC.IndexKeyColumns
					{
						Name = indexKeyColumns.Name,
						DataType = indexKeyColumns.DataType,
						Size = indexKeyColumns.Size,
						Identity = indexKeyColumns.Identity,
						AllowNull = indexKeyColumns.AllowNull,
						SortOrder = indexKeyColumns.SortOrder
					});
				}

				// The grid's columns are created once, on the first index read; all are
				// string-typed, so Size is stored as text.
				if (dt.Columns.Count == 0)
				{
					DataColumn Columnname = new DataColumn("Name", System.Type.GetType("System.String"));
					DataColumn ColmnSort_Order = new DataColumn("Sorting Order", System.Type.GetType("System.String"));
					DataColumn ColmnDataType = new DataColumn("Data Type", System.Type.GetType("System.String"));
					DataColumn ColmnSize = new DataColumn("Size", System.Type.GetType("System.String"));
					DataColumn ColmnIdentity = new DataColumn("Identity", System.Type.GetType("System.String"));
					DataColumn ColmnAllowNulls = new DataColumn("Allow Nulls", System.Type.GetType("System.String"));
					dt.Columns.Add(Columnname);
					dt.Columns.Add(ColmnSort_Order);
					dt.Columns.Add(ColmnDataType);
					dt.Columns.Add(ColmnSize);
					dt.Columns.Add(ColmnIdentity);
					dt.Columns.Add(ColmnAllowNulls);
				}
				foreach (DTC.IndexKeyColumns item in IKC)
				{
					DataRow dr = dt.NewRow();
					dr["Name"] = item.Name;
					dr["Sorting Order"] = item.SortOrder;
					dr["Data Type"] = item.DataType.ToString();
					dr["Size"] = item.Size;
					dr["Identity"] = item.Identity;
					dr["Allow Nulls"] = item.AllowNull;
					dt.Rows.Add(dr);
				}
				// IKC is cleared so the next index adds only its own key columns to the grid.
				IKC.Clear();
			}
			generalProperties.IndexKeyColumns = dt;
			return generalProperties;
		}

		/// <summary>
		/// Same selection as GetIndexGeneralProperties: a named index alone, or with null every
		/// index in turn, each overwriting the previous values so the last one wins. With no match
		/// the default options are returned.
		/// </summary>
		public DTC.IndexOptions GetIndexOptionsProperties(string table = null, string schema = null, string database = null, string indexname = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			DTC.IndexOptions op = new DTC.IndexOptions();

			foreach (MS::Index item in sqlTable.Indexes)
			{
				if (indexname != null && item.Name != indexname)
					continue;
				op.IsIgnoreDuplicateValues = item.IgnoreDuplicateKeys;
				// SMO exposes these as negative flags and each is inverted into a positive one, so
				// DisallowPageLocks true gives IsPageLocks false.
				if (item.NoAutomaticRecomputation.Equals(true))
					op.IsAutomaticallyRecompute = false;
				else
					op.IsAutomaticallyRecompute = true;
				if (item.DisallowPageLocks.Equals(true))
					op.IsPageLocks = false;
				else
					op.IsPageLocks = true;
				if (item.DisallowRowLocks.Equals(true))
					op.IsRowLocks = false;
				else
					op.IsRowLocks = true;
				op.IsStoreInertmediateResults = item.SortInTempdb;
				// A fill factor above 0 is reported as set, with its value; anything else is
				// reported as not set, with 0.
				if (item.FillFactor > 0)
				{
					op.IsSetFactor = true;
					op.SetFactor = item.FillFactor;
				}
				else
				{
					op.IsSetFactor = false;
					op.SetFactor = 0;
				}
				op.IsAllowPadIndex = item.PadIndex;
				op.IsOnline = item.OnlineIndexOperation;
				// Parallelism above 0 is kept as is; anything else becomes 0.
				if (item.MaximumDegreeOfParallelism > 0)
					op.MaximumParallelism = item.MaximumDegreeOfParallelism;
				else
					op.MaximumParallelism = 0;
				op.IsUseIndex = item.IsIndexOnTable;
			}
			return op;
		}

		/// <summary>
		/// Collects extended properties of the table's indexes. Each property of each index adds
		/// one entry, and each index without properties adds one entry too. An index with two
		/// properties and one with none therefore give three entries, all tagged with the database
		/// name and collation.
		/// </summary>
		public List<DTC.DBExtendedProperties> GetTableViewExtendProperties(string table = null, string schema = null, string database = null)
		{
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];

			List<DTC.DBExtendedProperties> dBExtendedProperties = new List<DTC.DBExtendedProperties>();
			List<DTC.DBExtendedProperties.ExtPropertiesCls> extPropertiesCls = new List<DTC.DBExtendedProperties.ExtPropertiesCls>();
			DTC.DBExtendedProperties d = new DTC.DBExtendedProperties();
			DTC.DBExtendedProperties.ExtPropertiesCls dTCls = new DTC.DBExtendedProperties.ExtPropertiesCls();
			foreach (MS::Index item in sqlTable.Indexes)
			{

				foreach (MS::ExtendedProperty item1 in item.ExtendedProperties)
				{
					d.DatabaseName = tempDatabase.Name;

					d.Collation = tempDatabase.Collation;
					dTCls.Name = item1.Name;
					dTCls.Value = item1.Value.ToString();
					extPropertiesCls.Add(new DTC.DBExtendedProperties.ExtPropertiesCls() { Name = dTCls.Name, Value = dTCls.Value });
					dBExtendedProperties.Add(new DTC.DBExtendedProperties
					{
						DatabaseName = d.DatabaseName,
						Collation = d.Collation,

						ExtProperties = extPropertiesCls
					});
				}
				if (item.ExtendedProperties.Count == 0)
				{
					d.DatabaseName = tempDatabase.Name;

					d.Collation = tempDatabase.Collation;
					dBExtendedProperties.Add(new DTC.DBExtendedProperties
					{
						DatabaseName = d.DatabaseName,
						Collation = d.Collation,
						ExtProperties = extPropertiesCls
					});
				}
			}
			return dBExtendedProperties;
		}
		
		/// <summary>
		/// Drops the table inside a transaction. With script set, the connection is in capture
		/// mode, so the drop is recorded instead of executed and the captured text replaces the
		/// success message.
		/// </summary>
		public string DropTable(string table, bool script = false, string schema = null, string database = null)
		{
			string message = "Table Dropped Successfully";
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			MS::Table sqlTable;
			if (string.IsNullOrEmpty(schema))
				sqlTable = tempDatabase.Tables[table];
			else
				sqlTable = tempDatabase.Tables[table, schema];
			// Capture mode is switched on before the transaction starts, so the drop goes to the
			// capture buffer.
			if (script)
				SMOConnection.ConnectionContext.SqlExecutionModes = Microsoft.SqlServer.Management.Common.SqlExecutionModes.CaptureSql;
			try
			{
				SMOConnection.ConnectionContext.BeginTransaction();
				sqlTable.Drop();
				SMOConnection.ConnectionContext.CommitTransaction();
				// The captured text is read here, before the finally block clears it.
				if (script)
					message = Conversion.ToString(SMOConnection.ConnectionContext.CapturedSql.Text);
			}
			catch (Exception ex)
			{
				// On failure the transaction is rolled back and the exception is passed on to the
				// caller.
				SMOConnection.ConnectionContext.RollBackTransaction();
				throw ex;
			}
			finally
			{
				// Clearing the capture and restoring ExecuteSql matters because the connection
				// context is shared; left in capture mode, later changes through it would be
				// recorded and not run.
				if (script)
				{
					SMOConnection.ConnectionContext.CapturedSql.Clear();
					SMOConnection.ConnectionContext.SqlExecutionModes = Microsoft.SqlServer.Management.Common.SqlExecutionModes.ExecuteSql;
				}
			}
			return message;
		}

		/// <summary>
		/// Applies one ColumnProperties to an SMO column. The type name is parsed ignoring case, so
		/// lower-case names from GetSqlDataTypes work; an unknown name throws ArgumentException.
		/// </summary>
		private void SetColumn(DTC.Table.ColumnProperties columnProperties, MS::Column sqlColumn)
		{
			MS::SqlDataType type = (MS::SqlDataType)Enum.Parse(typeof(MS::SqlDataType), columnProperties.DataType, true);
			MS::DataType sqlType = new MS::DataType(type);
			switch (type)
			{
				// Only these character and binary types take Length; other types keep the size
				// that new DataType gives them.
				case MS::SqlDataType.Char:
				case MS::SqlDataType.NChar:
				case MS::SqlDataType.NText:
				case MS::SqlDataType.NVarChar:
				case MS::SqlDataType.VarBinary:
				case MS::SqlDataType.VarChar:
					sqlType.MaximumLength = columnProperties.Length;
					break;
				case MS::SqlDataType.Decimal:
					// SMO's Decimal and Numeric factories take scale first and precision second,
					// so decimal(10, 2) comes from NumericPrecison 10 and NumericScale 2.
					sqlType = MS::DataType.Decimal(columnProperties.NumericScale, columnProperties.NumericPrecison);
					break;
				case MS::SqlDataType.Numeric:
					sqlType = MS::DataType.Numeric(columnProperties.NumericScale, columnProperties.NumericPrecison);
					break;
			}
			sqlColumn.DataType = sqlType;
			sqlColumn.Nullable = columnProperties.AllowNulls;
			// An empty Default leaves the column's existing Default as it was.
			if (!string.IsNullOrEmpty(columnProperties.Default))
				sqlColumn.Default = columnProperties.Default;
			sqlColumn.Identity = columnProperties.Identity;
			// Seed and increment are set only for identity columns, and an increment of 0 or less
			// becomes 1.
			if (columnProperties.Identity)
			{
				sqlColumn.IdentitySeed = columnProperties.IdentitySeed;
				sqlColumn.IdentityIncrement = columnProperties.IdentityIncrement <= 0 ? 1 : columnProperties.IdentityIncrement;
			}
		}

		/// <summary>
		/// Brings an existing table in line with the edited column list inside one transaction. The
		/// order matters. The primary key is dropped before columns it may cover are removed or
		/// changed. Columns are then removed, renamed or altered, new ones added and the table
		/// altered. Only after that is a new primary key created, over columns that now exist.
		/// </summary>
		public string AlterTable(string table, List<DTC.Table.ColumnProperties> newColumns, bool script = false, string schema = null,
			string database = null)
		{
			string message = "Table Altered Successfully";
			if (script)
				SMOConnection.ConnectionContext.SqlExecutionModes = Microsoft.SqlServer.Management.Common.SqlExecutionModes.CaptureSql;
			try
			{
				// Preloads full column data plus the table and index properties that the steps
				// below read.
				SMOConnection.SetDefaultInitFields(typeof(MS::Column), true);
				SMOConnection.SetDefaultInitFields(typeof(MS::Table), nameof(MS::Table.IsSystemObject), nameof(MS::Table.Schema), nameof(MS::Table.Name));
				SMOConnection.SetDefaultInitFields(typeof(MS::Index), nameof(MS::Index.IndexKeyType));
				SMOConnection.ConnectionContext.BeginTransaction();
				MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
				MS::Table sqlTable = string.IsNullOrEmpty(schema) ? tempDatabase.Tables[table] : tempDatabase.Tables[table, schema];
				// Snapshot of the columns as they are now, built with CreateColumProperties so it
				// lines up field by field with the incoming list.
				var existColumns = sqlTable.Columns.Cast<MS::Column>().Select(column => CreateColumProperties(column)).ToList();
				string exPkColumn = string.Empty;
				// Primary key signatures are column names joined with a dash; the new side uses
				// OldName when set, so a renamed key column still matches. With existing key Id
				// and the grid marking Id plus a new Code, Id is compared with Id-Code, ignoring
				// case, and the key is rebuilt.
				string[] exPkColumns = existColumns.Where(a => a.PrimaryKey).Select(a => a.Name).ToArray();
				if (exPkColumns.Any())
					exPkColumn = string.Join("-", exPkColumns);
				string newPkColumn = string.Empty;
				string[] newPkColumns = newColumns.Where(a => a.PrimaryKey).Select(a => string.IsNullOrEmpty(a.OldName) ? a.Name : a.OldName).ToArray();
				if (newPkColumns.Any())
					newPkColumn = string.Join("-", newPkColumns);
				MS::Index tempIdx = sqlTable.Indexes.Cast<MS::Index>().FirstOrDefault(tidx => tidx.IndexKeyType == MS::IndexKeyType.DriPrimaryKey);
				// The current primary key index, if any, is dropped only when the two signatures
				// differ.
				if (tempIdx != null && !exPkColumn.Equals(newPkColumn, StringComparison.OrdinalIgnoreCase))
					tempIdx.Drop();

				//Delete columns
				foreach (DTC.Table.ColumnProperties column in existColumns.Where(a => !newColumns.Any(b => b.OldName != null && b.OldName.Equals(a.Name, StringComparison.OrdinalIgnoreCase))))
					sqlTable.Columns[column.Name].Drop();

				//Edit existing columns
				foreach (var mapping in existColumns.Join(newColumns, a => a.Name, a => a.OldName, (a, b) => new { Existing = a, New = b })
					.Where(a => a.Existing.Compare(a.New, false)).Select(b => b))
				{
					// Before this loop, each existing column that no row names as its OldName,
					// compared ignoring case, has been dropped. Pairs here come from an exact join
					// of existing names to OldName, kept where Compare with false reports true.
					MS::Column column = sqlTable.Columns[mapping.New.OldName];
					// Renames only when the name differs beyond letter case; a change of case
					// alone is not applied.
					if (!mapping.New.Name.Equals(mapping.New.OldName, StringComparison.OrdinalIgnoreCase))
						column.Rename(mapping.New.Name);
					// Type, nullability, default and identity are reapplied only when Compare with
					// true reports true.
					if (mapping.Existing.Compare(mapping.New, true))
						SetColumn(mapping.New, column);
				}

				//Add New Columns
				foreach (DTC.Table.ColumnProperties column in newColumns.Where(a => string.IsNullOrEmpty(a.OldName) && !existColumns.Any(b => b.Name.Equals(a.Name, StringComparison.OrdinalIgnoreCase))))
				{
					// Rows with an empty OldName whose name matches no existing column, ignoring
					// case, are created here and configured through SetColumn.
					MS::Column sqlColumn = new MS::Column(sqlTable, column.Name);
					sqlTable.Columns.Add(sqlColumn);
					SetColumn(column, sqlColumn);
				}

				// Alter sends the accumulated column changes to the server.
				sqlTable.Alter();
				// The key is recreated after Alter because its columns, renamed or new, must exist
				// first. It is named PK_ plus the table and uses the rows' current names in list
				// order.
				if (exPkColumn.Equals(newPkColumn, StringComparison.OrdinalIgnoreCase) == false)
				{
					// When no row is flagged as key any more, the old key was already dropped and
					// none is created.
					if (newColumns.Any(a => a.PrimaryKey))
					{
						MS::Index idx = new MS::Index(sqlTable, "PK_" + table);
						idx.IndexKeyType = MS::IndexKeyType.DriPrimaryKey;
						foreach (string column in newColumns.Where(a => a.PrimaryKey).Select(a => a.Name))
						{
							MS::IndexedColumn idxColumn = new MS::IndexedColumn(idx, column);
							idx.IndexedColumns.Add(idxColumn);
						}
						idx.Create();
					}
				}

				// Commit happens only after every column step and the new key succeeded; any
				// exception before it rolls the whole change back.
				SMOConnection.ConnectionContext.CommitTransaction();
				if (script)
					message = Conversion.ToString(SMOConnection.ConnectionContext.CapturedSql.Text);
			}
			catch (Exception ex)
			{
				SMOConnection.ConnectionContext.RollBackTransaction();
				throw ex;
			}
			finally
			{
				if (script)
				{
					SMOConnection.ConnectionContext.CapturedSql.Clear();
					SMOConnection.ConnectionContext.SqlExecutionModes = Microsoft.SqlServer.Management.Common.SqlExecutionModes.ExecuteSql;
				}
			}
			return message;
		}

		/// <summary>
		/// Builds the whole table in memory before creating it, with schema defaulting to dbo. The
		/// primary key index, named PK_ plus the table, is prepared alongside and receives each
		/// column flagged as key, in list order.
		/// </summary>
		public string CreateTable(string table, List<DTC.Table.ColumnProperties> newColumns, bool script = false, string schema = null, string database = null)
		{
			string message = "Table Created Successfully";
			MS::Database tempDatabase = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			if (string.IsNullOrEmpty(schema))
				schema = "dbo";
			MS::Table sqlTable = new MS::Table(tempDatabase, table, schema);
			MS::Index idx = new MS::Index(sqlTable, "PK_" + table);
			idx.IndexKeyType = MS::IndexKeyType.DriPrimaryKey;
			foreach (DTC.Table.ColumnProperties column in newColumns)
			{
				MS::Column sqlColumn = new MS::Column(sqlTable, column.Name);
				sqlTable.Columns.Add(sqlColumn);
				SetColumn(column, sqlColumn);
				if (column.PrimaryKey)
				{
					MS::IndexedColumn idxColumn = new MS::IndexedColumn(idx, column.Name);
					idx.IndexedColumns.Add(idxColumn);
				}
			}
			// Capture mode is switched on only after the SMO objects are built, right before
			// anything is sent.
			if (script)
				SMOConnection.ConnectionContext.SqlExecutionModes = Microsoft.SqlServer.Management.Common.SqlExecutionModes.CaptureSql;
			try
			{
				SMOConnection.ConnectionContext.BeginTransaction();
				// The table must exist before its key index, and the index is created only when at
				// least one column was flagged.
				sqlTable.Create();
				if (idx.IndexedColumns.Count > 0)
					idx.Create();
				SMOConnection.ConnectionContext.CommitTransaction();
				if (script)
					message = Conversion.ToString(SMOConnection.ConnectionContext.CapturedSql.Text);
			}
			catch (Exception ex)
			{
				SMOConnection.ConnectionContext.RollBackTransaction();
				throw ex;
			}
			finally
			{
				if (script)
				{
					SMOConnection.ConnectionContext.CapturedSql.Clear();
					SMOConnection.ConnectionContext.SqlExecutionModes = Microsoft.SqlServer.Management.Common.SqlExecutionModes.ExecuteSql;
				}
			}
			return message;
		}

		/// <summary>
		/// Lists SqlDataType names from the enum's public fields. GetFields also returns the enum's
		/// value__ instance field, so that is removed together with None, SysName and the
		/// user-defined kinds.
		/// </summary>
		public string[] GetSqlDataTypes()
		{
			List<string> ls = typeof(MS::SqlDataType).GetFields().Select(a => a.Name).ToList();
			foreach (string item in new string[] { "value__", nameof(MS::SqlDataType.None), nameof(MS::SqlDataType.SysName), nameof(MS::SqlDataType.UserDefinedTableType), nameof(MS::SqlDataType.UserDefinedType), nameof(MS::SqlDataType.UserDefinedDataType) })
			{ ls.Remove(item); }
			return ls.ToArray();
		}

	}
}
