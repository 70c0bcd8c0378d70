/*
 * Lists, queues and stops team builds of one project in a chosen TFS project collection. Each call
 * asks the shared Connection for that collection's build service afresh. For the lists, the
 * results are turned into a DataTable through EntityTranslator.
 */
using System;
using System.Data;
using System.Linq;
using BrideDex.Wrapper.TFS.Entity;
using Microsoft.TeamFoundation.Build.Client;

namespace BrideDex.Wrapper.TFS
{
    public class Build
    {
        private readonly Connection oConnection;

        public Build(Connection connection)
        {
            oConnection = connection;
        }

        public DataTable Builds(string collectionId, string project)
        {
            return EntityTranslator.ToModel(Service(collectionId).QueryBuildDefinitions(project));
        }

        public DataTable BuildDetails(string collectionId, string project, string build)
        {
            return EntityTranslator.ToModel(Service(collectionId).QueryBuilds(project, build));
        }

        public void QueueBuild(string collectionId, string project, string build)
        {
            var service = Service(collectionId);
            service.QueueBuild(service.GetBuildDefinition(project, build));
        }

        public void StopBuild(string collectionId, string project, string build, string number)
        {
            Find(Service(collectionId), project, build, number).Stop();
        }

        internal IBuildServer Service(string collectionId) => oConnection.GetTfsConnection(collectionId).GetService<IBuildServer>();

        internal static IBuildDetail Find(IBuildServer service, string project, string build, string number)
        {
            // Build numbers are compared with ==, so the match is exact. The first build with that
            // number wins, and when none matches, "Build Not Found" is thrown instead of a null
            // being returned.
            return service.QueryBuilds(project, build).FirstOrDefault(b => b.BuildNumber == number)
                   ?? throw new Exception("Build Not Found");
        }
    }
}
