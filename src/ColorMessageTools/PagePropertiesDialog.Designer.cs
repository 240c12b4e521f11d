namespace ColorMessageTools {
    partial class PagePropertiesDialog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.textBoxPageOn = new System.Windows.Forms.MaskedTextBox();
            this.textBoxPageOff = new System.Windows.Forms.MaskedTextBox();
            this.lbPageOn = new System.Windows.Forms.Label();
            this.lbPageOff = new System.Windows.Forms.Label();
            this.lbPageTimes = new System.Windows.Forms.Label();
            this.btPagePropertiesOK = new System.Windows.Forms.Button();
            this.btPagePropertiesCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxPageOn
            // 
            this.textBoxPageOn.Location = new System.Drawing.Point(79, 57);
            this.textBoxPageOn.Name = "textBoxPageOn";
            this.textBoxPageOn.Size = new System.Drawing.Size(63, 20);
            this.textBoxPageOn.TabIndex = 0;
            this.textBoxPageOn.MaskInputRejected += new System.Windows.Forms.MaskInputRejectedEventHandler(this.textBoxPageOn_MaskInputRejected);
            // 
            // textBoxPageOff
            // 
            this.textBoxPageOff.Location = new System.Drawing.Point(79, 96);
            this.textBoxPageOff.Name = "textBoxPageOff";
            this.textBoxPageOff.Size = new System.Drawing.Size(63, 20);
            this.textBoxPageOff.TabIndex = 1;
            this.textBoxPageOff.MaskInputRejected += new System.Windows.Forms.MaskInputRejectedEventHandler(this.textBoxPageOff_MaskInputRejected);
            // 
            // lbPageOn
            // 
            this.lbPageOn.AutoSize = true;
            this.lbPageOn.Location = new System.Drawing.Point(24, 60);
            this.lbPageOn.Name = "lbPageOn";
            this.lbPageOn.Size = new System.Drawing.Size(49, 13);
            this.lbPageOn.TabIndex = 2;
            this.lbPageOn.Text = "Page On";
            // 
            // lbPageOff
            // 
            this.lbPageOff.AutoSize = true;
            this.lbPageOff.Location = new System.Drawing.Point(24, 96);
            this.lbPageOff.Name = "lbPageOff";
            this.lbPageOff.Size = new System.Drawing.Size(49, 13);
            this.lbPageOff.TabIndex = 3;
            this.lbPageOff.Text = "Page Off";
            // 
            // lbPageTimes
            // 
            this.lbPageTimes.AutoSize = true;
            this.lbPageTimes.Location = new System.Drawing.Point(55, 23);
            this.lbPageTimes.Name = "lbPageTimes";
            this.lbPageTimes.Size = new System.Drawing.Size(63, 13);
            this.lbPageTimes.TabIndex = 4;
            this.lbPageTimes.Text = "Page Times";
            // 
            // btPagePropertiesOK
            // 
            this.btPagePropertiesOK.Location = new System.Drawing.Point(27, 132);
            this.btPagePropertiesOK.Name = "btPagePropertiesOK";
            this.btPagePropertiesOK.Size = new System.Drawing.Size(53, 23);
            this.btPagePropertiesOK.TabIndex = 5;
            this.btPagePropertiesOK.Text = "OK";
            this.btPagePropertiesOK.UseVisualStyleBackColor = true;
            this.btPagePropertiesOK.Click += new System.EventHandler(this.btPagePropertiesOK_Click);
            // 
            // btPagePropertiesCancel
            // 
            this.btPagePropertiesCancel.Location = new System.Drawing.Point(115, 132);
            this.btPagePropertiesCancel.Name = "btPagePropertiesCancel";
            this.btPagePropertiesCancel.Size = new System.Drawing.Size(53, 23);
            this.btPagePropertiesCancel.TabIndex = 6;
            this.btPagePropertiesCancel.Text = "Cancel";
            this.btPagePropertiesCancel.UseVisualStyleBackColor = true;
            this.btPagePropertiesCancel.Click += new System.EventHandler(this.btPagePropertiesCancel_Click);
            // 
            // PagePropertiesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(190, 174);
            this.Controls.Add(this.btPagePropertiesCancel);
            this.Controls.Add(this.btPagePropertiesOK);
            this.Controls.Add(this.lbPageTimes);
            this.Controls.Add(this.lbPageOff);
            this.Controls.Add(this.lbPageOn);
            this.Controls.Add(this.textBoxPageOff);
            this.Controls.Add(this.textBoxPageOn);
            this.Name = "PagePropertiesDialog";
            this.Text = "PagePropertiesDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MaskedTextBox textBoxPageOn;
        private System.Windows.Forms.MaskedTextBox textBoxPageOff;
        private System.Windows.Forms.Label lbPageOn;
        private System.Windows.Forms.Label lbPageOff;
        private System.Windows.Forms.Label lbPageTimes;
        private System.Windows.Forms.Button btPagePropertiesOK;
        private System.Windows.Forms.Button btPagePropertiesCancel;
    }
}
