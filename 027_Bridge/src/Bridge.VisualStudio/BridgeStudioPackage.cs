/*
 * Visual Studio package that, when loaded, starts the bridge host, opens a hidden stub form,
 * registers one menu command and fills install-directory placeholders in the saved settings.
 * Initialize does this setup in a fixed order. RedirectAssembly installs an AssemblyResolve hook,
 * and Initialize calls it only when the IDE's major version is 11. The menu command shows a single
 * shared FrmMain with the IDE main window as its owner. FromStub and FormMain are static, so every
 * instance of the package uses the same two forms.
 */
using BrideDex.Bridge.VisualStudio.Host;
using BrideDex.Bridge.VisualStudio.GUI;
using BrideDex.Bridge.VisualStudio.Wrapper;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BrideDex.Bridge.VisualStudio.Properties;
using System.Reflection;
using EnvDTE;

namespace BrideDex.Bridge.VisualStudio
{
    /// <summary>
    /// The package loads automatically once a solution exists, and its Guid attribute takes the
    /// package string from GuidList.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [InstalledProductRegistration("#110", "#112", "1.0", IconResourceID = 400)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [Guid(GuidList.GuidBridgeStudioPkgString)]
    [ProvideAutoLoad(UIContextGuids80.SolutionExists)]
    public sealed class BridgeStudioPackage : Package
    {
        public static FrmStub FromStub { get; set; } = null;

        public static FrmMain FormMain { get; set; } = null;

        protected override void Initialize()
        {
            base.Initialize();

            // Version.Parse needs at least major.minor, so "11.0" gives Major 11 while a bare
            // number throws; only the major part decides the redirect below.
            var version = Version.Parse(Wrapper.VisualStudio.Instance.DTE.Version);
            string versionName = version.Major.ToString();

            // This is for temporary workaround until VS employs new Newtonsoft.Json 11.0.2 as a dependency
            // https://github.com/Microsoft/vssdk-windows-store-cs/issues/212
            if (version.Major == 11)
                RedirectAssembly("Newtonsoft.Json", new Version("8.0.0.0"), "30ad4fe6b2a6aeed");

            BridgeHost.Singleton.Start();
            FromStub = new FrmStub
            {
                ShowInTaskbar = false,
                WindowState = FormWindowState.Minimized,
                Visible = false
            };
            FromStub.Show();
            var commandService = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            // Without the menu command service the package still finishes loading, but no command
            // is registered and FrmMain cannot be opened from the menu.
            if (null != commandService)
            {
                CommandID menuCommandID = new CommandID(GuidList.GuidBridgeStudioCmdSet, 0x100);
                MenuCommand menuItem = new MenuCommand(MenuItemCallback, menuCommandID);
                commandService.AddCommand(menuItem);
            }

            string directory = AppDomain.CurrentDomain.BaseDirectory;
            // Only ProjectTemplatePath is checked, yet all three paths are rewritten and saved
            // together, so later loads skip this block; for example "[VS_INSTALL_DIR]mstest.exe"
            // with base directory "D:\IDE\" becomes "D:\IDE\mstest.exe".
            if (Settings.Default.ProjectTemplatePath.Contains("[VS_INSTALL_DIR]"))
            {
                Settings.Default.ProjectTemplatePath = Settings.Default.ProjectTemplatePath.Replace("[VS_INSTALL_DIR]", directory);
                Settings.Default.ItemTemplatePath = Settings.Default.ItemTemplatePath.Replace("[VS_INSTALL_DIR]", directory);
                Settings.Default.MSTestPath = Settings.Default.MSTestPath.Replace("[VS_INSTALL_DIR]", directory);
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Adds a resolve hook for one assembly name. A request for that name is answered with any
        /// already loaded assembly of the same name, whatever its version, or else by loading
        /// targetVersion. Requests for other names return null so other handlers can answer.
        /// </summary>
        public static void RedirectAssembly(string shortName, Version targetVersion, string publicKeyToken)
        {
            ResolveEventHandler handler = null;

            handler = (sender, args) =>
            {
                AssemblyName requestedAssembly = new AssemblyName(args.Name);
                if (requestedAssembly.Name != shortName)
                {
                    return null;
                }

                Assembly alreadyLoadedAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == requestedAssembly.Name);
                if (alreadyLoadedAssembly != null)
                {
                    return alreadyLoadedAssembly;
                }

                requestedAssembly.Version = targetVersion;
                // Parsing a throwaway name with "PublicKeyToken=" turns the hex token text into
                // the byte array that SetPublicKeyToken needs.
                requestedAssembly.SetPublicKeyToken(new AssemblyName("x, PublicKeyToken=" + publicKeyToken).GetPublicKeyToken());
                requestedAssembly.CultureInfo = System.Globalization.CultureInfo.InvariantCulture;

                // The handler is removed during the load because a failing Assembly.Load raises
                // AssemblyResolve again and would call this handler recursively; the finally block
                // adds it back even if Load throws.
                AppDomain.CurrentDomain.AssemblyResolve -= handler;
                try
                {
                    return Assembly.Load(requestedAssembly);
                }
                finally
                {
                    AppDomain.CurrentDomain.AssemblyResolve += handler;
                }
            };
            AppDomain.CurrentDomain.AssemblyResolve += handler;
        }

        private void MenuItemCallback(object sender, System.EventArgs e)
        {
            // The form is created on the first click and reused on later clicks, which show the
            // same instance again.
            if (FormMain == null)
            {
                FormMain = new FrmMain();
            }

            // The IDE main window handle is wrapped as the owner window, so FrmMain stays tied to
            // the IDE window.
            IntPtr hWnd = (IntPtr)Wrapper.VisualStudio.Instance.DTE.MainWindow.HWnd;
            IDEWindow window = new IDEWindow(hWnd);
            FormMain.Show(window);
        }
    }
}
