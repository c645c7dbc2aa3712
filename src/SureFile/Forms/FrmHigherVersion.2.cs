/*
 * Fills and runs the update-result dialog. The constructor adds the product name to the title. The
 * caller then passes the update check's version list to SetHigherVersion, which picks one of two
 * message sets and, when a newer release exists, writes its version line and download address into
 * the labels. The link label's own text holds the address: the click handler reads it back, checks
 * it and hands it to the shell. OK and the title-bar close only hide the form, so one instance can
 * be refilled and shown again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using SureFile.Properties;
using SureFile.AppLogic.UpdateCheck;
using Lanvifen.Equipment;

namespace SureFile.Forms
{
    /// <remarks>更新チェックを行い、アプリケーションの最新バージョンを取得した際の画面</remarks>
    public class FrmHigherVersion : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TableLayoutPanel tblBase;
        private System.Windows.Forms.Label lblHigherVersion;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TableLayoutPanel tblHead;
        private System.Windows.Forms.TableLayoutPanel tblHeadDetail;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblAppName;
        private System.Windows.Forms.Label lblMessage1;
        private System.Windows.Forms.Label lblMessage2;
        private System.Windows.Forms.LinkLabel lnkDownload;
        private System.Windows.Forms.TableLayoutPanel tblDownload;
        private System.Windows.Forms.Panel pnlDownload;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The title becomes the designer text, a dash and the product name; for example, designer
        /// text T and product P give "T - P".
        /// </summary>
        public FrmHigherVersion()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
            //タイトルにアプリケーション名を付加
            this.Text = string.Format("{0} - {1}",this.Text,Util.CurrentAssembly.Product);
        }

        /// <summary>
        /// アプリケーション名、最新バージョン情報、ダウンロードURLをセット
        /// </summary>
        /// <param name="infoList">最新バージョン情報</param>
        public void SetHigherVersion(List<VersionInfo> infoList)
        {
            // Any exception stops the remaining assignments and is swallowed, so labels not yet
            // reached keep their previous text. A null list fails at the Count check, after the
            // application name is already set.
            try
            {
                //アプリケーション名セット
                this.lblAppName.Text = string.Format("{0} {1}.{2}",
                                        Util.CurrentAssembly.Product, Util.CurrentAssembly.Major, Util.CurrentAssembly.Minor);

                // Only the first entry is shown; with Major 3 and Minor 1 the line reads
                // "<ProductNm> Ver3.1 (<ReleaseDt>)". An empty list means the installed version is
                // current.
                if (infoList.Count > 0)
                {
                    //最新版あり：最新バージョンのセット
                    this.lblMessage1.Text = Resources.Message_UpdateCheck_NewReleaseMessage1;
                    this.lblMessage2.Text = Resources.Message_UpdateCheck_NewReleaseMessage2;
                    this.lblHigherVersion.Text = string.Format("{0} Ver{1}.{2} ({3})",
                                        infoList[0].ProductNm, infoList[0].Major, infoList[0].Minor, infoList[0].ReleaseDt);
                    // The address is kept only as link text, and lnkDownload_LinkClicked reads it
                    // back from here.
                    this.lnkDownload.Text = infoList[0].Url;
                }
                else 
                {
                    //最新版なし：現在インストールされているバージョンが最新であることをセット
                    this.lblMessage1.Text = Resources.Message_UpdateCheck_CurAppHighestVersionMessage1;
                    this.lblMessage2.Text = Resources.Message_UpdateCheck_CurAppHighestVersionMessage2;
                    // Both are cleared so that text from an earlier call with a newer release does
                    // not linger; the empty link text also makes a click do nothing.
                    this.lblHigherVersion.Text = string.Empty;
                    this.lnkDownload.Text = string.Empty;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hides instead of closing, which keeps the instance and its filled labels for another
        /// Show.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            //非表示
            this.Hide();
        }

        private void lnkDownload_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Surrounding spaces are trimmed. Only an absolute http or https address reaches
                // the shell, so an empty label, relative text or another scheme such as file is
                // ignored.
                string url = this.lnkDownload.Text.Trim();
                Uri uri;
                if (url != string.Empty
                    && Uri.TryCreate(url, UriKind.Absolute, out uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(url);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Cancelling turns the title-bar close into a hide, matching the OK button, so closing by
        /// the user does not destroy the form.
        /// </summary>
        private void FrmHigherVersion_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            //非表示（終了・シャットダウン時は閉じる）
            if (e.CloseReason == System.Windows.Forms.CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from a finalizer.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmHigherVersion));
            this.tblBase = new System.Windows.Forms.TableLayoutPanel();
            this.tblHead = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tblHeadDetail = new System.Windows.Forms.TableLayoutPanel();
            this.lblAppName = new System.Windows.Forms.Label();
            this.lblMessage1 = new System.Windows.Forms.Label();
            this.lblMessage2 = new System.Windows.Forms.Label();
            this.pnlDownload = new System.Windows.Forms.Panel();
            this.tblDownload = new System.Windows.Forms.TableLayoutPanel();
            this.lnkDownload = new System.Windows.Forms.LinkLabel();
            this.lblHigherVersion = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.tblBase.SuspendLayout();
            this.tblHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tblHeadDetail.SuspendLayout();
            this.pnlDownload.SuspendLayout();
            this.tblDownload.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblBase
            // 
            this.tblBase.AccessibleDescription = null;
            this.tblBase.AccessibleName = null;
            resources.ApplyResources(this.tblBase, "tblBase");
            this.tblBase.BackColor = System.Drawing.Color.White;
            this.tblBase.BackgroundImage = null;
            this.tblBase.Controls.Add(this.tblHead, 0, 0);
            this.tblBase.Controls.Add(this.pnlDownload, 0, 2);
            this.tblBase.Controls.Add(this.panel2, 0, 3);
            this.tblBase.Font = null;
            this.tblBase.Name = "tblBase";
            // 
            // tblHead
            // 
            this.tblHead.AccessibleDescription = null;
            this.tblHead.AccessibleName = null;
            resources.ApplyResources(this.tblHead, "tblHead");
            this.tblHead.BackgroundImage = null;
            this.tblHead.Controls.Add(this.pictureBox1, 0, 0);
            this.tblHead.Controls.Add(this.tblHeadDetail, 1, 0);
            this.tblHead.Font = null;
            this.tblHead.Name = "tblHead";
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.ErrorImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.Image = Resources.IconImg78;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tblHeadDetail
            // 
            this.tblHeadDetail.AccessibleDescription = null;
            this.tblHeadDetail.AccessibleName = null;
            resources.ApplyResources(this.tblHeadDetail, "tblHeadDetail");
            this.tblHeadDetail.BackgroundImage = null;
            this.tblHeadDetail.Controls.Add(this.lblAppName, 0, 0);
            this.tblHeadDetail.Controls.Add(this.lblMessage1, 0, 1);
            this.tblHeadDetail.Controls.Add(this.lblMessage2, 0, 2);
            this.tblHeadDetail.Font = null;
            this.tblHeadDetail.Name = "tblHeadDetail";
            // 
            // lblAppName
            // 
            this.lblAppName.AccessibleDescription = null;
            this.lblAppName.AccessibleName = null;
            resources.ApplyResources(this.lblAppName, "lblAppName");
            this.lblAppName.Name = "lblAppName";
            // 
            // lblMessage1
            // 
            this.lblMessage1.AccessibleDescription = null;
            this.lblMessage1.AccessibleName = null;
            resources.ApplyResources(this.lblMessage1, "lblMessage1");
            this.lblMessage1.Name = "lblMessage1";
            // 
            // lblMessage2
            // 
            this.lblMessage2.AccessibleDescription = null;
            this.lblMessage2.AccessibleName = null;
            resources.ApplyResources(this.lblMessage2, "lblMessage2");
            this.lblMessage2.Name = "lblMessage2";
            // 
            // pnlDownload
            // 
            this.pnlDownload.AccessibleDescription = null;
            this.pnlDownload.AccessibleName = null;
            resources.ApplyResources(this.pnlDownload, "pnlDownload");
            this.pnlDownload.BackColor = System.Drawing.Color.Transparent;
            this.pnlDownload.BackgroundImage = null;
            this.pnlDownload.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDownload.Controls.Add(this.tblDownload);
            this.pnlDownload.Font = null;
            this.pnlDownload.Name = "pnlDownload";
            // 
            // tblDownload
            // 
            this.tblDownload.AccessibleDescription = null;
            this.tblDownload.AccessibleName = null;
            resources.ApplyResources(this.tblDownload, "tblDownload");
            this.tblDownload.BackgroundImage = null;
            this.tblDownload.Controls.Add(this.lnkDownload, 0, 1);
            this.tblDownload.Controls.Add(this.lblHigherVersion, 0, 0);
            this.tblDownload.Font = null;
            this.tblDownload.Name = "tblDownload";
            // 
            // lnkDownload
            // 
            this.lnkDownload.AccessibleDescription = null;
            this.lnkDownload.AccessibleName = null;
            resources.ApplyResources(this.lnkDownload, "lnkDownload");
            this.lnkDownload.Font = null;
            this.lnkDownload.Name = "lnkDownload";
            this.lnkDownload.TabStop = true;
            this.lnkDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDownload_LinkClicked);
            // 
            // lblHigherVersion
            // 
            this.lblHigherVersion.AccessibleDescription = null;
            this.lblHigherVersion.AccessibleName = null;
            resources.ApplyResources(this.lblHigherVersion, "lblHigherVersion");
            this.lblHigherVersion.Font = null;
            this.lblHigherVersion.Name = "lblHigherVersion";
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.tableLayoutPanel2);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AccessibleDescription = null;
            this.tableLayoutPanel2.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.BackgroundImage = null;
            this.tableLayoutPanel2.Controls.Add(this.btnOK, 1, 0);
            this.tableLayoutPanel2.Font = null;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FrmHigherVersion
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.tblBase);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmHigherVersion";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmHigherVersion_FormClosing);
            this.tblBase.ResumeLayout(false);
            this.tblHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tblHeadDetail.ResumeLayout(false);
            this.tblHeadDetail.PerformLayout();
            this.pnlDownload.ResumeLayout(false);
            this.tblDownload.ResumeLayout(false);
            this.tblDownload.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
