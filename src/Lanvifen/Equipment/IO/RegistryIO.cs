/*
 * Reads and writes application settings and startup entries in the current user's registry hive.
 * SetValue, SetExpandableValue and GetValue build their path from the public static BaseKey,
 * CompanyNameKey and AppNameKey fields plus a caller subkey, so changing those fields redirects
 * all three; they turn failures into false or the default value. The Run-key methods add and
 * remove per-user startup entries and let exceptions reach the caller. ReadRegistryValues and
 * WriteRegistryValues copy name, value and kind between keys, and the shared HandoveredFlg decides
 * whether the exclusion list applies. The remaining checks read a fixed application key to decide
 * whether settings need reorganising.
 */
using Microsoft.Win32;
using Lanvifen.Equipment.Util;
using System.Collections.Generic;
using System.Linq;
using Lanvifen.Equipment.Config;

namespace Lanvifen.Equipment.IO
{
    /// <summary>
    /// レジストリI/O
    /// </summary>
    public static class RegistryIO
    {
        /// <summary>
        /// レジストリが持つベースキー
        /// 設計仕様書上は、レジストリを保存するキーはHKEY_CURRENT_USER\Software\Company\○○○\App\設定ファイル名ものとする.
        /// 1.0.0.999変更
        /// ActiveDirectoryリモートゾーンのポリシーを変更する場合は、デフォルトベースキーの値を参照する。
        /// </summary>
        public static string BaseKey = @"HKEY_CURRENT_USER\Software\";
        public static string CompanyNameKey = @"Company\";
        public static string AppNameKey = @"App\";
        /// <summary>
        /// When true, WriteRegistryValues copies every value it is given and ignores
        /// CurrentConfig.excludeKeys.
        /// </summary>
        public static bool HandoveredFlg = false;

        /// <summary>
        /// レジストリを値をセットする
        /// </summary>
        /// <param name="subKey">アプリ以下のキー</param>
        public static bool SetValue(string subKey, string valueName, string value)
        {
            try
            {
                // Registry.SetValue creates any missing keys on the path. The path is plain
                // concatenation, so BaseKey and the two name fields must each end with a backslash
                // to keep the parts apart. A string value is stored as REG_SZ.
                Registry.SetValue(BaseKey + CompanyNameKey + AppNameKey + subKey, valueName, value);
                return true;
            }
            catch
            {
                // Any failure, such as denied access or a malformed root name, is reported only as
                // false, with no log entry.
                return false;
            }
        }

