// Stand-in for Microsoft.WindowsAPICodePack.Dialogs, which no package registry serves here: only
// the members BundleView calls, handing on to the Windows Forms folder picker.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog
    {
        public string InitialDirectory { get; set; }

        /// <summary>
        /// Only folders are picked by this stand-in, whatever this is set to.
        /// </summary>
        public bool IsFolderPicker { get; set; }

        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = InitialDirectory })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;

                FileName = dialog.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
