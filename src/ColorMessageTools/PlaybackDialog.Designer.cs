namespace ColorMessageTools
{
partial class PlaybackDialog
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.GroupBox gbPlayback;
    private System.Windows.Forms.Timer pageTimer;
    private System.Windows.Forms.Button btnPlay;
    private System.Windows.Forms.Button btnStop;
    private System.Windows.Forms.Panel pnlPlayback;
    private System.Windows.Forms.Button btnSingleStep;
    private System.Windows.Forms.GroupBox gbControls;
    private System.Windows.Forms.Label lblPageNumber;
    private System.Windows.Forms.Button btnBackStep;
    private System.Windows.Forms.ToolTip toolTip1;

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybackDialog));
        this.gbPlayback = new System.Windows.Forms.GroupBox();
        this.pnlPlayback = new System.Windows.Forms.Panel();
        this.pageTimer = new System.Windows.Forms.Timer(this.components);
        this.btnPlay = new System.Windows.Forms.Button();
        this.btnStop = new System.Windows.Forms.Button();
        this.btnSingleStep = new System.Windows.Forms.Button();
        this.gbControls = new System.Windows.Forms.GroupBox();
        this.btnBackStep = new System.Windows.Forms.Button();
        this.lblPageNumber = new System.Windows.Forms.Label();
        this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
        this.gbPlayback.SuspendLayout();
        this.gbControls.SuspendLayout();
        this.SuspendLayout();
        // 
        // gbPlayback
        // 
        this.gbPlayback.Controls.Add(this.pnlPlayback);
        this.gbPlayback.Location = new System.Drawing.Point(12, 81);
        this.gbPlayback.Name = "gbPlayback";
        this.gbPlayback.Size = new System.Drawing.Size(200, 100);
        this.gbPlayback.TabIndex = 0;
        this.gbPlayback.TabStop = false;
        this.gbPlayback.Text = "Playback";
        // 
        // pnlPlayback
        // 
        this.pnlPlayback.Location = new System.Drawing.Point(6, 19);
        this.pnlPlayback.Name = "pnlPlayback";
        this.pnlPlayback.Size = new System.Drawing.Size(188, 75);
        this.pnlPlayback.TabIndex = 0;
        this.pnlPlayback.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPlayback_Paint);
        // 
        // pageTimer
        // 
        this.pageTimer.Tick += new System.EventHandler(this.pageTimer_Tick);
        // 
        // btnPlay
        // 
        this.btnPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnPlay.Image")));
        this.btnPlay.Location = new System.Drawing.Point(16, 30);
        this.btnPlay.Name = "btnPlay";
        this.btnPlay.Size = new System.Drawing.Size(52, 37);
        this.btnPlay.TabIndex = 3;
        this.btnPlay.UseVisualStyleBackColor = true;
        this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
        // 
        // btnStop
        // 
        this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
        this.btnStop.Location = new System.Drawing.Point(74, 30);
        this.btnStop.Name = "btnStop";
        this.btnStop.Size = new System.Drawing.Size(52, 37);
        this.btnStop.TabIndex = 4;
        this.btnStop.UseVisualStyleBackColor = true;
        this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
        // 
        // btnSingleStep
        // 
        this.btnSingleStep.Image = ((System.Drawing.Image)(resources.GetObject("btnSingleStep.Image")));
        this.btnSingleStep.Location = new System.Drawing.Point(187, 30);
        this.btnSingleStep.Name = "btnSingleStep";
        this.btnSingleStep.Size = new System.Drawing.Size(52, 37);
        this.btnSingleStep.TabIndex = 5;
        this.btnSingleStep.UseVisualStyleBackColor = true;
        this.btnSingleStep.Click += new System.EventHandler(this.btnSingleStep_Click);
        // 
        // gbControls
        // 
        this.gbControls.Controls.Add(this.btnBackStep);
        this.gbControls.Controls.Add(this.btnPlay);
        this.gbControls.Controls.Add(this.btnSingleStep);
        this.gbControls.Controls.Add(this.btnStop);
        this.gbControls.Location = new System.Drawing.Point(18, 202);
        this.gbControls.Name = "gbControls";
        this.gbControls.Size = new System.Drawing.Size(245, 100);
        this.gbControls.TabIndex = 6;
        this.gbControls.TabStop = false;
        this.gbControls.Text = "Controls";
        // 
        // btnBackStep
        // 
        this.btnBackStep.Image = ((System.Drawing.Image)(resources.GetObject("btnBackStep.Image")));
        this.btnBackStep.Location = new System.Drawing.Point(129, 30);
        this.btnBackStep.Name = "btnBackStep";
        this.btnBackStep.Size = new System.Drawing.Size(52, 37);
        this.btnBackStep.TabIndex = 6;
        this.btnBackStep.UseVisualStyleBackColor = true;
        this.btnBackStep.Click += new System.EventHandler(this.btnBackStep_Click);
        // 
        // lblPageNumber
        // 
        this.lblPageNumber.AutoSize = true;
        this.lblPageNumber.Location = new System.Drawing.Point(13, 32);
        this.lblPageNumber.Name = "lblPageNumber";
        this.lblPageNumber.Size = new System.Drawing.Size(32, 13);
        this.lblPageNumber.TabIndex = 1;
        this.lblPageNumber.Text = "Page";
        // 
        // PlaybackDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(328, 310);
        this.Controls.Add(this.gbControls);
        this.Controls.Add(this.lblPageNumber);
        this.Controls.Add(this.gbPlayback);
        this.Name = "PlaybackDialog";
        this.Text = "PlaybackDialog";
        this.gbPlayback.ResumeLayout(false);
        this.gbControls.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
}
