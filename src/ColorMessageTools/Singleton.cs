/*
 * Holds one shared ToolBox: constructing a Singleton replaces it with one built from a file and
 * pipe name, and TOOLBOX creates a default one on first read if none exists yet.
 */
using DocToolkit;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;

namespace ColorMessageTools {
    public class Singleton {
        private static ToolBox toolBox;
        public Singleton(string szFile, string szPipeName) {
            toolBox = new ToolBox( szFile, szPipeName );
        }
        public static ToolBox TOOLBOX {
            get {
                if (null == toolBox) {
                    toolBox = new ToolBox();
                }
                return toolBox;
            }
        }
    }
}
