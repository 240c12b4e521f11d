using System.Collections.Generic;

namespace ColorMessageTools
{
    /// <summary>
    /// Undo and redo of moving, resizing, changing the properties or the front-to-back order of
    /// the selected objects: clones of them and the order of all IDs before the change and, from
    /// NewState, after it, matched by ID.
    /// </summary>
    class CommandChangeState : Command
    {
        private List<DrawObject> listBefore;
        private List<DrawObject> listAfter;
        private List<int> orderBefore;
        private List<int> orderAfter;

        public CommandChangeState(GraphicsList graphicsList)
        {
            listBefore = cloneSelection(graphicsList);
            orderBefore = getOrder(graphicsList);
        }

        public void NewState(GraphicsList graphicsList)
        {
            listAfter = cloneSelection(graphicsList);
            orderAfter = getOrder(graphicsList);
        }

        private static List<int> getOrder(GraphicsList graphicsList)
        {
            List<int> order = new List<int>();
            for (int i = 0; i < graphicsList.Count; i++)
            {
                order.Add(graphicsList[i].ID);
            }
            return order;
        }

        /// <summary>
        /// Puts the objects in the recorded order, front first; a list that no longer holds the
        /// same objects is left as it is.
        /// </summary>
        private static void restoreOrder(GraphicsList list, List<int> order)
        {
            List<DrawObject> objects = new List<DrawObject>();
            foreach (int nID in order)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (nID == list[i].ID)
                    {
                        objects.Add(list[i]);
                        break;
                    }
                }
            }
            if (objects.Count != list.Count)
                return;
            list.Clear();
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                list.Add(objects[i]);
            }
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
            restoreOrder(list, orderBefore);
        }

        public override void Redo(GraphicsList list)
        {
            replaceObjects(list, listAfter);
            restoreOrder(list, orderAfter);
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
