/*
 * Shows a topmost tool window with a message label above a progress bar held to 0..100. Callers
 * set the title, message and starting position through InitProgress, then move the bar through
 * SetCurrentValue or Value; both methods swallow every exception.
 */
using System.Windows.Forms;
using Lanvifen.Equipment;
using Util = Lanvifen.Equipment.Util;

namespace SureFile.Forms
{
    /// <summary>
    /// プログレスバー付きフォーム.
    /// </summary>
    public partial class FrmProgress : Form
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public FrmProgress()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// getter/setter 現在値.
        /// </summary>
        public int Value
        {
            get
            {
                return this.progBar.Value;
            }

            set
            {
                this.progBar.Value = value;
            }
        }

        /// <summary>
        /// getter/setter メッセージ文字列.
        /// </summary>
        public string Message
        {
            get
            {
                return this.lblMessage.Text;
            }

            set
            {
                this.lblMessage.Text = value;
            }
        }

        /// <summary>
        /// progressバーの初期化.
        /// </summary>
        /// <param name="title">タイトル.</param>
        /// <param name="message">メッセージ.</param>
        /// <param name="val">プログレスバーの位置(0～100).</param>
        public void InitProgress(string title, string message, int val)
        {
            try
            {
                this.Text = string.Format("{0} - {1}", title, Util.CurrentAssembly.Product);

                this.lblMessage.Text = message;
                this.progBar.Minimum = 0;
                this.progBar.Maximum = 100;

                // An out-of-range value throws and is swallowed, so the bar keeps its old position
                // while the new title and message stay.
                this.progBar.Value = val;
            }
            catch
            {
                // 何もしない.
            }
        }

        /// <summary>
        /// プログレスバーの更新.
        /// </summary>
        /// <param name="curValue">0から100までの値.</param>
        public void SetCurrentValue(int curValue)
        {
            try
            {
                // Only the upper bound is clamped, so 130 becomes 100; a negative value throws and
                // that update is dropped.
                this.progBar.Value = curValue > this.progBar.Maximum ? this.progBar.Maximum : curValue;
                // Repaints at once instead of waiting for a normal paint cycle.
                this.progBar.Refresh();

                // Replaces the designer's Continuous style with Blocks from the first update on.
                this.progBar.Style = ProgressBarStyle.Blocks; 
            }
            catch
            {
            }
        }
    }
}
