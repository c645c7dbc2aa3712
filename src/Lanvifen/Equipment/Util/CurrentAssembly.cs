/*
 * Reports the product name and version of the program's own assembly, as its assembly
 * attributes give them.
 */
using System.Reflection;

namespace Lanvifen.Equipment.Util
{
    public static class CurrentAssembly
    {
        private static readonly Assembly _Assembly = typeof(CurrentAssembly).Assembly;

        public static int Major
        {
            get { return _Assembly.GetName().Version.Major; }
        }

        public static int Minor
        {
            get { return _Assembly.GetName().Version.Minor; }
        }

        public static string Product
        {
            get { return ((AssemblyProductAttribute)_Assembly.GetCustomAttribute(typeof(AssemblyProductAttribute))).Product; }
        }

        /// <summary>
        /// メジャー.マイナー.ビルド
        /// </summary>
        public static string VersionShortStr
        {
            get { return _Assembly.GetName().Version.ToString(3); }
        }
    }
}
