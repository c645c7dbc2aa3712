namespace SureFile.Forms
{
    public partial class FrmDoubleBootInfo
    {
        /// <summary>
        /// 必要なデザイナー変数.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tblBase;
        private System.Windows.Forms.TableLayoutPanel tblBottom;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel pnlBase;
        private System.Windows.Forms.Label lblMessage1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox imgDescription;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします.
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッド.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDoubleBootInfo));
            this.tblBase = new System.Windows.Forms.TableLayoutPanel();
            this.tblBottom = new System.Windows.Forms.TableLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlBase = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblMessage1 = new System.Windows.Forms.Label();
            this.imgDescription = new System.Windows.Forms.PictureBox();
            this.tblBase.SuspendLayout();
            this.tblBottom.SuspendLayout();
            this.pnlBase.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.imgDescription).BeginInit();
            this.SuspendLayout();

            // tblBase
            this.tblBase.AccessibleDescription = null;
            this.tblBase.AccessibleName = null;
            resources.ApplyResources(this.tblBase, "tblBase");
            this.tblBase.BackColor = System.Drawing.SystemColors.Window;
            this.tblBase.BackgroundImage = null;
            this.tblBase.Controls.Add(this.tblBottom, 0, 1);
            this.tblBase.Controls.Add(this.pnlBase, 0, 0);
            this.tblBase.Font = null;
            this.tblBase.Name = "tblBase";

            // tblBottom
            this.tblBottom.AccessibleDescription = null;
            this.tblBottom.AccessibleName = null;
            resources.ApplyResources(this.tblBottom, "tblBottom");
            this.tblBottom.BackColor = System.Drawing.SystemColors.Control;
            this.tblBottom.BackgroundImage = null;
            this.tblBottom.Controls.Add(this.btnOK, 1, 0);
            this.tblBottom.Font = null;
            this.tblBottom.Name = "tblBottom";

            // btnOK
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            // pnlBase
            this.pnlBase.AccessibleDescription = null;
            this.pnlBase.AccessibleName = null;
            resources.ApplyResources(this.pnlBase, "pnlBase");
            this.pnlBase.BackgroundImage = null;
            this.pnlBase.Controls.Add(this.tableLayoutPanel1);
            this.pnlBase.Font = null;
            this.pnlBase.Name = "pnlBase";

            // tableLayoutPanel1
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.lblMessage1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.imgDescription, 0, 3);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            // lblMessage1
            this.lblMessage1.AccessibleDescription = null;
            this.lblMessage1.AccessibleName = null;
            resources.ApplyResources(this.lblMessage1, "lblMessage1");
            this.lblMessage1.Font = null;
            this.lblMessage1.Name = "lblMessage1";

            // imgDescription
            this.imgDescription.AccessibleDescription = null;
            this.imgDescription.AccessibleName = null;
            resources.ApplyResources(this.imgDescription, "imgDescription");
            this.imgDescription.BackgroundImage = null;
            this.imgDescription.ErrorImage = null;
            this.imgDescription.Font = null;
            this.imgDescription.ImageLocation = null;
            this.imgDescription.Name = "imgDescription";
            this.imgDescription.TabStop = false;

            // FrmDoubleBootInfo
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.tblBase);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDoubleBootInfo";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.tblBase.ResumeLayout(false);
            this.tblBottom.ResumeLayout(false);
            this.pnlBase.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.imgDescription).EndInit();
            this.ResumeLayout(false);
        }
    }
}
