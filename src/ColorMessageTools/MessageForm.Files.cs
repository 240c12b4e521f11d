using System.Runtime.Serialization;

namespace ColorMessageTools
{
	public partial class MessageForm
	{
		protected MessageForm(SerializationInfo info, StreamingContext context) { }
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) { }
		public void InsertTemplate() { }
	}
}
