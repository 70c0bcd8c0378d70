/*
 * Keeps the cached SolutionItem tree in step with the solution open in the IDE. It also opens,
 * closes and creates solutions, reads and writes file text, and lists projects. Two loaders exist.
 * The on-demand path builds the root with its projects, then adds one level per
 * LoadSolutionChildOnDemand call and sets Parent on each node. LoadSolution builds every level in
 * one pass. Nodes are found by id through FindNode, and the container lookups in the other part of
 * this class walk the Parent links set by the on-demand loader.
 */
using EnvDTE;
using EnvDTE80;
using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;
using BrideDex.Aura.Instruments.Extension;
using BrideDex.Bridge.VisualStudio.Bridge;
using BrideDex.Bridge.VisualStudio.Model;
using BrideDex.Bridge.VisualStudio.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using VSLangProj;

namespace BrideDex.Bridge.VisualStudio.Wrapper
{
    public partial class VisualStudio
    {
        /// <summary>
        /// Opens the solution.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>DataTable.</returns>
        public DataTable OpenSolution(string path)
        {
            // The current solution is kept only if its path matches, ignoring case. A different
            // open solution is closed without saving, and its tree is dropped.
            var isopen = this.solution.IsOpen;

            if (isopen && !this.solution.FullName.Equals(path, StringComparison.OrdinalIgnoreCase))
            {
                this.solution.Close(false);
                this.solutionTree = null;
            }
            if (!this.solution.IsOpen)
            {
                this.solution.Open(path);
            }

            // Only the root and its top-level projects are loaded here. Deeper levels come from
            // LoadSolutionChildOnDemand.
            if (this.solutionTree is null)
            {
                this.LoadSolutionOnDemand();
            }

            // The caller receives the root's children, not the root node itself.
            return this.solutionTree.GetChildDataTable();
        }

        /// <summary>
        /// Closes the solution.
        /// </summary>
        /// <returns>Message if success; otherwise Exception</returns>
        public string CloseSolution()
        {
            // CloseSolution closes without saving and drops the tree even when no solution was
            // open.
            if (this.solution.IsOpen)
            {
                this.solution.Close(false);
            }

            this.solutionTree = null;
            return "Solution Closed Successfully";
        }

        /// <summary>
        /// Creates new solution
        /// </summary>
        /// <param name="dir">Existing directory path where solution needs to be created.</param>
        /// <param name="name">Solution name.</param>
        /// <returns>List of objects containing solution path and name</returns>
        public List<object> NewSolution(string dir, string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new Exception("Invalid Solution Name");
            }

            // name may be a bare name or a full path. For example, dir "D:\s" with name "Shop"
            // gives "D:\s\Shop.sln", while an empty dir with name "C:\work\Shop" gives
            // "C:\work\Shop.sln". A bare name with an empty dir resolves against the current
            // directory.
            var fileInfo = new FileInfo(name);

            var soluPath = Path.GetFileNameWithoutExtension(name) + ".sln";
            soluPath = !string.IsNullOrWhiteSpace(dir) ? Path.Combine(dir, soluPath) : Path.Combine(fileInfo.DirectoryName, soluPath);

            var finalFile = new FileInfo(soluPath);

            if (finalFile.Directory is null)
            {
                throw new Exception("Solution directory can't be empty");
            }

            if (!finalFile.Directory.Exists)
            {
                // Missing folders on the path are created so that Solution.Create can write there.
                finalFile.Directory.Create();
            }

            if (this.solution.IsOpen)
            {
                // An open solution is closed without saving its changes.
                this.solution.Close(false);
            }

            if (finalFile.Directory != null)
            {
                this.solution.Create(finalFile.Directory.FullName, finalFile.Name);
            }
            else
            {
                throw new Exception("Solution directory cant be empty");
            }

            // The new .sln is written to disk and the tree is dropped. A later OpenSolution with
            // the same path then finds the solution already open and only builds the tree.
            this.solution.SaveAs(finalFile.FullName);
            this.solutionTree = null;
            return new List<object> { soluPath, Path.GetFileName(soluPath) };
        }

