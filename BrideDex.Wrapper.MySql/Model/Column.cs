/*
 * One column of a MySQL table as TableScripter scripts it; OldName holds the existing name of a
 * column being changed, and an empty OldName marks a column to add.
 */
namespace BrideDex.Wrapper.MySql.Model
{
    public class Column
    {
        public bool AutoIncrement { get; set; }
        public string Default { get; set; }
        public bool IsNullable { get; set; }
        public bool IsPrimaryKey { get; set; }
        public long MaxLength { get; set; }
        public string Name { get; set; }
        public string OldName { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
        public string Type { get; set; }
    }
}
