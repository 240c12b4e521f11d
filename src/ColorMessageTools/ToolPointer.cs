/*
 * The pointer tool is a three-step state machine: the press picks a mode and records the start,
 * each move acts on that mode, and the release finishes it and resets the mode to None.
 * selectMode, lastPoint, startPoint, commandChangeState and bChanged carry the gesture from one
 * call to the next, so each move and release relies on the press that came before it. An undo
 * command is built before a move or resize starts and is added to the page's history only at
 * release, and only if something changed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ColorMessageTools
{
  /// <summary>
  /// Selection tool: a click selects, a drag on an empty part of the page selects by rectangle,
  /// a drag on a selection moves it, a drag on a handle resizes, a double click on a selection
  /// opens its properties.
  /// </summary>
  internal class ToolPointer : Tool
  {
    private enum SelectionMode { None, NetSelection, Move, Size }

    private SelectionMode selectMode = SelectionMode.None;
    private DrawObject resizedObject;
    private int resizedObjectHandle;
    /// <summary>
    /// Advances only by the step actually applied, so any motion that snapToPixel drops is carried
    /// over into the next move.
    /// </summary>
    private Point lastPoint = new Point(0, 0);
    private Point startPoint = new Point(0, 0);
    private CommandChangeState commandChangeState;
    /// <summary>
    /// Set only by a resize or a move, so a plain click or a rubber band adds no undo command and
    /// does not mark the page changed.
    /// </summary>
    private bool bChanged;
    private bool bShowProperties;

    public override ToolSelector.ToolType getTypeEnum() => ToolSelector.ToolType.Pointer;

    public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e)
    {
      Point point = new Point(e.X, e.Y);
      selectMode = SelectionMode.None;
      commandChangeState = null;
      bChanged = false;

      // The properties dialog waits for the release: a modal dialog shown while the button is
      // down keeps the page from seeing the release, and Mono then counts every later click as 2.
      bShowProperties = 2 == e.Clicks && drawArea.GraphicsList.SelectionCount > 0;
      if (bShowProperties)
        return;

      // Handles of objects that are already selected are tested first, so a handle wins over the
      // body of another object under the point; a HitTest above 0 is a handle number.
      foreach (DrawObject o in drawArea.GraphicsList.Selection)
      {
        int handleNumber = o.HitTest(point);
        if (handleNumber > 0)
        {
          selectMode = SelectionMode.Size;
          resizedObject = o;
          resizedObjectHandle = handleNumber;
          // A resize acts on one object, so the rest of the selection is dropped before the state
          // is captured.
          drawArea.GraphicsList.UnselectAll();
          o.Selected = true;
          // Captures the state before the change; NewState at release adds the state after it.
          commandChangeState = new CommandChangeState(drawArea.GraphicsList);
          break;
        }
      }

      if (SelectionMode.None == selectMode)
      {
        DrawObject hit = null;
        // The first object in list order whose HitTest returns 0, a hit on its body, is taken.
        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
        {
          if (0 == drawArea.GraphicsList[i].HitTest(point))
          {
            hit = drawArea.GraphicsList[i];
            break;
          }
        }
        if (null != hit)
        {
          selectMode = SelectionMode.Move;
          // Ctrl or Shift adds the hit to the selection, and a press on an already selected object
          // keeps the whole selection so that all of it moves together.
          if (!hit.Selected && Control.ModifierKeys != Keys.Control && Control.ModifierKeys != Keys.Shift)
            drawArea.GraphicsList.UnselectAll();
          hit.Selected = true;
          commandChangeState = new CommandChangeState(drawArea.GraphicsList);
          drawArea.Cursor = Cursors.SizeAll;
        }
      }

      if (SelectionMode.None == selectMode)
      {
        drawArea.GraphicsList.UnselectAll();
        selectMode = SelectionMode.NetSelection;
      }

      lastPoint = point;
      startPoint = point;
      // Capture keeps moves and the release coming to this page even when the mouse leaves it.
      drawArea.Capture = true;
      drawArea.Refresh();
      Singleton.TOOLBOX.getActiveForm()?.selectionChanged();
    }

    public override void OnMouseMove(PageEditor drawArea, MouseEventArgs e)
    {
      Point point = new Point(e.X, e.Y);
      // With no button down, only the cursor changes: the first object in list order that has a
      // handle under the point supplies that handle's cursor.
      if (e.Button == MouseButtons.None)
      {
        Cursor cursor = null;
        for (int i = 0; i < drawArea.GraphicsList.Count && null == cursor; i++)
        {
          int n = drawArea.GraphicsList[i].HitTest(point);
          if (n > 0)
            cursor = drawArea.GraphicsList[i].GetHandleCursor(n);
        }
        drawArea.Cursor = cursor ?? Cursors.Default;
        return;
      }
      if (e.Button != MouseButtons.Left)
        return;

      int dx = LanteniaGraphics.snapToPixel(point.X - lastPoint.X);
      int dy = LanteniaGraphics.snapToPixel(point.Y - lastPoint.Y);

      switch (selectMode)
      {
        case SelectionMode.Size:
          if (null != resizedObject)
          {
            resizedObject.MoveHandleTo(new Point(LanteniaGraphics.snapToPixel(point.X), LanteniaGraphics.snapToPixel(point.Y)),
              resizedObjectHandle, Singleton.TOOLBOX.isShiftKey());
            bChanged = true;
          }
          break;
        case SelectionMode.Move:
          if (0 == dx && 0 == dy)
            return;
          foreach (DrawObject o in drawArea.GraphicsList.Selection)
            o.Move(dx, dy);
          // Moves by the snapped step rather than to the mouse point.
          lastPoint.Offset(dx, dy);
          bChanged = true;
          break;
        case SelectionMode.NetSelection:
          // Normalized, so dragging up or to the left still gives a valid rectangle.
          drawArea.NetRectangle = DrawGroup.GetNormalizedRectangle(startPoint.X, startPoint.Y, point.X, point.Y);
          break;
      }
      drawArea.Refresh();
    }

    public override void OnMouseUp(PageEditor drawArea, MouseEventArgs e)
    {
      if (bShowProperties)
      {
        bShowProperties = false;
        if (drawArea.GraphicsList.ShowPropertiesDialog(drawArea))
          drawArea.SetDirty();
        drawArea.Refresh();
        return;
      }
      if (SelectionMode.NetSelection == selectMode)
      {
        // The selection by rectangle happens once, at release; emptying the band afterwards stops
        // OnPaint from drawing it.
        drawArea.GraphicsList.SelectInRectangle(drawArea.NetRectangle);
        drawArea.NetRectangle = Rectangle.Empty;
      }
      if (null != resizedObject)
      {
        resizedObject.Normalize();
        resizedObject = null;
      }
      // A move or resize becomes one undo step holding the states before and after it.
      if (bChanged && null != commandChangeState)
      {
        commandChangeState.NewState(drawArea.GraphicsList);
        drawArea.AddCommandToHistory(commandChangeState);
        drawArea.SetDirty();
      }
      commandChangeState = null;
      selectMode = SelectionMode.None;
      drawArea.Capture = false;
      drawArea.Refresh();
      Singleton.TOOLBOX.getActiveForm()?.selectionChanged();
    }
  }
}
