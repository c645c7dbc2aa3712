using System.Windows.Forms;

namespace SureFile.Forms
{
    public partial class FrmMessageInformation : Form
    {
        public FrmMessageInformation()
        {
        }
    }
}
