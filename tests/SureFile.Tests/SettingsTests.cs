/*
 * Drives the settings window (FrmMain) and its detail form (FrmSub) by calling their private
 * handlers through reflection, then reads the results back from the registry and from
 * CurrentConfig. The constructor writes a known baseline to the registry for each test, with a
 * temporary transfer folder and a padding digit of "10", and Dispose deletes that folder again.
 * Handlers that show a message box or a dialog block in a modal loop until it closes. For that
 * reason the tests start a 50 ms WinForms timer first, and its Tick reads and closes the box from
 * inside that loop on the same thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lanvifen.Equipment.Config;
using Lanvifen.Equipment.IO;
using Lanvifen.Equipment.Xml;
using SureFile.Forms;
using Xunit;

namespace SureFile.Tests
{
    // The settings window and tray menu (FrmMain, FrmSub), the Lock-file timer and settings export/import.
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Subkey passed to RegistryIO.GetValue and SetValue, relative to the base, company and
        /// application keys that the constructor sets.
        /// </summary>
        const string Cfg = "App\\Config\\";
        /// <summary>
        /// xunit makes a new instance for each test, so the Guid gives every test its own folder,
        /// and Dispose can delete it recursively.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "surefile-settings-" + Guid.NewGuid().ToString("N"));
        readonly FrmMain _frm;

        public SettingsTests()
        {
            // Registry names as Program.Main sets them (tests/run.sh gives the tests a HOME of their own).
            RegistryIO.BaseKey = @"HKEY_CURRENT_USER\Software\";
            RegistryIO.CompanyNameKey = @"Garrelix\";
            RegistryIO.AppNameKey = @"SureFileIntegrate\";
            Directory.CreateDirectory(Path.Combine(_dir, "imp"));
            CurrentConfig.TransferFolderPath = Path.Combine(_dir, "pics");
            Directory.CreateDirectory(CurrentConfig.TransferFolderPath);
            CurrentConfig.DefaultImpDirectory = Path.Combine(_dir, "imp");
            CurrentConfig.IsInitialStart = false;
            CurrentConfig.IsMonitorFolder = false;
            CurrentConfig.IsMonitorRemovableDisk = true;
            CurrentConfig.IsXMLExport = false;
            CurrentConfig.PaddingDigit = "10";
            // Saved before FrmMain is built, so that every registry comparison starts from this
            // baseline. For example, the export test expects PaddingDigit to come back as "10".
            CurrentConfig.SaveRegistry();
            _frm = new FrmMain();
        }

        public void Dispose()
        {
            _frm.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// A wrong name makes GetMethod return null, so Invoke fails with NullReferenceException.
        /// An exception thrown inside the handler arrives wrapped in TargetInvocationException.
        /// </summary>
        static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

        static T Get<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>
        /// GetString uses the current UI culture, so the expected texts are in the same language
        /// the assembly's resources give for this culture.
        /// </summary>
        static string Res(string name) =>
            new System.Resources.ResourceManager("SureFile.Properties.Resources", typeof(FrmMain).Assembly).GetString(name);

        /// <summary>
        /// Passes a null sender and EventArgs.Empty, which fits the (object, EventArgs) shape of
        /// the WinForms click handlers.
        /// </summary>
        static void Click(object form, string handler) => Call(form, handler, null, EventArgs.Empty);

        // Clicks the handler and returns the texts of the message boxes it showed, closing each one.
        static List<string> ClickCatchingMessages(object form, string handler)
        {
            var texts = new List<string>();
            // The Tick fires inside the message box's modal loop, on the test thread, while the
            // Click below has not yet returned.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The matching forms are copied with ToList first, because closing a form changes
                // Application.OpenForms during enumeration. The text comes from the box's private
                // field msgbox_text.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    texts.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
                    f.Close();
                }
            };
            timer.Start();
            Click(form, handler);
            // Stops the ticks once the handler returns, so a box that appears later is neither
            // read nor closed.
            timer.Dispose();
            return texts;
        }

        [Fact]
        public void OkSavesWindowAndDetailValuesToRegistryAndHides()
        {
            // Opens the settings window as the tray menu's config item does. The window must be
            // visible before its fields are edited.
            Click(_frm, "MenuItemConfig_Click");
            Assert.True(_frm.Visible);
            var newFolder = Path.Combine(_dir, "out");
            Get<TextBox>(_frm, "txtTransferFolder").Text = newFolder;
            Click(_frm, "btnDetailSet_Click");
            var sub = Get<FrmSub>(_frm, "_FrmSub");
            Assert.True(sub.Visible);
            // Values are set on the detail form only. The OK handler must carry them, together
            // with the main window's text box, into the registry.
            sub.IsXMLExport = true;
            sub.ZeroPaddingDigit = "4";

            Click(_frm, "btnOK_Click");

            Assert.False(_frm.Visible);
            Assert.Equal(newFolder, RegistryIO.GetValue(Cfg, "TransferFolderPath", ""));
            Assert.Equal("True", RegistryIO.GetValue(Cfg, "IsXMLExport", ""));
            Assert.Equal("4", RegistryIO.GetValue(Cfg, "PaddingDigit", ""));
        }

        [Fact]
        public void BrowsedTransferFolderIsDroppedByCancel()
        {
            Click(_frm, "MenuItemConfig_Click");
            var chosen = Path.Combine(_dir, "chosen");
            // The dialog is a field of the form, so the Tick can set SelectedPath on the same
            // object the handler reads after the dialog returns OK.
            var dialog = Get<FolderBrowserDialog>(_frm, "folderBrowserDlg");
            // Picks the folder in the browse dialog and presses its OK.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // While the browse dialog runs, it is taken to be the modal form. Setting its
                // DialogResult ends the modal loop with OK.
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                if (f != null) { dialog.SelectedPath = chosen; f.DialogResult = DialogResult.OK; }
            };
            timer.Start();
            Click(_frm, "btnChangeTransferFolder_Click");
            timer.Dispose();
            Assert.Equal(chosen, Get<TextBox>(_frm, "txtTransferFolder").Text);

            Click(_frm, "btnCancel_Click");
            // Cancel must leave CurrentConfig at the constructor's folder, even though the text
            // box already shows the chosen path.
            Assert.Equal(Path.Combine(_dir, "pics"), CurrentConfig.TransferFolderPath);
        }

        [Fact]
        public void InputCheckShowsItsMessageAndSavesNothing()
        {
            Click(_frm, "MenuItemConfig_Click");
            var removable = Get<CheckBox>(_frm, "chkMonitorRemovableDisk");
            var monitor = Get<CheckBox>(_frm, "chkMonitorFolder");
            var monitorPath = Get<TextBox>(_frm, "txtMonitorFolder");
            var transfer = Get<TextBox>(_frm, "txtTransferFolder");
            // Each case pairs the one expected error text with an action that breaks one input.
            // The loop resets only the removable-disk box and the transfer text by hand, so any
            // other change a case makes has to be undone when the window is reopened, or the next
            // case would show an extra message.
            var cases = new (string message, Action set)[]
            {
                (Res("ErrMessage_InputCheckErr0001"), () => { Get<RadioButton>(_frm, "rdoAutoTransfer").Checked = false; Get<RadioButton>(_frm, "rdoManualTransfer").Checked = false; }),
                (Res("ErrMessage_InputCheckErr0002"), () => { monitor.Checked = true; monitorPath.Text = " "; }),
                (Res("ErrMessage_InputCheckErr0003"), () => { Get<CheckBox>(_frm, "chkSaveDatetimeSubFolder").Checked = true; Get<ComboBox>(_frm, "cboDateFormat").SelectedIndex = -1; }),
                (Res("ErrMessage_InputCheckErr0004"), () => transfer.Text = " "),
                (Res("ErrMessage_InputCheckErr0007"), () => { Get<CheckBox>(_frm, "chkTransferMOVFolder").Checked = true; Get<TextBox>(_frm, "txtTransferMOVFolder").Text = ""; }),
                (Res("ErrMessage_InputCheckErr0005"), () => { removable.Checked = false; monitor.Checked = false; }),
                (Res("ErrMessage_InputCheckErr0006"), () => { monitor.Checked = true; monitorPath.Text = _dir; transfer.Text = Path.Combine(_dir, "pics"); }),
            };
            foreach (var c in cases)
            {
                Click(_frm, "MenuItemConfig_Click");
                removable.Checked = true;
                transfer.Text = Path.Combine(_dir, "pics");
                c.set();
                // Comparing whole lists requires exactly one message, and that message must be the
                // case's own.
                Assert.Equal(new[] { c.message }, ClickCatchingMessages(_frm, "btnApply_Click"));
                // The registry still holds the constructor's folder, which shows that a failed
                // check saved nothing.
                Assert.Equal(Path.Combine(_dir, "pics"), RegistryIO.GetValue(Cfg, "TransferFolderPath", ""));
            }
        }

        [Fact]
        public void DetailFormLocksTheBoxesDisplayConfigDisables()
        {
            // DisplayConfig is static and shared with other tests, so the finally block sets the
            // flag back to true.
            DisplayConfig.Enabled_chkSerialNoDivide = false;
            try
            {
                Click(_frm, "btnDetailSet_Click");
                var sub = Get<FrmSub>(_frm, "_FrmSub");
                Assert.False(Get<CheckBox>(sub, "chkSerialNoDivide").Enabled);
                Assert.True(Get<CheckBox>(sub, "chkInFilesMax1000").Enabled);
                sub.Close();
                // The assertion requires Close to leave the detail form neither disposed nor
                // visible.
                Assert.False(sub.IsDisposed || sub.Visible);
            }
            finally
            {
                DisplayConfig.Enabled_chkSerialNoDivide = true;
            }
        }

        [Fact]
        public void TrayClickOpensTheMenu()
        {
            // A single left click at 0,0 passed straight to the tray icon's mouse-up handler.
            Call(_frm, "notifyIcon_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            var menu = Get<ContextMenuStrip>(_frm, "notifiIconContextMenu");
            Assert.True(menu.Visible);
            // Closes the menu so it does not stay open for later tests.
            menu.Close();
        }

        [Fact]
        public void LockTimerDeletesTheStaleLockFile()
        {
            // GetLockFileFullPath joins this folder with DefaultLockFileName, as the assertion
            // below checks before the timer runs.
            CurrentConfig.VarLockFilePath = _dir;
            var lockFile = Path.Combine(_dir, CurrentConfig.DefaultLockFileName);
            File.WriteAllText(lockFile, "");
            Assert.Equal(lockFile, CurrentConfig.GetLockFileFullPath());
            Click(_frm, "lockCheckTimer_Tick");
            Assert.False(File.Exists(lockFile));
            // Only the lock file is removed; its folder stays.
            Assert.True(Directory.Exists(_dir));
        }

        [Fact]
        public void ExportedFileImportedAfterAChangeRestoresTheValue()
        {
            // The body of FrmMain._SaveSettingFile without its dialog.
            var file = Path.Combine(_dir, "defconf.sfst");
            var setting = new SureFileSetting();
            RegistryIO.SetValue(Cfg, "DepartmentFolder", "Ortho");
            // Export fills the object from the registry: the DepartmentFolder value written just
            // above comes back as "Ortho".
            setting.Export();
            Assert.Equal("Ortho", setting.DepartmentFolder);
            Assert.True(new Serializer().SerializeToXmlFile<SureFileSetting>(setting, file));

            // Changes the saved value from "10", which the export captured, to "7". The import
            // must then bring back "10".
            CurrentConfig.PaddingDigit = "7";
            CurrentConfig.SaveRegistry();

            Assert.True(CurrentConfig.ImportSettingFile(file));
            // The check reads CurrentConfig, so the registry is loaded into it first. The test
            // therefore holds only if the import reached the registry.
            CurrentConfig.LoadRegistory();
            Assert.Equal("10", CurrentConfig.PaddingDigit);
        }
    }
}
