// Stand-in for the interop types of the Windows Script Host object model, which only Windows has.
// It lets the library build here; since the WScript.Shell class cannot be created on this
// machine, Utility.CreateShortcut runs only on Windows.
namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        /// <summary>
        /// Returns the shortcut object for the .lnk path; nothing is written until it is saved.
        /// </summary>
        object CreateShortcut(string PathLink);
    }

    public interface IWshShortcut
    {
        string Description { get; set; }
        string IconLocation { get; set; }
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }

        /// <summary>
        /// Writes the .lnk file.
        /// </summary>
        void Save();
    }
}
