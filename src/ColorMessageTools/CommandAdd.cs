/*
 * Undoable add command that keeps a clone of the new object: Undo deletes the list's last added
 * object, and Redo clears the selection and adds the stored clone again.
 */
namespace ColorMessageTools
{
    class CommandAdd : Command
    {
        private DrawObject drawObject;

        // constructor to get the DrawObject from ToolObject's onMouseDown method.
        public CommandAdd(DrawObject drawObject)
        {
            this.drawObject = drawObject.Clone();
        }

        public override void Undo(GraphicsList list)
        {
            list.DeleteLastAddedObject();
        }

        public override void Redo(GraphicsList list)
        {
            list.UnselectAll();
            list.Add(drawObject);
        }
    }
}
