// Stand-in (see Client.cs): work item tracking types. Calls that ask the server fail as unreachable.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.TeamFoundation.WorkItemTracking.Client
{
    public enum CoreField
    {
        State = -2,
        Reason = 22,
        AssignedTo = 24
    }

    public class Node
    {
        public string Name { get; set; }
        public NodeCollection ChildNodes { get; } = new NodeCollection();
    }

    public class NodeCollection : List<Node>
    {
    }

    public abstract class QueryItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
    }

    public class QueryFolder : QueryItem, IEnumerable<QueryItem>
    {
        private readonly List<QueryItem> items = new List<QueryItem>();

        public void Add(QueryItem item) => items.Add(item);

        public IEnumerator<QueryItem> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class QueryHierarchy : QueryFolder
    {
    }

    public class QueryDefinition : QueryItem
    {
        public string QueryText { get; set; }
        public Project Project { get; set; }
    }

    public class WorkItemType
    {
        public string Name { get; set; }
    }

    public class WorkItemTypeCollection : IEnumerable
    {
        public WorkItemType this[string name] => throw Unreachable.Error();

        public IEnumerator GetEnumerator() => throw Unreachable.Error();
    }

    public class Project
    {
        public string Name { get; set; }
        public NodeCollection AreaRootNodes => throw Unreachable.Error();
        public NodeCollection IterationRootNodes => throw Unreachable.Error();
        public QueryHierarchy QueryHierarchy => throw Unreachable.Error();
        public WorkItemTypeCollection WorkItemTypes => throw Unreachable.Error();
    }

    public class ProjectCollection
    {
        public Project this[string projectName] => throw Unreachable.Error();
    }

    public class AllowedValuesCollection : List<string>
    {
    }

    public class Field
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public AllowedValuesCollection AllowedValues { get; } = new AllowedValuesCollection();
    }

    public class FieldCollection
    {
        private readonly Dictionary<CoreField, Field> fields = new Dictionary<CoreField, Field>();

        public Field this[CoreField field] => fields.TryGetValue(field, out var found) ? found : fields[field] = new Field { Name = field.ToString() };
    }

    public class FieldDefinition
    {
        public AllowedValuesCollection AllowedValues { get; } = new AllowedValuesCollection();
    }

    public class FieldDefinitionCollection
    {
        public FieldDefinition this[CoreField field] => throw Unreachable.Error();
    }

    public class Link
    {
    }

    public class ExternalLink : Link
    {
        public string LinkedArtifactUri { get; set; }
    }

    public class LinkCollection : List<Link>
    {
    }

    public class WorkItem
    {
        public WorkItem(WorkItemType type)
        {
            Type = type;
        }

        public int Id { get; set; }
        public WorkItemType Type { get; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string State { get; set; }
        public string Reason { get; set; }
        public string AreaPath { get; set; }
        public string IterationPath { get; set; }
        public FieldCollection Fields { get; } = new FieldCollection();
        public LinkCollection Links { get; } = new LinkCollection();

        public ArrayList Validate() => throw Unreachable.Error();

        public void Save() => throw Unreachable.Error();
    }

    public class WorkItemCollection : IEnumerable
    {
        public IEnumerator GetEnumerator() => throw Unreachable.Error();
    }

    public class WorkItemStore
    {
        public ProjectCollection Projects => throw Unreachable.Error();
        public FieldDefinitionCollection FieldDefinitions => throw Unreachable.Error();
        public QueryDefinition GetQueryDefinition(Guid id) => throw Unreachable.Error();
        public WorkItemCollection Query(string wiql, IDictionary context) => throw Unreachable.Error();
        public WorkItem GetWorkItem(int id) => throw Unreachable.Error();
    }
}