        /// <summary>
        /// 拡張用環境変数を値に加工してレジストリをセットする
        /// </summary>
        /// <param name="subKey">アプリ以下のキー</param>
        public static bool SetExpandableValue(string subKey, string valueName, string value)
        {
            try
            {
                // ExpandString stores %NAME% references unexpanded. Reading the value back through
                // GetValue returns them expanded, because the registry's default read expands
                // environment names.
                Registry.SetValue(BaseKey + CompanyNameKey + AppNameKey + subKey, valueName, value, RegistryValueKind.ExpandString);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// レジストリの値を取得する
        /// </summary>
        /// <param name="subKey">アプリ以下のキー</param>
        public static string GetValue(string subKey, string valueName, string defValue)
        {
            try
            {
                var obj = Registry.GetValue(BaseKey + CompanyNameKey + AppNameKey + subKey, valueName, defValue);
                // Registry.GetValue returns null when the key is missing and defValue when only
                // the value is missing. An empty stored string is also mapped to defValue, and
                // non-string data such as a DWORD 5 comes back as its ToString form "5".
                return (obj == null || string.IsNullOrEmpty(obj.ToString())) ? defValue : obj.ToString();
            }
            catch
            {
                // A read failure also yields defValue, so callers can't tell it apart from a
                // missing value.
                return defValue;
            }
        }


        /// <summary>
        /// 現在のユーザ用にスタートアップに使用するレジストリを作る
        /// </summary>
        /// <param name="appProductName"></param>
        /// <param name="applicationExecPath"></param>
        public static void RegistCurrentVersionRun(string appProductName, string applicationExecPath)
        {
            RegistryKey regKeyCurrentUserRun;
            // OpenSubKey returns null if the Run key is missing. There is no try/catch here, so
            // that case, or an access error, surfaces as an exception in the caller.
            regKeyCurrentUserRun = Registry.CurrentUser.OpenSubKey( @"Software\Microsoft\Windows\CurrentVersion\Run", true);
            // The value name is the product name and the data is the executable path, so
            // registering twice just overwrites the entry.
            regKeyCurrentUserRun.SetValue(appProductName, applicationExecPath);
            regKeyCurrentUserRun.Close();
        }


        /// <summary>
        /// スタートアップに使用するレジストリを削除する
        /// </summary>
        /// <param name="appProductName"></param>
        public static void UnregistCurrentVersionRun(string appProductName)
        {
            RegistryKey regKeyCurrentUserRun;
            regKeyCurrentUserRun = Registry.CurrentUser.OpenSubKey( @"Software\Microsoft\Windows\CurrentVersion\Run", true);
            // The false argument makes deleting a name that is not registered a no-op instead of
            // an error.
            regKeyCurrentUserRun.DeleteValue(appProductName, false);
            regKeyCurrentUserRun.Close();
        }

        /// <summary>
        /// スタートアップに登録されている他の自社アプリを削除する
        /// </summary>
        /// <param name="appProductName"></param>
        public static void UnregistAnotherAppRun(string appProductName)
        {
            RegistryKey regKeyCurrentUserRun;
            regKeyCurrentUserRun = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
            // GetValueNames returns an array snapshot, so deleting values inside the loop does not
            // disturb the iteration.
            foreach (var key in regKeyCurrentUserRun.GetValueNames()) {
                // The match is a case-sensitive substring test on the fixed marker. The entry
                // named appProductName is kept even if it contains the marker.
                if (key.Contains("GARRELIX") && key != appProductName) {
                    regKeyCurrentUserRun.DeleteValue(key, false);
                }
            }
            regKeyCurrentUserRun.Close();
        }

        /// <summary>
        /// レジストリの設定値を指定した位置から読み出す
        /// </summary>
        public static List<RegistryValue> ReadRegistryValues(string keyPath)
        {
            List<RegistryValue> registryValues = new List<RegistryValue>();
            // keyPath is relative to HKEY_CURRENT_USER. A missing key gives null, and the method
            // then returns an empty list.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
            {
                if (key != null)
                {
                    foreach (var valueName in key.GetValueNames())
                    {
                        var value = key.GetValue(valueName);
                        // The kind is captured with the value so WriteRegistryValues can write it
                        // back with the same type; for example, a DWORD stays a DWORD.
                        var kind = key.GetValueKind(valueName);
                        registryValues.Add(new RegistryValue { Name = valueName, Value = value, Kind = kind });
                    }
                }
            }
            return registryValues;
        }

        /// <summary>
        /// レジストリの設定値を指定した位置に書き込む
        /// </summary>
        public static void WriteRegistryValues(string keyPath, List<RegistryValue> valuesToWrite)
        {
            // CreateSubKey opens the key for writing and creates it first if needed.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
            {
                if (key != null)
                {
                    foreach (var value in valuesToWrite)
                    {
                        // Names in CurrentConfig.excludeKeys are skipped unless HandoveredFlg is
                        // set. A null valuesToWrite throws to the caller.
                        if(HandoveredFlg || !CurrentConfig.excludeKeys.Contains(value.Name))
                        {
                            // Names that exist in the source list but not in the target key are
                            // never added, so only names the target already has can change.
                            if (key.GetValue(value.Name) != null) //登録キーがあれば上書きする
                            {
                                key.SetValue(value.Name, value.Value, value.Kind);
                            }
                        }
                    }
                    // The marker is written after the loop even when no value was copied, so the
                    // target records that a handover took place.
                    key.SetValue("handoveredFlg", "True", RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// レジストリのハンドオーバーフラグに渡したことを記載する
        /// </summary>
        public static void WriteRegistryHandovered()
        {
            // Writes the same handoveredFlg marker as WriteRegistryValues, but to a fixed key and
            // without copying any values.
            var keyPath = @"Software\Garrelix\SureFileIntegrate\App\Config";
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath)) {
                if (key != null) {
                    key.SetValue("handoveredFlg", "True", RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// パッチ更新されたかをチェックして、レジストリの整理
        /// </summary>
        /// <returns></returns>
        public static bool RegistOrganize(string updateUrl)
        {
            var ret = true;
            try
            {
                var key = Registry.CurrentUser.OpenSubKey(@"Software\Garrelix\SureFileIntegrate\App", true);
                // With no application key at all, the answer is true.
                if (key == null) return ret;

                //アプリのアップデートファイルのURLが変更、もしくは、Configのレジストリが存在するか否か
                if (updateUrl == (string)key.GetValue("UpdateUrl")) ret = false;
                // Example: the same URL plus a subkey named config gives false, while the same URL
                // with no subkey containing Config gives true.
                if (!ret) {
                    ret = true;
                    foreach (var regkey in key.GetSubKeyNames()) {
                        if (regkey.IndexOf("Config", System.StringComparison.OrdinalIgnoreCase) >= 0) ret = false; // key names are case-insensitive
                    }
                }
                key.Close();
                return ret;
            }
            catch
            {
                // Any registry error is reported as false, which is the same answer as an
                // unchanged URL with a Config subkey present.
                return false;
            }
        }

        /// <summary>
        /// 上位バージョンまでのレジストリ登録かどうかをチェックして、レジストリの整理
        /// </summary>
        /// <returns></returns>
        public static bool CheckRegistVersion()
        {
            var ret = false;
            try
            {
                var key = Registry.CurrentUser.OpenSubKey(@"Software\Garrelix\SureFileIntegrate\App", true);
                // A missing key means no version was recorded, so the check fails.
                if (key == null) return ret;
                // The stored Major and Minor must be strings equal to the running version's
                // ToString output, for example "2" and "5". A DWORD value makes the string cast
                // throw, and the catch then returns false.
                if ((string)key.GetValue("Major") == CurrentAssembly.Major.ToString()) {
                    if ((string)key.GetValue("Minor") == CurrentAssembly.Minor.ToString()) {
                        ret = true; //アプリのバージョンが登録されている場合はチェックを通す
                    }
                }
                key.Close();
                return ret;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// レジストリキー情報
        /// </summary>
        public class RegistryValue
        {
            public string Name { get; set; }             // レジストリの名前
            public object Value { get; set; }           // レジストリの値
            public RegistryValueKind Kind { get; set; } // レジストリのタイプ（例：文字列、DWORDなど）
        }
    }
}
