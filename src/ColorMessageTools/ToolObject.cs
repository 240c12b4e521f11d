/*
 * Shared behaviour for shape-drawing tools. A subclass's mouse-down calls AddNewObject, which
 * styles the new shape from the editor's active settings, selects it, adds it and captures the
 * mouse. Mouse-up then treats GraphicsList[0] as that shape: it normalizes it, records a
 * CommandAdd in the editor's history and releases capture.
 */
using System;
using System.Windows.Forms;

namespace ColorMessageTools
{
  internal abstract class ToolObject : Tool
  {
    private Cursor cursor;
    private ToolSelector toolSelectorInstance;

    protected Cursor Cursor
    {
      get => this.cursor;
      set => this.cursor = value;
    }

    protected ToolSelector ToolSelector
    {
      get => this.toolSelectorInstance;
      set => this.toolSelectorInstance = value;
    }

    public override void OnMouseUp(PageEditor drawArea, MouseEventArgs e)
    {
      drawArea.GraphicsList[0].Normalize();
      drawArea.AddCommandToHistory(new CommandAdd(drawArea.GraphicsList[0]));
      // The selection is kept only while the text tool is current.
      if (ToolSelector.ToolType.Text != Singleton.TOOLBOX.getCurrentTool())
        drawArea.clearSelection();
      drawArea.Capture = false;
      drawArea.Refresh();
    }

    protected void AddNewObject(PageEditor drawArea, DrawObject o)
    {
      drawArea.GraphicsList.UnselectAll();
      o.setColor(drawArea.eActiveColor);
      o.setPenWidth(drawArea.nActivePenWidth);
      o.setFilled(drawArea.bActiveFill);
      o.setBorderColor(drawArea.eBorderColor);
      o.setArrowSize(drawArea.nArrowSize);
      o.setTriangleType(drawArea.eTriangleType);
      o.Selected = true;
      drawArea.GraphicsList.Add(o);
      // Capture keeps move and up events coming to the editor while the shape is dragged out,
      // until OnMouseUp sets it back to false.
      drawArea.Capture = true;
      drawArea.Refresh();
      drawArea.SetDirty();
    }

    protected void DeleteLastObject(PageEditor drawArea)
    {
      drawArea.GraphicsList.UnselectAll();
      drawArea.GraphicsList.DeleteLastAddedObject();
    }
  }
}
