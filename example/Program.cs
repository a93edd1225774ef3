using System;
using System.Threading;
using League_Sandbox_Auto_Setup.Util;

namespace Example
{
    public class Program
    {
        /// <summary>
        /// Runs each job of the library: example URL FILE FOLDER PATTERN [SHORTCUT].
        /// </summary>
        public static void Main(string[] args)
        {
            // Download.File returns at once, so wait here for its finished callback.
            using (var finished = new ManualResetEventSlim())
            {
                Download.File(args[0], args[1], percent => Console.WriteLine(percent + "%"), finished.Set);
                finished.Wait();
            }
            Console.WriteLine("Download finished: " + args[1]);

            foreach (var file in Search.GetFiles(args[2], args[3]))
            {
                Console.WriteLine(file);
            }

            // The shortcut needs the Windows Script Host, so it runs only on Windows.
            if (args.Length > 4)
            {
                Utility.CreateShortcut(args[4], args[2], args[1], args[4], args[1]);
            }
        }
    }
}
