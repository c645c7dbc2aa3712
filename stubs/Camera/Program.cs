/*
 * Stand-in for the dental camera: writes a memory card of sample photos (CameraPhoto.MakeCard) into the given folder.
 */
using System;

namespace Camera
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Camera.exe <card folder>");
                return 2;
            }
            CameraPhoto.MakeCard(args[0]);
            Console.WriteLine("card written: " + System.IO.Path.Combine(args[0], "DCIM", "100CAMERA"));
            return 0;
        }
    }
}
