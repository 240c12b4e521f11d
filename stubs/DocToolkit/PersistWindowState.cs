// Stand-in for the outside DocToolkit library (not available here), written from the program's calls
// in ToolBox.cs: the form's position and size are kept in the registry across runs.
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DocToolkit
{
    public class PersistWindowState
    {
        // The program creates this in the form's Load handler, so the saved place is restored at once.
        public PersistWindowState(string regPath, Form form)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(regPath))
            {
                object oWidth = key.GetValue("Width");
                if (oWidth != null)
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Bounds = new Rectangle((int)key.GetValue("Left"), (int)key.GetValue("Top"),
                        (int)oWidth, (int)key.GetValue("Height"));
                }
            }
            form.FormClosing += (sender, e) =>
            {
                Rectangle rc = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(regPath))
                {
                    key.SetValue("Left", rc.Left);
                    key.SetValue("Top", rc.Top);
                    key.SetValue("Width", rc.Width);
                    key.SetValue("Height", rc.Height);
                }
            };
        }
    }
}
