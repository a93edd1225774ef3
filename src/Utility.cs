/*
 * Writes a Windows .lnk shortcut named shortcutName inside shortcutPath by creating a COM object
 * from the given CLSID, using it as a WshShell, and saving an IWshShortcut.
 */
using System;
using System.Runtime.InteropServices;

namespace League_Sandbox_Auto_Setup.Util
{
    public class Utility
    {
        public static void CreateShortcut(string shortcutName, string shortcutPath, string targetFileLocation, string description, string iconPath)
        {
            var fileName = System.IO.Path.Combine(shortcutPath, shortcutName + ".lnk");
            var shell = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
            var shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(fileName);

            // The shortcut starts in the target's own folder.
            shortcut.WorkingDirectory = System.IO.Path.GetDirectoryName(targetFileLocation);
            shortcut.Description = description;
            shortcut.IconLocation = iconPath;
            shortcut.TargetPath = targetFileLocation;
            // Nothing is written to disk until Save.
            shortcut.Save();
        }
    }
}
