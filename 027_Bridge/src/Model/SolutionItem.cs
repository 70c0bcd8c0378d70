/*
 * Models one node of the solution tree. It holds links to its parent and children and to the
 * EnvDTE object it stands for. Each instance gets a new Id, a 32-digit GUID string with no
 * hyphens. GetChildDataTable lists only the node's direct children.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BrideDex.Aura.Instruments;
using EnvDTE;
using static BrideDex.Bridge.VisualStudio.Wrapper.VisualStudio;

namespace BrideDex.Bridge.VisualStudio.Model
{
    /// <summary>
    /// A node of the solution tree: the solution, a project, folder, file or reference.
    /// </summary>
    public class SolutionItem
    {
        /// <summary>
        /// The Id is created when the instance is built, so a tree built again gets new ids, and
        /// ids from an older table won't match.
        /// </summary>
        public string Id { get; } = Guid.NewGuid().ToString("N");
        public string Name { get; set; }
        public string Path { get; set; }
        public SolutionItemType Type { get; set; }
        public List<SolutionItem> Childs { get; set; } = new List<SolutionItem>();
        public SolutionItem Parent { get; set; }
        public Solution Solution { get; set; }
        public Project Project { get; set; }
        public ProjectItem ProjectItem { get; set; }
        public VSLangProj.Reference Reference { get; set; }

        /// <summary>The node's children: hidden id, name, type and path.</summary>
        public DataTable GetChildDataTable()
        {
            var dataTable = new DataTable("Childs");
            // The Id column goes first through AddExtendedColumn with "S"; the other columns are
            // added by name only, which makes them string columns.
            dataTable.Columns.AddExtendedColumn(nameof(Id), "S");
            dataTable.Columns.Add(nameof(Name));
            dataTable.Columns.Add(nameof(Type));
            dataTable.Columns.Add(nameof(Path));
            foreach (var child in Childs)
            {
                // The values follow the column order, with the type enum written as its name.
                dataTable.Rows.Add(child.Id, child.Name, child.Type.ToString(), child.Path);
            }
            // AcceptChanges leaves every row Unchanged, so the table reports no pending additions.
            dataTable.AcceptChanges();
            return dataTable;
        }
    }
}
