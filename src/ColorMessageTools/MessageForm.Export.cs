namespace ColorMessageTools
{
	public partial class MessageForm
	{
		public void exportToPipe(string szPipeName) { }
	}
}
