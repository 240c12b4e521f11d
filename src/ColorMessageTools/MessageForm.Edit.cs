using System.Windows.Forms;
using static ColorMessageTools.LanteniaGraphics;

namespace ColorMessageTools
{
	public partial class MessageForm
	{
		public static void undoGroup(DrawGroup group, GraphicsList list) { }
		public static DrawGroup addGroup(GraphicsList list) { return null; }
		public static void pasteObjects(DrawGroup group, GraphicsList list) { }
		public DrawGroup CommandCreateGroup() { return null; }
		public void selectionChanged() { selectionChangedText(); }
		public void updateColorSelection(ColorSelection eColor) { }
		public void updateToolSelection(ToolSelector.ToolType eToolType) { }
		public void setArrowSize() { }
		public void setBorderColor() { }
		public void setTriangleType() { }
		public void setFilled(bool bFilled) { }
		public void setPenWidth(int nPenWidth) { }
	}
}
