using System;
using System.Data;
using System.Linq;
using BrideDex.Wrapper.TFS.Entity;
using Microsoft.TeamFoundation.VersionControl.Client;

namespace BrideDex.Wrapper.TFS
{
    public class Branch
    {
        private readonly Connection oConnection;

        public Branch(Connection connection)
        {
            oConnection = connection;
        }

        /// <summary>The branches under the project's folder.</summary>
        public DataTable Branches(string collectionId, string project)
        {
            var service = oConnection.GetTfsConnection(collectionId).GetService<VersionControlServer>();
            // Keeps the project folder itself and anything below it, ignoring case. The trailing
            // slash stops "$/Proj" from matching "$/Project2".
            var branches = service.QueryRootBranchObjects(RecursionType.Full)
                .Where(b => b.Properties.RootItem.Item.StartsWith("$/" + project + "/", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(b.Properties.RootItem.Item, "$/" + project, StringComparison.OrdinalIgnoreCase));
            return EntityTranslator.ToModel(branches);
        }
    }
}
