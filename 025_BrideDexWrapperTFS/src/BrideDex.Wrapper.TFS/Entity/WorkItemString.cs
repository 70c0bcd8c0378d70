namespace BrideDex.Wrapper.TFS.Entity
{
    /// <summary>A work item as a client sends it to be created or updated.</summary>
    public class WorkItemString
    {
        public int Id { get; set; }
        public string Project { get; set; }
        public string Type { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string State { get; set; }
        public string Reason { get; set; }
        public string AssignedTo { get; set; }
        public string AreaPath { get; set; }
        public string IterationPath { get; set; }
    }
}
