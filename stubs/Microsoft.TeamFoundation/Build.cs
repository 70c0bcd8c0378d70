// Stand-in (see Client.cs): build types. Calls that ask the server fail as unreachable.
using System;
using System.Collections.Generic;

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

    public static class InformationNodeConverters
    {
        public static List<IChangesetSummary> GetAssociatedChangesets(IBuildDetail build) => throw Unreachable.Error();

        public static List<IWorkItemSummary> GetAssociatedWorkItems(IBuildDetail build) => throw Unreachable.Error();
    }
}
