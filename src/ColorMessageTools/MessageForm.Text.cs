using System.Windows.Forms;

namespace ColorMessageTools
{
	public partial class MessageForm
	{
		public void fontSelectionChanged(int nFontIndex) { }
		public void justificationSelectionChanged(int nJustification) { }
		public void lineSpacingChanged(int nLineSpacing) { }
		public void textEntryChanged(string szText) { }
		public bool textEntryControlKey(KeyEventArgs e) { return false; }
		public void upperCaseChanged(bool bUpperCase) { }
	}
}
