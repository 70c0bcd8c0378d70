/*
 * Drives the running Visual Studio instance through its automation (DTE) objects. It serves remote
 * requests to build, switch configurations, edit the solution, list GAC assemblies, errors and
 * templates, and find unit tests. A singleton takes the DTE service once and keeps a cached
 * SolutionItem tree in solutionTree. Most methods find a node in that tree by id with FindNode,
 * then walk up through Parent to reach a project, folder or solution folder, call DTE, save, and
 * add the new node to the cached tree so it stays in step without a reload. The tree must be
 * loaded first, because FindNode dereferences its root. Defining CODE_ANALYSIS keeps the
 * conditional SuppressMessage attributes in the build.
 */
#define CODE_ANALYSIS

namespace BrideDex.Bridge.VisualStudio.Wrapper
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Reflection;
    using System.Xml.Linq;

    using EnvDTE;

    using EnvDTE80;

    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    using BrideDex.Aura.Cache;
    using BrideDex.Aura.Instruments;
    using BrideDex.Bridge.VisualStudio.Bridge;
    using BrideDex.Bridge.VisualStudio.Model;
    using BrideDex.Bridge.VisualStudio.Properties;
    using BrideDex.Bridge.VisualStudio.Reflector;

    using MemberInfo = System.Reflection.MemberInfo;
    using ProjectItem = EnvDTE.ProjectItem;
    using Reference = VSLangProj.Reference;

    /// <summary>
    /// Class VisualStudio.
    /// </summary>
    public partial class VisualStudio
    {
        /// <summary>
        /// The build output window pane name
        /// </summary>
        private const string OutputWindowBuild = "Build";

        /// <summary>
        /// The global assembly cache
        /// </summary>
        private const string GlobalAssemblyCache = "GACAssemblies";

        /// <summary>
        /// The prj kind c sharp project
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        public const string prjKindCSharpProject = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";

        /// <summary>
        /// The prj kind visual basic project
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        public const string prjKindVBProject = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";

        /// <summary>
        /// The prj kind visa project
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        public const string prjKindVSAProject = "{13B7A3EE-4614-11D3-9BC7-00C04F79DE25}";

        /// <summary>
        /// The build status listener
        /// </summary>
        private string buildStatusListener;

        /// <summary>
        /// The build request identifier
        /// </summary>
        private string buildRequestId;

        /// <summary>
        /// The output window events
        /// </summary>
        private OutputWindowEvents outputWindowEvents;

        /// <summary>
        /// The build events
        /// </summary>
        private BuildEvents buildEvents;

        /// <summary>
        /// The last build action
        /// </summary>
        private BuildAction lastBuildAction;

        /// <summary>
        /// The instance
        /// </summary>
        internal readonly DTE DTE;

        /// <summary>
        /// The instance
        /// </summary>
        private static VisualStudio instance;

        /// <summary>
        /// The solution
        /// </summary>
        private readonly Solution solution;

        /// <summary>
        /// The solution2
        /// </summary>
        private readonly Solution2 solution2;

        /// <summary>
        /// The DTE2
        /// </summary>
        private readonly DTE2 dte2;

        /// <summary>
        /// The solution tree
        /// </summary>
        private SolutionItem solutionTree;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualStudio"/> class.
        /// </summary>
        public VisualStudio()
        {
            // GetGlobalService only yields a DTE inside the IDE's service container. If the cast
            // gives null, every handle below also stays null, and later members fail when they
            // first touch them.
            this.DTE = Package.GetGlobalService(typeof(DTE)) as DTE;
            if (this.DTE != null)
            {
                // dte2 is read only by GetErrorList, for ToolWindows, and solution2 only by
                // AddSolutionFolder for a folder at the solution root.
                this.dte2 = this.DTE as DTE2;
                this.solution = this.DTE.Solution;
                this.solution2 = this.solution as Solution2;
            }
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static VisualStudio Instance
        {
            get
            {
                // The instance is created on first access. Every later caller shares its DTE
                // handles, its cached tree and its build-tracking fields.
                return instance ?? (instance = new VisualStudio());
            }
        }

        /// <summary>
        /// The build action
        /// </summary>
        private enum BuildAction
        {
            /// <summary>
            /// The build
            /// </summary>
            Build, 

            /// <summary>
            /// The rebuild
            /// </summary>
            Rebuild, 

            /// <summary>
            /// The clean
            /// </summary>
            Clean
        }

        /// <summary>
        /// The solution item type
        /// </summary>
        public enum SolutionItemType
        {
            /// <summary>
            /// The solution
            /// </summary>
            Solution, 

            /// <summary>
            /// The project
            /// </summary>
            Project, 

            /// <summary>
            /// The folder
            /// </summary>
            Folder, 

            /// <summary>
            /// The solution folder
            /// </summary>
            SolutionFolder, 

            /// <summary>
            /// The file
            /// </summary>
            File,

            /// <summary>
            /// The reference
            /// </summary>
            Reference, 

            /// <summary>
            /// The references
            /// </summary>
            References
        }

        /// <summary>
        /// Builds the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="statusListener">The status listener.</param>
        /// <param name="action">The action.</param>
        /// <exception cref="System.Exception">
        /// Another Build operation in progress
        /// or
        /// Project not selected for build
        /// </exception>
        public void Build(string id, string statusListener, string action)
        {
            // The IDE's own build state is checked, so any build running in the IDE, whoever
            // started it, blocks a new request.
            if (solution.SolutionBuild.BuildState == vsBuildState.vsBuildStateInProgress)
            {
                throw new Exception("Another Build operation in progress");
            }

            // A previous request whose "completed" line was never seen still has its events bound
            // and its listener set. Both are dropped here, so only one request is tracked at a
            // time.
            if (!string.IsNullOrWhiteSpace(this.buildRequestId))
            {
                this.ClearBuildEvents();
                this.buildRequestId = null;
                this.buildStatusListener = null;
            }

            // A fresh GUID per request means SendBuildStatus can tell this run's lines from older
            // text in the Build pane.
            this.buildRequestId = Guid.NewGuid().ToString();
            // Parsing ignores case, so "rebuild" gives BuildAction.Rebuild. Text that is no member
            // of the enum makes Enum.Parse throw.
            var buildAction = (BuildAction)Enum.Parse(typeof(BuildAction), action, true);
            this.lastBuildAction = buildAction;
            this.buildStatusListener = statusListener;
            // Events are bound before the command runs so that the build-begin handler already
            // sees the request id.
            this.BindBuildEvents();
            // An empty id builds the whole solution. Any other id is walked up to the nearest
            // project backed by a VSProject, so the id of a file inside a project builds that
            // project.
            var node = string.IsNullOrWhiteSpace(id) ? this.solutionTree : this.FindVSProjectContainer(id);
            string buildType = null;

            if (node == null)
            {
                throw new Exception("Project not selected for build");
            }

            // buildType is the suffix of the IDE command name: "Solution" for the root node,
            // "Selection" for a project node.
            if (node.Type == SolutionItemType.Solution)
            {
                buildType = "Solution";
            }

            if (node.Type == SolutionItemType.Project)
            {
                buildType = "Selection";
            }

            string buildcmd = null;

            switch (buildAction)
            {
                case BuildAction.Build:
                    buildcmd = "Build.Build";
                    break;
                case BuildAction.Rebuild:
                    buildcmd = "Build.Rebuild";
                    break;
                case BuildAction.Clean:
                    buildcmd = "Build.Clean";
                    break;
            }

            // For example, a "clean" on a project node gives "Build.Clean" + "Selection" =
            // "Build.CleanSelection". A "build" with an empty id gives "Build.BuildSolution".
            var cmd = buildcmd + buildType;

            if (node.Type == SolutionItemType.Solution && !string.IsNullOrWhiteSpace(cmd))
            {
                this.DTE.ExecuteCommand(cmd, string.Empty);
            }
            else if (node.Type == SolutionItemType.Project)
            {
                // A project whose automation object is not a VSProject returns here without
                // running any command. The request id and the bound events stay set until the next
                // Build call.
                var temp = node.Project.Object as VSLangProj.VSProject;

                if (temp is null)
                {
                    return;
                }
                // The Selection commands act on whatever is selected in the IDE. So the project is
                // selected through the package helper, using the DTE as an OLE service provider,
                // before the command runs.
                var serviceProvider = new ServiceProvider(this.DTE as Microsoft.VisualStudio.OLE.Interop.IServiceProvider);

                BridgeStudioPackage.FromStub.SelectProject(node.Project.UniqueName, serviceProvider);
                if (!string.IsNullOrWhiteSpace(cmd))
                {
                    this.DTE.ExecuteCommand(cmd, string.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <returns>DataTable.</returns>
        public DataTable GetConfig()
        {
            // GetConfig returns one row per solution configuration and platform pair.
            DataTable data = new DataTable("Config");
            data.Columns.Add("Config");
            data.Columns.Add("Platform");
            data.Columns.Add("Active");
            SolutionConfiguration2 activeSolutionConfiguration = this.solution.SolutionBuild.ActiveConfiguration as SolutionConfiguration2;
            foreach (SolutionConfiguration2 solutionConfiguration2 in this.solution.SolutionBuild.SolutionConfigurations)
            {
                // Name and platform must both match, because a name such as Debug appears once for
                // each platform. With the active pair Debug|x64, the row Debug|x86 is not active.
                bool active = activeSolutionConfiguration != null
                                   && solutionConfiguration2.Name == activeSolutionConfiguration.Name
                                   && solutionConfiguration2.PlatformName == activeSolutionConfiguration.PlatformName;
                // The Active column holds Conversion.ToSN of that flag, not the bool itself.
                data.Rows.Add(solutionConfiguration2.Name, solutionConfiguration2.PlatformName, Conversion.ToSN(active));
            }

            data.AcceptChanges();
            return data;
        }

        /// <summary>
        /// Activates the configuration.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <param name="platform">The platform.</param>
        /// <returns>Message for thit activation.</returns>
        /// <exception cref="System.Exception">Invalid configuration details</exception>
        public string ActivateConfig(string config, string platform)
        {
            // ActivateConfig uses a case-sensitive match on both name and platform and activates
            // the first pair that fits. If no pair fits, it reaches the throw below.
            foreach (SolutionConfiguration2 configuration2 in this.solution.SolutionBuild.SolutionConfigurations)
            {
                if (!(configuration2.Name == config && configuration2.PlatformName == platform))
                {
                    continue;
                }

                configuration2.Activate();
                return "Configuration activated successfully";
            }

            throw new Exception("Invalid configuration details");
        }

        /// <summary>
        /// Handles the <see cref="E:BuildBegin" /> event.
        /// </summary>
        /// <param name="Scope">The scope.</param>
        /// <param name="Action">The action.</param>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        private void BuildEvents_OnBuildBegin(vsBuildScope Scope, vsBuildAction Action)
        {
            // The IDE raises this event for every build. Text is written only while a request
            // started by Build is being tracked.
            if (!string.IsNullOrWhiteSpace(this.buildRequestId))
            {
                this.SendTextToOutputWindow(
                    $"{this.lastBuildAction} started from iOS Device on {DateTime.Now} - Request Id:{this.buildRequestId}.\r\n ",
                    OutputWindowBuild);
            }
        }

        /// <summary>
        /// Handles the <see cref="E:BuildDone" /> event.
        /// </summary>
        /// <param name="Scope">The scope.</param>
        /// <param name="Action">The action.</param>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", Justification = "Reviewed. Suppression is OK here.")]
        private void BuildEvents_OnBuildDone(vsBuildScope Scope, vsBuildAction Action)
        {
            // This line holds both the request id and the word "completed". SendBuildStatus waits
            // for both before it ends tracking.
            if (!string.IsNullOrWhiteSpace(this.buildRequestId))
            {
                this.SendTextToOutputWindow(
                    $"{this.lastBuildAction} completed on {DateTime.Now} - Reqeust Id:{this.buildRequestId} made from iOS device.\r\n",
                    OutputWindowBuild);
            }
        }

        /// <summary>
        /// Sends the build status.
        /// </summary>
        private void SendBuildStatus()
        {
            // SendBuildStatus runs on each update of the Build pane. With no listener (no request,
            // or tracking already ended), nothing is read or posted.
            if (string.IsNullOrWhiteSpace(this.buildStatusListener))
            {
                return;
            }

            // The whole pane text is posted on each update, not just the new lines. So the
            // listener receives growing snapshots of the same log.
            var text = this.GetTextFromOutputWindow(OutputWindowBuild);
            this.PostMessage(this.GetTextFromOutputWindow(OutputWindowBuild));

            // Tracking ends only once the pane holds both this request's GUID and "completed"
            // anywhere in its text. The BuildDone line supplies both, so it normally ends
            // tracking.
            if (!text.Contains(this.buildRequestId) || !text.Contains("completed"))
            {
                return;
            }

            // After this, later pane updates post nothing, because the listener is null again.
            this.ClearBuildEvents();
            this.buildRequestId = null;
            this.buildStatusListener = null;
        }

        /// <summary>
        /// Handles the <see cref="E:BuildEventsPaneUpdated" /> event.
        /// </summary>
        /// <param name="pPane">The p pane.</param>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Reviewed. Suppression is OK here.")]
        private void BuildEventsPaneUpdated(OutputWindowPane pPane)
        {
            this.SendBuildStatus();
        }

        /// <summary>
        /// Posts the message.
        /// </summary>
        /// <param name="message">The message.</param>
        private void PostMessage(string message)
        {
            // Each message uses a new HttpClient and an un-awaited PostAsync to the listener URL.
            // Only exceptions thrown while the call starts reach this catch, and the caller never
            // learns whether the post arrived.
            try
            {
                HttpClient client = new HttpClient();
                StringContent buildStatus = new StringContent(message);
                client.PostAsync(this.buildStatusListener, buildStatus);
            }
            catch (Exception)
            {
                ////Do nothing
            }
        }

        /// <summary>
        /// Gets the text from output window.
        /// </summary>
        /// <param name="windowName">Name of the window.</param>
        /// <returns>System.String.</returns>
        public string GetTextFromOutputWindow(string windowName)
        {
            // GetTextFromOutputWindow activates the named pane and reads its whole document.
            var outputPage = this.GetOutputWindow(windowName);

            var text = outputPage.TextDocument;
            // An edit point at the document start, read up to the end point, returns the full pane
            // text, including lines written by other builds.
            EditPoint2 startPoint = (EditPoint2)text.StartPoint.CreateEditPoint();
            return startPoint.GetText(text.EndPoint);
        }

        /// <summary>
        /// Gets the output window.
        /// </summary>
        /// <param name="windowName">Name of the window.</param>
        /// <returns>OutputWindowPane.</returns>
        public OutputWindowPane GetOutputWindow(string windowName)
        {
            // The code looks up the tool window with this GUID and casts its Object to
            // OutputWindow. The named pane is then taken from its pane collection.
            const string OutpuWindowGuid = "{34E76E81-EE4A-11D0-AE2E-00A0C90FFFC3}";
            var window = this.DTE.Windows.Item(OutpuWindowGuid);
            var outputWindow = (OutputWindow)window.Object;

            var pane = outputWindow.OutputWindowPanes.Item(windowName);
            // Activating brings the pane to the front. So each read or write through this method
            // also changes which pane the IDE shows.
            pane.Activate();
            return pane;
        }

        /// <summary>
        /// Sends the text to output window.
        /// </summary>
        /// <param name="text">Text to send.</param>
        /// <param name="windowName">Name of the window.</param>
        public void SendTextToOutputWindow(string text, string windowName)
        {
            var pane = this.GetOutputWindow(windowName);
            pane.OutputString(text);
        }
        /// <summary>
        /// Adds the solution folder.
        /// </summary>
        /// <param name="parentId">The parent node</param>
        /// <param name="folderName">Name of the folder.</param>
        /// <returns>Project.</returns>
        public Project AddSolutionFolder(string parentId, string folderName)
        {
            // AddSolutionFolder takes an empty parentId to mean the solution root. Any other id
            // must name the solution root or a solution folder node itself; no walk upward is
            // done. For other node types, project stays null and nothing is saved.
            var parent = string.IsNullOrWhiteSpace(parentId) ? this.solutionTree : this.FindNode(this.solutionTree, parentId);
            Project project = null;
            switch (parent.Type)
            {
                case SolutionItemType.Solution:
                    this.solution2.AddSolutionFolder(folderName);
                    // The new folder is found again by name among the solution's top-level
                    // projects.
                    project = this.solution.Projects.Cast<Project>().FirstOrDefault(p => p.Name == folderName);
                    break;
                case SolutionItemType.SolutionFolder:
                    var solutionFolder = parent.Project.Object as SolutionFolder;
                    if (solutionFolder != null)
                    {
                        solutionFolder.AddSolutionFolder(folderName);
                        // Single throws if the parent folder has no item with that name, or has
                        // several.
                        var sub = parent.Project.ProjectItems.Cast<ProjectItem>().Single(p => p.Name == folderName);
                        project = sub.SubProject;
                    }

                    break;
            }

            if (project != null)
            {
                // The solution is saved to its own path to persist the folder. The folder is then
                // added to the cached tree under parent.
                this.solution.SaveAs(this.solution.FullName);
                this.LoadProjetOnDemand(project, parent);
            }

            return project;
        }

        /// <summary>
        /// Adds the folder.
        /// </summary>
        /// <param name="parentId">The parent id.</param>
        /// <param name="folderName">Name of the folder.</param>
        /// <returns>ProjectItem.</returns>
        public ProjectItem AddFolder(string parentId, string folderName)
        {
            // AddFolder needs parentId to be a project or folder node itself. Other node types
            // leave targetItems null and return null.
            var parent = this.FindNode(this.solutionTree, parentId);
            ProjectItem newFolder = null;
            ProjectItems targetItems = null;

            if (parent.Type == SolutionItemType.Project)
            {
                targetItems = parent.Project.ProjectItems;
            }

            if (parent.Type == SolutionItemType.Folder)
            {
                targetItems = parent.ProjectItem.ProjectItems;
            }

            if (!(targetItems is null))
            {
                // The kind passed here is the same GUID that LoadProjectItemOnDemand turns into a
                // Folder node.
                newFolder = targetItems.AddFolder(folderName, "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}");
            }

            if (newFolder is null)
            {
                return newFolder;
            }

            // The order is: project file, then solution, then the cached tree. The new folder node
            // is added with its parent link set.
            newFolder.ContainingProject.Save(string.Empty);
            this.solution.SaveAs(this.solution.FullName);
            this.LoadProjectItemOnDemand(newFolder, parent);
            return newFolder;
        }

        /// <summary>
        /// Creates new project.
        /// </summary>
        /// <param name="parentId">Id of parent container as solution folder or solution.</param>
        /// <param name="projectName">Name of project.</param>
        /// <param name="templatePath">Template path.</param>
        /// <returns>A message related to creating new project.</returns>
        /// <exception cref="System.Exception">Invalid project selected</exception>
        public string NewProject(string parentId, string projectName, string templatePath)
        {
            var message = "Project created successfully.";
            // The parent is the nearest solution folder above parentId. An id that is not found,
            // or that has no solution folder above it, falls back to the solution root.
            var parent = this.FindProjectContainer(parentId) ?? this.solutionTree;
            // projectName doubles as a path. If a file by that name exists (resolved against the
            // current directory when relative), it is added as an existing project. Otherwise it
            // names a new project created from templatePath in <solution dir>\projectName.
            var newPrjFile = new FileInfo(projectName);
            var solFile = new FileInfo(this.solution.FullName);
            Project newProject = null;
            // When the solution's FullName has no directory part, nothing is added or saved, and
            // the default message is returned.
            if (solFile.Directory != null)
            {
                var prjDir = Path.Combine(solFile.Directory.FullName, projectName);
                if (parent.Type == SolutionItemType.SolutionFolder)
                {
                    var solutionFolder = parent.Project.Object as SolutionFolder;
                    if (solutionFolder != null)
                    {
                        if (newPrjFile.Exists)
                        {
                            solutionFolder.AddFromFile(projectName);
                            var project = parent.Project.ProjectItems.Cast<ProjectItem>()
                                                   .SingleOrDefault(projectItem => projectItem.SubProject != null && projectItem.SubProject.FileName.Equals(projectName, StringComparison.OrdinalIgnoreCase));
                            if (project is null)
                            {
                                throw new Exception("Invalid project selected");
                            }

                            newProject = project.SubProject;
                            message = "Project added successfully.";
                        }
                        else
                        {
                            solutionFolder.AddFromTemplate(templatePath, prjDir, projectName);
                            // A project made from a template is found by its Name. Single throws
                            // if the template produced a different name.
                            newProject = parent.Project.ProjectItems.Cast<ProjectItem>().Single(projectItem => projectItem.Name == projectName).SubProject;
                        }
                    }
                }

                if (parent.Type == SolutionItemType.Solution)
                {
                    if (newPrjFile.Exists)
                    {
                        // Passing false keeps the open solution rather than replacing it. The same
                        // applies to AddFromTemplate below.
                        parent.Solution.AddFromFile(projectName, false);
                        var project = parent.Solution.Projects.Cast<Project>().SingleOrDefault(prj => prj.FileName.Equals(projectName, StringComparison.OrdinalIgnoreCase));
                        if (project is null)
                        {
                            throw new Exception("Invalid project selected");
                        }

                        newProject = project;
                        message = "Project added successfully.";
                    }
                    else
                    {
                        parent.Solution.AddFromTemplate(templatePath, prjDir, projectName, false);
                        newProject = parent.Solution.Projects.Cast<Project>().Single(prj => prj.Name == projectName);
                    }
                }

                // newProject stays null if the parent's Object was not a SolutionFolder.
                // LoadProjetOnDemand then returns without adding a node.
                newProject?.Save(string.Empty);

                this.solution.SaveAs(this.solution.FullName);
                this.LoadProjetOnDemand(newProject, parent);
            }

            return message;
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="parentId">The parent id.</param>
        /// <param name="template">The template.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>ProjectItem.</returns>
        public ProjectItem AddItem(string parentId, string template, string fileName)
        {
            // The target is the nearest solution folder, folder, or VSProject-backed project at or
            // above parentId. So a file's id adds the new item next to that file.
            var parent = this.FindContainer(parentId);
            ProjectItems targetItems = null;
            if (parent.Type == SolutionItemType.Project || parent.Type == SolutionItemType.SolutionFolder)
            {
                var project = parent.Project;
                targetItems = project.ProjectItems;
            }

            if (parent.Type == SolutionItemType.Folder)
            {
                var prjItem = parent.ProjectItem;
                // Only folder nodes of the physical-folder kind accept new items. Other folder
                // kinds leave targetItems null.
                if (prjItem.Kind == "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}")
                {
                    targetItems = prjItem.ProjectItems;
                }
            }

            if (targetItems is null)
            {
                return null;
            }

            ProjectItem newItem;
            // Without a template, fileName is an existing file that is added to the project. The
            // new item is found by its bare file name, ignoring case.
            if (string.IsNullOrWhiteSpace(template))
            {
                targetItems.AddFromFile(fileName);
                newItem = targetItems.Cast<ProjectItem>().Single(subItem => subItem.Name.Equals(Path.GetFileName(fileName), StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                // template is the path of a .vstemplate file. The extension of its
                // VSTemplate/TemplateData/DefaultName value is added when fileName has none. For
                // example, DefaultName "Class1.cs" and fileName "Order" give "Order.cs", while
                // "Order.txt" is kept.
                var doc = XDocument.Load(template);
                var projectTemplateName = doc.Elements().Single(a => a.Name.LocalName == "VSTemplate").Elements().Single(a => a.Name.LocalName == "TemplateData").Elements().Single(a => a.Name.LocalName == "DefaultName");
                var extension = Path.GetExtension(projectTemplateName.Value);
                var enteredExtension = Path.GetExtension(fileName);
                if (string.IsNullOrEmpty(enteredExtension))
                {
                    fileName += extension;
                }

                // This check comes after the file name is worked out: solution folders accept
                // existing files only, never template items.
                if (parent.Type == SolutionItemType.SolutionFolder)
                {
                    throw new Exception("Solution Items can not be added from template.");
                }

                targetItems.AddFromTemplate(template, fileName);
                // The new item is matched by exact, case-sensitive name.
                newItem = targetItems.Cast<ProjectItem>().Single(subItem => subItem.Name == fileName);
                newItem.Save(string.Empty);
            }

            // Items in a solution folder are stored in the .sln. All other items are stored in
            // their project file.
            if (parent.Type == SolutionItemType.SolutionFolder)
            {
                this.solution.SaveAs(this.solution.FullName);
            }
            else
            {
                targetItems.ContainingProject.Save(string.Empty);
            }

            this.LoadProjectItemOnDemand(newItem, parent);
            // Whatever document is active is then closed, with a prompt for unsaved changes. Any
            // failure here is ignored so the new item is still returned.
            try
            {
                if (this.DTE.ActiveDocument != null)
                {
                    this.DTE.ActiveDocument.Close(vsSaveChanges.vsSaveChangesPrompt);
                }
            }
            catch (Exception)
            {
                ////Do nothing
            }

            return newItem;
        }

        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>System.String.</returns>
        public string DeleteItem(string id)
        {
            string message;
            // The DTE handle on the node decides the action. A project is removed from the
            // solution, a project item is deleted with ProjectItem.Delete, and a reference is
            // removed from its project.
            var selectedNode = this.FindNode(this.solutionTree, id);

            // The message is built first, from the cached node's name.
            message = $"{selectedNode.Name} removed successfully";

            if (selectedNode.Project != null)
            {
                this.solution.Remove(selectedNode.Project);
            }
            else if (selectedNode.ProjectItem != null)
            {
                var project = selectedNode.ProjectItem.ContainingProject;
                selectedNode.ProjectItem.Delete();
                if (selectedNode.Parent != null && selectedNode.Parent.Type == SolutionItemType.SolutionFolder)
                {
                    // A file under a solution folder is stored in the .sln, so the solution is
                    // saved. Otherwise the containing project is saved.
                    this.solution.SaveAs(this.solution.FullName);
                }
                else
                {
                    project.Save();
                }
            }
            else if (selectedNode.Reference != null)
            {
                selectedNode.Reference.Remove();
            }
            else
            {
                // Nodes with no handle of their own, such as the References group and the solution
                // root, cannot be removed.
                throw new Exception("This item can not be removed");
            }

            if (selectedNode.Parent != null)
            {
                // Dropping the node from its parent keeps FindNode from returning a removed item.
                selectedNode.Parent.Childs.Remove(selectedNode);
            }

            this.solution.SaveAs(this.solution.FullName);
            return message;
        }

        /// <summary>
        /// Renames the item.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="name">The name.</param>
        public void RenameItem(string id, string name)
        {
            var selectedNode = this.FindNode(this.solutionTree, id);

            // Projects and solution folders both rename through Project.Name. Only real projects
            // are saved here, because solution folders live in the .sln that is saved below.
            if (selectedNode.Project != null)
            {
                selectedNode.Project.Name = name;
                if (selectedNode.Type == SolutionItemType.Project)
                {
                    selectedNode.Project.Save();
                }
            }
            else if (selectedNode.ProjectItem != null)
            {
                selectedNode.ProjectItem.Name = name;
                selectedNode.ProjectItem.ContainingProject.Save();
                // A renamed file's nested items are cleared and loaded again from the renamed
                // item. The cached Name is updated last, after the solution is saved.
                if (selectedNode.Type == SolutionItemType.File)
                {
                    selectedNode.Childs = new List<SolutionItem>();
                    this.LoadSolutionChildOnDemand(id);
                }
            }

            this.solution.SaveAs(this.solution.FullName);
            selectedNode.Name = name;
        }

        /// <summary>
        /// Gets the GAC.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>DataTable.</returns>
        public DataTable GetGAC(string id)
        {
            // GetGAC returns one row per cached GAC assembly that has a version.
            DataTable data = new DataTable("GAC");
            data.Columns.Add("Name");
            data.Columns.Add("Version");
            data.Columns.Add("FullName");

            IEnumerable<AssemblyName> gacAssemblies;
            if (!string.IsNullOrWhiteSpace(id))
            {
                var project = this.FindVSProjectContainer(id);
                // The project's References group supplies the names to exclude. A missing project
                // or group gives an empty list, so nothing is excluded.
                var refereces = project?.Childs.FirstOrDefault(a => a.Type == SolutionItemType.References)?.Childs ?? new List<SolutionItem>();
                // An assembly is left out when any existing reference has the same simple name,
                // compared case-sensitively.
                gacAssemblies =
                GacList()
                    .Where(
                        assemblyName =>
                        assemblyName != null && assemblyName.Version != null
                        && refereces.All(a => a.Reference.Name != assemblyName.Name));
            }
            else
            {
                // With no id, every GAC entry with a name and a version is listed.
                gacAssemblies = this.GacList().Where(a => a != null && a.Version != null);
            }

            foreach (var gacAssembly in gacAssemblies)
            {
                data.Rows.Add(gacAssembly.Name, gacAssembly.Version != null ? gacAssembly.Version.ToString() : string.Empty, gacAssembly.FullName);
            }

            data.AcceptChanges();

            return data;
        }

        /// <summary>
        /// Adds the reference.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="referenceProject">The reference project.</param>
        /// <returns>
        /// Valid message if added; otherwise exception
        /// </returns>
        /// <exception cref="System.Exception">Reference already exists.</exception>
        public string AddReference(string id, string reference, string referenceProject)
        {
            // id may be any node inside a VSProject-backed project. The nearest such project above
            // it receives the reference.
            var project = this.FindVSProjectContainer(id);
            if (project is null)
            {
                throw new Exception("Invalid project selected");
            }

            var prj = (VSLangProj.VSProject)project.Project.Object;
            // The duplicate check runs before adding. When reference is set it is the only thing
            // compared, and referenceProject is ignored.
            var exists = this.FindExisitngReference(prj, reference, referenceProject);
            if (exists != null)
            {
                throw new Exception("Reference already exists.");
            }

            if (!string.IsNullOrWhiteSpace(reference))
            {
                // reference may be an assembly name or a file path. referenceProject, used only
                // when reference is empty, is the id of a project node.
                prj.References.Add(reference);
            }
            else if (!string.IsNullOrWhiteSpace(referenceProject))
            {
                var selectedRef = this.FindNode(this.solutionTree, referenceProject);
                prj.References.AddProject(selectedRef.Project);
            }

            project.Project.Save();
            // The new reference is looked up again after saving to get its Reference object. It is
            // then added under the References group of the cached tree, if that group has been
            // loaded.
            exists = this.FindExisitngReference(prj, reference, referenceProject);
            if (exists != null)
            {
                var refNode = project.Childs.FirstOrDefault(a => a.Type == SolutionItemType.References);
                if (refNode != null)
                {
                    this.LoadReference(exists, refNode);
                }
            }

            this.solution.SaveAs(this.solution.FullName);
            return "Reference added successfully";
        }

        /// <summary>
        /// Gets the error list.
        /// </summary>
        /// <returns>DataTable.</returns>
        public DataTable GetErrorList()
        {
            // GetErrorList copies the Error List tool window into a table with one row per entry.
            DataTable data = new DataTable("Errors");
            data.Columns.Add("Description");
            data.Columns.Add("File");
            data.Columns.Add("Line", typeof(int));
            data.Columns.Add("Column", typeof(int));
            data.Columns.Add("Project");
            data.Columns.Add("Level");
            var errorList = this.dte2.ToolWindows.ErrorList;
            
            var count = errorList.ErrorItems.Count;
            // ErrorItems is indexed from 1 to Count inclusive.
            for (int index = 1; index <= count; index++)
            {
                var errorItem = errorList.ErrorItems.Item(index);
                string level = null;

                // An error level other than these three leaves Level null.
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
                    // Each property is read on its own through GetValue. A property that throws
                    // gives null or 0 in its column instead of losing the whole row.
                    var description = this.GetValue(() => errorItem.Description);
                    var file = this.GetValue(() => errorItem.FileName);
                    var line = this.GetValue(() => errorItem.Line);
                    var column = this.GetValue(() => errorItem.Column);
                    var prj = this.GetValue(() => errorItem.Project);

                    data.Rows.Add(
                        description,
                        file,
                        line,
                        column,
                        prj,
                        level);
                }
                catch (Exception)
                {
                    ////ignored.
                }
            }

            data.AcceptChanges();
            return data;
        }

        /// <summary>
        /// Gets the error file.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="file">The file.</param>
        /// <param name="line">The line.</param>
        /// <param name="column">The column.</param>
        /// <returns>List&lt;System.Object&gt;.</returns>
        public List<object> GetErrorFile(string project, string file, long line, long column)
        {
            // The list order is fixed: content, file name, keywords, comment markers. The last two
            // come from KeywordsCache by file extension.
            List<object> result = new List<object>();
            var content = File.ReadAllText(file);
            result.Add(content);
            result.Add(Path.GetFileName(file));
            result.Add(KeywordsCache.GetKeywords(Path.GetExtension(file)));
            result.Add(KeywordsCache.GetComments(Path.GetExtension(file)));
            return result;
        }

        /// <summary>
        /// Finds the container.
        /// </summary>
        /// <param name="parentId">The parent id.</param>
        /// <returns>SolutionItem.</returns>
        private SolutionItem FindContainer(string parentId)
        {
            // FindContainer starts at the node itself and stops at the first solution folder,
            // folder, or project backed by a VSProject. Other projects are passed over, and the
            // result is null when nothing matches.
            SolutionItem container = null;
            var parent = this.FindNode(this.solutionTree, parentId);
            while (parent != null)
            {
                if (parent.Type == SolutionItemType.SolutionFolder)
                {
                    container = parent;
                    break;
                }

                if (parent.Type == SolutionItemType.Folder)
                {
                    container = parent;
                    break;
                }

                if (parent.Type == SolutionItemType.Project)
                {
                    var proj = parent.Project.Object as VSLangProj.VSProject;
                    if (proj != null)
                    {
                        container = parent;
                        break;
                    }
                }

                parent = parent.Parent;
            }

            return container;
        }

        /// <summary>
        /// Finds the project container.
        /// </summary>
        /// <param name="parentId">The parent id.</param>
        /// <returns>SolutionItem.</returns>
        private SolutionItem FindProjectContainer(string parentId)
        {
            // Only solution folders stop this walk. So a node in a project under a solution folder
            // resolves to that folder, and anything else resolves to null.
            SolutionItem container = null;
            var parent = this.FindNode(this.solutionTree, parentId);
            while (parent != null)
            {
                if (parent.Type == SolutionItemType.SolutionFolder)
                {
                    container = parent;
                    break;
                }

                parent = parent.Parent;
            }

            return container;
        }

        /// <summary>
        /// Finds the vs project container.
        /// </summary>
        /// <param name="parentId">The parent id.</param>
        /// <returns>SolutionItem.</returns>
        private SolutionItem FindVSProjectContainer(string parentId)
        {
            // Only projects whose Object is a VSProject stop this walk. Solution folders and other
            // project kinds are passed over on the way up.
            SolutionItem container = null;
            var parent = this.FindNode(this.solutionTree, parentId);
            while (parent != null)
            {
                if (parent.Type == SolutionItemType.Project)
                {
                    if (parent.Project.Object is VSLangProj.VSProject)
                    {
                        container = parent;
                        break;
                    }
                }

                parent = parent.Parent;
            }

            return container;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <typeparam name="T">Model type to return</typeparam>
        /// <param name="func">The function to execute.</param>
        /// <returns>Generic model.</returns>
        private T GetValue<T>(Func<T> func)
        {
            // GetValue returns default(T), such as null or 0, when the function throws.
            T value = default(T);
            try
            {
                value = func();
            }
            catch (Exception)
            {
                ////no reeor.
            }

            return value;
        }

        /// <summary>
        /// Finds the exisitng reference.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="referenceProject">The reference project.</param>
        /// <returns>Reference.</returns>
        private Reference FindExisitngReference(VSLangProj.VSProject project, string reference, string referenceProject)
        {
            // The referenced project's node is looked up even when referenceProject is empty. It
            // is used only in the project branch below.
            var refPrj = this.FindNode(this.solutionTree, referenceProject);
            Reference exists = null;
            AssemblyName assemblyRef;
            try
            {
                // When reference cannot be parsed as an assembly name, only the file-name
                // comparison below can match.
                assemblyRef = new AssemblyName(reference);
            }
            catch (Exception)
            {
                assemblyRef = null;
            }

            foreach (Reference currentReference in project.References)
            {
                var add = false;
                if (!string.IsNullOrWhiteSpace(reference))
                {
                    if (currentReference.StrongName && assemblyRef != null
                        && assemblyRef.Name.Equals(currentReference.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        add = true;
                    }
                    else
                    {
                        var name = Path.GetFileName(currentReference.Path);
                        if (name != null && name.Equals(Path.GetFileName(reference), StringComparison.OrdinalIgnoreCase))
                        {
                            add = true;
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(referenceProject) && refPrj != null
                         && currentReference.Name.Equals(refPrj.Name, StringComparison.OrdinalIgnoreCase))
                {
                    add = true;
                }

                if (add)
                {
                    exists = currentReference;
                    break;
                }
            }

            return exists;
        }

        /// <summary>
        /// Gacs the list.
        /// </summary>
        /// <returns>IEnumerable&lt;AssemblyName&gt;.</returns>
        private IEnumerable<AssemblyName> GacList()
        {
            List<AssemblyName> assemblies;
            // The GAC listing is cached in State under GlobalAssemblyCache. It expires after
            // Settings.Default.SessionTimeOut minutes, so the enumeration runs only on a cache
            // miss, and every caller shares the same list.
            var cached = State.Get(GlobalAssemblyCache);
            if (cached == null)
            {
                assemblies = new List<AssemblyName>();
                foreach (AssemblyName assemblyName in new GlobalAssemblyCache())
                {
                    assemblies.Add(assemblyName);
                }

                State.Add(GlobalAssemblyCache, assemblies, TimeSpan.FromMinutes(Settings.Default.SessionTimeOut));
            }
            else
            {
                assemblies = cached as List<AssemblyName>;
            }

            return assemblies;
        }

        /// <summary>
        /// Return Item Templates for passed project id
        /// </summary>
        /// <param name="id">Project file path</param>
        /// <returns>DataTable containing item templates</returns>
        internal DataTable GetItemTemplates(string id)
        {
            // A node outside any C# or VB project leaves language null, and Path.Combine then
            // throws ArgumentNullException.
            string language = GetProjectType(id);
            string path = Path.Combine(Settings.Default.ItemTemplatePath, language);
            var templates = LoadTemplates(path);
            return ConvertTemplatesToDatatable(templates);
        }

        /// <summary>
        /// Return Project Templates from the language passed
        /// </summary>
        /// <param name="language">Project Template language</param>
        /// <returns>DataTable Containg Project Templates</returns>
        internal DataTable GetProjectTemplates(string language)
        {
            // Project templates are read from a subfolder named after language under
            // Settings.Default.ProjectTemplatePath.
            string path = Path.Combine(Settings.Default.ProjectTemplatePath, language);
            var templates = LoadTemplates(path);
            return ConvertTemplatesToDatatable(templates);
        }

        /// <summary>
        /// Converts the templates to datatable.
        /// </summary>
        /// <param name="templates">The templates.</param>
        /// <returns>DataTable.</returns>
        private static DataTable ConvertTemplatesToDatatable(StringDictionary templates)
        {
            // StringDictionary stores its keys in lower case, so the Name column shows template
            // folder names lowered. For example, ConsoleApp becomes consoleapp.
            DataTable result = new DataTable("Templates");
            result.Columns.Add("Name");
            result.Columns.Add("Path");
            foreach (DictionaryEntry itm in templates)
            {
                result.Rows.Add(
                    itm.Key,
                    itm.Value);
            }

            result.AcceptChanges();
            return result;
        }

        /// <summary>
        /// Gets the type of the project.
        /// </summary>
        /// <param name="id">The node identifier.</param>
        /// <returns>System.String.</returns>
        private string GetProjectType(string id)
        {
            // GetProjectType walks up from the node and takes the first C# or VB project kind.
            // Projects of any other kind are passed over and the walk continues.
            var node = this.FindNode(this.solutionTree, id);
            string language = null;
            while (node != null)
            {
                if (node.Type == SolutionItemType.Project)
                {
                    // These are the kind GUID constants declared on the class, compared exactly as
                    // strings.
                    if (node.Project.Kind == prjKindCSharpProject)
                    {
                        language = "CSharp";
                        break;
                    }

                    if (node.Project.Kind == prjKindVBProject)
                    {
                        language = "VisualBasic";
                        break;
                    }
                }

                node = node.Parent;
            }

            return language;
        }

        /// <summary>
        /// Loads the template.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="templates">The templates.</param>
        private void LoadTemplate(string path, StringDictionary templates)
        {
            // Each template is keyed by the name of the folder that holds its .vstemplate file.
            // The search is depth-first, current folder before subfolders, and the first file
            // found for a folder name wins. A missing path throws DirectoryNotFoundException.
            var directory = new DirectoryInfo(path);
            foreach (FileInfo file in directory.GetFiles("*.vstemplate").Where(file => file.Directory != null && !templates.ContainsKey(file.Directory.Name)))
            {
                if (file.Directory != null)
                {
                    templates.Add(file.Directory.Name, file.FullName);
                }
            }

            foreach (var dir in directory.GetDirectories())
            {
                this.LoadTemplate(dir.FullName, templates);
            }
        }

        /// <summary>
        /// Loads the templates.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>StringDictionary.</returns>
        private StringDictionary LoadTemplates(string path)
        {
            // LoadTemplates fills one dictionary across the whole recursive search, so names stay
            // unique across nested folders.
            StringDictionary templates = new StringDictionary();
            this.LoadTemplate(path, templates);
            return templates;
        }

        /// <summary>
        /// Return a Datatable containing all the classes which has TestClassAttribute applied.
        /// </summary>
        /// <param name="file">Path of the file which needs to be scanned(project or settings)</param>
        /// <returns>Datatable containing name and FullName of all the classes with TestClassAttribute</returns>
        internal DataTable GetUnitTests(string file)
        {
            // GetUnitTests passes the manager two filters. The type filter keeps types marked with
            // TestClassAttribute, not inherited, and the member filter returns false for every
            // member. Rows come from members whose Class is set.
            var result = new DataTable();
            result.Columns.Add("Name");
            result.Columns.Add("FullName");

            AssemblyReflectionManager manager = new AssemblyReflectionManager();
            manager.LoadAssembly(
               file,
               file,
               null,
               (type, context) =>
               type.IsDefined(typeof(TestClassAttribute), false),
               (info, context) => false);
            var data = manager.Reflect(
                file,
                null,
                (definition, o) =>
                {
                    // Members is read under the definition's MutexObject while it is copied to a
                    // list.
                    lock (definition.MutexObject)
                    {
                        return definition.Members.Where(a => a.Class != null).Select(a => a.DisplayItem()).ToList();
                    }
                });

            // The domain is unloaded only after the reflected data has been copied into a plain
            // list.
            manager.UnloadDomain(file);

            foreach (var item in data)
            {
                result.Rows.Add(
                        item.Name,
                        item.FullName);
            }
            result.AcceptChanges();
            return result;
        }

        /// <summary>
        /// Return all the methods which has TestMethodAttribute for the passed class.
        /// </summary>
        /// <param name="file">Path of the file which needs to be scanned(project or settings)</param>
        /// <param name="testClass">Name of the Test class whose methods is to be returned</param>
        /// <returns>Datatable Containing Name of all the methods which has TestMethodAttribute applied</returns>
        internal DataTable GetUnitTestMethods(string file, string testClass)
        {
            // GetUnitTestMethods passes testClass as the context. The type filter keeps only the
            // type whose FullName equals it, and the member filter keeps members marked with
            // TestMethodAttribute.
            var result = new DataTable();
            result.Columns.Add("Name");

            AssemblyReflectionManager manager = new AssemblyReflectionManager();
            manager.LoadAssembly(
               file,
               file,
               testClass,
               (type, context) =>
               type.FullName == (string)context,
               (info, o) =>
               info.IsDefined(typeof(TestMethodAttribute), false));
            var data = manager.Reflect(
                file,
                null,
                (definition, o) =>
                {
                    lock (definition.MutexObject)
                    {
                        // Only entries with a MemberInfo, the methods, become rows. Only their
                        // display Name is kept.
                        return definition.Members.Where(a => a.MemberInfo != null).Select(a => a.DisplayItem()).ToList();
                    }
                });

            // The domain is unloaded before the table is filled, so the rows depend only on the
            // copied list.
            manager.UnloadDomain(file);

            foreach (var item in data)
            {
                result.Rows.Add(item.Name);
            }

            result.AcceptChanges();
            return result;
        }
    }
}