        /// <summary>
        /// Loads the solution child on demand.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>DataTable.</returns>
        public DataTable LoadSolutionChildOnDemand(string id)
        {
            // A node is expanded only while it has no children. So a repeated call returns the
            // cached level without asking DTE again.
            var node = this.FindNode(this.solutionTree, id);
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
                if (node.Childs.Count == 0)
                {
                    if (node.Type == SolutionItemType.Project)
                    {
                        // Real projects get their References group before their items. Solution
                        // folders have items only.
                        this.LoadReferences(node.Project, node);
                    }
                    foreach (ProjectItem item in node.Project.ProjectItems)
                    {
                        this.LoadProjectItemOnDemand(item, node);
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
            else if (node.Type == SolutionItemType.File && node.Childs.Count == 0 && !(node.ProjectItem.ProjectItems is null) && node.ProjectItem.ProjectItems.Count > 0)
            {
                foreach (ProjectItem item in node.ProjectItem.ProjectItems)
                {
                    this.LoadProjectItemOnDemand(item, node);
                }
            }

            return node.GetChildDataTable();
        }

        /// <summary>
        /// Downloads the file content.
        /// </summary>
        /// <param name="id">The path.</param>
        /// <returns>List&lt;System.Object&gt;.</returns>
        public List<object> DownloadFileContent(string id)
        {
            // DownloadFileContent returns three strings in a fixed order: text, keywords, comment
            // markers. A node that is not a file returns three empty strings.
            var content = string.Empty;
            var keywords = string.Empty;
            var comments = string.Empty;
            var node = this.FindNode(this.solutionTree, id);
            if (node.Type == SolutionItemType.File)
            {
                if (node.Parent != null && node.Parent.Type == SolutionItemType.SolutionFolder)
                {
                    // The index of FileNames follows LoadFile: items directly under a solution
                    // folder use 1, all others use 0.
                    content = File.ReadAllText(node.ProjectItem.FileNames[1]);
                }
                else
                {
                    content = File.ReadAllText(node.ProjectItem.FileNames[0]);
                }

                keywords = KeywordsCache.GetKeywords(Path.GetExtension(node.Name));
                comments = KeywordsCache.GetComments(Path.GetExtension(node.Name));
            }

            return new List<object> { content, keywords, comments };
        }

        /// <summary>
        /// Saves the file.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="content">The content.</param>
        /// <returns>System.String.</returns>
        public string SaveFile(string id, string fileName, string content)
        {
            // With the id of a file node, the path comes from the node and the fileName argument
            // is ignored. Otherwise fileName is written as given, replacing any existing content.
            if (!string.IsNullOrWhiteSpace(id))
            {
                var node = this.FindNode(this.solutionTree, id);
                if (node.Type == SolutionItemType.File)
                {
                    if (node.Parent != null && node.Parent.Type == SolutionItemType.SolutionFolder)
                    {
                        fileName = node.ProjectItem.FileNames[1];
                    }
                    else
                    {
                        fileName = node.ProjectItem.FileNames[0];
                    }
                }
            }

            File.WriteAllText(fileName, content);
            return "File saved successfully";
        }

        /// <summary>
        /// Gets the project.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>DataTable.</returns>
        public DataTable GetProjects(string id)
        {
            // GetProjects lists the candidate projects for a reference from the project that
            // contains id. That project is left out, and so is nothing when id is outside any
            // VSProject.
            var currentItem = this.FindVSProjectContainer(id);
            var result = new DataTable("Projects");
            result.Columns.Add("Name");
            result.Columns.Add(new ExtendedDataColumn("Id", "S"));
            var childs =
                this.solutionTree.Childs.Flatten(item => item.Childs);

            // Solution folders not yet expanded would hide their projects. Each is expanded first,
            // and the flattened list is built again.
            var emptyFolders = childs.Where(a => a.Type == SolutionItemType.SolutionFolder && a.Childs.Count == 0);
            foreach (var emptyFolder in emptyFolders)
            {
                this.LoadSolutionChildOnDemand(emptyFolder.Id);
            }

            if (emptyFolders.Any())
            {
                childs = this.solutionTree.Childs.Flatten(item => item.Childs);
            }

            {
                // Only projects whose Object is a VSProject can be referenced, so other project
                // kinds are skipped.
                var projects = childs.Where(a => a.Type == SolutionItemType.Project && a != currentItem && a.Project.Object is VSProject);
                foreach (var vsProject in projects)
                {
                    result.Rows.Add(vsProject.Name, vsProject.Id);
                }

                result.AcceptChanges();

                return result;
            }
        }

        /// <summary>
        /// Finds the node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>SolutionItem.</returns>
        private SolutionItem FindNode(SolutionItem node, string id)
        {
            // FindNode searches depth-first, parent before children, and returns the first node
            // whose Id equals id by ordinal comparison. It returns null when the id is absent,
            // including ids in levels not yet loaded.
            SolutionItem found = null;
            if (node.Id == id)
            {
                found = node;
            }
            else
            {
                foreach (var child in node.Childs)
                {
                    found = this.FindNode(child, id);
                    if (found != null)
                    {
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Loads the projet on demand.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="node">The node.</param>
        private void LoadProjetOnDemand(Project project, SolutionItem node)
        {
            // A null project, or one without ProjectItems, adds no node.
            if (project is null || project.ProjectItems is null)
            {
                return;
            }

            SolutionItem projectNode =
                new SolutionItem
                {
                    Name = project.Name,
                    Path = project.FullName,
                    Project = project,
                    Type = SolutionItemType.Project,
                    Parent = node
                };

            // A project of this kind whose Object is a SolutionFolder becomes a SolutionFolder
            // node. Its children are left for a later on-demand call.
            if (project.Kind == "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}")
            {
                if (project.Object is SolutionFolder solutionFolder)
                {
                    projectNode.Type = SolutionItemType.SolutionFolder;
                }
            }

            node.Childs.Add(projectNode);
        }

        /// <summary>
        /// Loads the project item on demand.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="node">The node.</param>
        private void LoadProjectItemOnDemand(ProjectItem item, SolutionItem node)
        {
            // The item's kind selects the node made. A folder adds an empty Folder node, a
            // physical file goes to LoadFile, and the third kind becomes a file or a nested
            // project depending on SubProject. Any other kind adds nothing.
            switch (item.Kind)
            {
                case "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}":
                    {
                        SolutionItem projectChild = new SolutionItem
                        {
                            Name = item.Name,
                            Type = SolutionItemType.Folder,
                            ProjectItem = item,
                            Parent = node
                        };
                        node.Childs.Add(projectChild);
                        break;
                    }

                case "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}":
                    {
                        this.LoadFile(item, node);
                        break;
                    }

                case "{66A26722-8FB5-11D2-AA7E-00C04F688DDE}":
                    if (item.SubProject is null)
                    {
                        this.LoadFile(item, node);
                    }
                    else
                    {
                        this.LoadProjetOnDemand(item.SubProject, node);
                    }

                    break;
            }
        }

        /// <summary>
        /// Loads the file.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="node">The node.</param>
        private void LoadFile(ProjectItem item, SolutionItem node)
        {
            // Items of the solution-folder kind keep their path at FileNames[1], all others at
            // FileNames[0]. The node's Name is just the file name of that path.
            var fileName = item.Kind == "{66A26722-8FB5-11D2-AA7E-00C04F688DDE}" ? item.FileNames[1] : item.FileNames[0];

            SolutionItem temp = new SolutionItem
            {
                Name = Path.GetFileName(fileName),
                Path = fileName,
                ProjectItem = item,
                Type = SolutionItemType.File,
                Parent = node
            };

            node.Childs.Add(temp);
            // Nested items are added at once, so a file's dependents are already present without a
            // separate expand.
            if (!(item.ProjectItems is null) && item.ProjectItems.Count > 0)
            {
                foreach (ProjectItem child in item.ProjectItems)
                {
                    this.LoadProjectItemOnDemand(child, temp);
                }
            }
        }

        /// <summary>
        /// Loads the solution on demand.
        /// </summary>
        private void LoadSolutionOnDemand()
        {
            // The root is named after the .sln file without its extension and holds only top-level
            // projects.
            this.solutionTree = new SolutionItem
            {
                Name = Path.GetFileNameWithoutExtension(this.solution.FullName),
                Path = this.solution.FullName,
                Solution = this.solution,
                Type = SolutionItemType.Solution
            };
            foreach (Project project in this.solution.Projects)
            {
                this.LoadProjetOnDemand(project, this.solutionTree);
            }
        }

        /// <summary>
        /// Loads the solution.
        /// </summary>
        internal void LoadSolution()
        {
            // Same root as the on-demand loader, but LoadProject then descends into every project,
            // folder and reference.
            this.solutionTree = new SolutionItem
            {
                Name = Path.GetFileNameWithoutExtension(this.solution.FullName),
                Path = this.solution.FullName,
                Solution = this.solution,
                Type = SolutionItemType.Solution
            };
            foreach (Project project in this.solution.Projects)
            {
                this.LoadProject(project, this.solutionTree);
            }
        }

        /// <summary>
        /// Loads the project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="node">The node.</param>
        private void LoadProject(Project project, SolutionItem node)
        {
            if (project is null || project.ProjectItems is null)
            {
                return;
            }

            // Project nodes made here carry no Parent link.
            SolutionItem projectNode =
                new SolutionItem { Name = project.Name, Path = project.FullName, Project = project, Type = SolutionItemType.Project };
            node.Childs.Add(projectNode);
            this.LoadReferences(project, projectNode);
            foreach (ProjectItem item in project.ProjectItems)
            {
                this.LoadProjectItem(item, projectNode);
            }
        }

        /// <summary>
        /// Loads the references.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="node">The node.</param>
        private void LoadReferences(Project project, SolutionItem node)
        {
            var vsProject = project.Object as VSProject;
            if (vsProject is null)
            {
                return;
            }

            // An existing References group is reused, so a second call adds no second group. Its
            // references, however, are appended again.
            var reference = node.Childs.FirstOrDefault(a => a.Type == SolutionItemType.References);
            if (reference is null)
            {
                reference = new SolutionItem { Name = "References", Type = SolutionItemType.References, Parent = node };
                node.Childs.Add(reference);
            }

            foreach (Reference references in vsProject.References)
            {
                this.LoadReference(references, reference);
            }
        }

        /// <summary>
        /// Loads the reference.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="referenceNode">The reference node.</param>
        private void LoadReference(Reference reference, SolutionItem referenceNode)
        {
            // A reference is a leaf node. DeleteItem and GetGAC use its Reference handle.
            SolutionItem temp =
                new SolutionItem
                {
                    Name = reference.Name,
                    Type = SolutionItemType.Reference,
                    Path = reference.Path,
                    Reference = reference,
                    Parent = referenceNode
                };

            referenceNode.Childs.Add(temp);
        }

        /// <summary>
        /// Loads the project item.
        /// </summary>
        /// <param name="item">The project item.</param>
        /// <param name="node">The node.</param>
        private void LoadProjectItem(ProjectItem item, SolutionItem node)
        {
            // Folders are loaded recursively and physical files with their nested items. Other
            // kinds add nothing here, but the SubProject check after the switch still runs.
            switch (item.Kind)
            {
                case "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}":
                    {
                        SolutionItem folder = new SolutionItem
                        {
                            Name = item.Name,
                            Type = SolutionItemType.Folder,
                            ProjectItem = item
                        };

                        node.Childs.Add(folder);
                        foreach (ProjectItem subItem in item.ProjectItems)
                        {
                            this.LoadProjectItem(subItem, folder);
                        }

                        break;
                    }

                case "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}":
                    var fileName = item.FileNames[0];
                    SolutionItem file = new SolutionItem
                    {
                        Name = Path.GetFileName(fileName),
                        Path = fileName,
                        ProjectItem = item,
                        Type = SolutionItemType.File
                    };
                    node.Childs.Add(file);
                    if (item.ProjectItems.Count > 0)
                    {
                        foreach (ProjectItem child in item.ProjectItems)
                        {
                            this.LoadProjectItem(child, file);
                        }
                    }

                    break;
            }

            // A nested project, such as one inside a solution folder, is added beside the item
            // under the same node, not beneath the item.
            if (!(item.SubProject is null))
            {
                this.LoadProject(item.SubProject, node);
            }
        }
    }
}
