using System.Windows.Forms;

namespace SureFile.Forms
{
    public partial class FrmHandover : Form
    {
        public FrmHandover()
        {
        }
    }
}
