/*
 * Lists and controls IIS application pools on the token's machine through
 * Microsoft.Web.Administration. It opens a remote ServerManager while the token's user is
 * impersonated.
 */
using System;
using System.Data;
using System.Globalization;
using BrideDex.Aura.Instruments;
using Microsoft.Web.Administration;

namespace BrideDex.Bridge.Windows
{
	public class ApplicationPools
	{
		public static DataSet GetApplicationPools(string tokenid)
		{
			var objtkn = Token.GetTokenConnection(tokenid);
			var machinename = objtkn.Machine;
			var dataSet = new DataSet("Services");
			var table = new DataTable();
			table.Columns.Add("Name");
			table.Columns.Add("Status");
			table.Columns.Add("DotNetVersion");
			table.Columns.Add("ManagedPipeline");
			table.Columns.Add("WorkerProcess");
			dataSet.Tables.Add(table);
			var impersonation = new Impersonation();
			impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
			try
			{
				var archive = ServerManager.OpenRemote(machinename);
				foreach (var pool in archive.ApplicationPools)
				{
					// State and pipeline mode are stored as their enum names. The worker process
					// count is formatted with the invariant culture.
					table.Rows.Add(pool.Name, pool.State.ToString(), pool.ManagedRuntimeVersion,
						pool.ManagedPipelineMode.ToString(), pool.WorkerProcesses.Count.ToString(CultureInfo.InvariantCulture));
				}
			}
			finally
			{
                impersonation.UndoImpersonation();
			}
            return dataSet;
		}

		public static string ChangeStatus(string tokenid, string poolName, string status)
		{
            var objtkn = Token.GetTokenConnection(tokenid);
            var machinename = objtkn.Machine;
            var impersonation = new Impersonation();
			impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
			try
			{
				var archive = ServerManager.OpenRemote(machinename);
				var pool = archive.ApplicationPools[poolName];
				// Start acts only on a Stopped pool and Stop only on a Started one, so a pool in
				// any other state is left alone. Recycle runs regardless of state. Any other
				// parsed action matches no case, does nothing, and still yields the success
				// message.
				switch ((Enumeration.Action)Enum.Parse(typeof(Enumeration.Action), status))
				{
					case Enumeration.Action.Start:
						if (pool.State == ObjectState.Stopped)
						{
							pool.Start();
						}
						break;
					case Enumeration.Action.Stop:
						if (pool.State == ObjectState.Started)
						{
							pool.Stop();
						}
						break;
					case Enumeration.Action.Recycle:
						pool.Recycle();
						break;
				}
			}
			finally
			{
                impersonation.UndoImpersonation();
			}
            return "State Changes Successfully";
		}
	}
}
