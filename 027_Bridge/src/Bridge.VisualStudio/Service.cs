/*
 * Static entry points that callers reach with a session token and plain arguments. Every method
 * first resolves the token through Token.GetTokenConnection, which throws when the session is
 * unknown or expired, so no IDE work runs for an invalid token. The call is then forwarded to
 * Wrapper.VisualStudio.Instance, to AssemblyReflector for assembly browsing, or to UnitTestRunner
 * for test runs. Most methods return the callee's value unchanged. The ones whose callee returns
 * nothing reply with a fixed text instead.
 */
using System.Collections.Generic;
using System.Data;
using BrideDex.Bridge.VisualStudio.Wrapper;

using DataTable = System.Data.DataTable;
using DataSet = System.Data.DataSet;
using BrideDex.Bridge.Windows;
using BrideDex.Bridge.VisualStudio.Reflector;
using BrideDex.Bridge.VisualStudio.Host;
using System.CodeDom.Compiler;
using EnvDTE80;
using BrideDex.Bridge.VisualStudio.Model;
using EnvDTE;

using DataRow = System.Data.DataRow;
using BrideDex.Aura.Instruments;
using DataColumn = System.Data.DataColumn;

namespace BrideDex.Bridge.VisualStudio
{
    public class Service
    {
        /// <summary>
        /// Returns the path it was given once AssemblyReflector.OpenAssembly returns normally; if
        /// opening fails, the exception reaches the caller instead of the path.
        /// </summary>
        public static string OpenReflectionAssembly
        (
            string token,
            string file
        )
        {
            // The token lookup must come first: an exception here stops the method before the
            // reflector or IDE is touched, and every method below repeats this step.
            var oToken = Token.GetTokenConnection(token);
            AssemblyReflector.OpenAssembly(file);
            return file;
        }

        /// <summary>
        /// The reflector's child items for the rootid/id pair are reshaped by
        /// ReflectionDisplayItem.ChildrenDatatable, so callers receive table rows instead of
        /// reflector objects.
        /// </summary>
        public static DataTable GetReflectionChilds
        (
            string token,
            string rootid,
            string id
        )
        {
            var oToken = Token.GetTokenConnection(token);
            var childs = AssemblyReflector.LoadChilds
            (
                rootid,
                id
            );
            return ReflectionDisplayItem.ChildrenDatatable(childs);
        }

        /// <summary>
        /// Hands back the reflector's list for the rootid/id pair without changing it.
        /// </summary>
        public static List<object> Decompile
        (
            string token,
            string rootid,
            string id
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return AssemblyReflector.Decompile(rootid, id);
        }
        /// <summary>
        /// The solution path goes straight to the wrapper, and the table it builds for the opened
        /// solution is returned as is.
        /// </summary>
        public static DataTable OpenSolution
        (
            string token,
            string solution
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.OpenSolution(solution);
        }

        public static string CloseSolution(string token)
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.CloseSolution();
        }

        /// <summary>
        /// dir and name are passed separately; the wrapper decides how they are combined and what
        /// the returned list holds.
        /// </summary>
        public static List<object> NewSolution
        (
            string token,
            string dir,
            string name
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.NewSolution(dir, name);
        }

        /// <summary>
        /// Loads the children of a single node chosen by id, so callers can expand the tree one
        /// level at a time.
        /// </summary>
        public static DataTable GetSolutionChild
        (
            string token,
            string id
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.LoadSolutionChildOnDemand(id);
        }

        public static List<object> DownloadFileContent
        (
            string token,
            string id
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.DownloadFileContent(id);
        }

        /// <summary>
        /// The fixed success text is only returned if the wrapper call returns normally; a failure
        /// surfaces as the wrapper's exception, never as a different message.
        /// </summary>
        public static string AddSolutionFolder
        (
            string token,
            string parentId,
            string folderName
        )
        {
            var oToken = Token.GetTokenConnection(token);
            Wrapper.VisualStudio.Instance.AddSolutionFolder(parentId, folderName);
            return "Solution folder created successfully.";
        }

