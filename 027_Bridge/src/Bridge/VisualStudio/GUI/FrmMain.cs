/*
 * Holds the Bridge window and two Visual Studio helpers. FrmMain's toolbar opens the configuration
 * and starts or stops the BridgeHost singleton, and after each action the status line shows
 * whether the host is running. IDEWindow wraps a window handle so it can be passed as an owner.
 * ProjectSelector searches Solution Explorer's tree for a project and selects it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrideDex.Bridge.VisualStudio.Host;

namespace BrideDex.Bridge.VisualStudio.GUI
{
    /// <summary>
    /// The window the package's menu command shows: it opens the configuration and starts or stops the Bridge host.
    /// </summary>
    public class FrmMain : Form
    {
        private readonly Label status = new Label { Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleLeft };

        public FrmMain()
        {
            Text = "EvviVio Visual Studio Bridge";
            IsMdiContainer = true;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            Size = new Size(720, 520);
            var tools = new ToolStrip { Dock = DockStyle.Top };
            tools.Items.Add(new ToolStripButton("Configuration", Images.config, (s, e) => FrmConfig.SingleTon(this)));
            // Start and Stop go through Run, so a failure is shown in a message box instead of
            // escaping the click handler.
            tools.Items.Add(new ToolStripButton("Start", Images.start, (s, e) => Run(BridgeHost.Singleton.Start)));
            tools.Items.Add(new ToolStripButton("Stop", Images.stop, (s, e) => Run(BridgeHost.Singleton.Stop)));
            Controls.Add(status);
            Controls.Add(tools);
            ShowStatus();
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception error)
            {
                MessageBox.Show(this, error.Message, EvviVio.Resources.Messages.Error);
            }
            // The status is refreshed even after a failure, so the label follows the host's real
            // state; for example, Start failing before its server opens leaves "not running".
            ShowStatus();
        }

        /// <summary>
        /// IsRunning is true only while the host holds an open server; the address shown is the one
        /// set by the last Start.
        /// </summary>
        private void ShowStatus() =>
            status.Text = BridgeHost.Singleton.IsRunning ? $"{EvviVio.Resources.Messages.Running}: {BridgeHost.Singleton.Address}" : EvviVio.Resources.Messages.Not_Running;
    }

    /// <summary>Visual Studio's main window, as the owner of a form.</summary>
    public class IDEWindow : IWin32Window
    {
        public IDEWindow(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    /// <summary>Selects a project in Visual Studio's Solution Explorer.</summary>
    public class ProjectSelector
    {
        private readonly IServiceProvider serviceProvider;

        public ProjectSelector(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        /// <summary>Selects, in Solution Explorer, the item of the project with that unique name (also inside solution folders).</summary>
        public void SelectProjectByName(string projectName)
        {
            // The DTE automation object comes from the service provider given to the constructor.
            var dte = (EnvDTE80.DTE2)serviceProvider.GetService(typeof(EnvDTE.DTE));
            (Find(dte.ToolWindows.SolutionExplorer.UIHierarchyItems, projectName) ?? throw new ArgumentException($"{projectName} is not in Solution Explorer."))
                .Select(EnvDTE.vsUISelectionType.vsUISelectionTypeSelect);
        }

        private static EnvDTE.UIHierarchyItem Find(EnvDTE.UIHierarchyItems items, string projectName)
        {
            foreach (EnvDTE.UIHierarchyItem item in items)
            {
                // A node holds either a project itself or a project item whose SubProject is the
                // project nested in a solution folder.
                var project = item.Object as EnvDTE.Project ?? (item.Object as EnvDTE.ProjectItem)?.SubProject;
                // UniqueName is compared with ==, an exact and case-sensitive match.
                if (project?.UniqueName == projectName)
                {
                    return item;
                }
                // The search descends only into nodes that aren't projects, or are solution
                // folders, so the items inside real projects are never searched.
                var found = project == null || project.Kind == EnvDTE80.ProjectKinds.vsProjectKindSolutionFolder ? Find(item.UIHierarchyItems, projectName) : null;
                if (found != null)
                {
                    return found;
                }
            }
            // Null means no match at this level; SelectProjectByName turns a null at the top into
            // an ArgumentException.
            return null;
        }
    }
}
