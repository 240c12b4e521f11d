namespace ColorMessageTools
{
    partial class MagnificationSelector
    {
        private System.ComponentModel.IContainer components = null;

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
            this.gbMagnificationVertical = new System.Windows.Forms.GroupBox();
            this.radioButtonMagnifyVert5X = new System.Windows.Forms.RadioButton();
            this.radioButtonMagnifyVert4X = new System.Windows.Forms.RadioButton();
            this.radioButtonMagnifyVert3X = new System.Windows.Forms.RadioButton();
            this.radioButtonMagnifyVert2X = new System.Windows.Forms.RadioButton();
            this.radioButtonMagnifyVert1X = new System.Windows.Forms.RadioButton();
            this.gbMagnificationHorizontal = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonMagnifyHorz5X = new System.Windows.Forms.RadioButton();
            this.radioButtonMagnifyHorz4X = new System.Windows.Forms.RadioButton();
            this.radioButtonMagnifyHorz3X = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonMagnifyHorz2X = new System.Windows.Forms.RadioButton();
            this.radioButtonMagnifyHorz1X = new System.Windows.Forms.RadioButton();
            this.radioButtonMagnifyVert6X = new System.Windows.Forms.RadioButton();
            this.radioButtonMagnifyVert7X = new System.Windows.Forms.RadioButton();
            this.gbMagnificationVertical.SuspendLayout();
            this.gbMagnificationHorizontal.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMagnificationVertical
            // 
            this.gbMagnificationVertical.Controls.Add(this.radioButtonMagnifyVert7X);
            this.gbMagnificationVertical.Controls.Add(this.radioButtonMagnifyVert6X);
            this.gbMagnificationVertical.Controls.Add(this.radioButtonMagnifyVert5X);
            this.gbMagnificationVertical.Controls.Add(this.radioButtonMagnifyVert4X);
            this.gbMagnificationVertical.Controls.Add(this.radioButtonMagnifyVert3X);
            this.gbMagnificationVertical.Controls.Add(this.radioButtonMagnifyVert2X);
            this.gbMagnificationVertical.Controls.Add(this.radioButtonMagnifyVert1X);
            this.gbMagnificationVertical.Location = new System.Drawing.Point(3, 6);
            this.gbMagnificationVertical.Name = "gbMagnificationVertical";
            this.gbMagnificationVertical.Size = new System.Drawing.Size(84, 191);
            this.gbMagnificationVertical.TabIndex = 26;
            this.gbMagnificationVertical.TabStop = false;
            this.gbMagnificationVertical.Text = "Magnification";
            // 
            // radioButtonMagnifyVert5X
            // 
            this.radioButtonMagnifyVert5X.AutoSize = true;
            this.radioButtonMagnifyVert5X.Location = new System.Drawing.Point(25, 117);
            this.radioButtonMagnifyVert5X.Name = "radioButtonMagnifyVert5X";
            this.radioButtonMagnifyVert5X.Size = new System.Drawing.Size(38, 17);
            this.radioButtonMagnifyVert5X.TabIndex = 4;
            this.radioButtonMagnifyVert5X.TabStop = true;
            this.radioButtonMagnifyVert5X.Text = "5X";
            this.radioButtonMagnifyVert5X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyVert5X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify5X_CheckedChanged);
            // 
            // radioButtonMagnifyVert4X
            // 
            this.radioButtonMagnifyVert4X.AutoSize = true;
            this.radioButtonMagnifyVert4X.Location = new System.Drawing.Point(25, 94);
            this.radioButtonMagnifyVert4X.Name = "radioButtonMagnifyVert4X";
            this.radioButtonMagnifyVert4X.Size = new System.Drawing.Size(38, 17);
            this.radioButtonMagnifyVert4X.TabIndex = 3;
            this.radioButtonMagnifyVert4X.TabStop = true;
            this.radioButtonMagnifyVert4X.Text = "4X";
            this.radioButtonMagnifyVert4X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyVert4X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify4X_CheckedChanged);
            // 
            // radioButtonMagnifyVert3X
            // 
            this.radioButtonMagnifyVert3X.AutoSize = true;
            this.radioButtonMagnifyVert3X.Location = new System.Drawing.Point(25, 71);
            this.radioButtonMagnifyVert3X.Name = "radioButtonMagnifyVert3X";
            this.radioButtonMagnifyVert3X.Size = new System.Drawing.Size(38, 17);
            this.radioButtonMagnifyVert3X.TabIndex = 2;
            this.radioButtonMagnifyVert3X.TabStop = true;
            this.radioButtonMagnifyVert3X.Text = "3X";
            this.radioButtonMagnifyVert3X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyVert3X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify3X_CheckedChanged);
            // 
            // radioButtonMagnifyVert2X
            // 
            this.radioButtonMagnifyVert2X.AutoSize = true;
            this.radioButtonMagnifyVert2X.Location = new System.Drawing.Point(25, 48);
            this.radioButtonMagnifyVert2X.Name = "radioButtonMagnifyVert2X";
            this.radioButtonMagnifyVert2X.Size = new System.Drawing.Size(38, 17);
            this.radioButtonMagnifyVert2X.TabIndex = 1;
            this.radioButtonMagnifyVert2X.TabStop = true;
            this.radioButtonMagnifyVert2X.Text = "2X";
            this.radioButtonMagnifyVert2X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyVert2X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify2X_CheckedChanged);
            // 
            // radioButtonMagnifyVert1X
            // 
            this.radioButtonMagnifyVert1X.AutoSize = true;
            this.radioButtonMagnifyVert1X.Location = new System.Drawing.Point(25, 25);
            this.radioButtonMagnifyVert1X.Name = "radioButtonMagnifyVert1X";
            this.radioButtonMagnifyVert1X.Size = new System.Drawing.Size(38, 17);
            this.radioButtonMagnifyVert1X.TabIndex = 0;
            this.radioButtonMagnifyVert1X.TabStop = true;
            this.radioButtonMagnifyVert1X.Text = "1X";
            this.radioButtonMagnifyVert1X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyVert1X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify1X_CheckedChanged);
            // 
            // gbMagnificationHorizontal
            // 
            this.gbMagnificationHorizontal.Controls.Add(this.label5);
            this.gbMagnificationHorizontal.Controls.Add(this.label4);
            this.gbMagnificationHorizontal.Controls.Add(this.label3);
            this.gbMagnificationHorizontal.Controls.Add(this.label2);
            this.gbMagnificationHorizontal.Controls.Add(this.radioButtonMagnifyHorz5X);
            this.gbMagnificationHorizontal.Controls.Add(this.radioButtonMagnifyHorz4X);
            this.gbMagnificationHorizontal.Controls.Add(this.radioButtonMagnifyHorz3X);
            this.gbMagnificationHorizontal.Controls.Add(this.label1);
            this.gbMagnificationHorizontal.Controls.Add(this.radioButtonMagnifyHorz2X);
            this.gbMagnificationHorizontal.Controls.Add(this.radioButtonMagnifyHorz1X);
            this.gbMagnificationHorizontal.Location = new System.Drawing.Point(3, 3);
            this.gbMagnificationHorizontal.Name = "gbMagnificationHorizontal";
            this.gbMagnificationHorizontal.Size = new System.Drawing.Size(193, 72);
            this.gbMagnificationHorizontal.TabIndex = 27;
            this.gbMagnificationHorizontal.TabStop = false;
            this.gbMagnificationHorizontal.Text = "Magnification";
            this.gbMagnificationHorizontal.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(151, 39);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(20, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "5X";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(114, 39);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(20, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "4X";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(77, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "3X";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(40, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "2X";
            // 
            // radioButtonMagnifyHorz5X
            // 
            this.radioButtonMagnifyHorz5X.AutoSize = true;
            this.radioButtonMagnifyHorz5X.Location = new System.Drawing.Point(158, 23);
            this.radioButtonMagnifyHorz5X.Name = "radioButtonMagnifyHorz5X";
            this.radioButtonMagnifyHorz5X.Size = new System.Drawing.Size(14, 13);
            this.radioButtonMagnifyHorz5X.TabIndex = 6;
            this.radioButtonMagnifyHorz5X.TabStop = true;
            this.radioButtonMagnifyHorz5X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyHorz5X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify5X_CheckedChanged);
            // 
            // radioButtonMagnifyHorz4X
            // 
            this.radioButtonMagnifyHorz4X.AutoSize = true;
            this.radioButtonMagnifyHorz4X.Location = new System.Drawing.Point(120, 23);
            this.radioButtonMagnifyHorz4X.Name = "radioButtonMagnifyHorz4X";
            this.radioButtonMagnifyHorz4X.Size = new System.Drawing.Size(14, 13);
            this.radioButtonMagnifyHorz4X.TabIndex = 5;
            this.radioButtonMagnifyHorz4X.TabStop = true;
            this.radioButtonMagnifyHorz4X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyHorz4X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify4X_CheckedChanged);
            // 
            // radioButtonMagnifyHorz3X
            // 
            this.radioButtonMagnifyHorz3X.AutoSize = true;
            this.radioButtonMagnifyHorz3X.Location = new System.Drawing.Point(82, 23);
            this.radioButtonMagnifyHorz3X.Name = "radioButtonMagnifyHorz3X";
            this.radioButtonMagnifyHorz3X.Size = new System.Drawing.Size(14, 13);
            this.radioButtonMagnifyHorz3X.TabIndex = 4;
            this.radioButtonMagnifyHorz3X.TabStop = true;
            this.radioButtonMagnifyHorz3X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyHorz3X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify3X_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "1X";
            // 
            // radioButtonMagnifyHorz2X
            // 
            this.radioButtonMagnifyHorz2X.AutoSize = true;
            this.radioButtonMagnifyHorz2X.Location = new System.Drawing.Point(44, 23);
            this.radioButtonMagnifyHorz2X.Name = "radioButtonMagnifyHorz2X";
            this.radioButtonMagnifyHorz2X.Size = new System.Drawing.Size(14, 13);
            this.radioButtonMagnifyHorz2X.TabIndex = 2;
            this.radioButtonMagnifyHorz2X.TabStop = true;
            this.radioButtonMagnifyHorz2X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyHorz2X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify2X_CheckedChanged);
            // 
            // radioButtonMagnifyHorz1X
            // 
            this.radioButtonMagnifyHorz1X.AutoSize = true;
            this.radioButtonMagnifyHorz1X.Location = new System.Drawing.Point(6, 23);
            this.radioButtonMagnifyHorz1X.Name = "radioButtonMagnifyHorz1X";
            this.radioButtonMagnifyHorz1X.Size = new System.Drawing.Size(14, 13);
            this.radioButtonMagnifyHorz1X.TabIndex = 1;
            this.radioButtonMagnifyHorz1X.TabStop = true;
            this.radioButtonMagnifyHorz1X.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButtonMagnifyHorz1X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyHorz1X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify1X_CheckedChanged);
            // 
            // radioButtonMagnifyVert6X
            // 
            this.radioButtonMagnifyVert6X.AutoSize = true;
            this.radioButtonMagnifyVert6X.Location = new System.Drawing.Point(25, 140);
            this.radioButtonMagnifyVert6X.Name = "radioButtonMagnifyVert6X";
            this.radioButtonMagnifyVert6X.Size = new System.Drawing.Size(38, 17);
            this.radioButtonMagnifyVert6X.TabIndex = 5;
            this.radioButtonMagnifyVert6X.TabStop = true;
            this.radioButtonMagnifyVert6X.Text = "6X";
            this.radioButtonMagnifyVert6X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyVert6X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify6X_CheckedChanged);
            // 
            // radioButtonMagnifyVert7X
            // 
            this.radioButtonMagnifyVert7X.AutoSize = true;
            this.radioButtonMagnifyVert7X.Location = new System.Drawing.Point(25, 163);
            this.radioButtonMagnifyVert7X.Name = "radioButtonMagnifyVert7X";
            this.radioButtonMagnifyVert7X.Size = new System.Drawing.Size(38, 17);
            this.radioButtonMagnifyVert7X.TabIndex = 6;
            this.radioButtonMagnifyVert7X.TabStop = true;
            this.radioButtonMagnifyVert7X.Text = "7X";
            this.radioButtonMagnifyVert7X.UseVisualStyleBackColor = true;
            this.radioButtonMagnifyVert7X.CheckedChanged += new System.EventHandler(this.radioButtonMagnify7X_CheckedChanged);
            // 
            // MagnificationSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbMagnificationHorizontal);
            this.Controls.Add(this.gbMagnificationVertical);
            this.Name = "MagnificationSelector";
            this.Size = new System.Drawing.Size(203, 206);
            this.gbMagnificationVertical.ResumeLayout(false);
            this.gbMagnificationVertical.PerformLayout();
            this.gbMagnificationHorizontal.ResumeLayout(false);
            this.gbMagnificationHorizontal.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbMagnificationVertical;
        private System.Windows.Forms.RadioButton radioButtonMagnifyVert5X;
        private System.Windows.Forms.RadioButton radioButtonMagnifyVert4X;
        private System.Windows.Forms.RadioButton radioButtonMagnifyVert3X;
        private System.Windows.Forms.RadioButton radioButtonMagnifyVert2X;
        private System.Windows.Forms.RadioButton radioButtonMagnifyVert1X;
        private System.Windows.Forms.GroupBox gbMagnificationHorizontal;
        private System.Windows.Forms.RadioButton radioButtonMagnifyHorz2X;
        private System.Windows.Forms.RadioButton radioButtonMagnifyHorz1X;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonMagnifyHorz5X;
        private System.Windows.Forms.RadioButton radioButtonMagnifyHorz4X;
        private System.Windows.Forms.RadioButton radioButtonMagnifyHorz3X;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioButtonMagnifyVert7X;
        private System.Windows.Forms.RadioButton radioButtonMagnifyVert6X;
    }
}
