// Stand-in for the outside DocToolkit library (not available here), written from the program's calls
// in ToolBox.cs: files dropped on the form are handed on through FileDroppedEvent.
using System;
using System.Windows.Forms;

namespace DocToolkit
{
    public class FileDroppedEventArgs : EventArgs
    {
        public FileDroppedEventArgs(Array fileArray)
        {
            FileArray = fileArray;
        }

        public Array FileArray { get; }
    }

    public class DragDropManager
    {
        public event EventHandler<FileDroppedEventArgs> FileDroppedEvent;

        public DragDropManager(Form owner)
        {
            owner.AllowDrop = true;
            owner.DragEnter += (sender, e) =>
            {
                e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
            };
            owner.DragDrop += (sender, e) =>
            {
                Array aFiles = e.Data.GetData(DataFormats.FileDrop) as Array;
                if (aFiles != null)
                {
                    FileDroppedEvent?.Invoke(this, new FileDroppedEventArgs(aFiles));
                }
            };
        }
    }
}
