// ReSharper disable once CheckNamespace
#pragma warning disable SA1649
namespace BrideDex.Bridge.VisualStudio.GUI
// ReSharper restore CheckNamespace
#pragma warning restore SA1649
{
    partial class FrmConfig
    {
        #region Fields

        /// <summary>
        ///     Form components container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the configuration UI components.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabConfig = new System.Windows.Forms.TabControl();
            this.tabVisualStudio = new System.Windows.Forms.TabPage();
            this.butSelectItemTemplates = new System.Windows.Forms.Button();
            this.txtItemTemplatesDir = new System.Windows.Forms.TextBox();
            this.lblItemTemplatesDir = new System.Windows.Forms.Label();
            this.butSelectProjectTemplatesDir = new System.Windows.Forms.Button();
            this.txtProjectTemlateDir = new System.Windows.Forms.TextBox();
            this.lblProjectTemplateDir = new System.Windows.Forms.Label();
            this.chkLogErrors = new System.Windows.Forms.CheckBox();
            this.lblLogErrors = new System.Windows.Forms.Label();
            this.chkSSL = new System.Windows.Forms.CheckBox();
            this.lblSSL = new System.Windows.Forms.Label();
            this.nudPort = new System.Windows.Forms.NumericUpDown();
            this.lblListeningPort = new System.Windows.Forms.Label();
            this.butCancel = new System.Windows.Forms.Button();
            this.butSave = new System.Windows.Forms.Button();
            this.butMSTestPath = new System.Windows.Forms.Button();
            this.txtMSTestPath = new System.Windows.Forms.TextBox();
            this.lblMSTestPath = new System.Windows.Forms.Label();
            this.tabConfig.SuspendLayout();
            this.tabVisualStudio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.SuspendLayout();
            // 
            // tabConfig
            // 
            this.tabConfig.Appearance = System.Windows.Forms.TabAppearance.Buttons;
            this.tabConfig.Controls.Add(this.tabVisualStudio);
            this.tabConfig.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabConfig.Location = new System.Drawing.Point(0, 0);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectedIndex = 0;
            this.tabConfig.Size = new System.Drawing.Size(413, 249);
            this.tabConfig.TabIndex = 0;
            // 
            // tabVisualStudio
            // 
            this.tabVisualStudio.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabVisualStudio.Controls.Add(this.butMSTestPath);
            this.tabVisualStudio.Controls.Add(this.txtMSTestPath);
            this.tabVisualStudio.Controls.Add(this.lblMSTestPath);
            this.tabVisualStudio.Controls.Add(this.butSelectItemTemplates);
            this.tabVisualStudio.Controls.Add(this.txtItemTemplatesDir);
            this.tabVisualStudio.Controls.Add(this.lblItemTemplatesDir);
            this.tabVisualStudio.Controls.Add(this.butSelectProjectTemplatesDir);
            this.tabVisualStudio.Controls.Add(this.txtProjectTemlateDir);
            this.tabVisualStudio.Controls.Add(this.lblProjectTemplateDir);
            this.tabVisualStudio.Controls.Add(this.chkLogErrors);
            this.tabVisualStudio.Controls.Add(this.lblLogErrors);
            this.tabVisualStudio.Controls.Add(this.chkSSL);
            this.tabVisualStudio.Controls.Add(this.lblSSL);
            this.tabVisualStudio.Controls.Add(this.nudPort);
            this.tabVisualStudio.Controls.Add(this.lblListeningPort);
            this.tabVisualStudio.Location = new System.Drawing.Point(4, 25);
            this.tabVisualStudio.Name = "tabVisualStudio";
            this.tabVisualStudio.Padding = new System.Windows.Forms.Padding(3);
            this.tabVisualStudio.Size = new System.Drawing.Size(405, 220);
            this.tabVisualStudio.TabIndex = 0;
            this.tabVisualStudio.Text = "Visual Studio Bridge";
            this.tabVisualStudio.UseVisualStyleBackColor = true;
            // 
            // butSelectItemTemplates
            // 
            this.butSelectItemTemplates.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butSelectItemTemplates.FlatAppearance.BorderSize = 0;
            this.butSelectItemTemplates.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSelectItemTemplates.Image = global::BrideDex.Bridge.VisualStudio.GUI.Images.login;
            this.butSelectItemTemplates.Location = new System.Drawing.Point(379, 145);
            this.butSelectItemTemplates.Name = "butSelectItemTemplates";
            this.butSelectItemTemplates.Size = new System.Drawing.Size(16, 16);
            this.butSelectItemTemplates.TabIndex = 16;
            this.butSelectItemTemplates.UseVisualStyleBackColor = true;
            this.butSelectItemTemplates.Click += ButSelectItemTemplatesClick;
            // 
            // txtItemTemplatesDir
            // 
            this.txtItemTemplatesDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtItemTemplatesDir.Location = new System.Drawing.Point(133, 143);
            this.txtItemTemplatesDir.MaxLength = 255;
            this.txtItemTemplatesDir.Name = "txtItemTemplatesDir";
            this.txtItemTemplatesDir.Size = new System.Drawing.Size(245, 20);
            this.txtItemTemplatesDir.TabIndex = 15;
            // 
            // lblItemTemplatesDir
            // 
            this.lblItemTemplatesDir.AutoSize = true;
            this.lblItemTemplatesDir.Location = new System.Drawing.Point(24, 147);
            this.lblItemTemplatesDir.Name = "lblItemTemplatesDir";
            this.lblItemTemplatesDir.Size = new System.Drawing.Size(85, 13);
            this.lblItemTemplatesDir.TabIndex = 14;
            this.lblItemTemplatesDir.Text = "Item Templates :";
            // 
            // butSelectProjectTemplatesDir
            // 
            this.butSelectProjectTemplatesDir.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butSelectProjectTemplatesDir.FlatAppearance.BorderSize = 0;
            this.butSelectProjectTemplatesDir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSelectProjectTemplatesDir.Image = global::BrideDex.Bridge.VisualStudio.GUI.Images.login;
            this.butSelectProjectTemplatesDir.Location = new System.Drawing.Point(379, 110);
            this.butSelectProjectTemplatesDir.Name = "butSelectProjectTemplatesDir";
            this.butSelectProjectTemplatesDir.Size = new System.Drawing.Size(16, 16);
            this.butSelectProjectTemplatesDir.TabIndex = 13;
            this.butSelectProjectTemplatesDir.UseVisualStyleBackColor = true;
            this.butSelectProjectTemplatesDir.Click += ButSelectProjectTemplatesDirClick;
            // 
            // txtProjectTemlateDir
            // 
            this.txtProjectTemlateDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProjectTemlateDir.Location = new System.Drawing.Point(133, 108);
            this.txtProjectTemlateDir.MaxLength = 255;
            this.txtProjectTemlateDir.Name = "txtProjectTemlateDir";
            this.txtProjectTemlateDir.Size = new System.Drawing.Size(245, 20);
            this.txtProjectTemlateDir.TabIndex = 12;
            // 
            // lblProjectTemplateDir
            // 
            this.lblProjectTemplateDir.AutoSize = true;
            this.lblProjectTemplateDir.Location = new System.Drawing.Point(24, 112);
            this.lblProjectTemplateDir.Name = "lblProjectTemplateDir";
            this.lblProjectTemplateDir.Size = new System.Drawing.Size(98, 13);
            this.lblProjectTemplateDir.TabIndex = 11;
            this.lblProjectTemplateDir.Text = "Project Templates :";
            // 
            // chkLogErrors
            // 
            this.chkLogErrors.AutoSize = true;
            this.chkLogErrors.Location = new System.Drawing.Point(133, 80);
            this.chkLogErrors.Name = "chkLogErrors";
            this.chkLogErrors.Size = new System.Drawing.Size(15, 14);
            this.chkLogErrors.TabIndex = 10;
            this.chkLogErrors.UseVisualStyleBackColor = true;
            // 
            // lblLogErrors
            // 
            this.lblLogErrors.AutoSize = true;
            this.lblLogErrors.Location = new System.Drawing.Point(24, 81);
            this.lblLogErrors.Name = "lblLogErrors";
            this.lblLogErrors.Size = new System.Drawing.Size(61, 13);
            this.lblLogErrors.TabIndex = 9;
            this.lblLogErrors.Text = "Log Errors :";
            // 
            // chkSSL
            // 
            this.chkSSL.AutoSize = true;
            this.chkSSL.Location = new System.Drawing.Point(133, 49);
            this.chkSSL.Name = "chkSSL";
            this.chkSSL.Size = new System.Drawing.Size(15, 14);
            this.chkSSL.TabIndex = 8;
            this.chkSSL.UseVisualStyleBackColor = true;
            // 
            // lblSSL
            // 
            this.lblSSL.AutoSize = true;
            this.lblSSL.Location = new System.Drawing.Point(24, 50);
            this.lblSSL.Name = "lblSSL";
            this.lblSSL.Size = new System.Drawing.Size(33, 13);
            this.lblSSL.TabIndex = 7;
            this.lblSSL.Text = "SSL :";
            // 
            // nudPort
            // 
            this.nudPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudPort.Location = new System.Drawing.Point(133, 19);
            this.nudPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudPort.Name = "nudPort";
            this.nudPort.Size = new System.Drawing.Size(70, 20);
            this.nudPort.TabIndex = 1;
            // 
            // lblListeningPort
            // 
            this.lblListeningPort.AutoSize = true;
            this.lblListeningPort.Location = new System.Drawing.Point(24, 19);
            this.lblListeningPort.Name = "lblListeningPort";
            this.lblListeningPort.Size = new System.Drawing.Size(32, 13);
            this.lblListeningPort.TabIndex = 0;
            this.lblListeningPort.Text = "Port :";
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancel.Image = global::BrideDex.Bridge.VisualStudio.GUI.Images.cancel;
            this.butCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butCancel.Location = new System.Drawing.Point(253, 255);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 24);
            this.butCancel.TabIndex = 11;
            this.butCancel.Text = "&Cancel";
            this.butCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += ButCancelClick;
            // 
            // butSave
            // 
            this.butSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butSave.Image = global::BrideDex.Bridge.VisualStudio.GUI.Images.save;
            this.butSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.butSave.Location = new System.Drawing.Point(334, 255);
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(75, 24);
            this.butSave.TabIndex = 10;
            this.butSave.Text = "&Save";
            this.butSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butSave.UseVisualStyleBackColor = true;
            this.butSave.Click += ButSaveClick;
            // 
            // butMSTestPath
            // 
            this.butMSTestPath.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butMSTestPath.FlatAppearance.BorderSize = 0;
            this.butMSTestPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butMSTestPath.Image = global::BrideDex.Bridge.VisualStudio.GUI.Images.login;
            this.butMSTestPath.Location = new System.Drawing.Point(379, 183);
            this.butMSTestPath.Name = "butMSTestPath";
            this.butMSTestPath.Size = new System.Drawing.Size(16, 16);
            this.butMSTestPath.TabIndex = 19;
            this.butMSTestPath.UseVisualStyleBackColor = true;
            this.butMSTestPath.Click += new System.EventHandler(this.ButMsTestPathClick);
            // 
            // txtMSTestPath
            // 
            this.txtMSTestPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMSTestPath.Location = new System.Drawing.Point(133, 181);
            this.txtMSTestPath.MaxLength = 255;
            this.txtMSTestPath.Name = "txtMSTestPath";
            this.txtMSTestPath.Size = new System.Drawing.Size(245, 20);
            this.txtMSTestPath.TabIndex = 18;
            // 
            // lblMSTestPath
            // 
            this.lblMSTestPath.AutoSize = true;
            this.lblMSTestPath.Location = new System.Drawing.Point(24, 185);
            this.lblMSTestPath.Name = "lblMSTestPath";
            this.lblMSTestPath.Size = new System.Drawing.Size(69, 13);
            this.lblMSTestPath.TabIndex = 17;
            this.lblMSTestPath.Text = "MSTest Path";
            // 
            // FrmConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 288);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butSave);
            this.Controls.Add(this.tabConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuration";
            this.FormClosed += FrmConfig_FormClosed;
            this.Load += FrmConfig_Load;
            this.tabConfig.ResumeLayout(false);
            this.tabVisualStudio.ResumeLayout(false);
            this.tabVisualStudio.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabConfig;
        private System.Windows.Forms.TabPage tabVisualStudio;
        private System.Windows.Forms.NumericUpDown nudPort;
        private System.Windows.Forms.Label lblListeningPort;
        private System.Windows.Forms.CheckBox chkLogErrors;
        private System.Windows.Forms.Label lblLogErrors;
        private System.Windows.Forms.CheckBox chkSSL;
        private System.Windows.Forms.Label lblSSL;
        private System.Windows.Forms.Button butSelectProjectTemplatesDir;
        private System.Windows.Forms.TextBox txtProjectTemlateDir;
        private System.Windows.Forms.Label lblProjectTemplateDir;
        private System.Windows.Forms.Button butSelectItemTemplates;
        private System.Windows.Forms.TextBox txtItemTemplatesDir;
        private System.Windows.Forms.Label lblItemTemplatesDir;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Button butSave;
        private System.Windows.Forms.Button butMSTestPath;
        private System.Windows.Forms.TextBox txtMSTestPath;
        private System.Windows.Forms.Label lblMSTestPath;
    }
}
