using System.Windows.Forms;

namespace SureFile.Forms
{
    public partial class FrmVersion : Form
    {
        public FrmVersion()
        {
        }
    }
}
