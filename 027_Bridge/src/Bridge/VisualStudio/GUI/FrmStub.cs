/*
 * Hosts a minimal form whose role in this code is to run project selection on its own UI thread.
 * SelectProject may be called from any thread and moves itself onto the form's thread. It then
 * creates a project selector with the given service provider and selects the named project.
 */
#pragma warning disable VSTHRD010
#pragma warning disable VSTHRD110
#pragma warning disable VSTHRD100

namespace BrideDex.Bridge.VisualStudio.GUI
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using BrideDex.Bridge.VisualStudio.Wrapper;

    using Microsoft.VisualStudio.Shell;

    using Error = BrideDex.Bridge.VisualStudio.Bridge.Error;

    /// <summary>
    ///     Provides the logic for FrmStub form.
    /// </summary>
    public class FrmStub : Form
    {
        #region Fields

        private System.ComponentModel.IContainer components;

        #endregion

        #region Delegates

        /// <summary>
        /// Matches SelectProject's signature so Invoke can call it back on the UI thread.
        /// </summary>
        private delegate void SelectProjectDelegate(string projectName, IServiceProvider serviceProvider);

        #endregion

        #region Constructors and Destructors

        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed. Suppression is OK here.")]
        public FrmStub()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Methods and Operators

        public void SelectProject(string projectName, IServiceProvider serviceProvider)
        {
            // Invoke blocks the calling thread until the UI-thread call finishes, and the early
            // return keeps the selection from running twice.
            if (this.InvokeRequired)
            {
                this.Invoke(new SelectProjectDelegate(this.SelectProject), projectName, serviceProvider);
                return;
            }
            var projectSelector = new ProjectSelector(serviceProvider);
            projectSelector.SelectProjectByName(projectName);
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FrmStub
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(166, 98);
            this.Name = "FrmStub";
            this.Text = "EvviVio Stub";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
