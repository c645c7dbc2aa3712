/*
 * Version window of the tray menu: the product name and version as FrmMain.formatLblAppNameText
 * gives them. FrmMain keeps one instance, so OK and the close box only hide it.
 */
using System;
using System.Windows.Forms;

namespace SureFile.Forms
{
    /// <summary>
    /// バージョン情報表示フォーム
    /// </summary>
    public partial class FrmVersion : Form
    {
        public FrmVersion()
        {
            InitializeComponent();

            this.Text = FrmMain.formatFormTitleText(this.Text);

            lblAppName.Text = FrmMain.formatLblAppNameText();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Ends ShowDialog the first time; later the modeless instance is only hidden.
                // (Hiding a modal form under Mono leaves the other windows disabled.)
                if (this.Modal)
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    this.Hide();
                }
            }
            catch
            {
            }
        }

        private void FrmVersion_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close box hides the instance that _ShowVersionForm shows again.
            if (!this.Modal && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
