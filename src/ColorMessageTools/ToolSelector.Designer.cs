namespace ColorMessageTools
{
	partial class ToolSelector
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.RadioButton rbRectangle;
		private System.Windows.Forms.RadioButton rbEllipse;
		private System.Windows.Forms.RadioButton rbLine;
		private System.Windows.Forms.RadioButton rbPolygon;
		private System.Windows.Forms.RadioButton rbText;
		private System.Windows.Forms.RadioButton rbOctagon;
		private System.Windows.Forms.RadioButton rbDiamond;
		private System.Windows.Forms.RadioButton rbTriangle;
		private System.Windows.Forms.RadioButton rbArrow;
		private System.Windows.Forms.RadioButton rbTemplate;
		private System.Windows.Forms.RadioButton rbPointer;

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
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolSelector));
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.rbRectangle = new System.Windows.Forms.RadioButton();
			this.rbEllipse = new System.Windows.Forms.RadioButton();
			this.rbLine = new System.Windows.Forms.RadioButton();
			this.rbPolygon = new System.Windows.Forms.RadioButton();
			this.rbText = new System.Windows.Forms.RadioButton();
			this.rbOctagon = new System.Windows.Forms.RadioButton();
			this.rbDiamond = new System.Windows.Forms.RadioButton();
			this.rbTriangle = new System.Windows.Forms.RadioButton();
			this.rbArrow = new System.Windows.Forms.RadioButton();
			this.rbTemplate = new System.Windows.Forms.RadioButton();
			this.rbPointer = new System.Windows.Forms.RadioButton();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.rbRectangle);
			this.flowLayoutPanel1.Controls.Add(this.rbEllipse);
			this.flowLayoutPanel1.Controls.Add(this.rbLine);
			this.flowLayoutPanel1.Controls.Add(this.rbPolygon);
			this.flowLayoutPanel1.Controls.Add(this.rbText);
			this.flowLayoutPanel1.Controls.Add(this.rbOctagon);
			this.flowLayoutPanel1.Controls.Add(this.rbDiamond);
			this.flowLayoutPanel1.Controls.Add(this.rbTriangle);
			this.flowLayoutPanel1.Controls.Add(this.rbArrow);
			this.flowLayoutPanel1.Controls.Add(this.rbTemplate);
			this.flowLayoutPanel1.Controls.Add(this.rbPointer);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(175, 144);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// rbRectangle
			// 
			this.rbRectangle.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbRectangle.AutoSize = true;
			this.rbRectangle.Image = ((System.Drawing.Image)(resources.GetObject("rbRectangle.Image")));
			this.rbRectangle.Location = new System.Drawing.Point(3, 3);
			this.rbRectangle.Name = "rbRectangle";
			this.rbRectangle.Padding = new System.Windows.Forms.Padding(4);
			this.rbRectangle.Size = new System.Drawing.Size(37, 36);
			this.rbRectangle.TabIndex = 13;
			this.rbRectangle.TabStop = true;
			this.rbRectangle.UseVisualStyleBackColor = true;
			this.rbRectangle.Click += new System.EventHandler(this.rbRectangle_Click);
			// 
			// rbEllipse
			// 
			this.rbEllipse.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbEllipse.AutoSize = true;
			this.rbEllipse.Image = ((System.Drawing.Image)(resources.GetObject("rbEllipse.Image")));
			this.rbEllipse.Location = new System.Drawing.Point(46, 3);
			this.rbEllipse.Name = "rbEllipse";
			this.rbEllipse.Padding = new System.Windows.Forms.Padding(4);
			this.rbEllipse.Size = new System.Drawing.Size(37, 36);
			this.rbEllipse.TabIndex = 14;
			this.rbEllipse.TabStop = true;
			this.rbEllipse.UseVisualStyleBackColor = true;
			this.rbEllipse.Click += new System.EventHandler(this.rbEllipse_Click);
			// 
			// rbLine
			// 
			this.rbLine.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbLine.AutoSize = true;
			this.rbLine.Image = ((System.Drawing.Image)(resources.GetObject("rbLine.Image")));
			this.rbLine.Location = new System.Drawing.Point(89, 3);
			this.rbLine.Name = "rbLine";
			this.rbLine.Padding = new System.Windows.Forms.Padding(4);
			this.rbLine.Size = new System.Drawing.Size(37, 36);
			this.rbLine.TabIndex = 15;
			this.rbLine.TabStop = true;
			this.rbLine.UseVisualStyleBackColor = true;
			this.rbLine.Click += new System.EventHandler(this.rbLine_Click);
			// 
			// rbPolygon
			// 
			this.rbPolygon.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbPolygon.AutoSize = true;
			this.rbPolygon.Image = ((System.Drawing.Image)(resources.GetObject("rbPolygon.Image")));
			this.rbPolygon.Location = new System.Drawing.Point(132, 3);
			this.rbPolygon.Name = "rbPolygon";
			this.rbPolygon.Padding = new System.Windows.Forms.Padding(4);
			this.rbPolygon.Size = new System.Drawing.Size(37, 36);
			this.rbPolygon.TabIndex = 16;
			this.rbPolygon.TabStop = true;
			this.rbPolygon.UseVisualStyleBackColor = true;
			this.rbPolygon.Click += new System.EventHandler(this.rbPolygon_Click);
			// 
			// rbText
			// 
			this.rbText.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbText.AutoSize = true;
			this.rbText.Image = ((System.Drawing.Image)(resources.GetObject("rbText.Image")));
			this.rbText.Location = new System.Drawing.Point(3, 45);
			this.rbText.Name = "rbText";
			this.rbText.Padding = new System.Windows.Forms.Padding(4);
			this.rbText.Size = new System.Drawing.Size(37, 36);
			this.rbText.TabIndex = 17;
			this.rbText.TabStop = true;
			this.rbText.UseVisualStyleBackColor = true;
			this.rbText.Click += new System.EventHandler(this.rbText_Click);
			// 
			// rbOctagon
			// 
			this.rbOctagon.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbOctagon.AutoSize = true;
			this.rbOctagon.Image = ((System.Drawing.Image)(resources.GetObject("rbOctagon.Image")));
			this.rbOctagon.Location = new System.Drawing.Point(46, 45);
			this.rbOctagon.Name = "rbOctagon";
			this.rbOctagon.Padding = new System.Windows.Forms.Padding(4);
			this.rbOctagon.Size = new System.Drawing.Size(37, 36);
			this.rbOctagon.TabIndex = 18;
			this.rbOctagon.TabStop = true;
			this.rbOctagon.UseVisualStyleBackColor = true;
			this.rbOctagon.Click += new System.EventHandler(this.rbOctagon_Click);
			// 
			// rbDiamond
			// 
			this.rbDiamond.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbDiamond.AutoSize = true;
			this.rbDiamond.Image = ((System.Drawing.Image)(resources.GetObject("rbDiamond.Image")));
			this.rbDiamond.Location = new System.Drawing.Point(89, 45);
			this.rbDiamond.Name = "rbDiamond";
			this.rbDiamond.Padding = new System.Windows.Forms.Padding(4);
			this.rbDiamond.Size = new System.Drawing.Size(37, 36);
			this.rbDiamond.TabIndex = 19;
			this.rbDiamond.TabStop = true;
			this.rbDiamond.UseVisualStyleBackColor = true;
			this.rbDiamond.Click += new System.EventHandler(this.rbDiamond_Click);
			// 
			// rbTriangle
			// 
			this.rbTriangle.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbTriangle.AutoSize = true;
			this.rbTriangle.Image = ((System.Drawing.Image)(resources.GetObject("rbTriangle.Image")));
			this.rbTriangle.Location = new System.Drawing.Point(132, 45);
			this.rbTriangle.Name = "rbTriangle";
			this.rbTriangle.Padding = new System.Windows.Forms.Padding(4);
			this.rbTriangle.Size = new System.Drawing.Size(37, 36);
			this.rbTriangle.TabIndex = 20;
			this.rbTriangle.TabStop = true;
			this.rbTriangle.UseVisualStyleBackColor = true;
			this.rbTriangle.Click += new System.EventHandler(this.rbTriangle_Click);
			// 
			// rbArrow
			// 
			this.rbArrow.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbArrow.AutoSize = true;
			this.rbArrow.Image = ((System.Drawing.Image)(resources.GetObject("rbArrow.Image")));
			this.rbArrow.Location = new System.Drawing.Point(3, 87);
			this.rbArrow.Name = "rbArrow";
			this.rbArrow.Padding = new System.Windows.Forms.Padding(4);
			this.rbArrow.Size = new System.Drawing.Size(37, 36);
			this.rbArrow.TabIndex = 21;
			this.rbArrow.TabStop = true;
			this.rbArrow.UseVisualStyleBackColor = true;
			this.rbArrow.Click += new System.EventHandler(this.rbArrow_Click);
			// 
			// rbTemplate
			// 
			this.rbTemplate.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbTemplate.AutoSize = true;
			this.rbTemplate.Image = ((System.Drawing.Image)(resources.GetObject("rbTemplate.Image")));
			this.rbTemplate.Location = new System.Drawing.Point(46, 87);
			this.rbTemplate.Name = "rbTemplate";
			this.rbTemplate.Padding = new System.Windows.Forms.Padding(4);
			this.rbTemplate.Size = new System.Drawing.Size(38, 35);
			this.rbTemplate.TabIndex = 22;
			this.rbTemplate.TabStop = true;
			this.rbTemplate.UseVisualStyleBackColor = true;
			this.rbTemplate.Click += new System.EventHandler(this.rbTemplate_Click);
			// 
			// rbPointer
			// 
			this.rbPointer.Appearance = System.Windows.Forms.Appearance.Button;
			this.rbPointer.AutoSize = true;
			this.rbPointer.Image = ((System.Drawing.Image)(resources.GetObject("rbPointer.Image")));
			this.rbPointer.Location = new System.Drawing.Point(90, 87);
			this.rbPointer.Name = "rbPointer";
			this.rbPointer.Padding = new System.Windows.Forms.Padding(4);
			this.rbPointer.Size = new System.Drawing.Size(37, 36);
			this.rbPointer.TabIndex = 23;
			this.rbPointer.TabStop = true;
			this.rbPointer.UseVisualStyleBackColor = true;
			this.rbPointer.Click += new System.EventHandler(this.rbPointer_Click);
			// 
			// ToolSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "ToolSelector";
			this.Size = new System.Drawing.Size(178, 150);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
