/*
 * Starts the application: the first argument is a file and the second a pipe name, each empty when
 * missing. The Singleton is built from them before Application.Run reads TOOLBOX; otherwise the
 * getter would create a default ToolBox.
 */
using System;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using ColorMessageTools;

namespace ColorMessageTools {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string file = "";
            string pipeName = "";
            if (args.Length > 0) file = args[0];
            if (args.Length > 1) pipeName = args[1];

            new Singleton(file, pipeName);
            Application.Run ( Singleton.TOOLBOX );
        }
    }
}
