/*
 * Declares a four-value triangle direction enum and a one-string delegate.
 */
namespace ColorMessageTools
{
	public enum TriangleDirection 
	{
		eDOWN,
		eUP,
		eRIGHT,
		eLEFT,
	};

	public delegate void DelagateOpenFile(string s);
}
