/*
 * Undo and redo for grouping: it keeps a clone of the group, Undo passes it to
 * MessageForm.undoGroup, and Redo reselects the items and regroups them through
 * MessageForm.addGroup.
 */
namespace ColorMessageTools
{
    class CommandAddGroup : Command
    {
        private DrawObject drawObject;

        public CommandAddGroup(DrawObject drawObject)
        {
            this.drawObject = drawObject.Clone();
        }

        public override void Undo(GraphicsList list)
        {
            MessageForm.undoGroup((DrawGroup)drawObject, list);
        }

        public override void Redo(GraphicsList list)
        {
            list.UnselectAll();
            // Selects list items from index 0 up to the group's object count.
            for (int i = 0; i < ((DrawGroup)drawObject).NObjects; i++)
            {
                list[i].Selected = true;
            }
            MessageForm.addGroup(list);
        }

    }
}
