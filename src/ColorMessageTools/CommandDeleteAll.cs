/*
 * Undoable delete-all command: it clones every drawing object when built, Redo empties the list,
 * and Undo adds the clones back.
 */
using System.Collections.Generic;

namespace ColorMessageTools
{
    class CommandDeleteAll : Command
    {

        private List<DrawObject> cloneList;

        public CommandDeleteAll(GraphicsList graphicsList)
        {
            cloneList = new List<DrawObject>();
            int nMax = graphicsList.Count;
            // Walks from the last index down, so cloneList holds the objects last first and Undo
            // adds them in that order.
            for (int i = nMax-1; i >= 0; i--)
            {
                cloneList.Add(graphicsList[i].Clone());
            }
        }

        public override void Undo(GraphicsList list)
        {
            foreach (DrawObject obj in cloneList)
            {
                list.Add(obj);
            }
        }

        public override void Redo(GraphicsList list)
        {
            list.Clear();
        }
    }

}
