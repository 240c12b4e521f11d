/*
 * Records a deletion of the selected drawing objects so it can be undone and redone. The
 * constructor keeps clones of the selection, Undo adds those clones back to the list, and Redo
 * removes every list entry whose ID matches one of them.
 */
using System.Collections.Generic;

namespace ColorMessageTools {
    public abstract class Command {
        public abstract void Undo(GraphicsList list);
        public abstract void Redo(GraphicsList list);
    }

    class CommandDelete : Command {
        List<DrawObject> cloneList;

        public CommandDelete(GraphicsList graphicsList) {
            cloneList = new List<DrawObject>();
            foreach (DrawObject o in graphicsList.Selection) {
                cloneList.Add(o.Clone());
            }
        }

        public override void Undo(GraphicsList list) {
            list.UnselectAll();
            foreach (DrawObject o in cloneList) {
                list.Add(o);
            }
        }

        public override void Redo(GraphicsList list) {        
            int n = list.Count;
            // The loop walks from the end so that RemoveAt never shifts an entry not yet visited.
            // With five entries and matches at 1 and 3, index 3 is removed first and index 1 is
            // still in place afterwards.
            for (int i = n - 1; i >= 0; i--) {
                bool isMatch = false;
                DrawObject o = list[i];
                foreach (DrawObject o2 in cloneList) {
                    if (o.ID == o2.ID) {
                        isMatch = true;
                        break;
                    }
                }
                if (isMatch) {
                    list.RemoveAt(i);
                }
            }
        }
    }
}
