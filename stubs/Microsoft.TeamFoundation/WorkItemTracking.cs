// Stand-in (see Client.cs): work item tracking. Types, areas, iterations and saved queries come from
// the data file; work items are checked against their type's transitions when saved, and queried with
// WIQL's SELECT ... FROM WorkItems WHERE ([field] = / <> value, AND, OR, parentheses).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.Server;

namespace Microsoft.TeamFoundation.WorkItemTracking.Client
{
    /// <summary>
    /// Builds a team project's areas, iterations, saved queries, work item types and build
    /// definitions from XML elements, and keeps work items in the collection's list. Save checks an
    /// item against its type's transitions, counting from the state and reason it was last saved
    /// with, then writes a copy at index id minus one, so a new item's id is the list's count plus
    /// one. Query and GetWorkItem hand out copies, so changes reach the list only through Save.
    /// </summary>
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
        internal NodeCollection Load(IEnumerable<XElement> nodes)
        {
            foreach (var node in nodes)
            {
                var child = new Node { Name = (string)node.Attribute("Name") };
                child.ChildNodes.Load(node.Elements(node.Name));
                Add(child);
            }
            return this;
        }

        /// <summary>The paths of the nodes, under the parent path.</summary>
        internal IEnumerable<string> Paths(string parent) => this.SelectMany(n => new[] { parent + "\\" + n.Name }.Concat(n.ChildNodes.Paths(parent + "\\" + n.Name)));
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

        internal QueryFolder Load(Project project, XElement folder)
        {
            foreach (var item in folder.Elements())
            {
                var path = (string.IsNullOrEmpty(Path) ? string.Empty : Path + "/") + (string)item.Attribute("Name");
                Add(item.Name == "QueryFolder"
                    ? new QueryFolder { Name = (string)item.Attribute("Name"), Path = path }.Load(project, item)
                    : new QueryDefinition { Id = new Guid((string)item.Attribute("Id")), Name = (string)item.Attribute("Name"), Path = path, QueryText = (string)item.Attribute("Wiql"), Project = project });
            }
            return this;
        }

