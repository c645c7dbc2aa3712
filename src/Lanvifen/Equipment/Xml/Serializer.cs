/*
 * Turns objects into XML text, XML files, binary files or binary registry values, and turns XML
 * files and registry values back into objects. The class holds no state; each method builds its
 * own serializer and reports failure as an empty string, false or null. The registry methods share
 * one key layout, HKEY_CURRENT_USER\Software\<ProductName>\<subkey>. Data written by
 * SerializeToRegistry is therefore found by RegistryToSerialize and removed by ClearRegistryKey
 * when they are given the same subkey and name. The binary forms use BinaryFormatter, so the type
 * must be marked serializable.
 */
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Lanvifen.Equipment.Log;
using Microsoft.Win32;
using Lanvifen.Equipment.Config;
using System.Windows.Forms;

namespace Lanvifen.Equipment.Xml
{
    public class Serializer
    {
        #region パブリック
        /// <summary>
        /// XML文字列変換
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public string SerializeToString<T>( T data ) {
            try {
                // StringWriterUTF8 makes the XML declaration say utf-8 instead of the utf-16 a
                // plain StringWriter would report, though the result is still a .NET string.
                using(var writer = new StringWriterUTF8()) {
                    using(var xmlWriter = new XmlTextWriter(writer)) {
                        var xs = new XmlSerializer(typeof(T));
                        xs.Serialize( xmlWriter, data );
                        // WriteEndDocument closes any elements still open before the text is
                        // taken.
                        xmlWriter.WriteEndDocument();

                        return writer.ToString();
                    }
                }
            }
            catch {
                return string.Empty;
            }
        }


