/*
 * Base for editor tools: each key, mouse and drop handler receives the page editor and the event
 * arguments, and does nothing unless a subclass overrides it.
 */
using System.Windows.Forms;

namespace ColorMessageTools
{
  public abstract class Tool
  {
    /// <summary>
    /// The default returns NumberOfDrawTools, and subclasses return their own type.
    /// </summary>
    public virtual ToolSelector.ToolType getTypeEnum() => ToolSelector.ToolType.NumberOfDrawTools;

    public virtual void OnKeyPress(PageEditor drawArea, KeyPressEventArgs e)
    {
    }

    public virtual void OnMouseDown(PageEditor drawArea, MouseEventArgs e)
    {
    }

    public virtual void OnMouseMove(PageEditor drawArea, MouseEventArgs e)
    {
    }

    public virtual void OnMouseUp(PageEditor drawArea, MouseEventArgs e)
    {
    }

    public virtual void OnDragDrop(PageEditor drawArea, DragEventArgs e)
    {
    }
  }
}
