/*
 * Wraps the Windows registry under HKEY_CURRENT_USER for three jobs: reading and writing string
 * settings under an application path, adding and removing entries in the per-user Run key that
 * starts programs at logon, and pruning or checking subkeys under a fixed key below Software.
 * SetValue and GetValue build their full path from the static BaseKey, CompanyNameKey and
 * AppNameKey fields plus the caller's subkey, so changing those fields redirects every later read
 * and write. These two methods, RegistOrganize and CheckRegistVersion turn exceptions into a false
 * or default result. The Run-key and pruning methods have no handler, so registry errors there
 * reach the caller.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;//for Application
using Lanvifen.Equipment.Util;

namespace Lanvifen.Equipment.IO
{
	/// <summary>
	/// レジストリを自動で起動や削除するなど、操作することができます
	/// </summary>
	public static class RegistryIO
	{
		/// <summary>
		/// Registry.SetValue and Registry.GetValue take a full key name that starts with the hive,
		/// so the hive is part of the path. Each piece ends in a backslash so that plain
		/// concatenation yields a valid path.
		/// </summary>
		public static string BaseKey = @"HKEY_CURRENT_USER\Software\";
		public static string CompanyNameKey = @"Company\";
		public static string AppNameKey = @"App\";

		/// <summary>
		/// 任意のサブキーとキー値を指定しながらレジストへ書込ます
		/// </summary>
		public static bool SetValue(string subKey, string valueName, string value)
		{
			try
			{
				// Registry.SetValue creates any missing keys along the path and stores the string
				// as REG_SZ. Errors such as denied access come back as false.
				Microsoft.Win32.Registry.SetValue(
					BaseKey + CompanyNameKey + AppNameKey + subKey, valueName, value);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// 任意のサブキーとキー値を指定しながらレジストから読み込みます
		/// </summary>
		public static string GetValue(string subKey, string valueName, string defValue)
		{
			try
			{
				// Registry.GetValue returns defValue when the key exists but lacks the value, and
				// null when the key itself is missing. In the second case ToString throws, and the
				// catch returns defValue as well.
				return Microsoft.Win32.Registry.GetValue(
					BaseKey + CompanyNameKey + AppNameKey + subKey, valueName, defValue).ToString();
			}
			catch
			{
				return defValue;
			}
		}




		//-----------------
		//　自動起動

		// how-to regist into registry
		// [REGEDIT4]
		// [HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run]
		// "xxxx"="C:\\xxx\\xxx\\xxx.exe"

		/// <summary>
		/// Windowsの自動起動にmyappを登録する
		/// </summary>
		/// <param name="appProductName">登録キー</param>
		/// <param name="applicationExecPath">exeファイルのパス</param>
		public static void RegistCurrentVersionRun(string appProductName, string applicationExecPath)
		{
			// The key is opened writable because SetValue needs it. An existing entry with the
			// same name is overwritten. If the key cannot be opened, rk is null and the call
			// throws.
			RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
			rk.SetValue(appProductName, applicationExecPath);
			rk.Close();
		}

		/// <summary>
		/// Windowsの自動起動からmyappを削除する
		/// </summary>
		public static void UnregistCurrentVersionRun(string appProductName)
		{
			RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
			// Passing false makes removing an absent entry a no-op instead of an exception.
			rk.DeleteValue(appProductName, false);
			rk.Close();
		}

		/// <summary>
		/// Windowsの自動起動から他社の非表示アプリケーション削除する
		/// </summary>
		public static void UnregistAnotherAppRun(string appProductName)
		{
			RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
			// GetValueNames returns an array taken before the loop, so deleting values inside it
			// does not disturb the iteration. The match is case-sensitive, and the entry named
			// appProductName is always kept.
			foreach (string key in rk.GetValueNames())
			{
				if (key.Contains("GARRELIX") && key != appProductName)
				{
					rk.DeleteValue(key, false);
				}
			}
			rk.Close();
		}

		/// <summary>
		/// アンインストールで対応されていない過去のレジストー（保存：HKEY_CURRENT_USER/Software/Garrelix）
		/// を削除する
		/// </summary>
		/// <param name="regMySubKey">削除対象から除く登録キー</param>
		/// <returns>true:処理が必要  false:削除必要のないケース</returns>
		public static bool UnregistAnotherAppSubKeyRun(string regMySubKey)
		{
			bool hasEffect = false;
			RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Garrelix", true);
			// A missing parent key returns true, the same result as a deletion.
			if(rk == null) return true;
			
			foreach (string key in rk.GetSubKeyNames())
			{
				// Deletes every subkey whose name contains the fixed prefix with its trailing
				// space and is not exactly regMySubKey. DeleteSubKeyTree removes each one with all
				// its children.
				if (key.Contains("SureFile for ") && !key.Equals(regMySubKey))
				{
					rk.DeleteSubKeyTree(key);
					hasEffect = true;
				}
			}
			rk.Close();
			return hasEffect;
		}

		/// <summary>
		/// アンインストールで対応されていない過去のレジストー（保存：HKEY_CURRENT_USER/Software/Garrelix）
		/// を削除する
		/// </summary>
		/// <returns>true:処理が必要（変化がある場合）  false:削除必要のないケース</returns>
		public static bool UnregistAnotherAppSubKeyRun()
		{
			bool hasEffect = false;
			RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Garrelix", true);
			if(rk == null) return true;
			
			foreach (string key in rk.GetSubKeyNames())
			{
				// Unlike the overload above, this keeps no subkey and its pattern has no trailing
				// space, so it matches more names.
				if (key.Contains("SureFile for"))
				{
					rk.DeleteSubKeyTree(key);
					hasEffect = true;
				}
			}
			rk.Close();
			return hasEffect;
		}
		/// <summary>
		/// アンインストールで対応されていない過去のレジストー（保存：HKEY_CURRENT_USER/Software/Garrelix）
		/// を削除する
		/// </summary>
		/// <returns>true:処理が必要（変化がある場合）  false:削除必要のないケース</returns>
		public static bool UnregistMyAppSubKeyRun()
		{
			bool hasEffect = false;
			RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Garrelix", true);
			if(rk == null) return true;

			RegistryKey key2;
			foreach (string key in rk.GetSubKeyNames())
			{
				if (key.Contains("SureFile"))
				{
					// Whichever subkey matched, the key opened is always this one fixed child
					// path. Several matches revisit the same key, and its subkeys containing "App"
					// go on the first visit.
					key2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Garrelix\SureFile", true);
					if (key2 == null)		continue;
					foreach(string key3 in key2.GetSubKeyNames())
					{
						if (key3.Contains("App"))
						{
							key2.DeleteSubKeyTree(key3);
							hasEffect = true;
						} // 不要レジストリーを削除
					}
					key2.Close();
				}
			}
			rk.Close();
			return hasEffect;
		}


		/// <summary>
		/// 登録済みの更新URLと設定キーの有無から、レジストリの整理が必要か判定する
		/// </summary>
		/// <param name="updateUrl">現行の更新URL</param>
		/// <returns>true:整理が必要  false:整理の必要がないケース</returns>
		public static bool RegistOrganize(string updateUrl)
		{
			bool hasEffect = true;
			try
			{
				RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Garrelix\SureFile\App", true);
				if (rk == null) return hasEffect;
				// The result is false only when the stored UpdateUrl equals updateUrl and the App
				// key has a subkey whose name contains "Config". For example, a matching URL with
				// no such subkey gives true, and a missing key gives true. A null updateUrl also
				// matches an absent value.
				if (updateUrl == (string)rk.GetValue("UpdateUrl")) hasEffect = false;
				if (!hasEffect)
				{
					hasEffect = true;
					foreach (string key in rk.GetSubKeyNames())
					{
						if (key.Contains("Config")) hasEffect = false;
					}
				}

				rk.Close();
				return hasEffect;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// バージョンがレジストに登録されているものと、現行のものが一致しているか確認する
		/// </summary>
		/// <returns>false:不一致  true:一致</returns>
		public static bool CheckRegistVersion()
		{
			bool checkResult = false;
			try
			{
				RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Garrelix\SureFile\App", true);
				if (key == null) return false;
				// The stored values are compared as strings with the current assembly's Major and
				// Minor, so stored "2" and "1" match version 2.1. A value stored as DWORD fails
				// the string cast, and the catch returns false.
				if ((string)key.GetValue("Major") == CurrentAssembly.Major.ToString() &&
						(string)key.GetValue("Minor") == CurrentAssembly.Minor.ToString()) checkResult = true;
				key.Close();
				return checkResult;
			}
			catch
			{
				return false;
			}
		}
	}
}
