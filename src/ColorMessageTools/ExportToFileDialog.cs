/*
 * Collects export options in a small modal form: whether to export as a message file, whether to
 * also save a JPEG, and a message number from 0 to 150. Pressing OK turns the number into a
 * three-digit string and closes the form; the caller then reads the three getters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ColorMessageTools
{
    public class ExportToFileDialog : Form
    {
        /// <summary>
        /// Stays null until OK is pressed, so getMessageNum returns null after Cancel.
        /// </summary>
        private String sMessageNum;
        private System.Windows.Forms.Label lblMessageNumber;
        private System.Windows.Forms.Button butMessageNumCancel;
        private System.Windows.Forms.Button butMessageNumOK;
        private System.Windows.Forms.NumericUpDown numericUpDownMessageNumber;
        private System.Windows.Forms.CheckBox cbSaveToJPEG;
        private System.Windows.Forms.CheckBox cbSaveAsCMessage;
        private System.ComponentModel.IContainer components = null;

        public ExportToFileDialog()
        {
            InitializeComponent();
            numericUpDownMessageNumber.Value = 1;
        }

        public Boolean getSaveAsCMessage()
        {
            return cbSaveAsCMessage.Checked;
        }

        public String getMessageNum()
        {
            return sMessageNum;
        }

        public Boolean getSaveAsJPEG()
        {
            return cbSaveToJPEG.Checked;
        }

        private void butMessageNumOK_Click(object sender, EventArgs e)
        {
            decimal dMessageNum = numericUpDownMessageNumber.Value;

            // Pads on the left to three digits, e.g. 7 gives "007", 42 gives "042" and 150 stays
            // "150".
            if (100 <= dMessageNum)
                sMessageNum = "";
            else if (10 <= dMessageNum)
                sMessageNum = "0";
            else
                sMessageNum = "00";
            sMessageNum += dMessageNum.ToString();
            // Setting DialogResult on a modal form closes it and is what ShowDialog returns.
            DialogResult = DialogResult.OK;
        }

        private void butMessageNumCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void cbSaveAsCMessage_CheckedChanged(object sender, EventArgs e)
        {
            // The number picker is used only for the message-file export, so it is enabled only
            // while that box is checked.
            if (cbSaveAsCMessage.Checked)
            {
                numericUpDownMessageNumber.Enabled = true;
            }
            else
            {
                numericUpDownMessageNumber.Enabled = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblMessageNumber = new System.Windows.Forms.Label();
            butMessageNumCancel = new System.Windows.Forms.Button();
            butMessageNumOK = new System.Windows.Forms.Button();
            numericUpDownMessageNumber = new System.Windows.Forms.NumericUpDown();
            cbSaveToJPEG = new System.Windows.Forms.CheckBox();
            cbSaveAsCMessage = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMessageNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessageNumber
            // 
            lblMessageNumber.AutoSize = true;
            lblMessageNumber.Location = new System.Drawing.Point(29, 38);
            lblMessageNumber.Name = "lblMessageNumber";
            lblMessageNumber.Size = new System.Drawing.Size(90, 13);
            lblMessageNumber.TabIndex = 10;
            lblMessageNumber.Text = "Message Number";
            // 
            // butMessageNumCancel
            // 
            butMessageNumCancel.Location = new System.Drawing.Point(178, 104);
            butMessageNumCancel.Name = "butMessageNumCancel";
            butMessageNumCancel.Size = new System.Drawing.Size(68, 33);
            butMessageNumCancel.TabIndex = 9;
            butMessageNumCancel.Text = "Cancel";
            butMessageNumCancel.UseVisualStyleBackColor = true;
            butMessageNumCancel.Click += new System.EventHandler(this.butMessageNumCancel_Click);
            // 
            // butMessageNumOK
            // 
            butMessageNumOK.Location = new System.Drawing.Point(31, 104);
            butMessageNumOK.Name = "butMessageNumOK";
            butMessageNumOK.Size = new System.Drawing.Size(68, 33);
            butMessageNumOK.TabIndex = 8;
            butMessageNumOK.Text = "OK";
            butMessageNumOK.UseVisualStyleBackColor = true;
            butMessageNumOK.Click += new System.EventHandler(this.butMessageNumOK_Click);
            // 
            // numericUpDownMessageNumber
            // 
            numericUpDownMessageNumber.Location = new System.Drawing.Point(137, 38);
            numericUpDownMessageNumber.Maximum = new decimal(new int[] {
            150,
            0,
            0,
            0});
            numericUpDownMessageNumber.Name = "numericUpDownMessageNumber";
            numericUpDownMessageNumber.Size = new System.Drawing.Size(109, 20);
            numericUpDownMessageNumber.TabIndex = 11;
            // 
            // cbSaveToJPEG
            // 
            cbSaveToJPEG.AutoSize = true;
            cbSaveToJPEG.CheckAlign = ContentAlignment.MiddleRight;
            cbSaveToJPEG.Location = new System.Drawing.Point(31, 68);
            cbSaveToJPEG.Name = "cbSaveToJPEG";
            cbSaveToJPEG.Size = new System.Drawing.Size(119, 17);
            cbSaveToJPEG.TabIndex = 12;
            cbSaveToJPEG.Text = "Save as JPEG too?";
            cbSaveToJPEG.UseVisualStyleBackColor = true;
            // 
            // cbSaveAsCMessage
            // 
            cbSaveAsCMessage.AutoSize = true;
            cbSaveAsCMessage.CheckAlign = ContentAlignment.MiddleRight;
            cbSaveAsCMessage.Checked = true;
            cbSaveAsCMessage.CheckState = System.Windows.Forms.CheckState.Checked;
            cbSaveAsCMessage.Location = new System.Drawing.Point(31, 12);
            cbSaveAsCMessage.Name = "cbSaveAsCMessage";
            cbSaveAsCMessage.Size = new System.Drawing.Size(119, 17);
            cbSaveAsCMessage.TabIndex = 13;
            cbSaveAsCMessage.Text = "Export as Cxxx.multi";
            cbSaveAsCMessage.UseVisualStyleBackColor = true;
            cbSaveAsCMessage.CheckedChanged += new System.EventHandler(this.cbSaveAsCMessage_CheckedChanged);
            // 
            // ExportToFileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(261, 149);
            this.Controls.Add(cbSaveAsCMessage);
            this.Controls.Add(cbSaveToJPEG);
            this.Controls.Add(numericUpDownMessageNumber);            
            this.Controls.Add(lblMessageNumber);
            this.Controls.Add(butMessageNumCancel);
            this.Controls.Add(butMessageNumOK);
            this.Name = "ExportToFileDialog";
            this.Text = "Export To File";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMessageNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
