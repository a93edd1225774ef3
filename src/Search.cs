/*
 * Walks a directory tree depth-first with an explicit stack and lazily yields each file matching
 * the pattern. A folder whose files or subfolders cannot be listed is silently skipped, and no
 * folder is read until the caller enumerates.
 */
using System.Collections.Generic;
using System.IO;

namespace League_Sandbox_Auto_Setup.Util
{
    public class Search
    {
        public static IEnumerable<string> GetFiles(string root, string searchPattern)
        {
            var pending = new Stack<string>();
            pending.Push(root);
            while (pending.Count != 0)
            {
                var path = pending.Pop();
                string[] files = null;
                try
                {
                    files = Directory.GetFiles(path, searchPattern);
                }
                catch
                {
                }
                // files stays null when listing this folder threw.
                if (files != null && files.Length != 0)
                {
                    for (var i = 0; i < files.Length; i++)
                    {
                        yield return files[i];
                    }
                }
                try
                {
                    var subfolders = Directory.GetDirectories(path);
                    // The last subfolder pushed is popped next, so sibling folders are visited in
                    // reverse listing order.
                    for (var i = 0; i < subfolders.Length; i++) pending.Push(subfolders[i]);
                }
                catch
                {
                }
            }
        }
    } 
}
