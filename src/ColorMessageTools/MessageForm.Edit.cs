using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static ColorMessageTools.LanteniaGraphics;

namespace ColorMessageTools
{
	public partial class MessageForm
	{
		/// <summary>
		/// Set while the toolbox shows the selection's values, so its change events do not change
		/// the selection back.
		/// </summary>
		private static bool bShowingSelection;

		/// <summary>
		/// Ungrouping with undo: undo groups the same objects again, found by their IDs.
		/// </summary>
		private class CommandUngroup : Command
		{
			private DrawGroup group;

			public CommandUngroup(DrawGroup group)
			{
				this.group = group;
			}

			public override void Undo(GraphicsList list)
			{
				list.UnselectAll();
				for (int i = 0; i < group.NObjects; i++)
				{
					DrawObject o = list.Find(group.getObjectByIndex(i));
					if (null != o)
						o.Selected = true;
				}
				addGroup(list).ID = group.ID;
			}

			public override void Redo(GraphicsList list)
			{
				undoGroup(group, list);
			}
		}

		partial void initializeEditCommands()
		{
			addEditItem("&Undo", Keys.Control | Keys.Z, () => { selectedPageEditor.Undo(); selectionChanged(); });
			addEditItem("&Redo", Keys.Control | Keys.Y, () => { selectedPageEditor.Redo(); selectionChanged(); });
			menuEdit.DropDownItems.Add(new ToolStripSeparator());
			addEditItem("&Copy", Keys.Control | Keys.C, copySelection);
			addEditItem("&Paste", Keys.Control | Keys.V, () => pasteGroup(Singleton.TOOLBOX.getCopyGroup()));
			addEditItem("&Delete", Keys.Delete, () => deleteSelection(false));
			addEditItem("Delete A&ll", Keys.None, () => deleteSelection(true));
			addEditItem("Select &All", Keys.Control | Keys.A, () => { selectedPageEditor.GraphicsList.SelectAll(); selectedPageEditor.Refresh(); selectionChanged(); });
			menuEdit.DropDownItems.Add(new ToolStripSeparator());
			addEditItem("&Group", Keys.None, () => CommandCreateGroup());
			addEditItem("U&ngroup", Keys.None, ungroupSelection);
			addEditItem("Bring to &Front", Keys.None, () => moveSelection(true));
			addEditItem("Send to &Back", Keys.None, () => moveSelection(false));
			KeyDown += (o, e) => { if (Keys.Escape == e.KeyCode) updateToolSelection(ToolSelector.ToolType.Pointer); };
			// Each page, the first and those added later, starts from the toolbox's settings.
			pnlPages.ControlAdded += (o, e) => setToolSettings(e.Control as PageEditor);
		}

		private void addEditItem(string szText, Keys eShortcut, Action command)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(szText);
			item.ShortcutKeys = eShortcut;
			item.Click += (o, e) => command();
			menuEdit.DropDownItems.Add(item);
		}

