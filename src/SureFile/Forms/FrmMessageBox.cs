using System.Windows.Forms;

namespace SureFile.Forms
{
    public partial class FrmMessageBox : Form
    {
        public FrmMessageBox(string caption, string message)
        {
        }
    }
}
