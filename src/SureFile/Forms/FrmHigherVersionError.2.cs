/*
 * Shows the dialog for a failed update check. The constructor puts the product name in the title
 * and the product name with its major.minor version in the header. The OK button reports Cancel
 * and hides the form. The link hides the form and opens the download site in the default browser.
 * Both handlers hide rather than close, and both swallow any exception.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using SureFile.Properties;
using SureFile.AppLogic.UpdateCheck;
using Lanvifen.Equipment;

namespace SureFile.Forms
{
    public class FrmHigherVersionError : System.Windows.Forms.Form
    {
        private static readonly string DOWNLOAD_SITE_URL = Resources.UpdateCheck_DonwloadURL;
        private System.Windows.Forms.TableLayoutPanel tblBase;
        private System.Windows.Forms.TableLayoutPanel tblBottom;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblMessage2;
        private System.Windows.Forms.LinkLabel lnkDownload;
        private System.Windows.Forms.Label lblMessage1;
        private System.Windows.Forms.TableLayoutPanel tblHead;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TableLayoutPanel tblHeadDetail;
        private System.Windows.Forms.Label lblAppName;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FrmHigherVersionError()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
            //タイトルにアプリケーション名を付加
            this.Text = string.Format("{0} - {1}",this.Text,Util.CurrentAssembly.Product);
            // The header text is fixed at construction; for example, product P with Major 4 and
            // Minor 2 gives "P 4.2", and nothing later in this form changes it.
            this.lblAppName.Text = string.Format("{0} {1}.{2}",
                Util.CurrentAssembly.Product, Util.CurrentAssembly.Major, Util.CurrentAssembly.Minor);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Cancel is set as the dialog result and the form is then hidden rather than closed;
            // any exception is swallowed.
            try
            {
                //完了
                this.DialogResult = DialogResult.Cancel;
                this.Hide();
            }
            catch
            {
            }
        }

        private void lnkDownload_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The form is hidden before the browser is started, so it is gone even if the start
            // fails. That failure is swallowed and no dialog result is set.
            try
            {
                //Webサイトへ接続
                this.Hide();
                Process.Start(DOWNLOAD_SITE_URL);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード 
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmHigherVersionError));
            this.tblBase = new System.Windows.Forms.TableLayoutPanel();
            this.tblHead = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tblHeadDetail = new System.Windows.Forms.TableLayoutPanel();
            this.lblAppName = new System.Windows.Forms.Label();
            this.lblMessage1 = new System.Windows.Forms.Label();
            this.lblMessage2 = new System.Windows.Forms.Label();
            this.lnkDownload = new System.Windows.Forms.LinkLabel();
            this.tblBottom = new System.Windows.Forms.TableLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.tblBase.SuspendLayout();
            this.tblHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tblHeadDetail.SuspendLayout();
            this.tblBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblBase
            // 
            resources.ApplyResources(this.tblBase, "tblBase");
            this.tblBase.BackColor = System.Drawing.SystemColors.Window;
            this.tblBase.Controls.Add(this.tblHead, 0, 0);
            this.tblBase.Controls.Add(this.tblBottom, 0, 1);
            this.tblBase.Name = "tblBase";
            // 
            // tblHead
            // 
            resources.ApplyResources(this.tblHead, "tblHead");
            this.tblHead.Controls.Add(this.pictureBox1, 0, 0);
            this.tblHead.Controls.Add(this.tblHeadDetail, 1, 0);
            this.tblHead.Name = "tblHead";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Resources.IconImg78;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tblHeadDetail
            // 
            resources.ApplyResources(this.tblHeadDetail, "tblHeadDetail");
            this.tblHeadDetail.Controls.Add(this.lblAppName, 0, 0);
            this.tblHeadDetail.Controls.Add(this.lblMessage1, 0, 1);
            this.tblHeadDetail.Controls.Add(this.lblMessage2, 0, 2);
            this.tblHeadDetail.Controls.Add(this.lnkDownload, 0, 3);
            this.tblHeadDetail.Name = "tblHeadDetail";
            // 
            // lblAppName
            // 
            resources.ApplyResources(this.lblAppName, "lblAppName");
            this.lblAppName.Name = "lblAppName";
            // 
            // lblMessage1
            // 
            resources.ApplyResources(this.lblMessage1, "lblMessage1");
            this.lblMessage1.Name = "lblMessage1";
            // 
            // lblMessage2
            // 
            resources.ApplyResources(this.lblMessage2, "lblMessage2");
            this.lblMessage2.Name = "lblMessage2";
            // 
            // lnkDownload
            // 
            resources.ApplyResources(this.lnkDownload, "lnkDownload");
            this.lnkDownload.Name = "lnkDownload";
            this.lnkDownload.TabStop = true;
            this.lnkDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDownload_LinkClicked);
            // 
            // tblBottom
            // 
            resources.ApplyResources(this.tblBottom, "tblBottom");
            this.tblBottom.BackColor = System.Drawing.SystemColors.Control;
            this.tblBottom.Controls.Add(this.btnOK, 1, 0);
            this.tblBottom.Name = "tblBottom";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FrmHigherVersionError
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblBase);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmHigherVersionError";
            this.ShowInTaskbar = false;
            this.tblBase.ResumeLayout(false);
            this.tblHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tblHeadDetail.ResumeLayout(false);
            this.tblHeadDetail.PerformLayout();
            this.tblBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