        /// <summary>
        /// XML文字列変換(XMLネームスペースなし)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public string SerializeToStringWithoutXmlNS<T>( T data )
        {
            try
            {
                using (var writer = new StringWriterUTF8())
                {
                    using (var xmlWriter = new XmlTextWriter(writer))
                    {
                        var nameSpace = new XmlSerializerNamespaces();
                        // Mapping the empty prefix to the empty namespace stops the serializer
                        // from adding its default xmlns:xsi and xmlns:xsd attributes to the root
                        // element.
                        nameSpace.Add( string.Empty, string.Empty );
                        var xs = new XmlSerializer(typeof(T));
                        xs.Serialize( xmlWriter, data, nameSpace);
                        xmlWriter.WriteEndDocument();

                        return writer.ToString();
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// XMLファイルへ変換してファイル作成する
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data">シリアル化するデータ</param>
        /// <param name="filePath">出力先</param>
        /// <returns></returns>
        public bool SerializeToXmlFile<T>(T data, string filePath) {
            try {
                // The file is created or overwritten as soon as the writer opens, so a
                // serialization failure can leave a partial file while false is returned.
                // Encoding.UTF8 also writes a byte-order mark.
                using (var xmlWriter = new XmlTextWriter(filePath, Encoding.UTF8)) {
                    try {
                        xmlWriter.Formatting = Formatting.Indented;

                        XmlSerializer xs = new XmlSerializer(typeof(T));
                        xs.Serialize(xmlWriter, data);
                        xmlWriter.WriteEndDocument();
                        return true;
                    }
                    catch {
                        return false;
                    }
                    finally {
                        xmlWriter.Close();
                    }
                }
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// XML化されたファイルをクラスへ逆シリアル化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath">XMLがあるファイルのパス</param>
        /// <returns></returns>
        public T XmlFileToSerialize<T>(string filePath) where T : class {
            try {
                T ret = default(T);
                // A missing or locked file throws here, and the outer catch returns null.
                // Malformed XML or a type mismatch is caught inside and also gives null, so null
                // covers both cases.
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
                    try {
                        XmlSerializer xs = new XmlSerializer(typeof(T));
                        ret = (T)xs.Deserialize(fs);
                    }
                    catch {
                        ret = null;
                    }
                    finally {
                        fs.Close();
                    }
                }
                return ret;
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// バイナリファイルへ変換してファイル作成する
        /// </summary>
        /// <typeparam name="T">シリアル化するクラスの型</typeparam>
        /// <param name="data">シリアル化するデータ</param>
        /// <param name="filePath">出力先</param>
        /// <returns></returns>
        public bool SerializeToBinaryFile<T>(T data, string filePath) {
            try {
                // FileMode.Create truncates an existing file, so a failure partway through means
                // the old content is gone.
                using (var fs = new FileStream(filePath, FileMode.Create)) {
                    try {
                        var bf = new BinaryFormatter();
                        bf.Serialize(fs, data);
                        return true;
                    }
                    catch {
                        return false;
                    }
                    finally {
                        fs.Close();
                    }
                }
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// バイナリにしてレジストリへ保管する
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data">シリアル化する完成データ</param>
        /// <param name="regSubKey">サブキー</param>
        /// <param name="keyName">値</param>
        /// <returns></returns>
        public bool SerializeToRegistry<T>(T data, string regSubKey, string keyName) {
            try {
                using (var ms = new MemoryStream()) {
                    var bf = new BinaryFormatter();
                    // The object graph is serialized into memory first, so the registry is touched
                    // only after serialization succeeds.
                    bf.Serialize(ms, data);

                    var key = GetSettingRegistry(regSubKey);
                    // A byte array is stored as a REG_BINARY value under the key that
                    // GetSettingRegistry created or opened.
                    key.SetValue(keyName, ms.ToArray());
                    ms.Close();
                    key.Close();

                    return true;
                }
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// レジストリからクラスオブジェクトに逆シリアル化
        /// </summary>
        /// <param name="regLocalSubKey">サブキー</param>
        /// <param name="keyName">値名</param>
        /// <returns></returns>
        public object RegistryToSerialize(string regLocalSubKey, string keyName) {
            try {
                object ret = new object();
                var bf = new BinaryFormatter();

                // The key is opened read-only. A missing key leaves key null, and a missing value
                // makes the MemoryStream constructor throw; both cases end in the catch returning
                // null.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(GetRegistryApplicationSubKey() + regLocalSubKey, false);

                var ms = new MemoryStream(((byte[])key.GetValue(keyName)), false);
                ret = bf.Deserialize(ms);
                ms.Close();
                key.Close();

                // The caller gets an object and must cast it to the type that was stored.
                return ret;
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// バイナリ化したレジストリを削除する
        /// </summary>
        /// <param name="regSubKey">サブキー</param>
        /// <param name="keyName">値</param>
        /// <returns></returns>
        public void ClearRegistryKey(string regSubKey, string keyName) {
            try {
                RegistryKey key = GetSettingRegistry(regSubKey);
                // DeleteValue throws when the value is absent, and that exception is swallowed.
                // GetSettingRegistry creates the subkey if it did not exist, even though only a
                // delete was asked for.
                key.DeleteValue(keyName);
                key.Close();
            }
            catch { }
        }
        #endregion

        #region プライベート
        /// <summary>
        /// レジストリキーを返す
        /// </summary>
        /// <param name="regSubKey"></param>
        /// <returns></returns>
        private static RegistryKey GetSettingRegistry( string regSubKey ) {
            // CreateSubKey opens the key writable, creating it and any missing parent keys first.
            return Registry.CurrentUser.CreateSubKey( GetRegistryApplicationSubKey() + regSubKey );
        }

        /// <summary>
        /// レジストリアプリ直下サブキーを返す
        /// </summary>
        /// <returns></returns>
        private static string GetRegistryApplicationSubKey() {
            // Example: with ProductName MyApp and subkey Config, the full path is
            // Software\MyApp\Config, so regSubKey needs no leading backslash.
            return @"Software\" + Application.ProductName + @"\";
        }
        #endregion


        #region UTF-8文字コードを出力させる
        /// <summary>
        /// UTF-8文字コードを出力するStringWriter
        /// </summary>
        private class StringWriterUTF8 : StringWriter {
            /// <summary>
            /// XmlTextWriter reads this Encoding to fill in the encoding attribute of the XML
            /// declaration.
            /// </summary>
            public override Encoding Encoding {
                get { return Encoding.UTF8; }
            }
        }
        #endregion
    }
}
