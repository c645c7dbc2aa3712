/*
 * Stand-in for Windows' device notifications and a card reader. Starts the program's own
 * Program.Main (SureFile.exe, run in an AppDomain of its own so that it is the entry assembly, as
 * when started by itself) and reads commands from standard input:
 *   insert <folder> [<mount point>]  mounts the folder, a "card" of camera photos, at the mount
 *                                    point (default /media/card) so that DriveInfo lists it as a
 *                                    drive, then announces SHCNE_DRIVEADD for it
 *   remove [<mount point>]           unmounts it, then announces SHCNE_DRIVEREMOVED
 * Announcing is what Windows' hardware detection does: SHChangeNotify in the shell32 stand-in
 * (stubs/shell32), which hands the message to the windows registered with SHChangeNotifyRegister.
 * Under Mono a message reaches a window's WndProc through the internal XplatUI.PostMessage.
 * WM_DEVICECHANGE names a drive by its letter, which Mono's DriveInfo does not know: not sent.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CardSlot
{
    public static class CardSlot
    {
        private const int SHCNE_DRIVEREMOVED = 0x00000080;
        private const int SHCNE_DRIVEADD = 0x00000100;
        private const uint SHCNF_PATHA = 0x0001;

        private delegate void Poster(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);
        private static Poster _Poster;

        [DllImport("shell32")]
        private static extern void standin_set_poster(Poster poster);
        [DllImport("shell32")]
        private static extern void SHChangeNotify(int wEventId, uint uFlags, string dwItem1, string dwItem2);

        public static int Main(string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SureFile.exe");
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = exe + ".config";
            AppDomain domain = AppDomain.CreateDomain("SureFile", null, setup);
            domain.DoCallBack(Start);
            return domain.ExecuteAssembly(exe, args);
        }

        // Runs in the program's AppDomain, where its windows live.
        private static void Start()
        {
            Type msgType = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo post = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage",
                BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
                new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
            _Poster = (hwnd, msg, wParam, lParam) =>
                post.Invoke(null, new object[] { hwnd, Enum.ToObject(msgType, (int)msg), wParam, lParam });
            standin_set_poster(_Poster);
            new System.Threading.Thread(ReadCommands) { IsBackground = true }.Start();
        }

        private static void ReadCommands()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length >= 2 && w[0] == "insert")
                {
                    string mount = w.Length > 2 ? w[2] : "/media/card";
                    Directory.CreateDirectory(mount);
                    if (Run("mount", "--bind \"" + Path.GetFullPath(w[1]) + "\" \"" + mount + "\""))
                    {
                        SHChangeNotify(SHCNE_DRIVEADD, SHCNF_PATHA, mount, null);
                        Console.WriteLine("card inserted at " + mount);
                    }
                }
                else if (w.Length >= 1 && w[0] == "remove")
                {
                    string mount = w.Length > 1 ? w[1] : "/media/card";
                    // Lazy: files the program has open stay readable, as a card pulled mid-read does not.
                    if (Run("umount", "-l \"" + mount + "\""))
                    {
                        SHChangeNotify(SHCNE_DRIVEREMOVED, SHCNF_PATHA, mount, null);
                        Console.WriteLine("card removed from " + mount);
                    }
                }
                else if (w.Length > 0)
                {
                    Console.WriteLine("commands: insert <folder> [<mount point>] | remove [<mount point>]");
                }
            }
        }

        private static bool Run(string file, string arguments)
        {
            using (Process p = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
            {
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }
    }
}
