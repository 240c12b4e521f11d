using System;
using System.Windows.Forms;

namespace ColorMessageTools
{
	public partial class MessageForm
	{
		/// <summary>
		/// Set while the toolbox's text panel is filled from a DrawText, so the panel's change
		/// events do not write back into it.
		/// </summary>
		private bool bShowingText = false;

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
			if (bShowingText || null == text)
				return;
			change(text);
			selectedPageEditor.Refresh();
			selectedPageEditor.SetDirty();
		}

		/// <summary>
		/// Fills the toolbox's text panel from a selected DrawText, or disables the text entry for
		/// any other selection. True when a DrawText is shown.
		/// </summary>
		private bool selectionChangedText()
		{
			DrawText text = getSelectedText();
			if (null == text)
			{
				Singleton.TOOLBOX.selectNonTextEntry();
				return false;
			}
			bShowingText = true;
			Singleton.TOOLBOX.setUpperCase(text.isUpperCase());
			Singleton.TOOLBOX.setText(text.getText());
			Singleton.TOOLBOX.setFontIndex(text.getFont());
			Singleton.TOOLBOX.setJustificationIndex(text.getJustification());
			Singleton.TOOLBOX.setLineSpacing(text.getLineSpacing());
			bShowingText = false;
			Singleton.TOOLBOX.showTextData();
			Singleton.TOOLBOX.selectTextEntry();
			return true;
		}
	}
}
