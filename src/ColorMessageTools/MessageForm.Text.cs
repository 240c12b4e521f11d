using System;
using System.Windows.Forms;

namespace ColorMessageTools
{
	public partial class MessageForm
	{
		public void fontSelectionChanged(int nFontIndex) { changeText(t => t.setFont(nFontIndex)); }
		public void justificationSelectionChanged(int nJustification) { changeText(t => t.setJustification(nJustification)); }
		public void lineSpacingChanged(int nLineSpacing) { changeText(t => t.setLineSpacing(nLineSpacing)); }
		public void textEntryChanged(string szText) { changeText(t => t.Replace(szText)); }

		/// <summary>
		/// The keys the toolbox's text box passes on to its own editing: new line, erase and the
		/// Ctrl shortcuts.
		/// </summary>
		public bool textEntryControlKey(KeyEventArgs e)
		{
			return e.Control || Keys.Enter == e.KeyCode || Keys.Back == e.KeyCode || Keys.Delete == e.KeyCode;
		}

		public void upperCaseChanged(bool bUpperCase)
		{
			changeText(t => { t.setUpperCase(bUpperCase); t.Replace(t.getText()); });
		}

		/// <summary>
		/// The DrawText when it is the one object selected on the selected page, otherwise null.
		/// </summary>
		private DrawText getSelectedText()
		{
			if (null == selectedPageEditor || 1 != selectedPageEditor.GraphicsList.SelectionCount)
				return null;
			foreach (DrawObject o in selectedPageEditor.GraphicsList.Selection)
				return o as DrawText;
			return null;
		}

		private void changeText(Action<DrawText> change)
		{
			DrawText text = getSelectedText();
			if (bShowingSelection || null == text)
				return;
			change(text);
			selectedPageEditor.Refresh();
			selectedPageEditor.SetDirty();
		}

		/// <summary>
		/// Fills the toolbox's text panel from a selected DrawText, or disables the text entry for
		/// any other selection. Called by selectionChanged, whose bShowingSelection keeps the
		/// panel's change events from writing back.
		/// </summary>
		private void selectionChangedText()
		{
			DrawText text = getSelectedText();
			if (null == text)
			{
				Singleton.TOOLBOX.selectNonTextEntry();
				return;
			}
			Singleton.TOOLBOX.setUpperCase(text.isUpperCase());
			Singleton.TOOLBOX.setText(text.getText());
			Singleton.TOOLBOX.setFontIndex(text.getFont());
			Singleton.TOOLBOX.setJustificationIndex(text.getJustification());
			Singleton.TOOLBOX.setLineSpacing(text.getLineSpacing());
			Singleton.TOOLBOX.showTextData();
			Singleton.TOOLBOX.selectTextEntry();
		}
	}
}
