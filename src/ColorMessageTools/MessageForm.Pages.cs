namespace ColorMessageTools
{
	public partial class MessageForm
	{
		public void setPageOnTime(decimal onTime) { }
		public void setPageOffTime(decimal offTime) { }
		public void setGraphicsScale(int nScale) { nGraphicsScale = nScale; }
	}
}
