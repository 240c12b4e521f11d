using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace ColorMessageTools
{
		public partial class ToolSelector : UserControl {
		/// <summary>
		/// These Tool Types will be the same order as the array of Tools which represents
		/// the tools that will have a radio button displayed in the ToolSelector
		/// </summary>
		public enum ToolType 
		{
			Pointer,
			Rectangle,
			Ellipse,
			Line,
			Arrow,
			Polygon,
			Text,				// Text for color messages
			ColorBar,
			Octagon,
			Diamond,
			Triangle,
			Template,
			NumberOfDrawTools
		} //enum ToolType

		public ToolBox					toolBox;
		private ToolType				eSelectedToolType;
		public delegate void			updateToolSelection(ToolType eTool);
		private updateToolSelection		updFunc;

		///
		/// Key, one place to save all of the tools.
		///
		public static Tool[] tools;	

		/// <summary>
		/// The constructor
		/// </summary> 
		public ToolSelector()
		{
			toolBox = null;
			updFunc = null;

			//
			// This is required for Windows Form Designer support
			//
			InitializeComponent();
			// The array is sized by NumberOfDrawTools and indexed by ToolType, so every enum value
			// before NumberOfDrawTools needs a slot filled below; getToolByType returns null for
			// any value left unset.
			tools = new Tool[(int)ToolType.NumberOfDrawTools];
			// The array is static, so each new ToolSelector replaces the tools shared by every
			// caller of getToolByType.
			tools[(int)ToolType.Pointer]=new ToolPointer();
			tools[(int)ToolType.Rectangle]=new ToolRectangle(); 
			tools[(int)ToolType.Ellipse]= new ToolEllipse();
			tools[(int)ToolType.Line]= new ToolLine();
			tools[(int)ToolType.Arrow]= new ToolArrow();
			tools[(int)ToolType.Polygon]= new ToolPolygon();
			tools[(int)ToolType.Octagon]= new ToolOctagon();
			tools[(int)ToolType.Diamond]= new ToolDiamond();
			tools[(int)ToolType.Triangle]= new ToolTriangle();
			tools[(int)ToolType.Text]=new ToolText();
			tools[(int)ToolType.ColorBar]=new ToolColorBar();
			// Only the template tool is given its owner, which it keeps in its ToolSelector
			// property.
			tools[(int)ToolType.Template]= new ToolTemplate(this); //adding the template class
			

			toolTip1.SetToolTip( rbDiamond, "Create diamond");
			toolTip1.SetToolTip( rbTriangle,"Create triangle");
			toolTip1.SetToolTip( rbRectangle, "Create rectangle" );
			toolTip1.SetToolTip( rbOctagon, "Create octagon" );
			toolTip1.SetToolTip( rbEllipse, "Create ellipse" );
			toolTip1.SetToolTip( rbLine, "Create line" );
			toolTip1.SetToolTip( rbArrow, "Create arrow" );
			toolTip1.SetToolTip( rbPolygon, "Create free form polygon" );
			toolTip1.SetToolTip( rbText, "Add text" );
			toolTip1.SetToolTip( rbTemplate, "Insert Template");
			updateToolSelector(ToolType.Pointer);
		} // public ToolSelector()

		/// <summary>
		/// Set the ToolBox that owns this ToolSelector
		/// </summary>
		/// <param name="owner"></param>
		public void setOwner(ToolBox owner)
		{
			toolBox = owner;
		} // public void setOwner( ToolBox owner )

		/// <summary>
		/// Given a ToolType (Rectangle, Ellipse, Line, ...)
		/// return the Tool that is associated with that type.
		/// </summary>
		/// <param name="eType"></param>
		/// <returns></returns>
		public static Tool getToolByType(ToolType eType)
		{
			// No bounds check: NumberOfDrawTools or any value outside the enum throws
			// IndexOutOfRangeException.
			return (tools[(int)eType]);
		} // public Tool getToolByType(ToolType eType)

		/// <summary>
		/// Call back to object that we call when the ToolSelector
		/// changes the update tool selection.
		/// </summary>
		/// <param name="updFunc"></param>
		public void setToolSelectorCallback(updateToolSelection updFunc) 
		{
			this.updFunc = updFunc;
		} // public void setToolSelectorCallback( updateToolSelection updFunc )

		/// <summary>
		/// Return the ToolType of the tool selected in the ToolSelector
		/// </summary>
		/// <returns></returns>
		public ToolType getSelectedToolType()
		{
			return eSelectedToolType;
		} // public ToolType getSelectedToolType()

		/// <summary>
		/// Set the ToolType, which will call the updateToolSelector routine
		/// to update what the ToolSelector has as the current tool
		/// </summary>
		/// <param name="eType"></param>
		public void setSelectedToolType( ToolType eType)
		{
			updateToolSelector(eType);
		} // public void setSelectedToolType( ToolType eType )

		/// <summary>
		/// Set the tool type, this routine updates the radio buttons
		/// and calls the callback if specified.
		/// </summary>
		/// <param name="eType"></param>
		public void updateToolSelector(ToolType eType)
		{

			// Every button is cleared first so that exactly one ends up checked whatever the
			// previous selection was.
			rbArrow.Checked = false;
			rbDiamond.Checked   = false;
			rbEllipse.Checked   = false;
			rbLine.Checked      = false;
			rbOctagon.Checked   = false;
			rbPointer.Checked   = false;
			rbPolygon.Checked   = false;
			rbRectangle.Checked = false;
			rbTemplate.Checked = false;
			rbText.Checked      = false;
			rbTriangle.Checked  = false;

			switch(eType)
			{
				case(ToolType.Arrow):
					rbArrow.Checked = true;
					break;
				case(ToolType.Diamond):
					rbDiamond.Checked   = true;
					break;
				case(ToolType.Ellipse):
					rbEllipse.Checked   = true;
					break;
				case(ToolType.Line):
					rbLine.Checked      = true;
					break;
				case(ToolType.Octagon):
					rbOctagon.Checked   = true;
					break;
				case(ToolType.Pointer):
					rbPointer.Checked   = true;
					break;
				case(ToolType.Polygon):
					rbPolygon.Checked   = true;
					break;
				case(ToolType.Rectangle):
					rbRectangle.Checked = true;
					break;
				case(ToolType.Template):
					rbTemplate.Checked = true;
					break;
				case(ToolType.Text):
					rbText.Checked      = true;
					break;
				case(ToolType.Triangle):
					rbTriangle.Checked  = true;
					break;
				// ColorBar has no radio button, so it and any unknown value fall back to the
				// pointer, and the stored type is changed to match.
				default:
					rbPointer.Checked   = true;
					eType = ToolType.Pointer;
					break;
			}	// switch(eType)
			// The stored type always matches the checked button, because the default case above
			// rewrites eType.
			eSelectedToolType = eType;

			// If anyone knows about this tool and has provided a callback
			// then let us know.  This is used specifially when someone
			// presses the escape key while a tool is selected, and wants to select
			// the pointer tool.
			if(null != updFunc)
			{
				// The callback receives the type after any fallback, so it can see Pointer when
				// another type was requested.
				updFunc(eSelectedToolType);
			}

		} // private void updateToolSelector(ToolType eType)


		#region Events
		
		//Rectanle TooSelected
		private void rbRectangle_Click(object sender, EventArgs e)
		{
			updateToolSelector(ToolType.Rectangle);
		}
		//Ellipse tool OnClick
		private void rbEllipse_Click(object sender, EventArgs e)
		{
			updateToolSelector(ToolType.Ellipse);
		}
		//Line tool OnClick
		private void rbLine_Click(object sender, EventArgs e)
		{
			updateToolSelector(ToolType.Line);
		}
		//PolyGon tool OnClick
		private void rbPolygon_Click(object sender, EventArgs e)
		{
			updateToolSelector(ToolType.Polygon);
		}
		//Text tool OnClick
		private void rbText_Click(object sender, EventArgs e)
		{
			updateToolSelector(ToolType.Text);
		}
		//Octagon tool OnClick
		private void rbOctagon_Click(object sender, EventArgs e)
		{
			updateToolSelector(ToolType.Octagon);
		}
		//Diamond tool OnClick
		private void rbDiamond_Click(object sender, EventArgs e)
		{
			updateToolSelector(ToolType.Diamond);
		}
		//Triangle tool OnClick
		private void rbTriangle_Click(object sender, EventArgs e)
		{
			updateToolSelector(ToolType.Triangle);
		}
		//Arrow tool OnClick
		private void rbArrow_Click(object sender, EventArgs e)
		{
			updateToolSelector(ToolType.Arrow);
		}
		//Template tool OnClick
		private void rbTemplate_Click(object sender, EventArgs e)
		{
			// Clicking the template button opens the selection form, then selects the pointer
			// again, so the template button never stays selected from a click. toolBox must
			// already be set through setOwner.
			toolBox.showTemplateSelectionForm();
			updateToolSelector(ToolType.Pointer);
		}
		//Pointer tool OnClick
		private void rbPointer_Click(object sender, EventArgs e)
		{
			updateToolSelector(ToolType.Pointer);
		}
		#endregion
    } // public partial class ToolSelector : UserControl
}