        public static string AddFolder
        (
            string token,
            string parentId,
            string folderName
        )
        {
            var oToken = Token.GetTokenConnection(token);
            Wrapper.VisualStudio.Instance.AddFolder(parentId, folderName);
            return "Folder created successfully.";
        }

        /// <summary>
        /// templatePath is forwarded as given, and the reply is whatever text the wrapper's
        /// NewProject returns.
        /// </summary>
        public static string NewProject
        (
            string token,
            string parentId,
            string projectName,
            string templatePath)
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.NewProject(parentId, projectName, templatePath);
        }

        /// <summary>
        /// Unlike NewProject, the wrapper's result is not passed on; the caller always gets the
        /// same confirmation text.
        /// </summary>
        public static string AddItem
        (
            string token,
            string parentId,
            string template,
            string fileName
        )
        {
            var oToken = Token.GetTokenConnection(token);
            Wrapper.VisualStudio.Instance.AddItem(parentId, template, fileName);
            return "Item added successfully";
        }

        public static DataTable GetProjectTemplates
        (
            string token,
            string language
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.GetProjectTemplates(language);
        }

        public static DataTable GetItemTemplates
        (
            string token,
            string id
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.GetItemTemplates(id);
        }

        public static string DeleteItem
        (
            string token,
            string id
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.DeleteItem(id);
        }

        /// <summary>
        /// The new name is applied by the wrapper, and the fixed reply does not echo the resulting
        /// name.
        /// </summary>
        public static string RenameItem
        (
            string token,
            string id,
            string name
        )
        {
            var oToken = Token.GetTokenConnection(token);
            Wrapper.VisualStudio.Instance.RenameItem(id, name);
            return "Item renamed successfully";
        }

        /// <summary>
        /// The reply is produced as soon as the wrapper's Build returns, so it tells nothing about
        /// the build result; statusListener and action go through untouched.
        /// </summary>
        public static string Build
        (
            string token,
            string id,
            string statusListener,
            string action
        )
        {
            var oToken = Token.GetTokenConnection(token);
            Wrapper.VisualStudio.Instance.Build
            (
                id, statusListener, action
            );
            return "Build Queued successfully";
        }

        public static DataTable GetGAC
        (
            string token,
            string id
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.GetGAC(id);
        }

        /// <summary>
        /// Both reference and referenceProject are always forwarded, and the wrapper decides which
        /// of the two is applied.
        /// </summary>
        public static string AddReference
        (
            string token,
            string id,
            string reference,
            string referenceProject
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.AddReference
            (
                id,
                reference,
                referenceProject
            );
        }

        public static DataTable GetProjects
        (
            string token,
            string id
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.GetProjects(id);
        }

        public static DataTable GetConfig(string token)
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.GetConfig();
        }

        /// <summary>
        /// config and platform are forwarded together as one selection, and the wrapper's text
        /// reply is returned.
        /// </summary>
        public static string ActivateConfig
        (
            string token,
            string config,
            string platform
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.ActivateConfig(config, platform);
        }

        /// <summary>
        /// The whole file content travels as one string along with the item id and file name.
        /// </summary>
        public static string SaveFile
        (
            string token,
            string id,
            string file,
            string content
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.SaveFile(id, file, content);
        }

        public static DataTable GetErrorList(string token)
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.GetErrorList();
        }

        /// <summary>
        /// line and column are passed as long values into the wrapper's GetErrorFile.
        /// </summary>
        public static List<object> GetErrorFile
        (
            string token,
            string project,
            string file,
            long line,
            long column
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.GetErrorFile(project, file, line, column);
        }

        public static DataTable GetUnitTests
        (
            string token,
            string file
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.GetUnitTests(file);
        }

        public static DataTable GetUnitTestMethods
        (
            string token,
            string file,
            string type
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return Wrapper.VisualStudio.Instance.GetUnitTestMethods(file, type);
        }

        /// <summary>
        /// Unlike the other calls, this goes to UnitTestRunner and returns a DataSet, which can
        /// hold several tables instead of one.
        /// </summary>
        public static DataSet RunUnitTest
        (
            string token,
            string file,
            string type,
            string method
        )
        {
            var oToken = Token.GetTokenConnection(token);
            return UnitTestRunner.Run(file, type, method);
        }
    }
}
