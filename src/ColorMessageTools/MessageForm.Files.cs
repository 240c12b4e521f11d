using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace ColorMessageTools
{
	public partial class MessageForm
	{
		private const string entryModel = "Model";
		private const string entryColors = "Colors";
		private const string entryScale = "Scale";

		/// <summary>
		/// Rebuilds the window for the saved sign model with the saved pages; the sign size is the
		/// page list's own Width and Height entries. ToolBox.docManager_LoadEvent then makes it
		/// active, shows its first page in the toolbox and gives it its DocManager.
		/// </summary>
		protected MessageForm(SerializationInfo info, StreamingContext context)
			: this(new SignModel(info.GetString(entryModel), info.GetInt32("Width"), info.GetInt32("Height"), info.GetInt32(entryColors)))
		{
			setSignIndex(Singleton.TOOLBOX.getIndexFromSignModel(signModel.Model));
			pageEditors.getByIndex(0).Dispose();
			int nOrder = 0;
			pageEditors.LoadFromStream(info, ref nOrder);
			for (int i = 0; i < pageEditors.getCount(); i++)
			{
				addPageEditor(pageEditors.getByIndex(i));
			}
			// The pages come back at scale 1 with their shapes in the display pixels they were saved in.
			pageEditors.reScale(info.GetInt32(entryScale), nGraphicsScale);
			selectedPageEditor = pageEditors.getSelectedPageEditor();
			fitToPages();
		}

		/// <summary>
		/// Writes the sign model and the pages. While the toolbox saves a template
		/// (saveOnlySelectedGraphics) only the selected shapes of the selected page are written,
		/// on a blank page of their own.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(entryModel, signModel.Model);
			info.AddValue(entryColors, signModel.Colors);
			info.AddValue(entryScale, nGraphicsScale);
			PageEditorList pages = pageEditors;
			if (Singleton.TOOLBOX.saveOnlySelectedGraphics)
			{
				pages = new PageEditorList(signModel.PixWidth, signModel.PixHeight, signModel.Colors, 1, nMessagePanelSeparator);
				PageEditor pe = pages.addPage();
				List<DrawObject> selection = new List<DrawObject>(selectedPageEditor.GraphicsList.Selection);
				selection.Reverse();
				foreach (DrawObject o in selection)
				{
					pe.GraphicsList.Add(o);
				}
			}
			pages.GetObjectData(info, context);
		}

		/// <summary>
		/// Puts copies of the toolbox's template group, where ToolTemplate moved it, on the selected
		/// page as the only selection, so CommandCreateGroup groups them; undo takes them off again.
		/// </summary>
		public void InsertTemplate()
		{
			pasteGroup(Singleton.TOOLBOX.getTemplateGroup());
		}

		partial void initializeMessageCommands()
		{
			// Closing the toolbox ends the program, so it asks first for this window's unsaved file.
			Singleton.TOOLBOX.FormClosing += (o, e) =>
			{
				if (!e.Cancel && !IsDisposed && null != docManager && !docManager.CloseDocument())
				{
					e.Cancel = true;
				}
			};
			menuMessage.DropDownItems.Add("Save Selection as &Template...", null, (o, e) =>
			{
				Singleton.TOOLBOX.saveOnlySelectedGraphics = true;
				Singleton.TOOLBOX.saveAsActiveMessage();
				Singleton.TOOLBOX.saveOnlySelectedGraphics = false;
			});
		}
	}

	/// <summary>
	/// Lets a message or template file make only what a message window saves: the window itself,
	/// enums, points, rectangles and primitives. Any other type stops the load before it is made.
	/// </summary>
	internal sealed class MessageBinder : SerializationBinder
	{
		public override Type BindToType(string szAssembly, string szType)
		{
			Type type = Type.GetType(szType + ", " + szAssembly);
			if (typeof(MessageForm) == type || typeof(Point) == type || typeof(Rectangle) == type
				|| (null != type && (type.IsEnum || type.IsPrimitive)))
			{
				return type;
			}
			throw new SerializationException("Not a message file: " + szType);
		}
	}
}
