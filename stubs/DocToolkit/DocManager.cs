// Stand-in for the outside DocToolkit library (not available here), written from the program's calls
// in ToolBox.cs: opens and saves a document through a BinaryFormatter and the file dialogs, keeps its
// changed flag and the owner form's title, and registers the file type.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DocToolkit
{
    public delegate void SaveEventHandler(object sender, SerializationEventArgs e);
    public delegate void LoadEventHandler(object sender, SerializationEventArgs e);

    public class SerializationEventArgs : EventArgs
    {
        public SerializationEventArgs(IFormatter formatter, Stream stream, string fileName)
        {
            Formatter = formatter;
            SerializationStream = stream;
            FileName = fileName;
        }

        public IFormatter Formatter { get; }
        public Stream SerializationStream { get; }
        public string FileName { get; }
        // set by a handler when the load or save failed
        public bool Error { get; set; }
    }

    public class OpenFileEventArgs : EventArgs
    {
        public OpenFileEventArgs(string fileName, bool succeeded)
        {
            FileName = fileName;
            Succeeded = succeeded;
        }

        public string FileName { get; }
        public bool Succeeded { get; }
    }

    public class DocManagerData
    {
        public Form FormOwner;
        public bool UpdateTitle;
        public string FileDialogFilter;
        public string NewDocName;
        public string RegistryPath;
    }

    public class DocManager
    {
        public enum SaveType { Save, SaveAs }

        private string szFileName = "";
        private bool bDirty;
        private bool bUpdateTitle;
        private string szNewDocName;

        public DocManager(DocManagerData data)
        {
            FormOwner = data.FormOwner;
            DialogFilter = data.FileDialogFilter;
            bUpdateTitle = data.UpdateTitle;
            szNewDocName = data.NewDocName ?? "";
        }

        public event SaveEventHandler SaveEvent;
        public event LoadEventHandler LoadEvent;
        public event EventHandler<OpenFileEventArgs> OpenEvent;
        public event EventHandler DocChangedEvent;
        public event EventHandler ClearEvent;

        public Form FormOwner { get; set; }
        public string DialogFilter { get; set; }

        // The document was changed since it was opened or saved: CloseDocument then asks to save it.
        public bool Dirty
        {
            get { return bDirty; }
            set
            {
                if (bDirty != value)
                {
                    bDirty = value;
                    UpdateTitle();
                    DocChangedEvent?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void NewDocument()
        {
            szFileName = "";
            Dirty = false;
            ClearEvent?.Invoke(this, EventArgs.Empty);
            UpdateTitle();
        }

        // An empty name asks for the file. Returns false when cancelled or the load failed.
        public bool OpenDocument(string szFile)
        {
            if (szFile == "")
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = DialogFilter;
                if (dlg.ShowDialog(FormOwner) != DialogResult.OK)
                {
                    return false;
                }
                szFile = dlg.FileName;
            }
            bool bOk = false;
            try
            {
                using (Stream stream = File.OpenRead(szFile))
                {
                    SerializationEventArgs args = new SerializationEventArgs(new BinaryFormatter(), stream, szFile);
                    LoadEvent?.Invoke(this, args);
                    bOk = !args.Error;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(FormOwner, ex.Message, Application.ProductName);
            }
            if (bOk)
            {
                SetFileName(szFile);
            }
            OpenEvent?.Invoke(this, new OpenFileEventArgs(szFile, bOk));
            return bOk;
        }

        // Save with no file yet asks for one like SaveAs. Returns false when cancelled or the save failed.
        public bool SaveDocument(SaveType eType)
        {
            string szFile = szFileName;
            if (eType == SaveType.SaveAs || szFile == "")
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = DialogFilter;
                // without its extension, so the dialog gives the name the extension of the filter in use
                dlg.FileName = szFile == "" ? szNewDocName : Path.GetFileNameWithoutExtension(szFile);
                if (dlg.ShowDialog(FormOwner) != DialogResult.OK)
                {
                    return false;
                }
                szFile = dlg.FileName;
            }
            try
            {
                using (Stream stream = File.Create(szFile))
                {
                    SerializationEventArgs args = new SerializationEventArgs(new BinaryFormatter(), stream, szFile);
                    SaveEvent?.Invoke(this, args);
                    if (args.Error)
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(FormOwner, ex.Message, Application.ProductName);
                return false;
            }
            SetFileName(szFile);
            return true;
        }

        // Returns false when the user cancels closing a changed document.
        public bool CloseDocument()
        {
            if (!bDirty)
            {
                return true;
            }
            switch (MessageBox.Show(FormOwner, "Save changes?", Application.ProductName, MessageBoxButtons.YesNoCancel))
            {
                case DialogResult.Yes:
                    return SaveDocument(SaveType.Save);
                case DialogResult.No:
                    return true;
                default:
                    return false;
            }
        }

        public void RegisterFileType(string szExt, string szProgId, string szName)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\." + szExt))
            {
                key.SetValue("", szProgId);
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + szProgId))
            {
                key.SetValue("", szName);
                using (RegistryKey cmd = key.CreateSubKey(@"shell\open\command"))
                {
                    cmd.SetValue("", "\"" + Application.ExecutablePath + "\" \"%1\"");
                }
            }
        }

        private void SetFileName(string szFile)
        {
            szFileName = szFile;
            Dirty = false;
            UpdateTitle();
        }

        // Title: the file name (or the new document name) with " *" while changed; no name leaves it as it is.
        private void UpdateTitle()
        {
            string szName = szFileName == "" ? szNewDocName : Path.GetFileName(szFileName);
            if (bUpdateTitle && FormOwner != null && szName != "")
            {
                FormOwner.Text = szName + (bDirty ? " *" : "");
            }
        }
    }
}
