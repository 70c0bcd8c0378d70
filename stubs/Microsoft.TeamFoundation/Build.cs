// Stand-in (see Client.cs): builds. Definitions come from the data file; a queued build stays in
// progress (no build agent runs it) until it is stopped.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.TeamFoundation.Server;
using TfsChangeset = Microsoft.TeamFoundation.VersionControl.Client.Changeset;

namespace Microsoft.TeamFoundation.Build.Client
{
    public enum BuildStatus { None = 0, InProgress = 1, Succeeded = 2, PartiallySucceeded = 4, Failed = 8, Stopped = 16, NotStarted = 32 }

    public interface IBuildDefinition
    {
        int Id { get; }
        string Name { get; }
        string Description { get; }
        bool Enabled { get; }
    }

    internal class BuildDefinition : IBuildDefinition
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        internal string TeamProject { get; set; }
    }

    public interface IBuildDetail
    {
        string BuildNumber { get; }
        BuildStatus Status { get; }
        string RequestedBy { get; }
        DateTime StartTime { get; }
        DateTime FinishTime { get; }
        void Stop();
    }

    public interface IQueuedBuild
    {
    }

    internal class BuildDetail : IBuildDetail, IQueuedBuild
    {
        public string BuildNumber { get; set; }
        public BuildStatus Status { get; set; }
        public string RequestedBy { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime FinishTime { get; set; }
        internal BuildDefinition Definition { get; set; }

        /// <summary>The latest changeset when the build was queued.</summary>
        internal int SourceVersion { get; set; }

        /// <summary>The project's changesets since the definition's previous build.</summary>
        internal List<TfsChangeset> Changesets { get; set; }

        public void Stop()
        {
            if (Status == BuildStatus.InProgress)
            {
                Status = BuildStatus.Stopped;
                FinishTime = DateTime.Now;
            }
        }
    }

    public interface IChangesetSummary
    {
        int ChangesetId { get; }
        string CheckedInBy { get; }
        string Comment { get; }
    }

    public interface IWorkItemSummary
    {
        int WorkItemId { get; }
    }

    public interface IBuildServer
    {
        IBuildDefinition[] QueryBuildDefinitions(string teamProject);
        IBuildDefinition GetBuildDefinition(string teamProject, string name);
        IBuildDetail[] QueryBuilds(string teamProject);
        IBuildDetail[] QueryBuilds(string teamProject, string definitionName);
        IQueuedBuild QueueBuild(IBuildDefinition definition);
    }

    internal class BuildServer : IBuildServer
    {
        private readonly CollectionData collection;
        private readonly Identity user;

        internal BuildServer(CollectionData collection, Identity user)
        {
            this.collection = collection;
            this.user = user;
        }

        public IBuildDefinition[] QueryBuildDefinitions(string teamProject) => collection.Project(teamProject).BuildDefinitions.ToArray();

        public IBuildDefinition GetBuildDefinition(string teamProject, string name) =>
            collection.Project(teamProject).BuildDefinitions.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase))
            ?? throw new TeamFoundationServerException($"TF215016: The build definition {teamProject}\\{name} does not exist. Specify a valid build definition and try again.");

        public IBuildDetail[] QueryBuilds(string teamProject) => QueryBuilds(teamProject, null);

        public IBuildDetail[] QueryBuilds(string teamProject, string definitionName)
        {
            var project = collection.Project(teamProject);
            return collection.Builds.Where(b => b.Definition.TeamProject == project.Name
                                                && (definitionName == null || string.Equals(b.Definition.Name, definitionName, StringComparison.OrdinalIgnoreCase))).ToArray();
        }

        /// <summary>Starts a build numbered Definition_yyyyMMdd.N, with the project's changesets since the previous build.</summary>
        public IQueuedBuild QueueBuild(IBuildDefinition definition)
        {
            // Only definitions from this stub's own BuildServer can be queued: any other
            // IBuildDefinition fails this cast, while the library's QueueBuild takes any
            // definition.
            var buildDefinition = (BuildDefinition)definition;
            if (!buildDefinition.Enabled)
            {
                throw new TeamFoundationServerException($"The build definition {buildDefinition.TeamProject}\\{buildDefinition.Name} is disabled: builds cannot be queued for it.");
            }
            var previous = collection.Builds.LastOrDefault(b => b.Definition == buildDefinition);
            var since = previous?.SourceVersion ?? 0;
            // The definition's own build number format is not applied here, while the real server
            // builds the number from it.
            var number = $"{buildDefinition.Name}_{DateTime.Now:yyyyMMdd}";
            var build = new BuildDetail
            {
                BuildNumber = number + "." + (collection.Builds.Count(b => b.BuildNumber.StartsWith(number + ".")) + 1),
                Status = BuildStatus.InProgress,
                RequestedBy = user.DisplayName,
                StartTime = DateTime.Now,
                Definition = buildDefinition,
                SourceVersion = collection.Changesets.Count,
                Changesets = collection.Changesets.Where(c => c.ChangesetId > since
                                                              && c.Changes.Any(ch => CollectionData.IsUnder(ch.Item.ServerItem, "$/" + buildDefinition.TeamProject))).ToList()
            };
            collection.Builds.Add(build);
            return build;
        }
    }

    public static class InformationNodeConverters
    {
        /// <summary>
        /// Only builds this stub created pass the cast. The list is the changesets gathered when
        /// the build was queued, while the library reads them from information nodes stored on the
        /// build.
        /// </summary>
        public static List<IChangesetSummary> GetAssociatedChangesets(IBuildDetail build) => ((BuildDetail)build).Changesets.Cast<IChangesetSummary>().ToList();

        /// <summary>The work items of the build's changesets.</summary>
        public static List<IWorkItemSummary> GetAssociatedWorkItems(IBuildDetail build) =>
            ((BuildDetail)build).Changesets.SelectMany(c => c.WorkItems).Cast<IWorkItemSummary>().ToList();
    }
}
