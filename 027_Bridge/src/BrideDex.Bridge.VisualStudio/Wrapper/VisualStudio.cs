/*
 * Exposes Visual Studio automation (DTE) to remote callers through a lazily created singleton:
 * opening, creating and closing solutions, browsing the solution tree, reading and saving files,
 * adding, deleting and renaming items and references, choosing build configurations, running
 * builds, and reading the error list, templates and unit tests. A cached SolutionItem tree in
 * solutionTree mirrors the solution and is filled one level per request by the on-demand loaders.
 * Ids sent back in DataTables are resolved again with FindNode, so a solution must be opened
 * before any id-based call. Mutating methods call DTE, save the project or solution, then patch
 * the cached tree rather than rebuilding it. Build progress is tracked by a request id and a
 * listener URL, and the Build output pane's text is posted to that URL until the pane shows the
 * build completed.
 */
namespace BrideDex.Bridge.VisualStudio.Wrapper
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel.Design;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;
    using EnvDTE;
    using EnvDTE80;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using VSLangProj;
    using Constants = EnvDTE.Constants;
    using Model;
    using Reflector;
    using Aura.Cache;
    using Aura.Instruments;
    using Aura.Instruments.Extension;
    using Properties;
    using System.Net.Http;
    using Bridge;
    using System.Diagnostics.CodeAnalysis;

    public partial class VisualStudio
    {
        /// <summary>
        /// Backing field for Instance. It is created on first access and then reused for the life
        /// of the process.
        /// </summary>
        private static VisualStudio instance;

        /// <summary>
        /// Assigned only in the constructor and only when the DTE service was found, so it stays
        /// null when no DTE is available.
        /// </summary>
        private readonly Solution solution;

        /// <summary>
        /// The same solution seen through the Solution2 interface. AddSolutionFolder uses it to add
        /// folders at the solution root.
        /// </summary>
        private readonly Solution2 solution2;

        /// <summary>
        /// DTE2 view of the environment, needed to reach the ErrorList tool window in GetErrorList.
        /// </summary>
        private readonly DTE2 dte2;

        /// <summary>
        /// Root of the cached tree. It is null before a solution is loaded and after CloseSolution
        /// or NewSolution, and OpenSolution rebuilds it when it is null.
        /// </summary>
        private SolutionItem solutionTree;

        /// <summary>
        /// URL that SendBuildStatus posts Build pane text to. A null or blank value means no build
        /// is being reported.
        /// </summary>
        private string buildStatusListener;

        /// <summary>
        /// GUID string for the build currently being tracked. The build event handlers write it
        /// into the Build pane, and SendBuildStatus searches the pane for it to know when this
        /// build has finished.
        /// </summary>
        private string buildRequestId;

        private OutputWindowEvents outputWindowEvents;

        private BuildEvents buildEvents;

        /// <summary>
        /// Remembered so the begin and done messages written to the Build pane can name the action,
        /// such as Rebuild.
        /// </summary>
        private BuildAction lastBuildAction;

        /// <summary>
        /// Name of the Output window pane that receives build messages and is read back to report
        /// build status.
        /// </summary>
        private const string OutputWindowBuild = "Build";

        /// <summary>
        /// Key under which GacList caches the enumerated assembly names in State.
        /// </summary>
        private const string GlobalAssemblyCache = "GACAssemblies";

        /// <summary>
        /// Parsed case-insensitively from the action text given to Build. Each value maps to one
        /// Build.* DTE command name.
        /// </summary>
        private enum BuildAction
        {
            Build,
            Rebuild,
            Clean
        }
        #region Public Enums

        /// <summary>
        /// Node kinds of the cached tree. References is the grouping node that holds one Reference
        /// child per project reference.
        /// </summary>
        public enum SolutionItemType
        {
            Solution,
            Project,
            Folder,
            SolutionFolder,
            File,
            Reference,
            References
        }

        #endregion

        #region Project Kind

        /// <summary>
        /// Project.Kind strings. GetProjectType compares a project's kind with the first two to
        /// choose the CSharp or VisualBasic template subfolder.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        public const string prjKindCSharpProject = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        public const string prjKindVBProject = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        public const string prjKindVSAProject = "{13B7A3EE-4614-11D3-9BC7-00C04F79DE25}";

        #endregion
        /// <summary>
        /// Taken from the package's global service provider in the constructor. It is null when the
        /// service is unavailable.
        /// </summary>
        internal readonly DTE DTE;
        #region Build

        /// <summary>
        /// Action to build or rebuild the given piece of code
        /// </summary>
        /// <param name="id">Item to be built or rebuild</param>
        /// <param name="statusListener">Status listener url to provide build/rebuild status </param>
        /// <param name="action">Build/Clean/Rebuild</param>
        public void Build(string id, string statusListener, string action)
        {
            // A second request is refused while the solution's build state reports a build in
            // progress, so two tracked builds never overlap.
            if (this.solution.SolutionBuild.BuildState == vsBuildState.vsBuildStateInProgress)
            {
                throw new Exception("Another Build operation in progress");
            }

            // A previous request whose completion was never seen is still bound. Its handlers are
            // detached and its state dropped so the old request id stops being reported.
            if (!string.IsNullOrWhiteSpace(this.buildRequestId))
            {
                this.ClearBuildEvents();
                this.buildRequestId = null;
                this.buildStatusListener = null;
            }

            // A fresh id per request. It appears in the Build pane lines, which lets
            // SendBuildStatus recognise this build's completion among older pane text.
            this.buildRequestId = Guid.NewGuid().ToString();

            // The parse ignores case, so "rebuild" becomes Rebuild. Text that names no member
            // makes Enum.Parse throw ArgumentException, after buildRequestId has already been
            // replaced.
            var buildAction = (BuildAction)Enum.Parse(typeof(BuildAction), action, true);
            this.lastBuildAction = buildAction;
            this.buildStatusListener = statusListener;
            // Events are bound before the command runs so the begin event for this build is
            // caught.
            this.BindBuildEvents();

            // A blank id means the whole solution. Otherwise the nearest C# or VB project above
            // the node is used. A null result, such as for an id inside a solution folder only,
            // raises the exception below.
            var container = string.IsNullOrWhiteSpace(id) ? this.solutionTree : this.FindVSProjectContainer(id);

            string scope = null;

            if (container == null)
            {
                throw new Exception("Project not selected for build");
            }

            // The scope suffix selects the DTE command variant: the solution as a whole, or
            // whatever is selected in Solution Explorer.
            if (container.Type == SolutionItemType.Solution)
            {
                scope = "Solution";
            }

            if (container.Type == SolutionItemType.Project)
            {
                scope = "Selection";
            }

            string actionName = null;
            switch (buildAction)
            {
                case BuildAction.Build:
                    actionName = "Build.Build";
                    break;
                case BuildAction.Rebuild:
                    actionName = "Build.Rebuild";
                    break;
                case BuildAction.Clean:
                    actionName = "Build.Clean";
                    break;
            }

            // Action name and scope are concatenated. For example, Rebuild on the solution gives
            // "Build.RebuildSolution" and Clean on a project gives "Build.CleanSelection".
            var command = actionName + scope;
            if (container.Type == SolutionItemType.Solution && !string.IsNullOrWhiteSpace(command))
            {
                this.DTE.ExecuteCommand(command, string.Empty);
            }

            if (container.Type == SolutionItemType.Project)
            {
                // A Selection-scoped command acts on Solution Explorer's current selection. The
                // project is therefore selected by its UniqueName, through a service provider
                // wrapping the DTE, before the command is executed.
                if (container.Project.Object is VSProject)
                {
                    IServiceProvider serviceProvider =
                        new ServiceProvider(this.DTE as Microsoft.VisualStudio.OLE.Interop.IServiceProvider);

                    BridgeStudioPackage.FromStub.SelectProject(container.Project.UniqueName, serviceProvider);

                    if (!string.IsNullOrWhiteSpace(command))
                    {
                        this.DTE.ExecuteCommand(command, string.Empty);
                    }
                }
            }
        }

        #endregion

        #region Configuration setting

        /// <summary>
        /// Returns one row per solution configuration and platform pair, with a third column that
        /// marks the active pair through ToSN.
        /// </summary>
        public DataTable GetConfig()
        {
            var dataTable = new DataTable("Config");
            dataTable.Columns.Add("Config");
            dataTable.Columns.Add("Platform");
            dataTable.Columns.Add("Active");

            var activeConfig = this.solution.SolutionBuild.ActiveConfiguration as SolutionConfiguration2;

            foreach (SolutionConfiguration2 config in this.solution.SolutionBuild.SolutionConfigurations)
            {
                // Name and platform must both match, because one configuration name such as Debug
                // can exist for several platforms. With no active configuration every row is
                // marked false.
                var isActrive = activeConfig != null && (config.Name == activeConfig.Name && config.PlatformName == activeConfig.PlatformName);
                dataTable.Rows.Add(config.Name, config.PlatformName, isActrive.ToSN());
            }

            dataTable.AcceptChanges();
            return dataTable;
        }

        /// <summary>
        /// Activates the first configuration whose name and platform equal the arguments exactly
        /// (case-sensitive). If none matches, it throws instead of leaving the active configuration
        /// unchanged silently.
        /// </summary>
        public string ActivateConfig(string config, string platform)
        {
            foreach (SolutionConfiguration2 solutionConfiguration in this.solution.SolutionBuild.SolutionConfigurations)
            {
                if (solutionConfiguration.Name == config && solutionConfiguration.PlatformName == platform)
                {
                    solutionConfiguration.Activate();
                    return "Configuration activated successfully";
                }
            }

            throw new Exception("Invalid configuration details");
        }
        #endregion

        #region Build Events

        /// <summary>
        /// Writes a start line for tracked builds only, so builds started inside the IDE by other
        /// means leave the Build pane untouched.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        private void BuildEvents_OnBuildBegin(EnvDTE.vsBuildScope Scope, EnvDTE.vsBuildAction Action)
        {
            if (!string.IsNullOrWhiteSpace(this.buildRequestId))
            {
                // The line carries the request id, which is the first half of the pair of markers
                // SendBuildStatus waits for.
                this.SendTextToOutputWindow(string.Format("{0} started from iOS Device on {1} - Request Id:{2}.\r\n ", this.lastBuildAction, DateTime.Now, this.buildRequestId), OutputWindowBuild);
            }
        }

        /// <summary>
        /// Writes the completion line holding both the word "completed" and the request id, which
        /// together end tracking in SendBuildStatus.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        private void BuildEvents_OnBuildDone(vsBuildScope Scope, vsBuildAction Action)
        {
            if (!string.IsNullOrWhiteSpace(this.buildRequestId))
            {
                this.SendTextToOutputWindow(string.Format("{0} completed on {1} - Reqeust Id:{2} made from iOS device.\r\n", this.lastBuildAction, DateTime.Now, this.buildRequestId), OutputWindowBuild);
            }
        }

        /// <summary>
        /// Posts the whole Build pane text each time it runs, so the listener receives cumulative
        /// output rather than deltas. Tracking stops once the text holds both this request's id and
        /// "completed".
        /// </summary>
        private void SendBuildStatus()
        {
            // No listener means no tracked build, so nothing is posted. This also makes every call
            // after tracking ends a no-op.
            if (string.IsNullOrWhiteSpace(this.buildStatusListener))
            {
                return;
            }

            var buildOutputWindowText = this.GetTextFromOutputWindow(OutputWindowBuild);
            this.PostMessage(this.GetTextFromOutputWindow(OutputWindowBuild));
            // Both checks are case-sensitive substring tests over the whole pane. The id alone is
            // not enough because the start line already contains it.
            if (!buildOutputWindowText.Contains(this.buildRequestId) || !buildOutputWindowText.Contains("completed"))
            {
                return;
            }

            // Once completion is seen, the handlers are detached and the id and listener cleared,
            // so later pane updates post nothing.
            this.ClearBuildEvents();
            this.buildRequestId = null;
            this.buildStatusListener = null;
        }

        /// <summary>
        /// Pane-update handler. Every change to an Output pane triggers a status post while a build
        /// is being tracked.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Reviewed. Suppression is OK here.")]
        private void BuildEventsPaneUpdated(OutputWindowPane pPane)
        {
            this.SendBuildStatus();
        }

        /// <summary>
        /// Sends the message as a plain StringContent body to the listener URL. It does not wait
        /// for the response, and any exception thrown here is discarded.
        /// </summary>
        private void PostMessage(string message)
        {
            try
            {
                HttpClient client = new HttpClient();
                var content = new StringContent(message);
                client.PostAsync(this.buildStatusListener, content);
            }
            catch (Exception)
            {
                // Post fails if VS is closed between server looking for message so ignore the exception
            }
        }

        /// <summary>
        /// Copies the pane's full text by creating an edit point at the start of its TextDocument
        /// and reading up to the end point.
        /// </summary>
        public string GetTextFromOutputWindow(string windowName)
        {
            var textDocument = this.GetOutputWindow(windowName).TextDocument;
            return ((EditPoint2)textDocument.StartPoint.CreateEditPoint()).GetText(textDocument.EndPoint);
        }

        /// <summary>
        /// Looks up the named pane in the Output tool window and activates it, so every read or
        /// write also brings that pane to the front.
        /// </summary>
        public OutputWindowPane GetOutputWindow(string windowName)
        {
            var outputWindow = ((OutputWindow)this.DTE.Windows.Item(Constants.vsWindowKindOutput).Object).OutputWindowPanes.Item(windowName);
            outputWindow.Activate();
            return outputWindow;
        }

        /// <summary>
        /// Appends the text to the named pane without adding a newline, so callers include their
        /// own line breaks.
        /// </summary>
        public void SendTextToOutputWindow(string text, string windowName)
        {
            var outputWindow = this.GetOutputWindow(windowName);
            outputWindow.OutputString(text);
        }

        #endregion

        #region Error List

        /// <summary>
        /// Builds an Errors table with Line and Column typed as int and Level as High, Medium or
        /// Low. Any other error level leaves Level null.
        /// </summary>
        public DataTable GetErrorList()
        {
            var dataTable = new DataTable("Errors");
            dataTable.Columns.Add("Description");
            dataTable.Columns.Add("File");
            dataTable.Columns.Add("Line", typeof(int));
            dataTable.Columns.Add("Column", typeof(int));
            dataTable.Columns.Add("Project");
            dataTable.Columns.Add("Level");

            var errorList = this.dte2.ToolWindows.ErrorList;
            var count = errorList.ErrorItems.Count;
            // ErrorItems is indexed from 1, so the loop runs from 1 through Count inclusive.
            for (var index = 1; index <= count; index++)
            {
                var errorItem = errorList.ErrorItems.Item(index);
                string level = null;
                switch (errorItem.ErrorLevel)
                {
                    case vsBuildErrorLevel.vsBuildErrorLevelHigh:
                        level = "High";
                        break;
                    case vsBuildErrorLevel.vsBuildErrorLevelMedium:
                        level = "Medium";
                        break;
                    case vsBuildErrorLevel.vsBuildErrorLevelLow:
                        level = "Low";
                        break;
                }

                try
                {
                    // Each property is read through GetValue, so a property that throws gives null
                    // or 0 in its column instead of losing the whole row. The surrounding catch
                    // skips a row only if adding it fails.
                    var description = this.GetValue(() => errorItem.Description);
                    var fileName = this.GetValue(() => errorItem.FileName);
                    var line = this.GetValue(() => errorItem.Line);
                    var column = this.GetValue(() => errorItem.Column);
                    var project = this.GetValue(() => errorItem.Project);
                    dataTable.Rows.Add(description, fileName, line, column, project, level);
                }
                catch (Exception)
                {
                }
            }

            dataTable.AcceptChanges();
            return dataTable;
        }

        /// <summary>
        /// Returns four values in order: the file's full text, its file name, and the keyword and
        /// comment data for its extension. For "C:\Src\A.cs" these are looked up under ".cs".
        /// </summary>
        public List<object> GetErrorFile(string project, string file, long line, long column)
        {
            var result = new List<object>();
            var content = File.ReadAllText(file);
            result.Add(content);
            result.Add(Path.GetFileName(file));
            result.Add(KeywordsCache.GetKeywords(Path.GetExtension(file)));
            result.Add(KeywordsCache.GetComments(Path.GetExtension(file)));
            return result;
        }

        #endregion

        /// <summary>
        /// If the DTE service is missing, dte2, solution and solution2 remain null.
        /// </summary>
        public VisualStudio()
        {
            this.DTE = Package.GetGlobalService(typeof(DTE)) as DTE;

            if (this.DTE != null)
            {
                this.dte2 = this.DTE as DTE2;
                this.solution = this.DTE.Solution;
                this.solution2 = this.solution as Solution2;
            }
        }

        /// <summary>
        /// Lazily creates the single shared wrapper on first access and returns the same object
        /// afterwards.
        /// </summary>
        public static VisualStudio Instance
        {
            get
            {
                return instance ?? (instance = new VisualStudio());
            }
        }

        #region Solution

        /// <summary>
        ///   Open a Visual Studio Solution and finally return the Solution with it's Projects
        /// </summary>
        /// <param name="path">solution file path</param>
        public DataTable OpenSolution(string path)
        {
            // A different solution already open is closed and its cached tree dropped. Paths are
            // compared ignoring case, so "c:\src\app.sln" and "C:\Src\App.sln" count as the same
            // solution.
            if (this.solution.IsOpen && !this.solution.FullName.Equals(path, StringComparison.OrdinalIgnoreCase))
            {
                this.solution.Close();
                this.solutionTree = null;
            }

            // The same solution already open is kept as is, so a repeated open reuses the cached
            // tree, including any levels expanded earlier.
            if (!this.solution.IsOpen)
            {
                this.solution.Open(path);
            }

            if (this.solutionTree == null)
            {
                // Only the root and its top-level projects and solution folders are loaded. Deeper
                // levels wait for LoadSolutionChildOnDemand.
                this.LoadSolutionOnDemand();
            }

            // Returns the root's children table, not a row for the solution itself.
            return this.solutionTree.GetChildDataTable();
        }

        /// <summary>
        ///   Close the open VS Solution and return a message indicating it was closed successfully
        /// </summary>
        public string CloseSolution()
        {
            // The cached tree is cleared even when no solution was open, so later id lookups start
            // from a fresh load.
            if (this.solution.IsOpen)
            {
                this.solution.Close();
            }

            this.solutionTree = null;

            return "Solution Closed Successfully";
        }
        /// <summary>
        ///   Create a new solution file on the remote machine, using the given file name or in the supplied directory
        /// </summary>
        /// <param name="dir">directory to create the file in</param>
        /// <param name="name">File Name</param>
        /// <returns>new solution file name and path</returns>
        public List<object> NewSolution(string dir, string name)
        {
            // A blank name is rejected before any path work happens.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new Exception("Invalid Solution Name");
            }

            // The name can carry its own directory, which is used when dir is blank. A relative
            // name resolves against the process's current directory.
            var nameInfo = new FileInfo(name);

            // Any extension on the name is replaced with .sln. For example, "App" and "App.v2"
            // both become "App.sln".
            var fileName = Path.GetFileNameWithoutExtension(name) + ".sln";
            // Example: dir "C:\Work" with name "App" gives "C:\Work\App.sln". A blank dir with
            // name "C:\Src\App.sln" gives "C:\Src\App.sln".
            fileName = !string.IsNullOrWhiteSpace(dir) ? Path.Combine(dir, fileName) : Path.Combine(nameInfo.DirectoryName, fileName);

            var solutionFile = new FileInfo(fileName);

            if (solutionFile.Directory == null)
            {
                throw new Exception("Solution directory can't be empty");
            }

            // Missing directories are created first, so Create and SaveAs below have somewhere to
            // write.
            if (!solutionFile.Directory.Exists)
            {
                solutionFile.Directory.Create();
            }

            // An open solution is closed first because DTE holds only one solution at a time.
            if (this.solution.IsOpen)
            {
                this.solution.Close();
            }

            if (solutionFile.Directory != null)
            {
                this.solution.Create(solutionFile.Directory.FullName, solutionFile.Name);
            }
            else
            {
                throw new Exception("Solution directory cant be empty");
            }

            // SaveAs writes the new .sln to the computed path. The tree is cleared so that opening
            // the same path next loads it fresh without reopening.
            this.solution.SaveAs(solutionFile.FullName);
            this.solutionTree = null;
            return new List<object> { fileName, Path.GetFileName(fileName) };
        }

        public DataTable LoadSolutionChildOnDemand(string id)
        {
            // Expands the node by one level only while it has no children. Calling again on an
            // expanded node just returns its existing children.
            var node = this.FindNode(this.solutionTree, id);

            // The solution root is refilled with top-level projects and solution folders when it
            // has been emptied.
            if (node.Type == SolutionItemType.Solution && node.Childs.Count == 0)
            {
                node.Childs = new List<SolutionItem>();
                foreach (Project project in this.solution.Projects)
                {
                    this.LoadProjetOnDemand(project, node);
                }
            }
            else if (node.Type == SolutionItemType.Project || node.Type == SolutionItemType.SolutionFolder)
            {
                // Projects and solution folders list their ProjectItems. For a project, the
                // References group is added first so it appears as the first child.
                if (node.Childs.Count == 0)
                {
                    if (node.Type == SolutionItemType.Project)
                    {
                        // LoadReferences returns early for projects that are not VSProject, so
                        // other project types get no References group.
                        this.LoadReferences(node.Project, node);
                    }

                    foreach (ProjectItem subItem in node.Project.ProjectItems)
                    {
                        this.LoadProjectItemOnDemand(subItem, node);
                    }
                }
            }
            else if (node.Type == SolutionItemType.Folder)
            {
                if (node.Childs.Count == 0)
                {
                    foreach (ProjectItem item in node.ProjectItem.ProjectItems)
                    {
                        this.LoadProjectItemOnDemand(item, node);
                    }
                }
            }
            else if (node.Type == SolutionItemType.File && node.Childs.Count == 0
                     && !(node.ProjectItem.ProjectItems is null) && node.ProjectItem.ProjectItems.Count > 0)
            {
                foreach (ProjectItem item in node.ProjectItem.ProjectItems)
                {
                    this.LoadProjectItemOnDemand(item, node);
                }
            }

            // Returns the node's children table whether or not anything new was loaded.
            return node.GetChildDataTable();
        }


        /// <summary>
        /// Returns content, keywords and comments in that order. All three stay empty strings when
        /// the id is not a file node.
        /// </summary>
        public List<object> DownloadFileContent(string id)
        {
            var content = string.Empty;
            var keywords = string.Empty;
            var comments = string.Empty;
            var node = this.FindNode(this.solutionTree, id);
            if (node.Type == SolutionItemType.File)
            {
                // Check if the file belongs to a solution folder, as the path works diferently
                if (node.Parent != null && node.Parent.Type == SolutionItemType.SolutionFolder)
                {
                    // Uses the same file-name indexes as LoadFile: index 1 for items directly
                    // under a solution folder and index 0 otherwise. Here the parent node's type
                    // decides instead of the item kind.
                    content = File.ReadAllText(node.ProjectItem.get_FileNames(1));
                }
                else
                {
                    content = File.ReadAllText(node.ProjectItem.get_FileNames(0));
                }

                keywords = KeywordsCache.GetKeywords(Path.GetExtension(node.Name));
                comments = KeywordsCache.GetComments(Path.GetExtension(node.Name));
            }

            return new List<object> { content, keywords, comments };
        }

        /// <summary>
        /// The fileName argument is only a fallback. When id resolves to a file node, that item's
        /// own path replaces it.
        /// </summary>
        public string SaveFile(string id, string fileName, string content)
        {
            if (!string.IsNullOrWhiteSpace(id))
            {
                var node = this.FindNode(this.solutionTree, id);

                if (node.Type == SolutionItemType.File)
                {
                    // Check if the file belongs to a solution folder, as the path works diferently
                    if (node.Parent != null && node.Parent.Type == SolutionItemType.SolutionFolder)
                    {
                        fileName = node.ProjectItem.get_FileNames(1);
                    }
                    else
                    {
                        fileName = node.ProjectItem.get_FileNames(0);
                    }
                }
            }

            // Creates the file or overwrites it entirely with the content. A blank id writes to
            // whatever fileName was passed.
            File.WriteAllText(fileName, content);

            return "File saved successfully";
        }

        #endregion

        /// <summary>
        /// Lists other C# or VB projects, with Name and Id, that can be chosen as project
        /// references for the project enclosing id.
        /// </summary>
        public DataTable GetProjects(string id)
        {
            var currentItem = this.FindVSProjectContainer(id);

            var dataTable = new DataTable("Projects");
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add(new ExtendedDataColumn("Id", "S"));

            // Flattens the tree using each node's Childs. Solution folders not yet expanded are
            // loaded first so that projects nested in them can be listed.
            var flatSolutionItems = this.solutionTree.Childs.Flatten(item => item.Childs);
            var newSolutionFolders = flatSolutionItems.Where(a => a.Type == SolutionItemType.SolutionFolder && a.Childs.Count == 0);

            foreach (var solutionFolder in newSolutionFolders)
            {
                this.LoadSolutionChildOnDemand(solutionFolder.Id);
            }

            if (newSolutionFolders.Any())
            {
                flatSolutionItems = this.solutionTree.Childs.Flatten(item => item.Childs);
            }

            // The enclosing project itself is excluded. When id has no project ancestor,
            // currentItem is null and nothing is excluded. Projects that are not VSProject are
            // left out too.
            foreach (var solutionItem in flatSolutionItems.Where(a => a.Type == SolutionItemType.Project && a != currentItem && a.Project.Object is VSProject))
            {
                dataTable.Rows.Add(solutionItem.Name, solutionItem.Id);
            }

            dataTable.AcceptChanges();
            return dataTable;
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first node whose Id equals id, or null.
        /// Only nodes already loaded into the cached tree can be found.
        /// </summary>
        private SolutionItem FindNode(SolutionItem node, string id)
        {
            SolutionItem output = null;

            if (node.Id == id)
            {
                output = node;
            }
            else
            {
                foreach (var childNode in node.Childs)
                {
                    output = this.FindNode(childNode, id);
                    if (output != null)
                    {
                        break;
                    }
                }
            }

            return output;
        }

        #region Load solution/project

        /// <summary>
        /// Builds the entire tree eagerly: every project, its references and all nested items.
        /// </summary>
        internal void LoadSolution()
        {
            this.solutionTree = new SolutionItem { Name = Path.GetFileNameWithoutExtension(this.solution.FullName), Path = this.solution.FullName, Solution = this.solution, Type = SolutionItemType.Solution };
            foreach (Project project in this.solution.Projects)
            {
                this.LoadProject(project, this.solutionTree);
            }
        }

        private void LoadProject(Project project, SolutionItem node)
        {
            // Projects without a ProjectItems collection are skipped and get no node.
            if (project == null || project.ProjectItems == null)
            {
                return;
            }

            var projectNode = new SolutionItem { Name = project.Name, Path = project.FullName, Project = project, Type = SolutionItemType.Project };
            node.Childs.Add(projectNode);
            this.LoadReferences(project, projectNode);
            foreach (ProjectItem item in project.ProjectItems)
            {
                this.LoadProjectItem(item, projectNode);
            }
        }

        /// <summary>
        /// Only VSProject projects have a References collection. An existing References child is
        /// reused so a repeated load does not create a second group.
        /// </summary>
        private void LoadReferences(Project project, SolutionItem node)
        {
            var vsProject = project.Object as VSProject;
            if (vsProject == null)
            {
                return;
            }

            var referencesNode = node.Childs.FirstOrDefault(a => a.Type == SolutionItemType.References);
            if (referencesNode == null)
            {
                referencesNode = new SolutionItem { Name = "References", Type = SolutionItemType.References, Parent = node };
                node.Childs.Add(referencesNode);
            }

            foreach (Reference reference in vsProject.References)
            {
                this.LoadReference(reference, referencesNode);
            }
        }

        /// <summary>
        /// Adds one Reference node under the group, keeping the DTE Reference so DeleteItem and
        /// FindExisitngReference can use it later.
        /// </summary>
        private void LoadReference(Reference reference, SolutionItem referenceNode)
        {
            var referenceItem = new SolutionItem { Name = reference.Name, Type = SolutionItemType.Reference, Path = reference.Path, Reference = reference, Parent = referenceNode };
            referenceNode.Childs.Add(referenceItem);
        }

        private void LoadProjectItem(ProjectItem item, SolutionItem node)
        {
            // Only physical folders and files get nodes, and both recurse into their own
            // ProjectItems. Other kinds add nothing here.
            switch (item.Kind)
            {
                case Constants.vsProjectItemKindPhysicalFolder:
                    var folderNode = new SolutionItem { Name = item.Name, Type = SolutionItemType.Folder, ProjectItem = item };
                    node.Childs.Add(folderNode);
                    foreach (ProjectItem subItem in item.ProjectItems)
                    {
                        this.LoadProjectItem(subItem, folderNode);
                    }

                    break;
                case Constants.vsProjectItemKindPhysicalFile:
                    var fileName = item.get_FileNames(0);
                    var fileNode = new SolutionItem { Name = Path.GetFileName(fileName), Path = fileName, ProjectItem = item, Type = SolutionItemType.File };
                    node.Childs.Add(fileNode);
                    if (item.ProjectItems.Count > 0)
                    {
                        foreach (ProjectItem subItem in item.ProjectItems)
                        {
                            this.LoadProjectItem(subItem, fileNode);
                        }
                    }

                    break;
            }

            // A subproject, such as a project held in a solution folder, is loaded as a project
            // under the same parent node.
            if (item.SubProject != null)
            {
                this.LoadProject(item.SubProject, node);
            }
        }

        #endregion

        #region Load solution/project on demand

        /// <summary>
        /// Adds a single node with no children. Its contents are read later when
        /// LoadSolutionChildOnDemand expands it.
        /// </summary>
        private void LoadProjetOnDemand(Project project, SolutionItem node)
        {
            if (project == null || project.ProjectItems == null)
            {
                return;
            }

            var projectNode = new SolutionItem { Name = project.Name, Path = project.FullName, Project = project, Type = SolutionItemType.Project, Parent = node };

            // Solution folders come back from DTE as Project objects. The kind plus a
            // SolutionFolder Object distinguishes them and changes the node type.
            if (project.Kind == EnvDTE.Constants.vsProjectKindSolutionItems && project.Object is SolutionFolder)
            {
                projectNode.Type = SolutionItemType.SolutionFolder;
            }

            node.Childs.Add(projectNode);
        }

        private void LoadProjectItemOnDemand(ProjectItem item, SolutionItem node)
        {
            // Folders are added empty and filled when expanded, while files load their nested
            // items immediately through LoadFile. A solution item is a file when it has no
            // SubProject and a project or solution folder when it has one.
            switch (item.Kind)
            {
                case Constants.vsProjectItemKindPhysicalFolder:
                    var folderNode = new SolutionItem { Name = item.Name, Type = SolutionItemType.Folder, ProjectItem = item, Parent = node };
                    node.Childs.Add(folderNode);
                    break;
                case Constants.vsProjectItemKindPhysicalFile:
                    this.LoadFile(item, node);
                    break;
                case EnvDTE.Constants.vsProjectItemKindSolutionItems:
                    if (item.SubProject == null)
                    {
                        this.LoadFile(item, node);
                    }
                    else
                    {
                        this.LoadProjetOnDemand(item.SubProject, node);
                    }

                    break;
                default:
                    break;
            }
        }

        private void LoadFile(ProjectItem item, SolutionItem node)
        {
            // Solution items read their path from index 1 and project files from index 0, so the
            // node's Path and Name come from the index that holds the file path.
            var fileName = item.Kind == EnvDTE.Constants.vsProjectItemKindSolutionItems ? item.get_FileNames(1) : item.get_FileNames(0);
            var subItemNode = new SolutionItem { Name = Path.GetFileName(fileName), Path = fileName, ProjectItem = item, Type = SolutionItemType.File, Parent = node };
            node.Childs.Add(subItemNode);
            // Nested items of a file are loaded at once rather than on demand, so a file node
            // arrives with its dependents already attached.
            if (item.ProjectItems != null && item.ProjectItems.Count > 0)
            {
                foreach (ProjectItem subItem in item.ProjectItems)
                {
                    this.LoadProjectItemOnDemand(subItem, subItemNode);
                }
            }
        }

        /// <summary>
        /// Creates the root node and one shallow node per top-level project or solution folder.
        /// </summary>
        private void LoadSolutionOnDemand()
        {
            this.solutionTree = new SolutionItem { Name = Path.GetFileNameWithoutExtension(this.solution.FullName), Path = this.solution.FullName, Solution = this.solution, Type = SolutionItemType.Solution };
            foreach (Project project in this.solution.Projects)
            {
                this.LoadProjetOnDemand(project, this.solutionTree);
            }
        }

        #endregion

        /// <summary>
        /// Go up the parent tree of item with given id till a container is not found which can take a new file or folder
        /// </summary>
        /// <param name="parentId">Id of item from which folder or file newly given folder or file needs to be added</param>
        /// <returns>Item parent that can take a file or folder</returns>
        private SolutionItem FindContainer(string parentId)
        {
            // The walk stops at the first solution folder, folder, or C# or VB project. It returns
            // null when id is unknown or when it reaches the root without a match, because the
            // solution itself is never chosen.
            SolutionItem containerNode = null;

            var node = this.FindNode(this.solutionTree, parentId);

            while (node != null)
            {
                if (node.Type == SolutionItemType.SolutionFolder)
                {
                    containerNode = node;
                    break;
                }

                if (node.Type == SolutionItemType.Folder)
                {
                    containerNode = node;
                    break;
                }

                if (node.Type == SolutionItemType.Project)
                {
                    if (node.Project.Object is VSProject)
                    {
                        containerNode = node;
                        break;
                    }
                }

                node = node.Parent;
            }

            return containerNode;
        }

        /// <summary>
        /// Go up the parent tree of item with given id till a solution folder is found which can take a new project
        /// </summary>
        /// <param name="parentId">Id of item under which the new project needs to be added</param>
        /// <returns>Solution folder that can take a project</returns>
        private SolutionItem FindProjectContainer(string parentId)
        {
            // It returns null when no solution-folder ancestor exists, and NewProject then falls
            // back to the solution root. For example, a file inside a project under folder Tools
            // yields the Tools node.
            SolutionItem containerNode = null;

            var node = this.FindNode(this.solutionTree, parentId);

            while (node != null)
            {
                if (node.Type == SolutionItemType.SolutionFolder)
                {
                    containerNode = node;
                    break;
                }

                node = node.Parent;
            }

            return containerNode;
        }

        /// <summary>
        /// Go up the parent tree of item with given id till a c# or vb.net project is not found which can accept reference 
        /// </summary>
        /// <param name="parentId">Id of item from which folder or file newly given folder or file needs to be added</param>
        /// <returns>Project that can take a file or folder</returns>
        private SolutionItem FindVSProjectContainer(string parentId)
        {
            // A file inside a folder inside a project yields that project. An id under a solution
            // folder with no such project reaches the root and returns null.
            SolutionItem projectNode = null;

            var node = this.FindNode(this.solutionTree, parentId);

            while (node != null)
            {
                if (node.Type == SolutionItemType.Project && node.Project.Object is VSProject)
                {
                    projectNode = node;
                    break;
                }

                node = node.Parent;
            }

            return projectNode;
        }

        /// <summary>
        /// Runs the getter and returns default(T) on any exception: null for strings and 0 for
        /// ints.
        /// </summary>
        private T GetValue<T>(Func<T> func)
        {
            var value = default(T);
            try
            {
                value = func();
            }
            catch (Exception)
            {
            }

            return value;
        }

        #region Add new Item

        /// <summary>
        ///   Add a new version solution folder to the selected id item or parent solution
        /// </summary>
        /// <param name="parentId">selected item id</param>
        /// <param name="folderName">item folder</param>
        /// <returns>new solution folder</returns>
        public Project AddSolutionFolder(string parentId, string folderName)
        {
            // A blank parentId means the solution root. Otherwise the node itself must be the
            // solution or a solution folder, and any other type yields null with nothing saved.
            var containerNode = string.IsNullOrWhiteSpace(parentId) ? this.solutionTree : this.FindNode(this.solutionTree, parentId);
            Project newFolder = null;
            switch (containerNode.Type)
            {
                case SolutionItemType.Solution:
                    this.solution2.AddSolutionFolder(folderName);
                    // The new folder is found by name among top-level projects, so an existing
                    // top-level item with the same name could be returned first.
                    newFolder = this.solution.Projects.Cast<Project>().FirstOrDefault(project => project.Name == folderName);
                    break;
                case SolutionItemType.SolutionFolder:
                    if (containerNode.Project.Object is SolutionFolder folder)
                    {
                        folder.AddSolutionFolder(folderName);
                        var folderProjectItem = containerNode.Project.ProjectItems.Cast<ProjectItem>()
                            .Single(projectItem => projectItem.Name == folderName);
                        newFolder = folderProjectItem.SubProject;
                    }
                    break;
             }

            if (newFolder != null)
            {
                // Save solution to store the selected folder in xml
                this.solution.SaveAs(this.solution.FullName);
                // The new node is attached under the container with Parent set, so later parent
                // walks can pass through it.
                this.LoadProjetOnDemand(newFolder, containerNode);
            }

            return newFolder;
        }

        public ProjectItem AddFolder(string parentId, string folderName)
        {
            // Only projects and physical folders can receive a folder. Any other node leaves
            // projectItems null and the method returns null.
            var containerNode = this.FindNode(this.solutionTree, parentId);
            ProjectItem newFolder = null;
            ProjectItems projectItems = null;
            if (containerNode.Type == SolutionItemType.Project)
            {
                projectItems = containerNode.Project.ProjectItems;
            }

            if (containerNode.Type == SolutionItemType.Folder)
            {
                projectItems = containerNode.ProjectItem.ProjectItems;
            }

            if (projectItems != null)
            {
                newFolder = projectItems.AddFolder(folderName, Constants.vsProjectItemKindPhysicalFolder);
            }

            if (newFolder != null)
            {
                // The project is saved before the solution so the new folder is stored in the
                // project file.
                newFolder.ContainingProject.Save(string.Empty);

                // Save solution to store the selected folder in xml
                this.solution.SaveAs(this.solution.FullName);
                this.LoadProjectItemOnDemand(newFolder, containerNode);
            }

            return newFolder;
        }

        /// <summary>
        ///   Add a project from template or from existing project to selected folder or solution
        /// </summary>
        /// <param name="parentId">parent item id under which project needs to be added</param>
        /// <param name="projectName">project name to create new project</param>
        /// <param name="templatePath">template path to be used for the new project</param>
        /// <returns>Message wheather a new project is added or existing project is added </returns>
        public string NewProject(string parentId, string projectName, string templatePath)
        {
            // The project goes into the nearest solution folder above parentId, or at the solution
            // root when there is none.
            var returnValue = "Project created successfully.";
            var containerNode = this.FindProjectContainer(parentId) ?? this.solutionTree;

            // An existing file at projectName means an existing project is being added. A relative
            // name is checked against the process's current directory.
            var projectNamePath = new FileInfo(projectName);
            var solutionFile = new FileInfo(this.solution.FullName);

            Project newProject = null;
            if (solutionFile.Directory != null)
            {
                // New projects go into a folder named after the project beside the .sln. For
                // example, "C:\Src\App.sln" with "Lib" gives "C:\Src\Lib".
                var projectPath = Path.Combine(solutionFile.Directory.FullName, projectName);

                if (containerNode.Type == SolutionItemType.SolutionFolder)
                {
                    if (containerNode.Project.Object is SolutionFolder solutionFolder)
                    {
                        if (projectNamePath.Exists)
                        {
                            solutionFolder.AddFromFile(projectName);
                            // The added project is found by comparing SubProject.FileName with the
                            // given path, ignoring case. No match raises the exception below.
                            var project = containerNode.Project.ProjectItems.Cast<ProjectItem>()
                                .SingleOrDefault(projectItem => projectItem.SubProject != null
                                                                && projectItem.SubProject.FileName.Equals(projectName, StringComparison.OrdinalIgnoreCase));
                            if (project == null)
                            {
                                throw new Exception("Invalid project selected");
                            }

                            newProject = project.SubProject;
                            returnValue = "Project added successfully.";
                        }
                        else
                        {
                            solutionFolder.AddFromTemplate(templatePath, projectPath, projectName);

                            var newProjectItem = containerNode.Project.ProjectItems.Cast<ProjectItem>()
                                .Single(projectItem => projectItem.Name == projectName);
                            newProject = newProjectItem.SubProject;
                        }
                    }
                }

                if (containerNode.Type == SolutionItemType.Solution)
                {
                    if (projectNamePath.Exists)
                    {
                        containerNode.Solution.AddFromFile(projectName);
                        // Matched by project file path, ignoring case. A path that DTE stores
                        // differently makes this return null and throw.
                        newProject = containerNode.Solution.Projects.Cast<Project>()
                            .SingleOrDefault(prj => prj.FileName.Equals(projectName, StringComparison.OrdinalIgnoreCase));
                        if (newProject == null)
                        {
                            throw new Exception("Invalid project selected");
                        }

                        returnValue = "Project added successfully.";
                    }
                    else
                    {
                        containerNode.Solution.AddFromTemplate(templatePath, projectPath, projectName);
                        newProject = containerNode.Solution.Projects.Cast<Project>()
                        .Single(prj => prj.Name == projectName);
                    }
                }

                if (newProject != null)
                {
                    // The project is saved before the solution so both files reflect the addition.
                    newProject.Save(string.Empty);
                }

                // Save solution to store the selected folder in xml
                this.solution.SaveAs(this.solution.FullName);

                if (newProject != null)
                {
                    this.LoadProjetOnDemand(newProject, containerNode);
                }
            }

            return returnValue;
        }

        public ProjectItem AddItem(string parentId, string template, string fileName)
        {
            // Finds the nearest folder, solution folder or C# or VB project that can hold the
            // item.
            var containerNode = this.FindContainer(parentId);

            ProjectItems projectItems = null;
            if (containerNode.Type == SolutionItemType.Project || containerNode.Type == SolutionItemType.SolutionFolder)
            {
                projectItems = containerNode.Project.ProjectItems;
            }

            if (containerNode.Type == SolutionItemType.Folder)
            {
                var folder = containerNode.ProjectItem;
                if (folder.Kind == Constants.vsProjectItemKindPhysicalFolder)
                {
                    projectItems = folder.ProjectItems;
                }
            }

            ProjectItem newProjectItem;
            // Containers without an item collection, such as a non-physical folder, return null
            // and nothing is added.
            if (projectItems == null)
            {
                return null;

            }

            if (string.IsNullOrWhiteSpace(template))
            {
                // Without a template, an existing file is added and then looked up by its file
                // name, ignoring case.
                projectItems.AddFromFile(fileName);
                newProjectItem = projectItems.Cast<ProjectItem>()
                    .Single(subItem => subItem.Name.Equals(Path.GetFileName(fileName), StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                // Reads VSTemplate/TemplateData/DefaultName from the template XML. Elements are
                // matched by local name so the XML namespace does not matter, and Single throws if
                // any level is missing or repeated.
                var templateFileName =
                 XDocument.Load(template).Elements().Single(a => a.Name.LocalName == "VSTemplate").Elements()
                     .Single(a => a.Name.LocalName == "TemplateData").Elements()
                     .Single(a => a.Name.LocalName == "DefaultName")
                     .Value;

                var templateExtension = Path.GetExtension(templateFileName);

                // A file name without an extension takes the template's. For example, DefaultName
                // "Class.cs" with "Helper" gives "Helper.cs", while "Helper.txt" is kept
                // unchanged.
                if (string.IsNullOrEmpty(Path.GetExtension(fileName)))
                {
                    fileName += templateExtension;
                }

                // This check runs after the template has been read, so a bad template file fails
                // first even for a solution folder.
                if (containerNode.Type == SolutionItemType.SolutionFolder)
                {
                    throw new Exception("Solution Items can not be added from template.");
                }

                projectItems.AddFromTemplate(template, fileName);
                newProjectItem = projectItems.Cast<ProjectItem>().Single(subItem => subItem.Name == fileName);
                newProjectItem.Save();
            }

            // Project items are stored in the project file. Solution-folder items live in the
            // .sln, which is saved instead.
            if (containerNode.Type != SolutionItemType.SolutionFolder)
            {
                projectItems.ContainingProject.Save(string.Empty);
            }
            else
            {
                // Save solution to store the selected folder in xml
                this.solution.SaveAs(this.solution.FullName);
            }

            // The new item joins the cached tree under the container node.
            this.LoadProjectItemOnDemand(newProjectItem, containerNode);

            try
            {
                // Sometime when Adding project solution and the new item is created. It automatically opens the same
                if (this.DTE.ActiveDocument != null)
                {
                    this.DTE.ActiveDocument.Close(vsSaveChanges.vsSaveChangesPrompt);
                }
            }
            catch (Exception)
            {
                // Chances that solution closes due to Unkown exception so just ignore it
            }

            return newProjectItem;
        }

        #endregion Add new Item

        #region Existing file operations

        #region Delete

        public string DeleteItem(string id)
        {
            var node = this.FindNode(this.solutionTree, id);
            // The message is built before removal, while the node's name is still at hand.
            var returnValue = $"{node.Name} removed successfully";
            // The node's fields decide the operation. Projects and solution folders are removed
            // from the solution, items are deleted from their project, and references are removed.
            // The References group and the root have none of these fields and raise the exception
            // below.
            if (node.Project != null)
            {
                // Project or solution folder
                this.solution.Remove(node.Project);
            }
            else if (node.ProjectItem != null)
            {
                // The containing project is captured before Delete so it can still be saved once
                // the item is gone.
                var project = node.ProjectItem.ContainingProject;
                node.ProjectItem.Delete();
                if (node.Parent != null && node.Parent.Type == SolutionItemType.SolutionFolder)
                {
                    this.solution.SaveAs(this.solution.FullName);
                }
                else
                {
                    project.Save(String.Empty);
                }
            }
            else if (node.Reference != null)
            {
                // Reference
                node.Reference.Remove();
            }
            else
            {
                throw new Exception("This item can not be removed");
            }

            // The node is unlinked from its parent in the cached tree, so its id can no longer be
            // found.
            if (node.Parent != null)
            {
                node.Parent.Childs.Remove(node);
            }

            this.solution.SaveAs(this.solution.FullName);

            return returnValue;
        }

        #endregion

        #region Rename

        /// <summary>
        /// Renames through DTE, saves the affected project and the solution, and then updates the
        /// cached node's Name.
        /// </summary>
        public void RenameItem(string id, string name)
        {
            var item = this.FindNode(this.solutionTree, id);
            if (item.Project != null)
            {
                // Project or SolutionFolder
                item.Project.Name = name;
                // Solution folders are not saved as projects. Their new name reaches disk through
                // the solution SaveAs below.
                if (item.Type == SolutionItemType.Project)
                {
                    item.Project.Save(string.Empty);
                }
            }
            else if (item.ProjectItem != null)
            {
                item.ProjectItem.Name = name;
                item.ProjectItem.ContainingProject.Save(string.Empty);
                // A renamed file's children are cleared and reloaded so nested items are read
                // again from the renamed item.
                if (item.Type == SolutionItemType.File)
                {
                    item.Childs = new List<SolutionItem>();
                    this.LoadSolutionChildOnDemand(id);
                }
            }

            this.solution.SaveAs(this.solution.FullName);
            item.Name = name;
        }
        #endregion

        #region Add Reference

        /// <summary>
        /// Lists GAC assemblies that have a version, with Name, Version and FullName. When id is
        /// given, those already referenced by the enclosing project are filtered out.
        /// </summary>
        public DataTable GetGAC(string id)
        {
            DataTable dataTable = new DataTable("GAC");
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("Version");
            dataTable.Columns.Add("FullName");

            IEnumerable<AssemblyName> filteredGac;

            if (!string.IsNullOrWhiteSpace(id))
            {
                var projectItem = this.FindVSProjectContainer(id);
                // A missing project or a References group not yet loaded gives an empty list, so
                // nothing is excluded.
                var references = projectItem?.Childs.FirstOrDefault(a => a.Type == SolutionItemType.References)?.Childs ?? new List<SolutionItem>();
                // Matching is by simple name and is case-sensitive, so every version of an already
                // referenced assembly is hidden.
                filteredGac = GacList().Where(a => a != null && a.Version != null && references.All(reference => reference.Reference.Name != a.Name));
            }
            else
            {
                filteredGac = GacList().Where(a => a != null && a.Version != null);
            }

            foreach (AssemblyName assemblyName in filteredGac)
            {
                dataTable.Rows.Add(assemblyName.Name, assemblyName.Version != null ? assemblyName.Version.ToString() : string.Empty, assemblyName.FullName);
            }

            dataTable.AcceptChanges();

            return dataTable;
        }

        public string AddReference(string id, string reference, string referenceProject)
        {
            // The id may be any node inside the project, and the nearest C# or VB project is used.
            var projectItem = this.FindVSProjectContainer(id);

            if (projectItem == null)
            {
                throw new Exception("Invalid project selected");
            }

            VSProject project = (VSProject)projectItem.Project.Object;

            // Duplicates are rejected before anything is added.
            Reference existing = this.FindExisitngReference(project, reference, referenceProject);
            if (existing != null)
            {
                throw new Exception("Reference already exists.");
            }

            // An assembly name or path takes priority. The project id is used only when reference
            // is blank.
            if (!string.IsNullOrWhiteSpace(reference))
            {
                project.References.Add(reference);
            }
            else if (!string.IsNullOrWhiteSpace(referenceProject))
            {
                var projectWithin = this.FindNode(this.solutionTree, referenceProject);
                project.References.AddProject(projectWithin.Project);
            }

            projectItem.Project.Save(string.Empty);

            // The reference is looked up again after saving so the node added to the tree holds
            // the real DTE Reference.
            existing = this.FindExisitngReference(project, reference, referenceProject);

            if (existing != null)
            {
                var referenceNode = projectItem.Childs
                    .FirstOrDefault(a => a.Type == SolutionItemType.References);
                // If the project's References group has not been loaded yet, no node is added.
                // Expanding the project later loads every reference, including this one.
                if (referenceNode != null)
                {
                    this.LoadReference(existing, referenceNode);
                }
            }

            this.solution.SaveAs(this.solution.FullName);

            return "Reference added successfully";
        }

        /// <summary>
        /// Returns the first project reference matching either the reference text or the project
        /// node named by referenceProject, or null.
        /// </summary>
        private Reference FindExisitngReference(VSProject project, string reference, string referenceProject)
        {
            var refenceName = this.FindNode(this.solutionTree, referenceProject);

            Reference existing = null;

            AssemblyName assemblyName;
            try
            {
                // Text that is not a valid assembly name, or null, makes AssemblyName throw. The
                // catch leaves it null so only the file-name comparison applies.
                assemblyName = new AssemblyName(reference);
            }
            catch (Exception)
            {
                assemblyName = null;
            }

            foreach (Reference exist in project.References)
            {
                var selectionMatch = false;

                if (!string.IsNullOrWhiteSpace(reference))
                {
                    if (exist.StrongName == true && assemblyName != null && assemblyName.Name.Equals(exist.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        selectionMatch = true;
                    }
                    else
                    {
                        // Otherwise file names are compared, ignoring case. For example,
                        // "C:\libs\Foo.dll" matches an existing reference whose path ends in
                        // "Foo.dll".
                        var path = Path.GetFileName(exist.Path);
                        if (path != null && path.Equals(Path.GetFileName(reference), StringComparison.OrdinalIgnoreCase))
                        {
                            selectionMatch = true;
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(referenceProject) && refenceName != null && exist.Name.Equals(refenceName.Name, StringComparison.OrdinalIgnoreCase))
                {
                    selectionMatch = true;
                }

                if (selectionMatch)
                {
                    existing = exist;
                    break;
                }
            }

            return existing;
        }

        private IEnumerable<AssemblyName> GacList()
        {
            List<AssemblyName> assemblies;
            // The enumeration is cached in State for Settings.Default.SessionTimeOut minutes, so
            // repeated GetGAC calls within that time reuse one list.
            var cached = State.Get(GlobalAssemblyCache);
            if (cached == null)
            {
                assemblies = new List<AssemblyName>();
                foreach (var assemblyName in new GlobalAssemblyCache())
                {
                    assemblies.Add(assemblyName);
                }

                State.Add(GlobalAssemblyCache, assemblies, TimeSpan.FromMinutes(Settings.Default.SessionTimeOut));
            }
            else
            {
                // The value is cast with as, so anything other than a List<AssemblyName> stored
                // under the key gives null.
                assemblies = cached as List<AssemblyName>;
            }

            return assemblies;
        }

        #endregion

        #endregion

        #region loading Templates

        /// <summary>
        /// The template folder is ItemTemplatePath combined with CSharp or VisualBasic from the
        /// nearest matching project. With no such project the type is null and Path.Combine throws
        /// ArgumentNullException.
        /// </summary>
        internal DataTable GetItemTemplates(string id)
        {
            var projectType = this.GetProjectType(id);
            var templatePath = Path.Combine(Settings.Default.ItemTemplatePath, projectType);
            return ConvertTemplatesToDatatable(this.LoadTemplates(templatePath));
        }

        internal DataTable GetProjectTemplates(string language)
        {
            // The language text is used directly as the subfolder name under ProjectTemplatePath.
            var templatePath = Path.Combine(Settings.Default.ProjectTemplatePath, language);

            return ConvertTemplatesToDatatable(this.LoadTemplates(templatePath));
        }

        /// <summary>
        /// Name holds each dictionary key and Path holds the .vstemplate path. StringDictionary
        /// stores keys in lower case, so a folder "ClassLibrary" appears as "classlibrary".
        /// </summary>
        private static DataTable ConvertTemplatesToDatatable(StringDictionary templates)
        {
            var dataTable = new DataTable("Templates");
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("Path");
            foreach (DictionaryEntry templateItem in templates)
            {
                dataTable.Rows.Add(templateItem.Key, templateItem.Value);
            }

            dataTable.AcceptChanges();
            return dataTable;
        }

        /// <summary>
        /// Walks up to the first project whose Kind is one of the two known kinds. Projects of
        /// other kinds are passed over, and null is returned when the root is passed.
        /// </summary>
        private string GetProjectType(string id)
        {
            var container = this.FindNode(this.solutionTree, id);
            string output = null;
            while (container != null)
            {
                if (container.Type == SolutionItemType.Project)
                {
                    if (container.Project.Kind == prjKindCSharpProject)
                    {
                        output = "CSharp";
                        break;
                    }

                    if (container.Project.Kind == prjKindVBProject)
                    {
                        output = "VisualBasic";
                        break;
                    }
                }

                container = container.Parent;
            }

            return output;
        }

        private void LoadTemplate(string path, StringDictionary templates)
        {
            var directoryInfo = new DirectoryInfo(path);

            // Each template is keyed by the name of its directory, and the first one found wins.
            // The filter runs lazily during the loop, so a second .vstemplate in the same
            // directory is skipped. Files are checked before subdirectories, so a shallower folder
            // shadows a deeper one of the same name, compared without case. A missing path throws
            // DirectoryNotFoundException.
            foreach (var file in directoryInfo.GetFiles("*.vstemplate").Where(file => file.Directory != null && !templates.ContainsKey(file.Directory.Name)))
            {
                if (file.Directory != null)
                {
                    templates.Add(file.Directory.Name, file.FullName);
                }
            }

            foreach (var dir in directoryInfo.GetDirectories())
            {
                this.LoadTemplate(dir.FullName, templates);
            }
        }

        private StringDictionary LoadTemplates(string path)
        {
            // One dictionary is shared across the whole recursive walk so duplicates are detected
            // between directories.
            var templates = new StringDictionary();
            this.LoadTemplate(path, templates);
            return templates;
        }

        internal DataTable GetUnitTests(string file)
        {
            var dataTable = new DataTable();
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("FullName");
            var assemblyReflectionManager = new AssemblyReflectionManager();
            // The type filter keeps only types marked TestClassAttribute directly (inherit is
            // false), and the member filter accepts no members, so one entry per test class
            // results.
            assemblyReflectionManager.LoadAssembly(file, file, null, (type, context) => type.IsDefined(typeof(TestClassAttribute), false), (info, context) => false);

            var displayItems = assemblyReflectionManager.Reflect(file, null, (definition, o) =>
            {
                // The members are copied into a list while the definition's MutexObject is held,
                // so the list is complete before the domain is unloaded below.
                lock (definition.MutexObject)
                {
                    return definition.Members.Where(a => a.Class != null).Select(a => a.DisplayItem()).ToList();
                }
            });

            // Unloaded before the rows are built, which works because displayItems is already a
            // materialised list.
            assemblyReflectionManager.UnloadDomain(file);

            foreach (var displayItem in displayItems)
            {
                dataTable.Rows.Add(displayItem.Name, displayItem.FullName);
            }

            dataTable.AcceptChanges();
            return dataTable;
        }

        internal DataTable GetUnitTestMethods(string file, string testClass)
        {
            var dataTable = new DataTable();
            dataTable.Columns.Add("Name");
            var assemblyReflectionManager = new AssemblyReflectionManager();
            // testClass is passed as the context, so only the type whose FullName equals it
            // exactly is examined. Only members marked TestMethodAttribute are kept.
            assemblyReflectionManager.LoadAssembly(file, file, testClass, (type, context) => type.FullName == (string)context, (info, context) => info.IsDefined(typeof(TestMethodAttribute), false));

            var displayItems = assemblyReflectionManager.Reflect(file, null, (definition, o) =>
            {
                lock (definition.MutexObject)
                {
                    // Entries carrying a MemberInfo are the test methods, and their display names
                    // become the Name rows.
                    return definition.Members.Where(a => a.MemberInfo != null).Select(a => a.DisplayItem()).ToList();
                }
            });

            // The domain is released once the method names have been copied out.
            assemblyReflectionManager.UnloadDomain(file);

            foreach (var displayItem in displayItems)
            {
                dataTable.Rows.Add(displayItem.Name);
            }

            dataTable.AcceptChanges();
            return dataTable;
        }

        #endregion loading Templates
    }
}
