// Stand-in for the outside DocToolkit library (not available here), written from the program's calls
// in ToolBox.cs: the recent files list, kept in the registry and shown under the Recent Files menu item.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DocToolkit
{
    public class MruFileOpenEventArgs : EventArgs
    {
        public MruFileOpenEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }

    public class MruManager
    {
        private const int nMaxFiles = 10;
        private List<string> aFiles = new List<string>();
        private ToolStripMenuItem mruItem;
        private string szRegPath;

        public event EventHandler<MruFileOpenEventArgs> MruOpenEvent;

        public void Initialize(Form owner, ToolStripMenuItem mruItem, ToolStripMenuItem parentItem, string regPath)
        {
            this.mruItem = mruItem;
            szRegPath = regPath + @"\MRU";
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(szRegPath))
            {
                string[] aSaved = key.GetValue("Files") as string[];
                if (aSaved != null)
                {
                    aFiles.AddRange(aSaved);
                }
            }
            ShowFiles();
        }

        // Newest first.
        public void Add(string szFile)
        {
            aFiles.Remove(szFile);
            aFiles.Insert(0, szFile);
            if (aFiles.Count > nMaxFiles)
            {
                aFiles.RemoveAt(nMaxFiles);
            }
            Save();
        }

        public void Remove(string szFile)
        {
            aFiles.Remove(szFile);
            Save();
        }

        private void Save()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(szRegPath))
            {
                key.SetValue("Files", aFiles.ToArray(), RegistryValueKind.MultiString);
            }
            ShowFiles();
        }

        private void ShowFiles()
        {
            mruItem.DropDownItems.Clear();
            foreach (string szFile in aFiles)
            {
                mruItem.DropDownItems.Add(szFile, null, (sender, e) => MruOpenEvent?.Invoke(this, new MruFileOpenEventArgs(szFile)));
            }
            mruItem.Enabled = aFiles.Count > 0;
        }
    }
}
