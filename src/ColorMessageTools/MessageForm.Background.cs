using System.Drawing;
using System.Windows.Forms;

namespace ColorMessageTools
{
	public partial class MessageForm
	{
		/// <summary>
		/// Opens the background editor on the selected page; Accept puts its mapped image into the
		/// page, Cancel leaves the page as it was.
		/// </summary>
		public void backGroundEdit()
		{
			using (BackgroundEditor editor = createBackgroundEditor())
			{
				if (DialogResult.OK == editor.ShowDialog(this))
				{
					acceptBackground(editor.getMappedBitmap());
				}
			}
		}

		/// <summary>
		/// An editor sized to the sign and its colours, holding the selected page's background.
		/// </summary>
		public BackgroundEditor createBackgroundEditor()
		{
			BackgroundEditor editor = new BackgroundEditor(signModel.PixWidth, signModel.PixHeight, signModel.Colors);
			editor.setMappedImage(selectedPageEditor.getBackground());
			return editor;
		}

		public void acceptBackground(Bitmap bm)
		{
			changeBackground(bm, null);
		}

		/// <summary>
		/// Takes the selected page's background; the next page clicked receives it (PageEditor.OnMouseDown).
		/// </summary>
		public void backGroundCopy()
		{
			Bitmap bm = selectedPageEditor.getBackground();
			Cursor cursor = LanteniaGraphics.CreateCursor(bm, 0, 0, 1);
			Singleton.TOOLBOX.setCopyBackground(bm);
			Singleton.TOOLBOX.setBackGroundCopyCursor(cursor);
			pageEditors.setCursors(cursor);
		}

		/// <summary>
		/// Draws the selected page's shapes into its background and removes them as shapes.
		/// </summary>
		public void backGroundFromShapes()
		{
			changeBackground(selectedPageEditor.generateBitmap(false), new CommandDeleteAll(selectedPageEditor.GraphicsList));
		}

		private void changeBackground(Bitmap bm, Command shapesCommand)
		{
			PageEditor pe = selectedPageEditor;
			Command command = new CommandBackground(pe, bm, shapesCommand);
			command.Redo(pe.GraphicsList);
			pe.AddCommandToHistory(command);
			pe.SetDirty();
		}
	}

	/// <summary>
	/// Undo and redo of a page's new background and of the shapes that went into it.
	/// </summary>
	class CommandBackground : Command
	{
		private PageEditor pageEditor;
		private Bitmap bmBefore;
		private Bitmap bmAfter;
		private Command shapesCommand;

		public CommandBackground(PageEditor pageEditor, Bitmap bmAfter, Command shapesCommand)
		{
			this.pageEditor = pageEditor;
			this.bmBefore = pageEditor.getBackground();
			this.bmAfter = bmAfter;
			this.shapesCommand = shapesCommand;
		}

		public override void Undo(GraphicsList list)
		{
			pageEditor.setBackground(bmBefore);
			if (null != shapesCommand)
				shapesCommand.Undo(list);
		}

		public override void Redo(GraphicsList list)
		{
			pageEditor.setBackground(bmAfter);
			if (null != shapesCommand)
				shapesCommand.Redo(list);
		}
	}
}
