namespace ColorMessageTools
{
	public partial class MessageForm
	{
		public void backGroundEdit() { }
		public void backGroundCopy() { }
		public void backGroundFromShapes() { }
	}
}
