/*
 * Reads SQL Server view metadata through SMO and returns it as string arrays, data contract
 * objects or generated scripts. Every public method first picks a database: the default Database
 * when the name is null or empty, otherwise a lookup by name in SMOConnection.Databases. Methods
 * that take a view then find it by name alone, or by name and schema when a schema is given.
 * Several methods call SetDefaultInitFields before walking a collection, so SMO loads the listed
 * properties with the collection. That setting is made on the shared SMOConnection object and
 * stays in force for later calls.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql.DataContract;
using BrideDex.Wrapper.Sql.Utilities;
using Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
	public class View : DatabaseInfo
	{
		public View(SqlConnection connection, string database = null) : base(connection, database)
		{
		}

		#region Common

		/// <summary>
		/// Passes true so that only views SMO flags as system objects are returned; each row is a
		/// two-element array of schema then name.
		/// </summary>
		public string[][] GetSystemViews(string database = null)
		{
			return GetView(database, true);
		}

		public string[][] GetUserViews(string database = null)
		{
			return GetView(database);
		}

		/// <summary>
		/// A null or empty name falls back to the default Database; any other value goes through
		/// the Databases indexer by name.
		/// </summary>
		private string[][] GetView(string database, bool isSystemObject = false)
		{
			return GetView(string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database], isSystemObject);
		}

		private string[][] GetView(Microsoft.SqlServer.Management.Smo.Database database, bool isSystemObject = false)
		{
			var views = new List<string[]>();
			// Asks SMO to fetch IsSystemObject, Schema and Name with the Views collection, because
			// the loop below reads exactly these three properties on every view.
			SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.View), "IsSystemObject",
				"Schema", "Name");
			foreach (Microsoft.SqlServer.Management.Smo.View view in database.Views)
			{
				// Exact equality, so the default false keeps only user views and true keeps only
				// system views; no call returns both kinds.
				if (view.IsSystemObject == isSystemObject)
				{
					views.Add(new[] { view.Schema, view.Name });
				}
			}

			return views.ToArray();
		}

		#endregion

		#region Columns

		/// <summary>
		/// Without a schema the view is looked up by name only; with one, the two-argument indexer
		/// matches name and schema. Each column is flattened by CreateColumProperties.
		/// </summary>
		public List<DataContract.Database.View.ColumnProperties> GetColumProperties(string view, string schema = null, string database = null)
		{
			var databaseInfo = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			// Passing true preloads every Column property, since CreateColumProperties reads many
			// of them for each column.
			SMOConnection.SetDefaultInitFields(typeof(Column), true);
			Microsoft.SqlServer.Management.Smo.View smoView;
			if (string.IsNullOrEmpty(schema))
			{
				smoView = databaseInfo.Views[view];
			}
			else
			{
				smoView = databaseInfo.Views[view, schema];
			}

			var columPropertiesList = new List<DataContract.Database.View.ColumnProperties>();
			foreach (Column column in smoView.Columns)
			{
				columPropertiesList.Add(CreateColumProperties(column));
			}

			return columPropertiesList;
		}
		#endregion

		#region Script
		public string GetScript(string view, string schema = null, string database = null)
		{
			var databaseInfo = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			Microsoft.SqlServer.Management.Smo.View smoView;
			if (string.IsNullOrEmpty(schema))
			{
				smoView = databaseInfo.Views[view];
			}
			else
			{
				smoView = databaseInfo.Views[view, schema];
			}

			// Script yields the view's script as a collection of statements, which
			// Conversion.ToString turns into the single returned string.
			return Conversion.ToString(smoView.Script());
		}
		#endregion

		#region Triggers

		/// <summary>
		/// Returns only trigger names, in collection order, with Name preloaded; GetTriggerScript
		/// takes one of these names to script it.
		/// </summary>
		public string[] GetTriggers(string view, string schema = null, string database = null)
		{
			var databaseInfo = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			SMOConnection.SetDefaultInitFields(typeof(Smo.Trigger), "Name");
			Microsoft.SqlServer.Management.Smo.View smoView;
			if (string.IsNullOrEmpty(schema))
			{
				smoView = databaseInfo.Views[view];
			}
			else
			{
				smoView = databaseInfo.Views[view, schema];
			}

			var triggerList = new List<string>();
			foreach (Smo.Trigger trigger in smoView.Triggers)
			{
				triggerList.Add(trigger.Name);
			}

			return triggerList.ToArray();
		}

		public string GetTriggerScript(string trgname, string view, string schema = null, string database = null)
		{
			var databaseInfo = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			Microsoft.SqlServer.Management.Smo.View smoView;
			if (string.IsNullOrEmpty(schema))
			{
				smoView = databaseInfo.Views[view];
			}
			else
			{
				smoView = databaseInfo.Views[view, schema];
			}

			// The trigger is found by name within this view's Triggers, not across the database.
			return Conversion.ToString(smoView.Triggers[trgname].Script());
		}

		#endregion

		#region Indexes

		public string GetIndexeScript(string indexname, string view, string schema = null, string database = null)
		{
			var databaseInfo = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			Microsoft.SqlServer.Management.Smo.View smoView;
			if (string.IsNullOrEmpty(schema))
			{
				smoView = databaseInfo.Views[view];
			}
			else
			{
				smoView = databaseInfo.Views[view, schema];
			}

			// The index is looked up by name within the view's own Indexes collection.
			return Conversion.ToString(smoView.Indexes[indexname].Script());
		}

		public List<DataContract.View.Indexes> GetIndexes(string view, string schema = null, string database = null)
		{
			var databaseInfo = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			// Preloads exactly the three Index properties copied into each contract item below.
			SMOConnection.SetDefaultInitFields(typeof(Index), "Name", "IsUnique", "IsClustered");

			Microsoft.SqlServer.Management.Smo.View smoView;
			if (string.IsNullOrEmpty(schema))
			{
				smoView = databaseInfo.Views[view];
			}
			else
			{
				smoView = databaseInfo.Views[view, schema];
			}

			var indexesList = new List<DataContract.View.Indexes>();
			foreach (Index index in smoView.Indexes)
			{
				DataContract.View.Indexes dataindex = new DataContract.View.Indexes();
				dataindex.Name = index.Name;
				dataindex.Unique = index.IsUnique;
				dataindex.Clustered = index.IsClustered;
				indexesList.Add(dataindex);
			}

			return indexesList;
		}
		#endregion

		#region Statistics

		/// <summary>
		/// Builds one contract entry per statistic on the view. Each entry takes the statistic's
		/// own fields, plus full column details for each of its columns.
		/// </summary>
		public List<DataContract.Table.Statistic> GetStatistics(string view, string schema = null, string database = null)
		{
			var databaseInfo = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			Microsoft.SqlServer.Management.Smo.View smoView;
			if (string.IsNullOrEmpty(schema))
			{
				smoView = databaseInfo.Views[view];
			}
			else
			{
				smoView = databaseInfo.Views[view, schema];
			}

			var indexesList = new List<DataContract.Table.Statistic>();
			foreach (Statistic item in smoView.Statistics)
			{
				DataContract.Table.Statistic dataIndex = new DataContract.Table.Statistic();
				dataIndex.FileGroup = item.FileGroup;
				dataIndex.Name = item.Name;
				dataIndex.FilterDefinition = item.FilterDefinition;
				dataIndex.IsAutoCreated = item.IsAutoCreated;
				dataIndex.IsFromIndexCreation = item.IsFromIndexCreation;
				// A MinValue timestamp is reported as the text "(never)"; any other date is
				// converted with DateTime.ToString, which follows the current culture's format.
				if (item.LastUpdated != System.DateTime.MinValue)
				{
					dataIndex.LastUpdated = item.LastUpdated.ToString();
				}
				else
				{
					dataIndex.LastUpdated = "(never)";
				}

				dataIndex.NoAutomaticRecomputation = item.NoAutomaticRecomputation;
				dataIndex.Columns = new List<DataContract.Table.ColumnProperties>();
				foreach (StatisticColumn elem in item.StatisticColumns)
				{
					// Statistic columns carry only a name, so each is resolved against the view's
					// Columns to get the full property set built by CreateColumProperties.
					dataIndex.Columns.Add(CreateColumProperties(smoView.Columns[elem.Name]));
				}

				indexesList.Add(dataIndex);
			}
			return indexesList;
		}

		#endregion

		#region Private

		/// <summary>
		/// Shared by GetColumProperties and GetStatistics. It copies a column's own flags and its
		/// DataType details (name, SQL type, length, precision, scale) into one flat contract
		/// object.
		/// </summary>
		private DataContract.Database.View.ColumnProperties CreateColumProperties(Column column)
		{
			DataContract.Database.View.ColumnProperties columProperties = new DataContract.Database.View.ColumnProperties()
			{
				Name = column.Name,
				DataType = column.DataType.Name,
				SystemType = column.DataType.SqlDataType.ToString(),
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
			};
			return columProperties;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Schema and database have no defaults here, but null or empty values still take the same
		/// fallbacks as the other methods. General mixes view properties with database-level and
		/// server-level values.
		/// </summary>
		public DataContract.Database.View.Properties GetViewProperties(string view, string schema, string database)
		{
			var databaseInfo = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			Microsoft.SqlServer.Management.Smo.View smoView;
			if (string.IsNullOrEmpty(schema))
			{
				smoView = databaseInfo.Views[view];
			}
			else
			{
				smoView = databaseInfo.Views[view, schema];
			}

			DataContract.Database.View.Properties viewProperties = new DataContract.Database.View.Properties();

			DataContract.Table.General general = new DataContract.Table.General();
			var extendedProperties = new List<DataContract.ExtendedProperty>();

			viewProperties.General = general;
			viewProperties.ExtendedProperties = extendedProperties;

			general.CreateDate = smoView.CreateDate;
			general.Schema = smoView.Schema;
			general.IsSystemObject = smoView.IsSystemObject;
			general.ANSINulls = smoView.AnsiNullsStatus;
			general.QuotedIdentifiers = smoView.QuotedIdentifierStatus;
			general.IsEncrypted = smoView.IsEncrypted;
			general.IsSchemaBound = smoView.IsSchemaBound;
			general.Database = databaseInfo.Name;
			general.Server = SMOConnection.Name;
			// User holds the database owner, not an owner of the view itself.
			general.User = databaseInfo.Owner;
			general.Name = smoView.Name;
			general.Collations = databaseInfo.Collation;

			foreach (Microsoft.SqlServer.Management.Smo.ExtendedProperty item in smoView.ExtendedProperties)
			{
				var prop = new DataContract.ExtendedProperty();
				prop.Name = item.Name;
				// Each extended property value is stored as its ToString text.
				prop.Value = (item.Value).ToString();
				extendedProperties.Add(prop);
			}

			// Each object permission SMO enumerates for the view is mapped through
			// Prmission.GetPermission into the contract list.
			viewProperties.Permissions = smoView.EnumObjectPermissions().Select(a => Prmission.GetPermission(a)).ToList();
			return viewProperties;
		}

		#endregion

		#region ColumnExtendedProperties
		/// <summary>
		/// Always returns a list with exactly one entry for the named column. Example: a column
		/// with two extended properties makes the first pass add the entry, which holds a reference
		/// to extendedPropertiesList; the second pass only appends to that list, so the single
		/// entry ends with two properties. A column with none gets the one entry from the branch
		/// after the loop, with an empty list.
		/// </summary>
		public List<DataContract.DBExtendedProperties> GetColumnExtendProperties(string view, string schema = null,
			string database = null, string columnname = null)
		{
			var databaseInfo = string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
			Microsoft.SqlServer.Management.Smo.View smoView;
			if (string.IsNullOrEmpty(schema))
			{
				smoView = databaseInfo.Views[view];
			}
			else
			{
				smoView = databaseInfo.Views[view, schema];
			}

			List<DataContract.DBExtendedProperties> list = new List<DataContract.DBExtendedProperties>();
			List<DataContract.DBExtendedProperties.ExtPropertiesCls> extendedPropertiesList =
				new List<DataContract.DBExtendedProperties.ExtPropertiesCls>();

			var extendedProperties = new DataContract.DBExtendedProperties();
			// Reused as scratch on every pass; a fresh copy goes into the list each time, so the
			// stored items do not all share this one object.
			DataContract.DBExtendedProperties.ExtPropertiesCls extendedPropertiesCls = new DataContract.DBExtendedProperties.ExtPropertiesCls();

			var selectColumn = smoView.Columns[columnname];
			foreach (Microsoft.SqlServer.Management.Smo.ExtendedProperty item in selectColumn.ExtendedProperties)
			{
				extendedProperties.DatabaseName = databaseInfo.Name;
				extendedProperties.Collation = databaseInfo.Collation;
				extendedPropertiesCls.Name = item.Name;
				extendedPropertiesCls.Value = item.Value.ToString();
				extendedPropertiesList.Add(new DataContract.DBExtendedProperties.ExtPropertiesCls
				{
					Name = extendedPropertiesCls.Name,
					Value = extendedPropertiesCls.Value
				});
				// Ensures the entry is added once; later passes reach it through the shared
				// extendedPropertiesList reference.
				if (list.Count == 0)
					list.Add(new DataContract.DBExtendedProperties()
					{
						DatabaseName = extendedProperties.DatabaseName,
						Collation = extendedProperties.Collation,
						ExtProperties = extendedPropertiesList,
					});
			}

			// Covers the no-property case, so callers still receive the database name and
			// collation with an empty property list.
			if (selectColumn.ExtendedProperties.Count == 0)
			{
				extendedProperties.DatabaseName = databaseInfo.Name;
				extendedProperties.Collation = databaseInfo.Collation;
				list.Add(new DataContract.DBExtendedProperties()
				{
					DatabaseName = extendedProperties.DatabaseName,
					Collation = extendedProperties.Collation,
					ExtProperties = extendedPropertiesList,
				});
			}

			return list;
		}

		#endregion
	}
}