        internal IEnumerable<QueryDefinition> Definitions() => items.SelectMany(i => i is QueryFolder f ? f.Definitions() : new[] { (QueryDefinition)i });
    }

    public class QueryHierarchy : QueryFolder
    {
    }

    public class QueryDefinition : QueryItem
    {
        public string QueryText { get; set; }
        public Project Project { get; set; }
    }

    internal class Transition
    {
        internal string From { get; set; }
        internal string To { get; set; }
        internal string[] Reasons { get; set; }
    }

    public class WorkItemType
    {
        public string Name { get; set; }
        internal Project Project { get; set; }
        internal List<Transition> Transitions { get; set; }

        internal Transition Transition(string from, string to) => Transitions.FirstOrDefault(t => t.From == from && t.To == to);
    }

    public class WorkItemTypeCollection : IEnumerable
    {
        private readonly List<WorkItemType> types = new List<WorkItemType>();
        private readonly Project project;

        internal WorkItemTypeCollection(Project project, IEnumerable<XElement> types)
        {
            this.project = project;
            this.types.AddRange(types.Select(t => new WorkItemType
            {
                Name = (string)t.Attribute("Name"),
                Project = project,
                Transitions = t.Elements("Transition").Select(r => new Transition { From = (string)r.Attribute("From"), To = (string)r.Attribute("To"), Reasons = ((string)r.Attribute("Reasons")).Split(';') }).ToList()
            }));
        }

        public WorkItemType this[string name] =>
            types.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase))
            ?? throw new TeamFoundationServerException($"The work item type {name} does not exist in the team project {project.Name}.");

        public IEnumerator GetEnumerator() => types.GetEnumerator();
    }

    public class Project
    {
        internal Project(CollectionData collection, XElement data)
        {
            Collection = collection;
            Name = (string)data.Attribute("Name");
            Uri = "vstfs:///Classification/TeamProject/" + (string)data.Attribute("Id");
            AreaRootNodes = new NodeCollection().Load(data.Elements("Area"));
            IterationRootNodes = new NodeCollection().Load(data.Elements("Iteration"));
            QueryHierarchy = (QueryHierarchy)new QueryHierarchy { Name = Name }.Load(this, new XElement("Queries", data.Elements("QueryFolder")));
            WorkItemTypes = new WorkItemTypeCollection(this, data.Elements("WorkItemType"));
            BuildDefinitions = data.Elements("BuildDefinition").Select(d => new BuildDefinition
            {
                Id = (int)d.Attribute("Id"),
                Name = (string)d.Attribute("Name"),
                Description = (string)d.Attribute("Description"),
                Enabled = (bool)d.Attribute("Enabled"),
                TeamProject = Name
            }).ToList();
        }

        public string Name { get; set; }
        public NodeCollection AreaRootNodes { get; }
        public NodeCollection IterationRootNodes { get; }
        public QueryHierarchy QueryHierarchy { get; }
        public WorkItemTypeCollection WorkItemTypes { get; }
        internal CollectionData Collection { get; }
        internal string Uri { get; }
        internal List<BuildDefinition> BuildDefinitions { get; }
    }

    public class ProjectCollection
    {
        private readonly CollectionData collection;

        internal ProjectCollection(CollectionData collection)
        {
            this.collection = collection;
        }

        public Project this[string projectName] => collection.Project(projectName);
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

    /// <summary>
    /// A work item's fields: State allows its value and the states a transition leads to from it,
    /// Reason the reasons of the transitions into the state.
    /// </summary>
    public class FieldCollection
    {
        private readonly WorkItem item;
        private readonly Field assignedTo = new Field { Name = "Assigned To" };

        internal FieldCollection(WorkItem item)
        {
            this.item = item;
        }

        public Field this[CoreField field]
        {
            get
            {
                if (field == CoreField.AssignedTo)
                {
                    return assignedTo;
                }
                var transitions = item.Type.Transitions;
                var result = new Field { Name = field.ToString(), Value = field == CoreField.State ? item.State : item.Reason };
                result.AllowedValues.AddRange(field == CoreField.State
                    ? new[] { item.State }.Concat(transitions.Where(t => t.From == item.State).Select(t => t.To)).Distinct()
                    : transitions.Where(t => t.To == item.State).SelectMany(t => t.Reasons).Distinct());
                return result;
            }
        }
    }

    public class FieldDefinition
    {
        public AllowedValuesCollection AllowedValues { get; } = new AllowedValuesCollection();
    }

    public class FieldDefinitionCollection
    {
        private readonly TfsServer server;

        internal FieldDefinitionCollection(TfsServer server)
        {
            this.server = server;
        }

        /// <summary>Assigned To allows the display names of the collection's valid users.</summary>
        public FieldDefinition this[CoreField field]
        {
            get
            {
                var definition = new FieldDefinition();
                if (field == CoreField.AssignedTo)
                {
                    definition.AllowedValues.AddRange(server.ValidUsers().Select(u => u.DisplayName));
                }
                return definition;
            }
        }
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

    /// <summary>A work item as a client holds it; Save stores a copy in the collection.</summary>
    public class WorkItem : IWorkItemSummary
    {
        private string state;
        private string originalState = string.Empty;
        private string originalReason;

        /// <summary>A new work item in its type's first state, in the project's root area and iteration.</summary>
        public WorkItem(WorkItemType type)
        {
            Type = type;
            Fields = new FieldCollection(this);
            State = type.Transitions.First(t => t.From == string.Empty).To;
            AreaPath = IterationPath = type.Project.Name;
        }

        public int Id { get; set; }
        public WorkItemType Type { get; }
        public string Title { get; set; }
        public string Description { get; set; }

        /// <summary>A new state sets the transition's first reason.</summary>
        public string State
        {
            get => state;
            set
            {
                state = value;
                Reason = value == originalState && Id > 0 ? originalReason : Type.Transition(originalState, value)?.Reasons[0];
            }
        }

        public string Reason { get; set; }
        public string AreaPath { get; set; }
        public string IterationPath { get; set; }
        public FieldCollection Fields { get; }
        public LinkCollection Links { get; } = new LinkCollection();
        int IWorkItemSummary.WorkItemId => Id;

        /// <summary>The fields that break the type's rules: a required title, the transition and its reason, valid users, areas and iterations.</summary>
        public ArrayList Validate()
        {
            var invalid = new ArrayList();
            var project = Type.Project;
            var transition = Type.Transition(originalState, State);
            var assignedTo = (string)Fields[CoreField.AssignedTo].Value;
            if (string.IsNullOrWhiteSpace(Title)) invalid.Add(new Field { Name = "Title", Value = Title });
            if (State != originalState && transition == null) invalid.Add(new Field { Name = "State", Value = State });
            else if (State == originalState ? Reason != originalReason : !transition.Reasons.Contains(Reason)) invalid.Add(new Field { Name = "Reason", Value = Reason });
            if (!string.IsNullOrEmpty(assignedTo) && !project.Collection.Server.ValidUsers().Any(u => u.DisplayName == assignedTo)) invalid.Add(Fields[CoreField.AssignedTo]);
            if (!project.AreaRootNodes.Paths(project.Name).Concat(new[] { project.Name }).Contains(AreaPath)) invalid.Add(new Field { Name = "Area Path", Value = AreaPath });
            if (!project.IterationRootNodes.Paths(project.Name).Concat(new[] { project.Name }).Contains(IterationPath)) invalid.Add(new Field { Name = "Iteration Path", Value = IterationPath });
            return invalid;
        }

        /// <summary>Stores the work item (a new one gets the next id); its state and reason become the ones transitions start from.</summary>
        public void Save()
        {
            if (Validate().Count > 0)
            {
                throw new TeamFoundationServerException($"TF237124: Work Item is not ready to save");
            }
            var items = Type.Project.Collection.WorkItems;
            if (Id == 0)
            {
                Id = items.Count + 1;
                items.Add(null);
            }
            originalState = State;
            originalReason = Reason;
            items[Id - 1] = Copy();
        }

        internal WorkItem Copy()
        {
            var copy = new WorkItem(Type)
            {
                Id = Id,
                Title = Title,
                Description = Description,
                AreaPath = AreaPath,
                IterationPath = IterationPath,
                originalState = originalState,
                originalReason = originalReason,
                state = state,
                Reason = Reason
            };
            copy.Fields[CoreField.AssignedTo].Value = Fields[CoreField.AssignedTo].Value;
            copy.Links.AddRange(Links);
            return copy;
        }
    }

    public class WorkItemCollection : IEnumerable
    {
        private readonly List<WorkItem> items;

        internal WorkItemCollection(List<WorkItem> items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class WorkItemStore
    {
        /// <summary>
        /// Everything after WHERE is taken as the condition and the column list is never read, so
        /// an ORDER BY clause, which the real WIQL accepts, ends in an error here.
        /// </summary>
        private static readonly Regex Statement = new Regex(@"^\s*SELECT\s+.+?\s+FROM\s+WorkItems(?:\s+WHERE\s+(?<where>.+?))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Token = new Regex(@"\[[^\]]*\]|'(?:[^']|'')*'|@\w+|<>|[=()]|[^\s=()<>']+");

        private static readonly Dictionary<string, Func<WorkItem, object>> Columns = new Dictionary<string, Func<WorkItem, object>>(StringComparer.OrdinalIgnoreCase)
        {
            { "System.Id", w => w.Id },
            { "System.Title", w => w.Title },
            { "System.State", w => w.State },
            { "System.Reason", w => w.Reason },
            { "System.WorkItemType", w => w.Type.Name },
            { "System.AssignedTo", w => w.Fields[CoreField.AssignedTo].Value },
            { "System.AreaPath", w => w.AreaPath },
            { "System.IterationPath", w => w.IterationPath },
            { "System.TeamProject", w => w.Type.Project.Name }
        };

        private readonly CollectionData collection;
        private readonly Identity user;

        internal WorkItemStore(CollectionData collection, Identity user)
        {
            this.collection = collection;
            this.user = user;
        }

        public ProjectCollection Projects => new ProjectCollection(collection);

        public FieldDefinitionCollection FieldDefinitions => new FieldDefinitionCollection(collection.Server);

        public QueryDefinition GetQueryDefinition(Guid id) =>
            collection.Projects.SelectMany(p => p.QueryHierarchy.Definitions()).FirstOrDefault(q => q.Id == id)
            ?? throw new TeamFoundationServerException($"The query {id} does not exist, or you do not have permission to read it.");

        /// <summary>The work items the WIQL statement's condition holds for; @project comes from the context, @me is the signed-in user.</summary>
        public WorkItemCollection Query(string wiql, IDictionary context)
        {
            var statement = Statement.Match(wiql);
            if (!statement.Success)
            {
                throw new TeamFoundationServerException($"The query statement is not valid: {wiql}");
            }
            var tokens = Token.Matches(statement.Groups["where"].Value).Cast<Match>().Select(m => m.Value).ToList();
            var position = 0;
            string Next() => position < tokens.Count ? tokens[position++] : throw new TeamFoundationServerException($"The query statement ends too soon: {wiql}");
            bool Is(string keyword)
            {
                var found = position < tokens.Count && string.Equals(tokens[position], keyword, StringComparison.OrdinalIgnoreCase);
                position += found ? 1 : 0;
                return found;
            }
            Func<WorkItem, bool> Or()
            {
                var left = And();
                while (Is("OR"))
                {
                    var first = left;
                    var right = And();
                    left = w => first(w) || right(w);
                }
                return left;
            }
            Func<WorkItem, bool> And()
            {
                var left = Condition();
                while (Is("AND"))
                {
                    var first = left;
                    var right = Condition();
                    left = w => first(w) && right(w);
                }
                return left;
            }
            Func<WorkItem, bool> Condition()
            {
                if (Is("("))
                {
                    var inner = Or();
                    return Is(")") ? inner : throw new TeamFoundationServerException($"Expecting ')' in the query statement: {wiql}");
                }
                var field = Next();
                if (!Columns.TryGetValue(field.Trim('[', ']'), out var column))
                {
                    throw new TeamFoundationServerException($"TF51005: The query references a field that does not exist. The error is caused by «{field}».");
                }
                var comparison = Next();
                var value = Next();
                var literal = value.StartsWith("'") ? value.Substring(1, value.Length - 2).Replace("''", "'")
                    : string.Equals(value, "@project", StringComparison.OrdinalIgnoreCase) ? (string)context["project"]
                    : string.Equals(value, "@me", StringComparison.OrdinalIgnoreCase) ? user.DisplayName
                    : value;
                if (string.Equals(field, "[System.TeamProject]", StringComparison.OrdinalIgnoreCase))
                {
                    collection.Project(literal);
                }
                bool Equal(WorkItem w) => string.Equals(Convert.ToString(column(w), CultureInfo.InvariantCulture), literal, StringComparison.OrdinalIgnoreCase);
                // Only = and <> are accepted, each comparing values as case-insensitive invariant
                // text; the real WIQL also has operators such as IN, UNDER and CONTAINS, which
                // this code does not accept.
                return comparison == "=" ? Equal : comparison == "<>" ? w => !Equal(w)
                    : throw new TeamFoundationServerException($"The operator {comparison} is not supported in the query statement: {wiql}");
            }
            var condition = tokens.Count == 0 ? w => true : Or();
            if (position < tokens.Count)
            {
                throw new TeamFoundationServerException($"Unexpected «{tokens[position]}» in the query statement: {wiql}");
            }
            return new WorkItemCollection(collection.WorkItems.Where(condition).Select(w => w.Copy()).ToList());
        }

        public WorkItem GetWorkItem(int id) =>
            collection.WorkItems.FirstOrDefault(w => w.Id == id)?.Copy()
            ?? throw new TeamFoundationServerException($"TF26198: The work item does not exist, or you do not have permission to access it.");
    }
}
