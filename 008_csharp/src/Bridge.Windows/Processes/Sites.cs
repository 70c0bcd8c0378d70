/*
 * Lists IIS sites and their applications on the token's machine, and starts, stops or restarts a
 * site. Each operation uses a remote ServerManager under the token's impersonated identity.
 */
using System;
using System.Data;
using System.Globalization;
using BrideDex.Aura.Instruments;
using Microsoft.Web.Administration;

namespace BrideDex.Bridge.Windows
{
	public class Sites
	{
		public static DataSet GetSites(string tokenid)
		{
			var objtkn = Token.GetTokenConnection(tokenid);
			var machinename = objtkn.Machine;
			var sites = new DataSet("Site");
			var table = new DataTable();
			table.Columns.Add("Name");
			table.Columns.Add("Status");
			table.Columns.Add("Applications");
			sites.Tables.Add(table);
            var impersonation = new Impersonation();
			impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
			try
			{
				var list = ServerManager.OpenRemote(machinename);
				foreach (var site in list.Sites)
				{
					// The Applications column holds the number of the site's applications as an
					// invariant-culture string, not their names.
					table.Rows.Add(site.Name, site.State.ToString(), site.Applications.Count.ToString(CultureInfo.InvariantCulture));
					table.AcceptChanges();
				}

			}
			finally
			{
                impersonation.UndoImpersonation();
			}
            return sites;
		}

		/// <summary>
		/// Returns one row per application of the named site, giving its virtual path and
		/// application pool name. The site is looked up by name through the Sites indexer.
		/// </summary>
		public static DataSet GetApplications(string tokenid, string siteName)
		{
			var objtkn = Token.GetTokenConnection(tokenid);
			var machinename = objtkn.Machine;
            var dataSet = new DataSet("Applications");
			var table = new DataTable();
			table.Columns.Add("Path");
			table.Columns.Add("ApplicationPool");
			dataSet.Tables.Add(table);
			var impersonation = new Impersonation();
			impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
			try
			{
				var list = ServerManager.OpenRemote(machinename);
				var applications = list.Sites[siteName].Applications;
				foreach (var application in applications)
				{
					table.Rows.Add(application.Path, application.ApplicationPoolName);
					table.AcceptChanges();
				}
			}
			finally
			{
                impersonation.UndoImpersonation();
			}
            return dataSet;
		}

		public static string ChangeStatus(string tokenid, string siteName, string status)
		{
			var objtkn = Token.GetTokenConnection(tokenid);
			var machinename = objtkn.Machine;
            var impersonation = new Impersonation();
			impersonation.ImpersonateValidUser(objtkn.User, objtkn.Domain, objtkn.Password);
			try
			{
				var serverManager = ServerManager.OpenRemote(machinename);
				var site = serverManager.Sites[siteName];
				// Start acts only on a Stopped site and Stop only on a Started one, while Restart
				// stops and then starts the site unconditionally. Actions with no case here, such
				// as Recycle, change nothing and still return the success text.
				switch ((Enumeration.Action)Enum.Parse(typeof(Enumeration.Action), status))
				{
					case Enumeration.Action.Start:
						if (site.State == ObjectState.Stopped)
						{
							site.Start();
						}
						break;
					case Enumeration.Action.Stop:
						if (site.State == ObjectState.Started)
						{
							site.Stop();
						}
						break;
					case Enumeration.Action.Restart:
						site.Stop();
						site.Start();
						break;
				}
			}
			finally
			{
                impersonation.UndoImpersonation();
			}
            return "Status Changed Successfully";
		}
	}
}
