// Stand-in: Microsoft.Office.Interop.Access and its DAO library (Office's COM interop, not served by any
// registry here). It stands for a machine without Microsoft Access: creating the Application fails the
// way COM does when Access is not installed. Only the members BrideDex.Wrapper.Access calls are here.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Access
{
    public enum AcQuitOption
    {
        acQuitPrompt = 0,
        acQuitSaveAll = 1,
        acQuitSaveNone = 2
    }

    public enum AcObjectType
    {
        acForm = 2,
        acReport = 3,
        acMacro = 4,
        acModule = 5
    }

    public class Application
    {
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        /// <summary>
        /// This stub always throws COMException with the class-not-registered code, as the real
        /// interop does on a machine without Access; where Access is installed, the real
        /// constructor starts Access.
        /// </summary>
        public Application()
        {
            throw new COMException(
                "Retrieving the COM class factory for component with CLSID {73A4C9C1-D68D-11D0-98BF-00A0C90DC8D9} failed " +
                "due to the following error: 80040154 Class not registered (Microsoft Access is not installed).", ClassNotRegistered);
        }

        public CurrentProject CurrentProject { get; }

        public CurrentData CurrentData { get; }

        public Dao.Database CurrentDb() => null;

        public void OpenCurrentDatabase(string filepath, bool exclusive, string bstrPassword)
        {
        }

        public void CloseCurrentDatabase()
        {
        }

        public void Quit(AcQuitOption option)
        {
        }

        public void SaveAsText(AcObjectType objectType, string objectName, string fileName)
        {
        }
    }

    public class AccessObject
    {
        public string Name { get; set; }
    }

    public class AllObjects : List<AccessObject>
    {
    }

    public class CurrentProject
    {
        public AllObjects AllForms { get; } = new AllObjects();
        public AllObjects AllMacros { get; } = new AllObjects();
        public AllObjects AllModules { get; } = new AllObjects();
        public AllObjects AllReports { get; } = new AllObjects();
    }

    public class CurrentData
    {
        public AllObjects AllQueries { get; } = new AllObjects();
    }
}

namespace Microsoft.Office.Interop.Access.Dao
{
    public enum DataTypeEnum : short
    {
        dbBoolean = 1, dbByte = 2, dbInteger = 3, dbLong = 4, dbCurrency = 5, dbSingle = 6, dbDouble = 7, dbDate = 8,
        dbBinary = 9, dbText = 10, dbLongBinary = 11, dbMemo = 12, dbGUID = 15, dbBigInt = 16, dbVarBinary = 17,
        dbChar = 18, dbNumeric = 19, dbDecimal = 20, dbFloat = 21, dbTime = 22, dbTimeStamp = 23
    }

    public enum FieldAttributeEnum
    {
        dbAutoIncrField = 16
    }

    public enum TableDefAttributeEnum
    {
        dbHiddenObject = 1,
        dbSystemObject = unchecked((int)0x80000002)
    }

    public enum RelationAttributeEnum
    {
        dbRelationUpdateCascade = 256,
        dbRelationDeleteCascade = 4096
    }

    public class Collection<T> : IEnumerable
    {
        private readonly List<T> items = new List<T>();

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class Database
    {
        public TableDefs TableDefs { get; }
        public Collection<QueryDef> QueryDefs { get; }
        public Collection<Relation> Relations { get; }
    }

    public class TableDefs : Collection<TableDef>
    {
        /// <summary>
        /// Returns null for every name in this stub, while DAO returns the named TableDef and
        /// raises an error for a name that does not exist.
        /// </summary>
        public TableDef this[string name] => null;
    }

    public class TableDef
    {
        public string Name { get; set; }
        public int Attributes { get; set; }
        public Collection<Field> Fields { get; }
        public Collection<Index> Indexes { get; }
    }

    public class Field
    {
        public string Name { get; set; }
        public short Type { get; set; }
        public int Attributes { get; set; }
        public int Size { get; set; }
        public bool Required { get; set; }
        public object DefaultValue { get; set; }
        public string ForeignName { get; set; }
    }

    public class Index
    {
        public string Name { get; set; }
        public bool Foreign { get; set; }
        public bool Unique { get; set; }
        public bool Primary { get; set; }
        public bool IgnoreNulls { get; set; }
        public bool Required { get; set; }
        public Collection<Field> Fields { get; }
    }

    public class QueryDef
    {
        public string Name { get; set; }
        public string SQL { get; set; }
        public Collection<Field> Fields { get; }
    }

    public class Relation
    {
        public string Name { get; set; }
        public string Table { get; set; }
        public string ForeignTable { get; set; }
        public int Attributes { get; set; }
        public Collection<Field> Fields { get; }
    }
}
