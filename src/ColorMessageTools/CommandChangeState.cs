using System.Collections.Generic;

namespace ColorMessageTools
{
    /// <summary>
    /// Undo and redo of moving, resizing or changing the properties of the selected objects:
    /// clones of them before the change and, from NewState, after it, matched by ID.
    /// </summary>
    class CommandChangeState : Command
    {
        private List<DrawObject> listBefore;
        private List<DrawObject> listAfter;

        public CommandChangeState(GraphicsList graphicsList)
        {
            listBefore = cloneSelection(graphicsList);
        }

        public void NewState(GraphicsList graphicsList)
        {
            listAfter = cloneSelection(graphicsList);
        }

        private static List<DrawObject> cloneSelection(GraphicsList graphicsList)
        {
            List<DrawObject> list = new List<DrawObject>();
            foreach (DrawObject o in graphicsList.Selection)
            {
                list.Add(o.Clone());
            }
            return list;
        }

        public override void Undo(GraphicsList list)
        {
            replaceObjects(list, listBefore);
        }

        public override void Redo(GraphicsList list)
        {
            replaceObjects(list, listAfter);
        }

        private static void replaceObjects(GraphicsList list, List<DrawObject> replacements)
        {
            for (int i = 0; i < list.Count; i++)
            {
                foreach (DrawObject o in replacements)
                {
                    if (o.ID == list[i].ID)
                    {
                        list.Replace(i, o.Clone());
                        break;
                    }
                }
            }
        }
    }
}
