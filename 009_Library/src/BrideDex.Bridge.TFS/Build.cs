/*
 * Static pass-throughs that resolve a wrapper build object from a session token and forward build
 * listing, detail, queueing and stopping calls to it.
 */
using System.Data;

namespace BrideDex.Bridge.TFS
{
    public class Build
    {
        public static DataTable Builds(string token, string collectionid, string project)
        {
            return Connection.GetBuild(token).Builds(collectionid, project);
        }

        public static DataTable BuildDetails(string token, string collectionId, string project, string build)
        {
            return Connection.GetBuild(token).BuildDetails(collectionId, project, build);
        }

        /// <summary>
        /// The fixed message is returned only after the wrapper call completes; any exception it
        /// throws propagates instead.
        /// </summary>
        public static string QueueBuild(string token, string collectionId, string project, string build)
        {
            Connection.GetBuild(token).QueueBuild(collectionId, project, build);
            return "Build Successfully Queued";
        }

        public static string StopBuild(string token, string collectionId, string project, string build, string number)
        {
            Connection.GetBuild(token).StopBuild(collectionId, project, build, number);
            return "Build Successfully Stopped";
        }
    }
}
