/*
 * Converts objects to and from XML text, XML files, binary files and binary registry values. The
 * XML methods use XmlSerializer on the static type T, and the binary ones use BinaryFormatter,
 * which needs the type marked Serializable. Registry data lives under HKEY_CURRENT_USER\Software\
 * followed by Application.ProductName and the caller's subkey, so the same subkey maps to
 * different keys in different applications. Each method catches its own exceptions and reports
 * failure only as an empty string, false or null, or, for ClearRegistryKey, not at all.
 */
using System.IO;
using Microsoft.Win32;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;//for Application
using MemoryStream = System.IO.MemoryStream;
using BinaryFormatter = System.Runtime.Serialization.Formatters.Binary.BinaryFormatter;

namespace Lanvifen.Equipment.Xml
{
	/// <summary>
	/// シリアライズ・デシリアライズができるクラスです。
	/// </summary>
	public class Serializer
	{
		/// <summary>
		/// StringWriter reports UTF-16 by default, and XmlTextWriter copies that into the XML
		/// declaration. Overriding Encoding makes the declaration say utf-8.
		/// </summary>
		private class StringWriterUTF8 : StringWriter
		{
			public override Encoding Encoding
			{
				get
				{
					return Encoding.UTF8;
				}
			}
		}

		public string SerializeToString<T>(T data) 
		{
			try
			{
				using (StringWriter sw = new StringWriterUTF8())
				{
					using (XmlTextWriter xtw = new XmlTextWriter(sw)) 
					{
						XmlSerializer serializer = new XmlSerializer(typeof(T));
						serializer.Serialize(xtw, data);
						// 終了イベントをライタに通知  
						xtw.WriteEndDocument();
						return sw.ToString();
					}
				}
			}	
			catch
			{
				return string.Empty;
			}
		}


		/// <summary>
		/// XML名前空間の宣言を付けずにオブジェクトをシリアライズした文字列を返します
		/// </summary>
		public string SerializeToStringWithoutXmlNS<T>(T data) 
		{
			try
			{
				using (StringWriter sw = new StringWriterUTF8())
				{
					using (XmlTextWriter xtw = new XmlTextWriter(sw)) 
					{
						XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
						// Mapping the empty prefix to the empty namespace stops XmlSerializer from
						// adding its default xsi and xsd declarations to the root element.
						xsn.Add(string.Empty, string.Empty);
						XmlSerializer serializer = new XmlSerializer(typeof(T));
						// Serialize リソースをシリアライズして、書き込む  
						serializer.Serialize(xtw, data, xsn);
						xtw.WriteEndDocument();

						return sw.ToString();
					}
				}
			}	
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// オブジェクトのデータを指定したXMLファイルに記録(XmlSerializer)
		/// </summary>
		public bool SerializeToXmlFile<T>(T data, string filePath)
		{
			try
			{
				// This constructor creates filePath or overwrites an existing file before anything
				// is serialized.
				using (XmlTextWriter objXmlWriter = new XmlTextWriter(filePath, Encoding.UTF8))
				{
					try
					{
						objXmlWriter.Formatting = System.Xml.Formatting.Indented;
						XmlSerializer serializer = new XmlSerializer(typeof(T));
						// Serialize リソースをシリアライズして、書き込む  
						serializer.Serialize(objXmlWriter, data);
						// 終了イベントをライタに通知  
						objXmlWriter.WriteEndDocument();
						return true;
					}
					catch
					{
						return false;
					}
					finally
					{
						objXmlWriter.Close();
					}
				}
			}
			catch
			{
				return false;
			}
			finally
			{}
		}

		/// <summary>
		/// Xmlファイルの内容からオブジェクトを復元(XmlSerializer)
		/// </summary>
		public T XmlFileToSerialize<T>(string filePath) where T : class
		{
			try
			{
				// Returns null both when the file cannot be opened and when its contents do not
				// deserialize into T, which is why T must be a class.
				T obj = null;
				using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
				{
					try
					{
						XmlSerializer serializer = new XmlSerializer(typeof(T));
						obj = (T)serializer.Deserialize(fs);
					}
					catch
					{
						obj = null;
					}
					finally
					{
						fs.Close();
					}									
				}
				return obj;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// オブジェクトのデータを指定したバイナリファイルに記録(BinaryFormatter)
		/// </summary>
		public bool SerializeToBinaryFile<T>(T data, string filePath)
		{
			try
			{
				// FileMode.Create overwrites an existing file from its start.
				using (FileStream fs = new FileStream(filePath, FileMode.Create))
				{
					try
					{	
						System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new
							System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
						formatter.Serialize(fs, data);
						return true;
					}
					catch 
					{
						return false;
					}
					finally
					{
						fs.Close();
					}
				}
			}
			catch 
			{
				return false;
			}
		}

		/// <summary>
		/// オブジェクトをシリアライズし、指定したレジストリに記録(BinaryFormatter)
		/// </summary>
		public bool SerializeToRegistry<T>(T data, string regSubKey, string keyName)
		{
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					BinaryFormatter bf = new BinaryFormatter();
					bf.Serialize(ms, data);
					// GetSettingRegistry uses CreateSubKey, so a missing key is created. The byte
					// array is stored as a REG_BINARY value.
					RegistryKey rk = GetSettingRegistry(regSubKey);
					rk.SetValue(keyName, ms.ToArray());
					ms.Close();
					rk.Close();
					return true;
				}
			}
			catch 
			{
				return false;
			}
			finally
			{}
		}

		/// <summary>
		/// 指定したレジストリに取り出した設定をデシリアライズ
		/// </summary>
		public object RegistryToSerialize(string regLocalSubKey, string keyName)
		{
			try
			{
				object obj = new object();
				BinaryFormatter bf = new BinaryFormatter();
				// The key is opened read-only and is not created. A missing key or value makes the
				// next lines throw, and the method returns null. The result is a plain object,
				// which the caller casts.
				RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetRegistryApplicationSubKey() + regLocalSubKey, false);
				byte[] exportSetting = (byte[])rk.GetValue(keyName);
				MemoryStream ms = new MemoryStream(exportSetting, false);
				obj = bf.Deserialize(ms);
				ms.Close();
				rk.Close();
				return obj;
			}
			catch 
			{
				return null;
			}
			finally
			{}
		}

		/// <summary>
		/// 指定したレジストリ下の特定要素を削除します。
		/// だから、重要なキーに対して実行すると必要な項目が削除されます
		/// </summary>
		public void ClearRegistryKey(string regSubKey, string keyName)
		{
			try
			{
				RegistryKey rk = GetSettingRegistry(regSubKey);
				// DeleteValue without a flag throws when the value is missing, and the catch
				// swallows that.
				rk.DeleteValue(keyName);
				rk.Close();
			}
			catch 
			{}
		}

		#region "private members"

		private static RegistryKey GetSettingRegistry(string regSubKey)
		{
			return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(GetRegistryApplicationSubKey() + regSubKey);
		}

		/// <summary>
		/// 操作対象となる共通のアプリケーション名(Software\xxxx\)をシステム設定から取得して構築
		/// </summary>
		private static string GetRegistryApplicationSubKey()
		{
			// The caller's subkey is appended as is, so it supplies its own backslashes. For
			// product X and subkey Config\ the key is Software\X\Config\.
			return @"Software\" + Application.ProductName + @"\";
		}

		#endregion
	}
}