		/// <summary>
		/// The toolbox may have changed its colour to one this sign has when the window became
		/// active, so the pages take its settings again.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			setPageSettings();
		}

		private static void setToolSettings(PageEditor pe)
		{
			if (null == pe)
				return;
			ToolBox toolBox = Singleton.TOOLBOX;
			pe.eActiveColor = toolBox.getSelectedColor();
			pe.nActivePenWidth = toolBox.getPenWidth();
			pe.bActiveFill = toolBox.getFilled();
			pe.eBorderColor = toolBox.getBorderColor();
			pe.nArrowSize = toolBox.getArrowSize();
			pe.eTriangleType = toolBox.getTriangleType();
		}

		private void setPageSettings()
		{
			for (int i = 0; i < pageEditors.getCount(); i++)
			{
				setToolSettings(pageEditors.getByIndex(i));
			}
		}

		/// <summary>
		/// Records a change of the selected page for undo, marks the message changed and repaints.
		/// </summary>
		private void addCommand(Command command)
		{
			selectedPageEditor.AddCommandToHistory(command);
			selectedPageEditor.SetDirty();
			selectedPageEditor.Refresh();
		}

		/// <summary>
		/// A toolbox setting: the next shapes take it, and the selected shapes change, with undo.
		/// </summary>
		private void changeSelection(Action<DrawObject> change)
		{
			setPageSettings();
			GraphicsList list = selectedPageEditor.GraphicsList;
			if (bShowingSelection || 0 == list.SelectionCount)
				return;
			CommandChangeState command = new CommandChangeState(list);
			foreach (DrawObject o in list.Selection)
			{
				change(o);
			}
			command.NewState(list);
			addCommand(command);
		}

		/// <summary>
		/// Moves the objects of the list's group with the group's ID out of it, offset by the
		/// group's offset, to the front of the list.
		/// </summary>
		public static void undoGroup(DrawGroup group, GraphicsList list)
		{
			DrawGroup g = list.Find(group) as DrawGroup;
			if (null != g)
			{
				list.Remove(g);
				pasteObjects(g, list);
			}
		}

		/// <summary>
		/// Moves the selected objects into a new group at the front of the list, back one first, so
		/// the group draws them in the same order. The group is selected and takes its first
		/// object's ID, so a group made again by redo keeps the ID later commands know it by.
		/// </summary>
		public static DrawGroup addGroup(GraphicsList list)
		{
			DrawGroup group = new DrawGroup();
			for (int i = list.Count - 1; i >= 0; i--)
			{
				DrawObject o = list[i];
				if (o.Selected)
				{
					list.RemoveAt(i);
					o.Selected = false;
					group.Add(o);
				}
			}
			if (group.NObjects > 0)
				group.ID = group.getObjectByIndex(0).ID;
			group.Selected = true;
			list.Add(group);
			return group;
		}

		/// <summary>
		/// Adds copies of the group's objects, with their IDs, moved by the group's offset and selected.
		/// The last object ends in front.
		/// </summary>
		public static void pasteObjects(DrawGroup group, GraphicsList list)
		{
			Point offset = group.getOffset();
			for (int i = 0; i < group.NObjects; i++)
			{
				DrawObject o = group.getObjectByIndex(i).Clone();
				o.Move(offset.X, offset.Y);
				o.Selected = true;
				list.Add(o);
			}
		}

		/// <summary>
		/// Groups the selection of the selected page, with undo.
		/// </summary>
		public DrawGroup CommandCreateGroup()
		{
			GraphicsList list = selectedPageEditor.GraphicsList;
			if (0 == list.SelectionCount)
				return null;
			DrawGroup group = addGroup(list);
			addCommand(new CommandAddGroup(group));
			selectionChanged();
			return group;
		}

		private void ungroupSelection()
		{
			GraphicsList list = selectedPageEditor.GraphicsList;
			List<DrawGroup> groups = new List<DrawGroup>();
			foreach (DrawObject o in list.Selection)
			{
				if (o is DrawGroup)
					groups.Add((DrawGroup)o);
			}
			foreach (DrawGroup group in groups)
			{
				undoGroup(group, list);
				addCommand(new CommandUngroup(group));
			}
			selectionChanged();
		}

		/// <summary>
		/// The toolbox keeps copies of the selected objects, back one first, for pasting on any page.
		/// </summary>
		private void copySelection()
		{
			GraphicsList list = selectedPageEditor.GraphicsList;
			if (0 == list.SelectionCount)
				return;
			DrawGroup group = new DrawGroup();
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i].Selected)
					group.Add(list[i].Clone());
			}
			Singleton.TOOLBOX.setCopyGroup(group);
		}

		/// <summary>
		/// A copy under new IDs, the objects of a group too (moved by its offset), so pasted
		/// objects never share an ID with others on the page.
		/// </summary>
		private static DrawObject copyWithNewIDs(DrawObject o)
		{
			DrawGroup group = o as DrawGroup;
			if (null == group)
			{
				DrawObject copy = o.Clone();
				copy.ID = copy.GetHashCode();
				return copy;
			}
			DrawGroup newGroup = new DrawGroup();
			for (int i = 0; i < group.NObjects; i++)
			{
				DrawObject child = copyWithNewIDs(group.getObjectByIndex(i));
				child.Move(group.getOffset().X, group.getOffset().Y);
				newGroup.Add(child);
			}
			return newGroup;
		}

		/// <summary>
		/// Pastes copies of the group's objects where they were, moved by its offset, under new IDs
		/// so undo removes only them: the copied objects, or a template (InsertTemplate).
		/// </summary>
		private void pasteGroup(DrawGroup source)
		{
			if (null == source)
				return;
			DrawGroup group = (DrawGroup)copyWithNewIDs(source);
			GraphicsList list = selectedPageEditor.GraphicsList;
			list.UnselectAll();
			pasteObjects(group, list);
			addCommand(new CommandCopyPaste(group));
			selectionChanged();
		}

		private void deleteSelection(bool bAll)
		{
			GraphicsList list = selectedPageEditor.GraphicsList;
			if (bAll && list.Count > 0)
			{
				Command command = new CommandDeleteAll(list);
				list.Clear();
				addCommand(command);
			}
			else if (!bAll && list.SelectionCount > 0)
			{
				Command command = new CommandDelete(list);
				list.DeleteSelection();
				addCommand(command);
			}
			selectionChanged();
		}

		private void moveSelection(bool bToFront)
		{
			GraphicsList list = selectedPageEditor.GraphicsList;
			CommandChangeState command = new CommandChangeState(list);
			if (bToFront ? list.MoveSelectionToFront() : list.MoveSelectionToBack())
			{
				command.NewState(list);
				addCommand(command);
			}
		}

		/// <summary>
		/// Shows the values of the first selected object in the toolbox. With nothing (or a group)
		/// selected under the pointer, the toolbox shows no data.
		/// </summary>
		public void selectionChanged()
		{
			ToolBox toolBox = Singleton.TOOLBOX;
			DrawObject o = null;
			foreach (DrawObject d in selectedPageEditor.GraphicsList.Selection)
			{
				o = d;
				break;
			}
			bShowingSelection = true;
			if (o is DrawText)
			{
				toolBox.getColorSelector().setSelectedColor(o.getColor());
			}
			else if (null == o || o is DrawGroup)
			{
				if (ToolSelector.ToolType.Pointer == toolBox.getCurrentTool())
					toolBox.showNoData();
			}
			else
			{
				toolBox.showShapeData();
				toolBox.getColorSelector().setSelectedColor(o.getColor());
				toolBox.setPenWidth(o.getPenWidth());
				toolBox.setFilled(o.isFilled());
				toolBox.setBorderColor(o.getBorderColor());
				if (o is DrawArrow)
				{
					toolBox.showArrowData();
					toolBox.setArrowSize(o.getArrowSize());
				}
				if (o is DrawTriangle)
				{
					toolBox.showTriangleData();
					toolBox.setTriangleType(o.getTriangleType());
				}
			}
			selectionChangedText();
			bShowingSelection = false;
		}

		public void updateColorSelection(ColorSelection eColor)
		{
			changeSelection(o => o.setColor(eColor));
		}

		/// <summary>
		/// Follows a tool chosen here or elsewhere (Escape, the template form): the toolbox selects
		/// it and, for a shape tool, shows the shape settings with the arrow size or triangle direction.
		/// </summary>
		public void updateToolSelection(ToolSelector.ToolType eToolType)
		{
			ToolBox toolBox = Singleton.TOOLBOX;
			toolBox.setCurrentTool(eToolType);
			switch (eToolType)
			{
				case ToolSelector.ToolType.Pointer:
				case ToolSelector.ToolType.Text:
				case ToolSelector.ToolType.Template:
					break;
				default:
					toolBox.showShapeData();
					if (ToolSelector.ToolType.Arrow == eToolType)
						toolBox.showArrowData();
					if (ToolSelector.ToolType.Triangle == eToolType)
						toolBox.showTriangleData();
					break;
			}
		}

		public void setArrowSize()
		{
			int nArrowSize = Singleton.TOOLBOX.getArrowSize();
			changeSelection(o => { if (o is DrawArrow) o.setArrowSize(nArrowSize); });
		}

		public void setBorderColor()
		{
			ColorSelection eBorder = Singleton.TOOLBOX.getBorderColor();
			changeSelection(o => o.setBorderColor(eBorder));
		}

		public void setTriangleType()
		{
			TriangleDirection eDirection = Singleton.TOOLBOX.getTriangleType();
			changeSelection(o => { if (o is DrawTriangle) o.setTriangleType(eDirection); });
		}

		public void setFilled(bool bFilled)
		{
			changeSelection(o => o.setFilled(bFilled));
		}

		public void setPenWidth(int nPenWidth)
		{
			changeSelection(o => o.setPenWidth(nPenWidth));
		}
	}
}
