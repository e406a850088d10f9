// Stand-in for the file-dialog asset (SimpleFileBrowser): the dialog waits until the host answers
// it with a chosen path or a cancel, in place of the user picking a file.
using System.Collections;

namespace SimpleFileBrowser
{
    public static class FileBrowser
    {
        public enum PickMode { Files }

        public static bool Success { get; private set; }
        public static string[] Result { get; private set; }
        public static bool IsOpen { get; private set; }

        public static IEnumerator WaitForLoadDialog(PickMode pickMode, bool allowMultiSelection = false, string initialPath = null, string initialFilename = null, string title = "Load", string loadButtonText = "Select")
        {
            IsOpen = true;
            Success = false;
            Result = null;
            while (IsOpen)
                yield return null;
        }

        // Stand-in entry: a path picks that file, null cancels.
        public static void Answer(string path)
        {
            Success = path != null;
            Result = Success ? new[] { path } : null;
            IsOpen = false;
        }
    }
}
