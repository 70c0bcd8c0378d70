/*
 * Describes one node of the reflected assembly tree as shown to the client, and turns a list of
 * nodes into a DataTable with one row per node.
 */
using BrideDex.Aura.Instruments;
using System;
using System.Collections.Generic;
using System.Data;

namespace BrideDex.Bridge.VisualStudio.Model
{
    [Serializable]
    public class ReflectionDisplayItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string FullName { get; set; }
        public string Image { get; set; }
        public int ChildCount { get; set; }

        /// <summary>
        /// Columns are added in the same order as the values in each row array below, so reordering
        /// either side puts data in the wrong column. An empty list gives a table with columns but
        /// no rows.
        /// </summary>
        internal static DataTable ChildrenDatatable(List<ReflectionDisplayItem> childs)
        {
            var dataTable = new DataTable();
            dataTable.Columns.AddExtendedColumn(nameof(ReflectionDisplayItem.Id), "S");
            dataTable.Columns.Add(new DataColumn("QDGUDP_IMAGE") { Caption = "." });
            dataTable.Columns.Add(nameof(ReflectionDisplayItem.Name));
            dataTable.Columns.Add(nameof(ReflectionDisplayItem.FullName));
            dataTable.Columns.Add(nameof(ReflectionDisplayItem.Type));
            dataTable.Columns.AddExtendedColumn(nameof(ReflectionDisplayItem.ChildCount), typeof(Int32), 0, "S");

            foreach (var child in childs)
                dataTable.Rows.Add(new object[] {
                    child.Id,
                    child.Image,
                    child.Name,
                    child.FullName,
                    child.Type,
                    child.ChildCount
                });

            // AcceptChanges marks the added rows as unchanged, so the returned table reports no
            // pending edits.
            dataTable.AcceptChanges();
            return dataTable;
        }
    }
}
