/*
 * Lets the user pick a transfer folder from two fixed local paths and the configured network
 * folder, preselecting whichever matches the current transfer setting. Each radio button's
 * CheckedChanged handler writes its path into FolderPath, so the property holds the path of the
 * last option checked. OK only closes the form and keeps that value, while Cancel clears it to
 * empty first.
 */
using System;
using System.Windows.Forms;
using Lanvifen.Equipment;
using Config = Lanvifen.Equipment.Config;

namespace SureFile.Forms
{
    public class FrmSelectTransFolder : Form
    {
        private System.Windows.Forms.TableLayoutPanel tblBase;
        private System.Windows.Forms.Label lblParentSettings;
        private System.Windows.Forms.Label lblChildSettings;
        private System.Windows.Forms.RadioButton rdoDriveC;
        private System.Windows.Forms.RadioButton rdoDriveD;
        private System.Windows.Forms.RadioButton rdoDriveNW;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public string FolderPath { get; private set; }

        private System.ComponentModel.IContainer components = null;
        public FrmSelectTransFolder()
        {
            InitializeComponent();

            rdoDriveC.Text = "C:\\i-exp\\garrelix";
            rdoDriveD.Text = "D:\\i-exp\\garrelix";
            rdoDriveNW.Text = Config.CurrentConfig.DefaultTransFolderNW;

            // All three are cleared first, so a current setting that matches no known path leaves
            // nothing checked and FolderPath null until the user chooses.
            rdoDriveC.Checked = false;
            rdoDriveD.Checked = false;
            rdoDriveNW.Checked = false;
            // The handlers are already wired by InitializeComponent, so checking a button here
            // sets FolderPath at once. A match on the second network literal stores
            // DefaultTransFolderNW, not that literal.
            if (Config.CurrentConfig.TransferFolderPath == "C:\\i-exp\\garrelix")
                rdoDriveC.Checked = true;
            else if (Config.CurrentConfig.TransferFolderPath == "D:\\i-exp\\garrelix")
                rdoDriveD.Checked = true;
            else if (Config.CurrentConfig.TransferFolderPath == Config.CurrentConfig.DefaultTransFolderNW ||
                     Config.CurrentConfig.TransferFolderPath == "\\\\192.168.100.100\\i-exp")
                rdoDriveNW.Checked = true;
        }

        private void rdoDriveC_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoDriveC.Checked)
                FolderPath = "C:\\i-exp\\garrelix";
        }

        private void rdoDriveD_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoDriveD.Checked)
                FolderPath = "D:\\i-exp\\garrelix";
        }

        private void rdoDriveNW_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoDriveNW.Checked)
                FolderPath = Config.CurrentConfig.DefaultTransFolderNW;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // FolderPath is not set here. It keeps whatever the last checked handler stored, or
            // null if no option was ever checked.
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.FolderPath = string.Empty;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSelectTransFolder));
            this.tblBase = new System.Windows.Forms.TableLayoutPanel();
            this.lblParentSettings = new System.Windows.Forms.Label();
            this.lblChildSettings = new System.Windows.Forms.Label();
            this.rdoDriveC = new System.Windows.Forms.RadioButton();
            this.rdoDriveD = new System.Windows.Forms.RadioButton();
            this.rdoDriveNW = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tblBase.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblBase
            // 
            resources.ApplyResources(this.tblBase, "tblBase");
            this.tblBase.Controls.Add(this.lblParentSettings, 0, 1);
            this.tblBase.Controls.Add(this.lblChildSettings, 0, 4);
            this.tblBase.Controls.Add(this.rdoDriveC, 0, 2);
            this.tblBase.Controls.Add(this.rdoDriveD, 0, 3);
            this.tblBase.Controls.Add(this.rdoDriveNW, 0, 5);
            this.tblBase.Controls.Add(this.tableLayoutPanel1, 0, 7);
            this.tblBase.Name = "tblBase";
            // 
            // lblParentSettings
            // 
            resources.ApplyResources(this.lblParentSettings, "lblParentSettings");
            this.lblParentSettings.Name = "lblParentSettings";
            // 
            // lblChildSettings
            // 
            resources.ApplyResources(this.lblChildSettings, "lblChildSettings");
            this.lblChildSettings.Name = "lblChildSettings";
            // 
            // rdoDriveC
            // 
            resources.ApplyResources(this.rdoDriveC, "rdoDriveC");
            this.rdoDriveC.Name = "rdoDriveC";
            this.rdoDriveC.TabStop = true;
            this.rdoDriveC.UseVisualStyleBackColor = true;
            this.rdoDriveC.CheckedChanged += new System.EventHandler(this.rdoDriveC_CheckedChanged);
            // 
            // rdoDriveD
            // 
            resources.ApplyResources(this.rdoDriveD, "rdoDriveD");
            this.rdoDriveD.Name = "rdoDriveD";
            this.rdoDriveD.TabStop = true;
            this.rdoDriveD.UseVisualStyleBackColor = true;
            this.rdoDriveD.CheckedChanged += new System.EventHandler(this.rdoDriveD_CheckedChanged);
            // 
            // rdoDriveNW
            // 
            resources.ApplyResources(this.rdoDriveNW, "rdoDriveNW");
            this.rdoDriveNW.Name = "rdoDriveNW";
            this.rdoDriveNW.TabStop = true;
            this.rdoDriveNW.UseVisualStyleBackColor = true;
            this.rdoDriveNW.CheckedChanged += new System.EventHandler(this.rdoDriveNW_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnOK, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmSelectTransFolder
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblBase);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSelectTransFolder";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tblBase.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
