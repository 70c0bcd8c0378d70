/*
 * Edits the bridge settings through a single form instance. Opening the form copies the saved
 * port, SSL, error-logging and path settings into the controls. Save writes them back, persists
 * them, and restarts the bridge host if it is running. The static instance is set when the form is
 * first requested and cleared when it closes, so the next request builds a fresh form.
 */
namespace BrideDex.Bridge.VisualStudio.GUI
{
    using System;
    using System.Windows.Forms;

    using BrideDex.Bridge.VisualStudio.Host;
    using BrideDex.Bridge.VisualStudio.Properties;

    using Error = BrideDex.Aura.Instruments.Extension.Error;

    /// <summary>
    ///     Provides the logic for FrmConfig form.
    /// </summary>
    public partial class FrmConfig : Form
    {
        #region Static Fields

        /// <summary>
        ///     Instance of FrmConfig form.
        /// </summary>
        private static FrmConfig formInstance;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="FrmConfig" /> class.
        /// </summary>
        public FrmConfig()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Returns a unique instance of FrmConfig form.
        /// </summary>
        /// <param name="mdiForm">Form parent.</param>
        /// <returns>Instance of FrmConfig form.</returns>
        public static FrmConfig SingleTon(Form mdiForm)
        {
            // An existing instance is returned as it is, without being shown or activated again,
            // and it keeps the parent given when it was created.
            if (formInstance == null)
            {
                formInstance = new FrmConfig { MdiParent = mdiForm };
                formInstance.Show();
            }
            return formInstance;
        }
        #endregion

        #region Methods

        /// <summary>
        ///     Dispose form.
        /// </summary>
        /// <param name="disposing">Determine if form must be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FrmConfig_Load(object sender, EventArgs e)
        {
            try
            {
                // The port box accepts 0 to 65535, so a stored port outside that range throws
                // here. The message is then shown and the fields after the port are left unfilled.
                this.nudPort.Value = Settings.Default.Port;
                this.chkSSL.Checked = Settings.Default.SSL;
                this.chkLogErrors.Checked = Settings.Default.LogErrors;
                this.txtProjectTemlateDir.Text = Settings.Default.ProjectTemplatePath;
                this.txtItemTemplatesDir.Text = Settings.Default.ItemTemplatePath;
                this.txtMSTestPath.Text = Settings.Default.MSTestPath;
            }
            catch (Exception exception)
            {
                MessageBox.Show(
                    exception.Message,
                    EvviVio.Resources.Messages.Error);
            }
        }

        /// <summary>
        /// Clearing the static reference is what lets SingleTon create a new form after this one
        /// closes; without it, SingleTon would keep returning the closed form.
        /// </summary>
        private void FrmConfig_FormClosed(object sender, FormClosedEventArgs e) { formInstance = null; }

        /// <summary>
        /// The text box changes only when the dialog ends with OK, so cancelling keeps the path
        /// already typed.
        /// </summary>
        private void SelectFolder(TextBox txtFolder)
        {
            var folderBrowserDialog = new FolderBrowserDialog { ShowNewFolderButton = false };
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void ButSelectProjectTemplatesDirClick(object sender, EventArgs e) { this.SelectFolder(this.txtProjectTemlateDir); }

        private void ButSelectItemTemplatesClick(object sender, EventArgs e) { this.SelectFolder(this.txtItemTemplatesDir); }

        private void ButCancelClick(object sender, EventArgs e) { this.Close(); }

        private void ButSaveClick(object sender, EventArgs e)
        {
            try
            {
                // The control holds the port as a decimal, which is converted to int; the
                // designer's range keeps it within 0 to 65535.
                Settings.Default.Port = Convert.ToInt32(this.nudPort.Value);
                Settings.Default.SSL = this.chkSSL.Checked;
                Settings.Default.LogErrors=this.chkLogErrors.Checked;
                Settings.Default.ProjectTemplatePath = this.txtProjectTemlateDir.Text;
                Settings.Default.ItemTemplatePath = this.txtItemTemplatesDir.Text;
                Settings.Default.MSTestPath = this.txtMSTestPath.Text;
                // Settings are stored before the host restart, so if the restart throws, the new
                // values are still saved and the catch below shows the error.
                Settings.Default.Save();

                // A stopped host is left stopped; only a running one is stopped and started again.
                if (BridgeHost.Singleton.IsRunning)
                {
                    BridgeHost.Singleton.Stop();
                    BridgeHost.Singleton.Start();
                }

                MessageBox.Show(
                    EvviVio.Resources.Messages.Successfully_reconfigured_EvviVio_Visual_Studio_Bridge,
                    EvviVio.Resources.Messages.Information);
            }
            catch (Exception exception)
            {
                MessageBox.Show(
                    exception.Message,
                    EvviVio.Resources.Messages.Error);
            }
        }

        private void ButMsTestPathClick(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            // Unlike the folder picker, this dialog opens without an owner window, and the field
            // changes only on OK.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.txtMSTestPath.Text = openFileDialog.FileName;
            }
        }
        #endregion
    }
}
