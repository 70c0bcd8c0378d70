using System;
using System.Data;

namespace BrideDex.Aura.Instruments
{
    /// <summary>
    /// A column that carries the length a client shows it with and whether it is hidden ("S").
    /// </summary>
    public class ExtendedDataColumn : DataColumn
    {
        public ExtendedDataColumn(string name, int length, string hide = "N")
            : this(name, typeof(string), length, hide)
        {
        }

        public ExtendedDataColumn(string name, string hide)
            : this(name, typeof(string), 0, hide)
        {
        }

        public ExtendedDataColumn(string name, Type type, int length, string hide = "N")
            : base(name, type)
        {
            ExtendedProperties["Length"] = length;
            ExtendedProperties["Hide"] = hide;
        }
    }
}
