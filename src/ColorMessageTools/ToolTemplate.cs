using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ColorMessageTools {
	/// <summary>
	/// Tool that places the selected template on the page
	/// </summary>
	class ToolTemplate : ColorMessageTools.ToolObject
	{
		public ToolTemplate(ColorMessageTools.ToolSelector owner) : base()
		{	
			// The cursor is loaded from an embedded resource named "Template.cur" placed beside
			// this type, so renaming or moving the class changes where it is looked up.
			Cursor = new System.Windows.Forms.Cursor(this.GetType(),"Template.cur");
			this.ToolSelector = owner;
		}

		/// <summary>
		/// Returns the tool type of this tool
		///</summary>	
		public override ToolSelector.ToolType getTypeEnum(){	
			return ToolSelector.ToolType.Template;
		} 

		/// <summary>
		/// Moves the template to the clicked point, inserts it and groups it
		///</summary>	
		public override void OnMouseDown(PageEditor drawArea, MouseEventArgs e) 
		{
			// Both coordinates are snapped before the move so the inserted template lands on the
			// page's pixel grid.
			int x = LanteniaGraphics.snapToPixel(e.X);
			int y = LanteniaGraphics.snapToPixel(e.Y);		

			// The template group must be moved before InsertTemplate runs, since the insert works
			// on the toolbox's current template group.
			Singleton.TOOLBOX.getTemplateGroup().MoveTo(x, y);
			Singleton.TOOLBOX.getActiveForm().InsertTemplate();
			Singleton.TOOLBOX.getActiveForm().CommandCreateGroup();
			
		}

    
		
		public override void OnMouseUp(PageEditor drawArea, MouseEventArgs e) 
		{
			
		}
		

		/// <summary>
		/// Shows the template cursor
		///</summary>	
		public override void OnMouseMove(PageEditor drawArea, MouseEventArgs e) 
		{
				drawArea.Cursor = Cursor;		
		}
		
	}

}
