using System.Drawing;
using System.Windows.Forms;

namespace ColorMessageTools
{
	public partial class MessageForm
	{
		/// <summary>
		/// The cells of the page grid (10 for signs up to 48 wide, else 6): no pages past it.
		/// </summary>
		private int nMaxPages;
		private MagnificationSelector magnificationSelector;

		partial void initializePageCommands()
		{
			menuPage.DropDownItems.Add("&Add Page", null, (o, e) => addPage());
			menuPage.DropDownItems.Add("&Delete Page", null, (o, e) => deletePage());
			menuPage.DropDownItems.Add("Page &Properties...", null, (o, e) => editPageProperties());
			magnificationSelector = new MagnificationSelector();
			magnificationSelector.setMagnificationOrientationHorizontal();
			// The window is kept wide enough for the selector's row of buttons.
			Control gb = magnificationSelector.Controls["gbMagnificationHorizontal"];
			magnificationSelector.Height = gb.Bottom + gb.Top;
			MinimumSize = SizeFromClientSize(new Size(gb.Right + gb.Left, 0));
			magnificationSelector.Dock = DockStyle.Bottom;
			magnificationSelector.setMagnification(nGraphicsScale);
			magnificationSelector.setMagnificationSelectorCallback(magnificationChanged);
			Controls.Add(magnificationSelector);
		}

		private void addPage()
		{
			if (pageEditors.getCount() < nMaxPages)
			{
				PageEditor pe = pageEditors.addPage();
				addPageEditor(pe);
				setSelectedPageEditor(pe);
				fitToPages();
				pe.SetDirty();
			}
		}

		/// <summary>
		/// The pages after the selected one move up a cell; the first page is selected then.
		/// </summary>
		private void deletePage()
		{
			if (1 < pageEditors.getCount())
			{
				selectedPageEditor.SetDirty();
				setSelectedPageEditor(pageEditors.deletePage(selectedPageEditor));
				fitToPages();
			}
		}

		private void editPageProperties()
		{
			PagePropertiesDialog dlg = new PagePropertiesDialog(selectedPageEditor.getPageProperties());
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				Singleton.TOOLBOX.setPageData(pageEditors.getSelectedEditorPageNumber(), selectedPageEditor.getPageOnTime(), selectedPageEditor.getPageOffTime());
				selectedPageEditor.SetDirty();
			}
		}

		/// <summary>
		/// Called with the same value when the toolbox shows a newly selected page.
		/// </summary>
		public void setPageOnTime(decimal onTime)
		{
			if (onTime != selectedPageEditor.getPageOnTime())
			{
				selectedPageEditor.getPageProperties().PageOnTime = onTime;
				selectedPageEditor.SetDirty();
			}
		}

		public void setPageOffTime(decimal offTime)
		{
			if (offTime != selectedPageEditor.getPageOffTime())
			{
				selectedPageEditor.getPageProperties().PageOffTime = offTime;
				selectedPageEditor.SetDirty();
			}
		}

		/// <summary>
		/// The scale the form's pages and shapes are drawn at. TemplateSelectionForm sets 1 on a
		/// loaded template, whose shapes stay at the toolbox's scale like the page they go to.
		/// </summary>
		public void setGraphicsScale(int nScale)
		{
			nGraphicsScale = nScale;
		}

		/// <summary>
		/// Resizes the pages and moves their shapes to the new scale. The selector reports the
		/// scale it starts with at once: nothing changes then.
		/// </summary>
		private void magnificationChanged(int nMagnification)
		{
			if (nMagnification != nGraphicsScale)
			{
				Singleton.TOOLBOX.setGraphicsScale(nMagnification);
				pageEditors.reScale(nGraphicsScale, nMagnification);
				setGraphicsScale(nMagnification);
				fitToPages();
			}
		}
	}
}
