/*
 * Lists kinds of database objects as one enum whose entries after Views only add second names for
 * earlier ones.
 */
namespace BrideDex.Wrapper.Sql
{
        public enum DatabaseObjects
        {
            Tables,
            Columns,
            Keys,
            Indexes,
            Constraints,
            Statistics,
            Triggers,
            Functions,
            AggregateFunctions,
            UserDefinedType,
            UserDefinedDataType,
            UserDefinedTableType,
            ApplicationRole,
            DatabaseRole,
            Views,
            // The singular names the bridge parses a client's object type with.
            Table = Tables,
            Key = Keys,
            Index = Indexes,
            Constraint = Constraints,
            Statistic = Statistics,
            Trigger = Triggers,
            View = Views,
            Type = UserDefinedType,
            UserdefinedDataType = UserDefinedDataType,
            UserdefinedTableTpe = UserDefinedTableType,
            ApplicationRoles = ApplicationRole,
            DataBaseRoles = DatabaseRole,

        }
    }
