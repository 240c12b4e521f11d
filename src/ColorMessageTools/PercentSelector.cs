/*
 * A user control that wraps a 0 to 100 slider and reports moves through one stored callback: false
 * on every value change, true on mouse release. The percent label changes only when showScale is
 * called, so the caller must echo values back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ColorMessageTools {
  public class PercentSelector : UserControl {
    public delegate void updateScaleValue( int nScale, bool bMouseUp );

    private Label lblCurrentScale;
    private Label lblPercent2;
    private Label lblSliderControl;
    private TrackBar sliderScale;
    private IContainer components = null;
    System.Windows.Forms.ToolTip toolTip1;
    PercentSelector.updateScaleValue updFunc;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    public PercentSelector()
      : base() {
      updFunc = null;
      InitializeComponent();
      sliderScale.Maximum = 100;
      sliderScale.Minimum = 0;
      // ValueChanged fires here, but no callback is set yet, so nothing is reported.
      sliderScale.Value = 100;
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.lblCurrentScale = new System.Windows.Forms.Label();
      this.lblPercent2 = new System.Windows.Forms.Label();
      this.lblSliderControl = new System.Windows.Forms.Label();
      this.sliderScale = new System.Windows.Forms.TrackBar();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.sliderScale)).BeginInit();
      this.SuspendLayout();
            // 
            // lblCurrentScale
            // 
      this.lblCurrentScale.AutoSize = true;
      this.lblCurrentScale.Location = new System.Drawing.Point(43, 124);
      this.lblCurrentScale.Name = "lblCurrentScale";
      this.lblCurrentScale.Size = new System.Drawing.Size(36, 13);
      this.lblCurrentScale.TabIndex = 20;
      this.lblCurrentScale.Text = "100 %";
      // 
      // lblPercent2
      // 
      this.lblPercent2.AutoSize = true;
      this.lblPercent2.Location = new System.Drawing.Point(32, 93);
      this.lblPercent2.Name = "lblPercent2";
      this.lblPercent2.Size = new System.Drawing.Size(81, 13);
      this.lblPercent2.TabIndex = 19;
      this.lblPercent2.Text = "Current Percent";
      // 
      // lblSliderControl
      // 
      this.lblSliderControl.AutoSize = true;
      this.lblSliderControl.Location = new System.Drawing.Point(52, 14);
      this.lblSliderControl.Name = "lblSliderControl";
      this.lblSliderControl.Size = new System.Drawing.Size(44, 13);
      this.lblSliderControl.TabIndex = 18;
      this.lblSliderControl.Text = "Percent";
      // 
      // sliderScale
      // 
      this.sliderScale.Location = new System.Drawing.Point(23, 30);
      this.sliderScale.Name = "sliderScale";
      this.sliderScale.Size = new System.Drawing.Size(104, 45);
      this.sliderScale.TabIndex = 17;
            this.sliderScale.ValueChanged += new System.EventHandler(this.sliderScale_ValueChanged);
            this.sliderScale.MouseUp += new System.Windows.Forms.MouseEventHandler(this.sliderScale_MouseUp);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblCurrentScale);
            this.Controls.Add(this.lblPercent2);
            this.Controls.Add(this.lblSliderControl);
            this.Controls.Add(this.sliderScale);
            this.Name = "PercentSelector";
            ((System.ComponentModel.ISupportInitialize)(this.sliderScale)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    public void setLabels( string szLabel, string szToolTip1, string szToolTip2 ) {
      lblSliderControl.Text = szLabel;
      toolTip1.SetToolTip(this.sliderScale, szToolTip1);
      toolTip1.SetToolTip( lblCurrentScale, szToolTip2);
    }

    public void setMaximum( int nMax) {
      sliderScale.Maximum = nMax;
    }

    public int getMaximum() {
      return sliderScale.Maximum;
    }

    /// <summary>
    /// Only one callback is kept, so a later call replaces it and passing null stops reports.
    /// </summary>
    public void setScaleValueCallback(PercentSelector.updateScaleValue updFunc) {
      this.updFunc = updFunc;
    }

    private void sliderScale_ValueChanged(object sender, EventArgs e) {
      if (null != updFunc) {
        updFunc(sliderScale.Value, false);
      }
    }

    /// <summary>
    /// TrackBar rejects values outside Minimum to Maximum, and a change here also calls the
    /// callback with false.
    /// </summary>
    public void setValue( int nValue) {
      sliderScale.Value = nValue;
    }

    public void showScale( int nPercent) {
      lblCurrentScale.Text = nPercent.ToString() + " %";
    }

    /// <summary>
    /// Reports the current value with true even when release left it unchanged.
    /// </summary>
    private void sliderScale_MouseUp(object sender, MouseEventArgs e) {
      if (null != updFunc) {
        updFunc(sliderScale.Value, true);
      }
    }
  }
}
