/*
 * Small helpers shared by the maker-note records.
 */
namespace Lanvifen.Equipment.Util
{
    public static class CommonUtil
    {
        /// <summary>
        /// コード値を16進表記として "0x" を付けて返します。空の値はそのまま返します。
        /// </summary>
        public static string HexPrefix(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return "0x" + value;
        }
    }
}
