/*
 * First-start hand-over: asks whether to take over the settings of the earlier product
 * (HKCU\Software\Garrelix\SureFile\App\Config) and on yes copies them into this product's key
 * through RegistryIO. Without earlier settings it closes without asking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Lanvifen.Equipment.Config;
using Lanvifen.Equipment.IO;
using Lanvifen.Equipment.Log;

namespace SureFile.Forms
{
    /// <summary>
    /// 旧製品の設定引継ぎ画面.
    /// </summary>
    public partial class FrmHandover : Form
    {
        private static readonly string OriginalConfigKey =
            CurrentConfig.RegCompanyKey + CurrentConfig.RegAppOriginalNameKey + CurrentConfig.RegConfigSubKeyWithoutPath;
        private static readonly string ConfigKey =
            CurrentConfig.RegCompanyKey + CurrentConfig.RegAppNameKey + CurrentConfig.RegConfigSubKeyWithoutPath;

        private readonly List<RegistryIO.RegistryValue> _values;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public FrmHandover()
        {
            this.InitializeComponent();

            this.Text = FrmMain.formatMessageText("設定の引継ぎ");
            _values = RegistryIO.ReadRegistryValues(OriginalConfigKey);
        }

        private void FrmHandover_Load(object sender, EventArgs e)
        {
            // 引き継ぐ設定がなければ確認しない
            if (_values.Count == 0)
            {
                LogWriter.Write("引継ぎ対象の設定がありません。");
                this.Close();
            }
        }

        /// <summary>
        /// はいボタン押下イベント：旧製品の設定を引き継ぐ.
        /// </summary>
        private void btnYes_Click(object sender, EventArgs e)
        {
            try
            {
                // A source key that already carries handoveredFlg was written by this product's
                // generation, so its folder values are taken over too (excludeKeys do not apply).
                RegistryIO.HandoveredFlg = _values.Exists(v => v.Name == "handoveredFlg" && "True".Equals(v.Value));

                // WriteRegistryValues overwrites only values the current key holds, so the key is
                // first filled as the rebuild fills it (defaults, then the settings file); the
                // version info keeps the next start from rebuilding over the taken-over values.
                CurrentConfig.SaveRegistryVersionInfo();
                CurrentConfig.SaveRegistry();
                if (File.Exists(CurrentConfig.ImportSettingFilePath))
                {
                    CurrentConfig.ImportSettingFile(CurrentConfig.ImportSettingFilePath);
                }
                RegistryIO.WriteRegistryValues(ConfigKey, _values);
                LogWriter.Write("旧製品の設定を引き継ぎました。");
            }
            catch (Exception ex)
            {
                LogWriter.WriteErr("設定の引継ぎに失敗しました。");
                LogWriter.WriteErr(ex.Message);
            }
            this.Close();
        }

        /// <summary>
        /// いいえボタン押下イベント.
        /// </summary>
        private void btnNo_Click(object sender, EventArgs e)
        {
            LogWriter.Write("旧製品の設定は引き継ぎません。");
            this.Close();
        }
    }
}
