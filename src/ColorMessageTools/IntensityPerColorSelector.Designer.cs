namespace ColorMessageTools
{
    partial class IntensityPerColorSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbIntensityPerColor = new System.Windows.Forms.GroupBox();
            this.cmbBlueIntensity = new System.Windows.Forms.ComboBox();
            this.cmbGreenIntensity = new System.Windows.Forms.ComboBox();
            this.cmbRedIntensity = new System.Windows.Forms.ComboBox();
            this.cmbWhiteIntensity = new System.Windows.Forms.ComboBox();
            this.cmbAmberIntensity = new System.Windows.Forms.ComboBox();
            this.gbIntensityPerColor.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbIntensityPerColor
            // 
            this.gbIntensityPerColor.Controls.Add(this.cmbBlueIntensity);
            this.gbIntensityPerColor.Controls.Add(this.cmbGreenIntensity);
            this.gbIntensityPerColor.Controls.Add(this.cmbRedIntensity);
            this.gbIntensityPerColor.Controls.Add(this.cmbWhiteIntensity);
            this.gbIntensityPerColor.Controls.Add(this.cmbAmberIntensity);
            this.gbIntensityPerColor.Location = new System.Drawing.Point(3, 3);
            this.gbIntensityPerColor.Name = "gbIntensityPerColor";
            this.gbIntensityPerColor.Size = new System.Drawing.Size(274, 48);
            this.gbIntensityPerColor.TabIndex = 25;
            this.gbIntensityPerColor.TabStop = false;
            this.gbIntensityPerColor.Text = "Color Intensity";
            // 
            // cmbBlueIntensity
            // 
            this.cmbBlueIntensity.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(169)))), ((int)(((byte)(255)))));
            this.cmbBlueIntensity.FormattingEnabled = true;
            this.cmbBlueIntensity.Items.AddRange(new object[] {
            "High",
            "Med",
            "Low"});
            this.cmbBlueIntensity.Location = new System.Drawing.Point(220, 19);
            this.cmbBlueIntensity.Name = "cmbBlueIntensity";
            this.cmbBlueIntensity.Size = new System.Drawing.Size(48, 21);
            this.cmbBlueIntensity.TabIndex = 34;
            this.cmbBlueIntensity.SelectedIndexChanged += new System.EventHandler(this.cmbBlueIntensity_SelectedIndexChanged);
            // 
            // cmbGreenIntensity
            // 
            this.cmbGreenIntensity.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.cmbGreenIntensity.FormattingEnabled = true;
            this.cmbGreenIntensity.Items.AddRange(new object[] {
            "High",
            "Med",
            "Low"});
            this.cmbGreenIntensity.Location = new System.Drawing.Point(166, 19);
            this.cmbGreenIntensity.Name = "cmbGreenIntensity";
            this.cmbGreenIntensity.Size = new System.Drawing.Size(48, 21);
            this.cmbGreenIntensity.TabIndex = 33;
            this.cmbGreenIntensity.SelectedIndexChanged += new System.EventHandler(this.cmbGreenIntensity_SelectedIndexChanged);
            // 
            // cmbRedIntensity
            // 
            this.cmbRedIntensity.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(66)))), ((int)(((byte)(0)))));
            this.cmbRedIntensity.FormattingEnabled = true;
            this.cmbRedIntensity.Items.AddRange(new object[] {
            "High",
            "Med",
            "Low"});
            this.cmbRedIntensity.Location = new System.Drawing.Point(112, 19);
            this.cmbRedIntensity.Name = "cmbRedIntensity";
            this.cmbRedIntensity.Size = new System.Drawing.Size(48, 21);
            this.cmbRedIntensity.TabIndex = 32;
            this.cmbRedIntensity.SelectedIndexChanged += new System.EventHandler(this.cmbRedIntensity_SelectedIndexChanged);
            // 
            // cmbWhiteIntensity
            // 
            this.cmbWhiteIntensity.FormattingEnabled = true;
            this.cmbWhiteIntensity.Items.AddRange(new object[] {
            "High",
            "Med",
            "Low"});
            this.cmbWhiteIntensity.Location = new System.Drawing.Point(58, 19);
            this.cmbWhiteIntensity.Name = "cmbWhiteIntensity";
            this.cmbWhiteIntensity.Size = new System.Drawing.Size(48, 21);
            this.cmbWhiteIntensity.TabIndex = 31;
            this.cmbWhiteIntensity.SelectedIndexChanged += new System.EventHandler(this.cmbWhiteIntensity_SelectedIndexChanged);
            // 
            // cmbAmberIntensity
            // 
            this.cmbAmberIntensity.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(223)))), ((int)(((byte)(0)))));
            this.cmbAmberIntensity.FormattingEnabled = true;
            this.cmbAmberIntensity.Items.AddRange(new object[] {
            "High",
            "Med",
            "Low"});
            this.cmbAmberIntensity.Location = new System.Drawing.Point(4, 20);
            this.cmbAmberIntensity.Name = "cmbAmberIntensity";
            this.cmbAmberIntensity.Size = new System.Drawing.Size(48, 21);
            this.cmbAmberIntensity.TabIndex = 30;
            this.cmbAmberIntensity.SelectedIndexChanged += new System.EventHandler(this.cmbAmberIntensity_SelectedIndexChanged);
            // 
            // IntensityPerColorSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbIntensityPerColor);
            this.Name = "IntensityPerColorSelector";
            this.Size = new System.Drawing.Size(283, 57);
            this.gbIntensityPerColor.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbIntensityPerColor;
        private System.Windows.Forms.ComboBox cmbBlueIntensity;
        private System.Windows.Forms.ComboBox cmbGreenIntensity;
        private System.Windows.Forms.ComboBox cmbRedIntensity;
        private System.Windows.Forms.ComboBox cmbWhiteIntensity;
        private System.Windows.Forms.ComboBox cmbAmberIntensity;
    }
}
