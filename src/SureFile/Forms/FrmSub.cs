using System.Windows.Forms;

namespace SureFile.Forms
{
    public partial class FrmSub : Form
    {
        public bool IsXMLExport { get; set; }
        public bool IsZeroPadding { get; set; }
        public bool IsSerialNoDivide { get; set; }
        public bool IsInFilesMax1000 { get; set; }
        public bool IsDuplicateCaptureCheckEnable { get; set; }
        public bool IsFolderNmWithoutPatientNm { get; set; }
        public bool IsNotTransMIF { get; set; }
        public bool IsNotTransNoIDPic { get; set; }
        public bool RemovePersonalInfo { get; set; }
        public bool MoveToTrash { get; set; }
        public string ZeroPaddingDigit { get; set; }

        public FrmSub()
        {
        }
    }
}
