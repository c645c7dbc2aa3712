namespace SureFile.Forms
{
    public partial class FrmAnnounce
    {
        /// <summary>
        /// 必要なデザイナー変数.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tblBase;
        private System.Windows.Forms.TableLayoutPanel tblHead;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TableLayoutPanel tblHeadDetail;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlDownload;
        private System.Windows.Forms.TableLayoutPanel tblDownload;
        private System.Windows.Forms.LinkLabel lnkUrl;
        private System.Windows.Forms.Label lblAnnounce;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnLater;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAnnounce));
            this.tblBase = new System.Windows.Forms.TableLayoutPanel();
            this.tblHead = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tblHeadDetail = new System.Windows.Forms.TableLayoutPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlDownload = new System.Windows.Forms.Panel();
            this.tblDownload = new System.Windows.Forms.TableLayoutPanel();
            this.lnkUrl = new System.Windows.Forms.LinkLabel();
            this.lblAnnounce = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnLater = new System.Windows.Forms.Button();
            this.tblBase.SuspendLayout();
            this.tblHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
            this.tblHeadDetail.SuspendLayout();
            this.pnlDownload.SuspendLayout();
            this.tblDownload.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();

            // tblBase
            this.tblBase.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tblBase, "tblBase");
            this.tblBase.Controls.Add(this.tblHead, 0, 0);
            this.tblBase.Controls.Add(this.pnlDownload, 0, 2);
            this.tblBase.Controls.Add(this.panel2, 0, 3);
            this.tblBase.Name = "tblBase";

            // tblHead
            resources.ApplyResources(this.tblHead, "tblHead");
            this.tblHead.Controls.Add(this.pictureBox1, 0, 0);
            this.tblHead.Controls.Add(this.tblHeadDetail, 1, 0);
            this.tblHead.Name = "tblHead";

            // pictureBox1
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.ErrorImage = null;
            this.pictureBox1.Image = global::SureFile.Properties.Resources.IconImg78;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;

            // tblHeadDetail
            resources.ApplyResources(this.tblHeadDetail, "tblHeadDetail");
            this.tblHeadDetail.Controls.Add(this.lblTitle, 0, 0);
            this.tblHeadDetail.Name = "tblHeadDetail";

            // lblTitle
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";

            // pnlDownload
            this.pnlDownload.BackColor = System.Drawing.Color.Transparent;
            this.pnlDownload.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDownload.Controls.Add(this.tblDownload);
            resources.ApplyResources(this.pnlDownload, "pnlDownload");
            this.pnlDownload.Name = "pnlDownload";

            // tblDownload
            resources.ApplyResources(this.tblDownload, "tblDownload");
            this.tblDownload.Controls.Add(this.lnkUrl, 0, 1);
            this.tblDownload.Controls.Add(this.lblAnnounce, 0, 0);
            this.tblDownload.Name = "tblDownload";

            // lnkUrl
            resources.ApplyResources(this.lnkUrl, "lnkUrl");
            this.lnkUrl.Name = "lnkUrl";
            this.lnkUrl.TabStop = true;
            this.lnkUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDownload_LinkClicked);

            // lblAnnounce
            resources.ApplyResources(this.lblAnnounce, "lblAnnounce");
            this.lblAnnounce.Name = "lblAnnounce";

            // panel2
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add(this.tableLayoutPanel2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";

            // tableLayoutPanel2
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.btnOK, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnLater, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";

            // btnOK
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            // btnLater
            resources.ApplyResources(this.btnLater, "btnLater");
            this.btnLater.Name = "btnLater";
            this.btnLater.UseVisualStyleBackColor = true;
            this.btnLater.Click += new System.EventHandler(this.btnLater_Click);

            // FrmAnnounce
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblBase);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAnnounce";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tblBase.ResumeLayout(false);
            this.tblHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
            this.tblHeadDetail.ResumeLayout(false);
            this.tblHeadDetail.PerformLayout();
            this.pnlDownload.ResumeLayout(false);
            this.tblDownload.ResumeLayout(false);
            this.tblDownload.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
