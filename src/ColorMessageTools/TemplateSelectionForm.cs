/*
 * Shows a single, lazily created window listing template files (*.wgt) from a folder remembered
 * under the current user's registry key. The folder is read from the registry at construction, or
 * picked in a folder dialog whose choice is written back through saveTemplateDirectory. Each
 * refresh runs getTemplateFiles and then populate: the first lists the files and sizes
 * templateButtons to match, and the second deserializes each file, groups and centres its
 * graphics, and adds a preview button. Clicking a button hands its group to the toolbox and
 * switches the active form to the template tool.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ColorMessageTools
{
	public class TemplateSelectionForm : Form
	{
		/// <summary>
		/// Created on first access of Instance and kept for the life of the process, because user
		/// closes only hide the window.
		/// </summary>
		private static TemplateSelectionForm instance;

		private Button buttonSelectTemplateFolder;
		private FolderBrowserDialog folderBrowserDialog1;
		private FlowLayoutPanel buttonPanel;
		private IContainer components = null;

		private TemplateSelectionForm ()
		{
			InitializeComponent ();
			FormClosing += new FormClosingEventHandler (TemplateSelectionForm_FormClosing);
			RegistryKey key = Registry.CurrentUser.OpenSubKey (registryKeyName);
			if (key != null)
			{
				string path = (string) key.GetValue ("Path");
				key.Close ();
				if (path != null)
				{
					templateDirectory = path;
					refresh ();
				}
			}
			
		}

		void TemplateSelectionForm_FormClosing (object sender, FormClosingEventArgs e)
		{
			// A close started by the user is cancelled and turned into a hide, so the single
			// instance survives and can be shown again; other reasons, such as application exit,
			// proceed normally.
			if (e.CloseReason != CloseReason.UserClosing) return;
			e.Cancel = true;
			this.Hide ();
		}

		public static TemplateSelectionForm Instance
		{
			get
			{
				if (null == instance)
				{
					instance = new TemplateSelectionForm ();
				}
				return instance;
			}
		}

		public static string registryKeyName = @"Software\Lantenia\LanteniaGraphics\TemplateDir";
		private static string templateDirectory;

		public static void saveTemplateDirectory (string dir)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey (registryKeyName);
			key.SetValue ("Path",dir);
			key.Close ();
			templateDirectory = dir;
			// The registry and static field are updated even when no form exists yet, and a later
			// construction reads the saved value.
			if (instance != null)
			{
				instance.refresh ();
			}
		}

		private void selectTemplateDirectory ()
		{
			folderBrowserDialog1.Description = "Choose a Template Directory";
			folderBrowserDialog1.ShowNewFolderButton = false;
			folderBrowserDialog1.SelectedPath = templateDirectory;
			DialogResult result = folderBrowserDialog1.ShowDialog ();
			if (result == DialogResult.OK)
			{
				templateDirectory = folderBrowserDialog1.SelectedPath;
				saveTemplateDirectory (templateDirectory);
			}
		}

		private string[] templateFileNames;

		private void getTemplateFiles ()
		{
			// Any failure while listing the directory is caught, which leaves templateFileNames
			// and templateButtons as they were.
			try
			{
				if (null != templateDirectory)
				{
					// templateButtons is sized here so that loadTemplate can fill index i for each
					// file name; the two arrays must keep the same length.
					templateFileNames = Directory.GetFiles (templateDirectory, "*.wgt");
					templateButtons = new TemplateButton[templateFileNames.Length];
				}
			}
			catch (Exception)
			{
			}
		}

		public TemplateButton[] templateButtons;

		public int currentTemplate;
		
		private void populate ()
		{
			// Returning before Clear keeps the previous buttons on screen when there is no file
			// list.
			if (null == templateFileNames)
			{
				return;
			}
			buttonPanel.Controls.Clear ();
			for (int i = 0; i < templateFileNames.Length; i++)
			{
				loadTemplate (i);
			}
		}

		private void loadTemplate (int i)
		{
			MessageForm template;
			using (Stream fromStream = new FileStream (templateFileNames [i], FileMode.Open, FileAccess.Read))
			{
				IFormatter formatter = new BinaryFormatter ();
				formatter.Binder = new MessageBinder ();
				template = (MessageForm) formatter.Deserialize (fromStream);
			}
			template.setGraphicsScale (1);
			// Selecting everything and grouping it gives one DrawGroup whose Bounds cover the
			// whole template, and that group is then centred on the page.
			template.selectedPageEditor.GraphicsList.SelectAll ();
			DrawGroup group = MessageForm.addGroup (template.selectedPageEditor.GraphicsList);
			Rectangle bounds = group.Bounds;
			int tpWidth = bounds.Right - bounds.Left;
			int tpHeight = bounds.Bottom - bounds.Top;
			int pageWidth = template.selectedPageEditor.Width;
			int pageHeight = template.selectedPageEditor.Height;
			// For example, a 600 by 400 page and a 200 by 100 group give xLeft 200 and yTop 150,
			// and a group larger than the page gives negative offsets.
			int xLeft = (pageWidth - tpWidth) / 2;
			int yTop = (pageHeight - tpHeight) / 2;
			group.MoveTo (xLeft, yTop);
			Bitmap templateImage = template.selectedPageEditor.generateBitmap (false);
			templateButtons [i] = new TemplateButton ();
			templateButtons [i].Image = templateImage;
			templateButtons [i].Height = 40;
			templateButtons [i].Click += new EventHandler (templateSelected);
			templateButtons [i].DrawGroup = group;
			buttonPanel.Controls.Add (templateButtons [i]);
			
		}

		void templateSelected (object sender, EventArgs e)
		{
			Singleton.TOOLBOX.setTemplateGroup (((TemplateButton) sender).DrawGroup);
			Singleton.TOOLBOX.getActiveForm ().updateToolSelection (ToolSelector.ToolType.Template);
		}

		private void buttonSelectTemplateFolder_Click (object sender, EventArgs e)
		{
			// Clearing the list first means that if listing fails in refresh, populate sees null
			// and leaves the panel untouched; after a cancelled dialog, the old folder is listed
			// again.
			templateFileNames = null;
			selectTemplateDirectory ();
			refresh ();
		}

		public void refresh ()
		{
			getTemplateFiles ();
			populate ();
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			buttonSelectTemplateFolder = new Button ();
			folderBrowserDialog1 = new FolderBrowserDialog ();
			buttonPanel = new FlowLayoutPanel ();
			this.SuspendLayout ();
			// 
			// buttonSelectTemplateFolder
			// 
			buttonSelectTemplateFolder.Location = new Point (4, 12);
			buttonSelectTemplateFolder.Name = "buttonSelectTemplateFolder";
			buttonSelectTemplateFolder.Size = new Size (132, 23);
			buttonSelectTemplateFolder.TabIndex = 1;
			buttonSelectTemplateFolder.Text = "Select Template Folder";
			buttonSelectTemplateFolder.UseVisualStyleBackColor = true;
			buttonSelectTemplateFolder.Click += new EventHandler (buttonSelectTemplateFolder_Click);
			// 
			// buttonPanel
			// 
			buttonPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			buttonPanel.AutoScroll = true;
			buttonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonPanel.Location = new Point (4, 50);
			buttonPanel.Name = "buttonPanel";
			buttonPanel.Size = new Size (259, 200);
			buttonPanel.TabIndex = 2;
			// 
			// TemplateSelectionForm
			// 
			this.AutoScaleDimensions = new SizeF (6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size (269, 263);
			Controls.Add (buttonPanel);
			Controls.Add (buttonSelectTemplateFolder);
			Name = "TemplateSelectionForm";
			Text = "TemplateSelectionForm";
			this.ResumeLayout (false);
		}


		/// <summary>
		/// Carries the centred group built from its template file, so a click can pass it on
		/// without reloading the file.
		/// </summary>
		public class TemplateButton : Button
		{
			private DrawGroup drawGroup;

			public TemplateButton ()
			{
			}

			public DrawGroup DrawGroup
			{
				get
				{
					return drawGroup;
				}
				set
				{
					drawGroup = value;
				}
			}
		}

	}
}
