/*
 * Shows a fixed, topmost notice dialog laid out from resources; the constructor adds the product
 * name from Util.CurrentAssembly.Product to the resource title, and OK only closes it.
 */
using System;
using System.Windows.Forms;
using Lanvifen.Equipment;
using Util = Lanvifen.Equipment.Util;

namespace SureFile.Forms
{
    /// <summary>
    /// 2重起動防止画面.
    /// </summary>
    public partial class FrmDoubleBootInfo : Form
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public FrmDoubleBootInfo()
        {
            this.InitializeComponent();

            // タイトルを作る.
            this.Text = string.Format("{0} - {1}", this.Text, Util.CurrentAssembly.Product);
        }

        /// <summary>
        /// OKボタン押下イベント.
        /// </summary>
        /// <param name="sender">送信元.</param>
        /// <param name="e">パラメータ.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from closing is swallowed, so the click never surfaces an error.
                this.Close();
            }
            catch
            {
                // 何もしない.
            }
        }
    }
}
