using System.Collections.Generic;

namespace ColorMessageTools
{
    class CommandCopyPaste : Command
    {
        private DrawGroup copyGroup;
        public CommandCopyPaste(DrawGroup copyGroup)
        {
            // A private clone keeps later changes to the caller's group from altering what undo
            // and redo replay.
            this.copyGroup = (DrawGroup)copyGroup.Clone();
        }
        /// <summary>
        /// Undo the copy/paste command.
        /// What the operation does is to get rid of the
        /// objects that were pasted when the redo method
        /// was invoked.
        /// </summary>
        /// <param name="list">list of graphic objects</param>
        public override void Undo(GraphicsList list)
        {
            // Each pasted object is looked up in the list and removed, in the reverse of the
            // group's order.
            for (int i = copyGroup.NObjects - 1; i >= 0; i--)
            {
                DrawObject obj = list.Find(copyGroup.getObjectByIndex(i));
                list.Remove(obj);
            }
        }
        /// <summary>
        /// Reconstruct the copy paste
        /// </summary>
        /// <param name="list">list of graphic objects</param>
        public override void Redo(GraphicsList list)
        {
            // Need to unselect objects otherwise they will get pasted on
            // top of each other.
            list.UnselectAll();
            // Pastes the group again into the list.
            MessageForm.pasteObjects(copyGroup, list);
        }
    }
}
