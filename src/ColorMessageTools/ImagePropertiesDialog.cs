/*
 * Edits the color, pen width, fill, text and font of one drawing object on a PageEditor, writing
 * each change to the object as it is made and repainting the editor. The constructor snapshots the
 * object with Clone, fills the lists, then sets every control from the object, and those
 * assignments can raise the same change handlers a user would. Text objects get the text, font and
 * upper-case controls, and other objects get pen width and fill. OK keeps what was applied, while
 * Cancel copies the snapshot's values back. With no object given, the handlers only update the
 * dialog's own color, fill and width values.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

using System.Text.RegularExpressions;
using NorviTra.NTCIP;


namespace ColorMessageTools
{
	/// <summary>
	/// Summary description for ImagePropertiesDialog.
	/// </summary>
	/// 
	//========================================================================
	class ImagePropertiesDialog : Form
	{
		public ImagePropertiesDialog(DrawObject selectedObject, PageEditor pageEditor)
			: base()
		{
			// Defaults the getters return when no object is given or no choice is made: amber,
			// filled, width 1.
			eColor = LanteniaGraphics.ColorSelection.eCOLOR_AMBER;
			bFilled = true;
			nPenWidth = 1;
			this.pageEditor = pageEditor;
			this.selectedObject = selectedObject;
			previousObjectState = null;
			if (null != selectedObject)
			{
				// The clone is the only record of the old pen width, color, fill and font; every
				// handler edits selectedObject directly, so btnCancel_Click copies these values
				// back from it.
				previousObjectState = selectedObject.Clone();
			}

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Matches checkBoxUpperCase, which the designer creates checked, so typed text is
			// upper-cased from the start.
			bUpperCase = true;
			// Must run before the combo indexes below are set, because it fills the font and
			// pen-width lists those indexes point into.
			InitControls();

			// Get current inputs
			//
			currentText = null;

			if (null != selectedObject)
			{
				// Setting the index raises cmbColor_SelectedIndexChanged, which writes the same
				// color back to the object and repaints; a color outside the six known ones gives
				// index 0, the blank entry, which the handler skips.
				cmbColor.SelectedIndex = colorToIndex(selectedObject.getColor());
				// Entry 0 is a blank, so entry n is width n; the object's width must lie between 0
				// and maxWidth for this index to exist.
				cmbPenWidth.SelectedIndex = selectedObject.getPenWidth();
				checkFilled.Checked = selectedObject.isFilled();

				// This is an exact type match, so an object of a class derived from DrawText is
				// handled as a non-text object here, although InitControls uses an is test.
				if (typeof(DrawText) == selectedObject.GetType())
				{
					currentText = (DrawText)selectedObject;
					// Kept so Cancel can restore the text after the upper-case rule has rewritten
					// it.
					previousText = currentText.getText();
				}
			}

			// Loading the text into the box below raises textBoxTextEntry_TextChanged, so with
			// upper case on, the object's text is rewritten in capitals at once, e.g. "Exit 5b"
			// becomes "EXIT 5B"; Cancel puts previousText back.
			if (null != currentText)
			{
				//Text select 
				//This selection does not expose the extra properties for text 
				//since text can not have the following proprties
				//

				lblPenWidth.Enabled = false;
				cmbPenWidth.Enabled = false;

				lblFilled.Enabled = false;
				checkFilled.Enabled = false;

				// Enable enter Text instructions
				textBoxTextEntry.Text = currentText.getText();
				lblEnterText.Enabled = true;

				// Enable Font Selection
				lblFont.Enabled = true;
				cmbFont.Enabled = true;

				lblUpperCase.Enabled = true;
				checkBoxUpperCase.Enabled = true;

				// Enable Text Entry
				textBoxTextEntry.Enabled = true;
				// Focus has no effect while the form is not yet shown, so
				// ImagePropertiesDialog_Activated sets it again.
				textBoxTextEntry.Focus();
			}
			else
			{
				// Non-text object
				// Disable Text Entry
				lblEnterText.Enabled = false;
				textBoxTextEntry.Enabled = false;

				// Disable font selection
				lblFont.Enabled = false;
				cmbFont.Enabled = false;

				lblUpperCase.Enabled = false;
				checkBoxUpperCase.Enabled = false;

				// Enable pen width selection
				lblPenWidth.Enabled = true;
				cmbPenWidth.Enabled = true;

				// Enable Fill selection
				lblFilled.Enabled = true;
				checkFilled.Enabled = true;
			}
		}


		//========================================================================
		private int colorToIndex(LanteniaGraphics.ColorSelection eColor)
		{
			// 0 is the blank first item of cmbColor and is returned for any color not listed; 1 to
			// 6 follow the designer's order Amber, White, Black, Red, Green, Blue, which
			// cmbColor_SelectedIndexChanged maps back the same way.
			int nIndex = 0;

			switch (eColor)
			{
				case LanteniaGraphics.ColorSelection.eCOLOR_AMBER:
					nIndex = 1;
					break;

				case LanteniaGraphics.ColorSelection.eCOLOR_WHITE:
					nIndex = 2;
					break;

				case LanteniaGraphics.ColorSelection.eCOLOR_BLACK:
					nIndex = 3;
					break;

				case LanteniaGraphics.ColorSelection.eCOLOR_RED:
					nIndex = 4;
					break;

				case LanteniaGraphics.ColorSelection.eCOLOR_GREEN:
					nIndex = 5;
					break;

				case LanteniaGraphics.ColorSelection.eCOLOR_BLUE:
					nIndex = 6;
					break;
			}

			return nIndex;
		}


		//========================================================================
		private void ImagePropertiesDialog_Load(object sender, EventArgs e)
		{
		}


		//========================================================================
		private void ImagePropertiesDialog_Activated(object sender, System.EventArgs e)
		{
			// Runs on each activation, so focus returns to the text box whenever the dialog comes
			// back to the front.
			if (null != currentText)
			{
				// Enable Text Entry 
				textBoxTextEntry.Focus();
			}
		}

		//========================================================================
		//========================================================================
		//========================================================================
		//========================================================================
		private void InitControls()
		{
			//Add all standard fonts
			int nFontCnt = N_Fonts.Font_GetCnt();
			// Font names are fetched for numbers 1 to the count and added in that order.
			for (int idx = 1; idx <= nFontCnt; idx++)
			{
				string sFont = N_Fonts.Font_GetName(idx);
				cmbFont.Items.Add(sFont);
			}
			// Default selection before any object font is applied; it needs at least one font in
			// the list.
			cmbFont.SelectedIndex = 0;

			// currentText is not set yet, so the text's font is read from the selected object.
			if (selectedObject is DrawText)
			{
				// The stored font value is used as a list index as it is; selecting it raises
				// comboBoxFont_SelectedIndexChanged, which does nothing yet because currentText is
				// still null.
				cmbFont.SelectedIndex = ((DrawText)selectedObject).getFont();
			}

			//Add pen width options
			cmbPenWidth.Items.Add(" ");
			// After the blank at index 0, widths 1 to maxWidth (5) occupy indexes 1 to 5, so
			// SelectedIndex equals the width.
			for (int i = 1; i <= maxWidth; i++)
			{
				cmbPenWidth.Items.Add(i.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}


		//========================================================================
		public LanteniaGraphics.ColorSelection getColor()
		{
			// The getters return the values last chosen in this dialog; they start at the
			// constructor defaults and change only through the handlers.
			return eColor;
		}


		//========================================================================
		public bool isFilled()
		{
			return bFilled;
		}


		//========================================================================
		public int getPenWidth()
		{
			return nPenWidth;
		}

		//========================================================================
		//========================================================================
		//========================================================================
		//========================================================================
		private void cmbPenWidth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 is the blank entry and keeps the previous nPenWidth, which is still written
			// to the object below; picking "3" gives index 3 and width 3.
			if (cmbPenWidth.SelectedIndex > 0)
			{
				nPenWidth = cmbPenWidth.SelectedIndex;
			}

			if (null != selectedObject)
			{
				selectedObject.setPenWidth(nPenWidth);
				// Invalidate followed by Update repaints the editor right away, so the change
				// shows while the dialog is still open.
				pageEditor.Invalidate();
				pageEditor.Update();
			}
		}

		/// <summary>
		/// Read by textBoxTextEntry_TextChanged and set only by checkBoxUpperCase_CheckedChanged.
		/// </summary>
		private bool bUpperCase;

		//========================================================================
		private void cmbColor_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LanteniaGraphics.ColorSelection comboColor = LanteniaGraphics.ColorSelection.eCOLOR_AMBER;

			// Reverse of colorToIndex. Only index 0 is skipped by the test below; any other index
			// outside 1 to 6, such as -1, keeps the amber default and applies it.
			switch (cmbColor.SelectedIndex)
			{
				case 1:
					comboColor = LanteniaGraphics.ColorSelection.eCOLOR_AMBER;
					break;

				case 2:
					comboColor = LanteniaGraphics.ColorSelection.eCOLOR_WHITE;
					break;

				case 3:
					comboColor = LanteniaGraphics.ColorSelection.eCOLOR_BLACK;
					break;

				case 4:
					comboColor = LanteniaGraphics.ColorSelection.eCOLOR_RED;
					break;

				case 5:
					comboColor = LanteniaGraphics.ColorSelection.eCOLOR_GREEN;
					break;

				case 6:
					comboColor = LanteniaGraphics.ColorSelection.eCOLOR_BLUE;
					break;
			}

			if (cmbColor.SelectedIndex != 0)
			{
				eColor = comboColor;
				if (null != selectedObject)
				{
					selectedObject.setColor(eColor);
					pageEditor.Invalidate();
					pageEditor.Update();
				}
			}
		}

		//========================================================================
		private void checkFilled_CheckedChanged(object sender, System.EventArgs e)
		{
			// Runs on every change, including the one the constructor causes when the object's
			// fill differs from the designer's checked default.
			bFilled = checkFilled.Checked;

			if (null != selectedObject)
			{
				selectedObject.setFilled(bFilled);
				pageEditor.Invalidate();
				pageEditor.Update();
			}
		}

		//========================================================================
		//========================================================================
		//========================================================================
		//========================================================================
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Changes were already applied as they were made, so OK only closes the dialog with an
			// OK result.
			DialogResult = DialogResult.OK;
		}


		//========================================================================
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Restores pen width, color and fill from the clone taken in the constructor.
			if (null != previousObjectState)
			{
				selectedObject.setPenWidth(previousObjectState.getPenWidth());
				selectedObject.setColor(previousObjectState.getColor());
				selectedObject.setFilled(previousObjectState.isFilled());
			}

			if (null != currentText)
			{
				// The original text and font come back as they were, whatever the box's case setting.
				currentText.Replace(previousText);
				// The cast requires Clone of a DrawText to return a DrawText, or it throws
				// InvalidCastException.
				currentText.setFont(((DrawText)previousObjectState).getFont());
			}
			pageEditor.Invalidate();
			pageEditor.Update();
			// Escape also clicks this button through the form's CancelButton, so the restore runs
			// then as well.
			DialogResult = DialogResult.Cancel;
		}

		//========================================================================
		private void textBoxTextEntry_TextChanged(object sender, EventArgs e)
		{
			// Each keystroke replaces the object's whole text; ToUpper uses the current culture,
			// and with upper case on, typing "ab" stores "AB" while the box still shows "ab".
			if (null != currentText)
			{
				String newText = textBoxTextEntry.Text;
				if (bUpperCase)
				{
					newText = newText.ToUpper();
				}

				currentText.Replace(newText);
				pageEditor.Invalidate();
				pageEditor.Update();
			}
		}

		//========================================================================
		private void checkBoxUpperCase_CheckedChanged(object sender, EventArgs e)
		{
			if (null != currentText)
			{
				String newText = textBoxTextEntry.Text;
				// Toggling reapplies the rule to the box's current text: turning upper case off
				// writes the box text back unchanged, which removes the capitals from the object.
				bUpperCase = checkBoxUpperCase.Checked;

				if (bUpperCase)
				{
					newText = newText.ToUpper();
				}

				currentText.Replace(newText);
				pageEditor.Invalidate();
				pageEditor.Update();
				textBoxTextEntry.Focus();
			}
		}

		//========================================================================
		private void comboBoxFont_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (null != currentText)
			{
				// The combo index is stored as the font value directly, the same value
				// InitControls uses to select it.
				currentText.setFont(cmbFont.SelectedIndex);
				pageEditor.Invalidate();
				pageEditor.Update();
				textBoxTextEntry.Focus();
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on an explicit Dispose, not from the finalizer
			// path.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblColor = new System.Windows.Forms.Label();
			this.lblPenWidth = new System.Windows.Forms.Label();
			this.cmbPenWidth = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmbColor = new System.Windows.Forms.ComboBox();
			this.checkFilled = new System.Windows.Forms.CheckBox();
			this.lblFont = new System.Windows.Forms.Label();
			this.cmbFont = new System.Windows.Forms.ComboBox();
			this.checkBoxUpperCase = new System.Windows.Forms.CheckBox();
			this.lblEnterText = new System.Windows.Forms.Label();
			this.textBoxTextEntry = new System.Windows.Forms.TextBox();
			this.lblFilled = new System.Windows.Forms.Label();
			this.lblUpperCase = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblColor
			// 
			this.lblColor.AutoSize = true;
			this.lblColor.Location = new System.Drawing.Point(29, 54);
			this.lblColor.Name = "lblColor";
			this.lblColor.Size = new System.Drawing.Size(31, 13);
			this.lblColor.TabIndex = 0;
			this.lblColor.Text = "Color";
			// 
			// lblPenWidth
			// 
			this.lblPenWidth.AutoSize = true;
			this.lblPenWidth.Location = new System.Drawing.Point(29, 13);
			this.lblPenWidth.Name = "lblPenWidth";
			this.lblPenWidth.Size = new System.Drawing.Size(57, 13);
			this.lblPenWidth.TabIndex = 3;
			this.lblPenWidth.Text = "Pen Width";
			this.lblPenWidth.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cmbPenWidth
			// 
			this.cmbPenWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPenWidth.FormattingEnabled = true;
			this.cmbPenWidth.Location = new System.Drawing.Point(101, 13);
			this.cmbPenWidth.Name = "cmbPenWidth";
			this.cmbPenWidth.Size = new System.Drawing.Size(71, 21);
			this.cmbPenWidth.TabIndex = 5;
			this.cmbPenWidth.SelectedIndexChanged += new System.EventHandler(this.cmbPenWidth_SelectedIndexChanged);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(32, 231);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 27);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(191, 231);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 27);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// cmbColor
			// 
			this.cmbColor.FormattingEnabled = true;
			this.cmbColor.Items.AddRange(new object[] {
            "",
            "Amber",
            "White",
            "Black",
            "Red",
            "Green",
            "Blue"});
			this.cmbColor.Location = new System.Drawing.Point(101, 54);
			this.cmbColor.Name = "cmbColor";
			this.cmbColor.Size = new System.Drawing.Size(121, 21);
			this.cmbColor.TabIndex = 18;
			this.cmbColor.SelectedIndexChanged += new System.EventHandler(this.cmbColor_SelectedIndexChanged);
			// 
			// checkFilled
			// 
			this.checkFilled.AutoSize = true;
			this.checkFilled.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkFilled.Checked = true;
			this.checkFilled.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkFilled.Location = new System.Drawing.Point(102, 94);
			this.checkFilled.Name = "checkFilled";
			this.checkFilled.Size = new System.Drawing.Size(15, 14);
			this.checkFilled.TabIndex = 20;
			this.checkFilled.UseVisualStyleBackColor = true;
			this.checkFilled.CheckedChanged += new System.EventHandler(this.checkFilled_CheckedChanged);
			// 
			// lblFont
			// 
			this.lblFont.AutoSize = true;
			this.lblFont.Location = new System.Drawing.Point(29, 204);
			this.lblFont.Name = "lblFont";
			this.lblFont.Size = new System.Drawing.Size(28, 13);
			this.lblFont.TabIndex = 26;
			this.lblFont.Text = "Font";
			// 
			// cmbFont
			// 
			this.cmbFont.FormattingEnabled = true;
			this.cmbFont.Location = new System.Drawing.Point(101, 196);
			this.cmbFont.Name = "cmbFont";
			this.cmbFont.Size = new System.Drawing.Size(170, 21);
			this.cmbFont.TabIndex = 25;
			this.cmbFont.SelectedIndexChanged += new System.EventHandler(this.comboBoxFont_SelectedIndexChanged);
			// 
			// checkBoxUpperCase
			// 
			this.checkBoxUpperCase.AutoSize = true;
			this.checkBoxUpperCase.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxUpperCase.Checked = true;
			this.checkBoxUpperCase.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxUpperCase.Location = new System.Drawing.Point(101, 176);
			this.checkBoxUpperCase.Name = "checkBoxUpperCase";
			this.checkBoxUpperCase.Size = new System.Drawing.Size(15, 14);
			this.checkBoxUpperCase.TabIndex = 24;
			this.checkBoxUpperCase.UseVisualStyleBackColor = true;
			this.checkBoxUpperCase.CheckedChanged += new System.EventHandler(this.checkBoxUpperCase_CheckedChanged);
			// 
			// lblEnterText
			// 
			this.lblEnterText.AutoSize = true;
			this.lblEnterText.Location = new System.Drawing.Point(29, 135);
			this.lblEnterText.Name = "lblEnterText";
			this.lblEnterText.Size = new System.Drawing.Size(56, 13);
			this.lblEnterText.TabIndex = 23;
			this.lblEnterText.Text = "Enter Text";
			// 
			// textBoxTextEntry
			// 
			this.textBoxTextEntry.Location = new System.Drawing.Point(101, 128);
			this.textBoxTextEntry.Name = "textBoxTextEntry";
			this.textBoxTextEntry.Size = new System.Drawing.Size(149, 20);
			this.textBoxTextEntry.TabIndex = 22;
			this.textBoxTextEntry.TextChanged += new System.EventHandler(this.textBoxTextEntry_TextChanged);
			// 
			// lblFilled
			// 
			this.lblFilled.AutoSize = true;
			this.lblFilled.Location = new System.Drawing.Point(32, 94);
			this.lblFilled.Name = "lblFilled";
			this.lblFilled.Size = new System.Drawing.Size(31, 13);
			this.lblFilled.TabIndex = 27;
			this.lblFilled.Text = "Filled";
			// 
			// lblUpperCase
			// 
			this.lblUpperCase.AutoSize = true;
			this.lblUpperCase.Location = new System.Drawing.Point(29, 176);
			this.lblUpperCase.Name = "lblUpperCase";
			this.lblUpperCase.Size = new System.Drawing.Size(63, 13);
			this.lblUpperCase.TabIndex = 28;
			this.lblUpperCase.Text = "Upper Case";
			// 
			// ImagePropertiesDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(288, 270);
			this.Controls.Add(this.lblUpperCase);
			this.Controls.Add(this.lblFilled);
			this.Controls.Add(this.lblFont);
			this.Controls.Add(this.cmbFont);
			this.Controls.Add(this.checkBoxUpperCase);
			this.Controls.Add(this.lblEnterText);
			this.Controls.Add(this.textBoxTextEntry);
			this.Controls.Add(this.checkFilled);
			this.Controls.Add(this.cmbColor);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.cmbPenWidth);
			this.Controls.Add(this.lblPenWidth);
			this.Controls.Add(this.lblColor);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImagePropertiesDialog";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Properties";
			this.Load += new System.EventHandler(this.ImagePropertiesDialog_Load);
			this.Activated += new System.EventHandler(this.ImagePropertiesDialog_Activated);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Data Members
		const string undefined = "??";
		private System.Windows.Forms.Label lblColor;
		private System.Windows.Forms.Label lblPenWidth;
		private System.Windows.Forms.ComboBox cmbPenWidth;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cmbColor;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set only when the selected object's exact type is DrawText; the text handlers do nothing
		/// while it is null.
		/// </summary>
		private DrawText currentText;
		private System.Windows.Forms.CheckBox checkFilled;
		private String previousText;
		DrawObject selectedObject;
		/// <summary>
		/// Clone of selectedObject taken in the constructor; null when no object was given.
		/// </summary>
		DrawObject previousObjectState;
		PageEditor pageEditor;

		/// <summary>
		/// The dialog's own choices, readable through the getters whether or not an object is
		/// selected.
		/// </summary>
		LanteniaGraphics.ColorSelection eColor;
		bool bFilled;
		int nPenWidth;
		private System.Windows.Forms.Label lblFont;
		private System.Windows.Forms.ComboBox cmbFont;
		private System.Windows.Forms.CheckBox checkBoxUpperCase;
		private System.Windows.Forms.Label lblEnterText;
		private System.Windows.Forms.TextBox textBoxTextEntry;
		private System.Windows.Forms.Label lblFilled;
		private System.Windows.Forms.Label lblUpperCase;
		/// <summary>
		/// Highest pen width offered in cmbPenWidth.
		/// </summary>
		const int maxWidth = 5;
		private static readonly Regex All_Caps_Regex = new Regex("[a-z]");
		const string ALL_CAPS_PATTERN = "[a-z]";
		#endregion
	}

}
