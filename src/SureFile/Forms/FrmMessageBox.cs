/*
 * The transfer-complete message: the caption, the message and an OK button. The form closes by
 * itself CurrentConfig.TransferCompleteMessageClose milliseconds after it is shown. It is built
 * in code and needs no resources.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Lanvifen.Equipment.Config;

namespace SureFile.Forms
{
    /// <summary>
    /// 自動で閉じるメッセージボックス
    /// </summary>
    public partial class FrmMessageBox : Form
    {
        private Label lblMessage;
        private Button btnOK;
        /// <summary>
        /// Its Interval is read from CurrentConfig.TransferCompleteMessageClose when the form is
        /// built, so a later change to that setting does not affect a form already created.
        /// </summary>
        private Timer closeTimer;

        public FrmMessageBox(string caption, string message)
        {
            InitializeComponent();

            this.Text = caption;
            this.lblMessage.Text = message;
        }

        /// <summary>
        /// Starting the timer on Shown rather than in the constructor makes the countdown begin
        /// when the user can see the message.
        /// </summary>
        private void FrmMessageBox_Shown(object sender, EventArgs e)
        {
            // 表示から一定時間で閉じる
            this.closeTimer.Start();
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from ticking again while the form closes.
            this.closeTimer.Stop();
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// closeTimer is created without a components container, so it must be disposed here
        /// explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.closeTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.btnOK = new Button();
            this.closeTimer = new Timer();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = false;
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Size = new Size(316, 60);
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.lblMessage.Name = "lblMessage";
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(127, 80);
            this.btnOK.Size = new Size(86, 26);
            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // closeTimer
            // 
            this.closeTimer.Interval = CurrentConfig.TransferCompleteMessageClose;
            this.closeTimer.Tick += new EventHandler(this.closeTimer_Tick);
            // 
            // FrmMessageBox
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new Size(340, 118);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.TopMost = true;
            this.Name = "FrmMessageBox";
            this.Shown += new EventHandler(this.FrmMessageBox_Shown);
            this.ResumeLayout(false);
        }
    }
}
