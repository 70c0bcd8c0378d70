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

        }
    }
