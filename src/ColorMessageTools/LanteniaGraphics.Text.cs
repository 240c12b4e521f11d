using System.Drawing;

namespace ColorMessageTools
{
	public partial class LanteniaGraphics
	{
		protected void drawText(Graphics g, int nJustification, int nLineSpacing, int x, int y, string szText, int nFont, ref int nWidth, ref int nHeight)
		{
		}

		protected void drawText(byte[,] bm, int nJustification, int nLineSpacing, int x, int y, string szText, int nFont, ref int nWidth, ref int nHeight)
		{
		}
	}
}
