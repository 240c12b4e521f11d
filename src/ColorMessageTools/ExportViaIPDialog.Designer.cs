namespace ColorMessageTools
{
    partial class ExportViaIPDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.textBoxIPAddress = new System.Windows.Forms.TextBox();
            this.textBoxTCPPort = new System.Windows.Forms.TextBox();
            this.lbIPAddress = new System.Windows.Forms.Label();
            this.lbTCPPort = new System.Windows.Forms.Label();
            this.butCancel = new System.Windows.Forms.Button();
            this.lblMessageNumber = new System.Windows.Forms.Label();
            this.textBoxMessageNum = new System.Windows.Forms.TextBox();
            this.cbActivateMessage = new System.Windows.Forms.CheckBox();
            this.butSendMessage = new System.Windows.Forms.Button();
            this.lblConnectionStatus = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.lblMessageStatus = new System.Windows.Forms.Label();
            this.connectTimer = new System.Windows.Forms.Timer(this.components);
            this.progressBarXFer = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // textBoxIPAddress
            // 
            this.textBoxIPAddress.Location = new System.Drawing.Point(124, 12);
            this.textBoxIPAddress.Name = "textBoxIPAddress";
            this.textBoxIPAddress.Size = new System.Drawing.Size(112, 20);
            this.textBoxIPAddress.TabIndex = 0;
            this.textBoxIPAddress.TextChanged += new System.EventHandler(this.textBoxIPAddress_TextChanged);
            // 
            // textBoxTCPPort
            // 
            this.textBoxTCPPort.Location = new System.Drawing.Point(124, 38);
            this.textBoxTCPPort.Name = "textBoxTCPPort";
            this.textBoxTCPPort.Size = new System.Drawing.Size(78, 20);
            this.textBoxTCPPort.TabIndex = 1;
            this.textBoxTCPPort.TextChanged += new System.EventHandler(this.textBoxTCPPort_TextChanged);
            // 
            // lbIPAddress
            // 
            this.lbIPAddress.AutoSize = true;
            this.lbIPAddress.Location = new System.Drawing.Point(32, 19);
            this.lbIPAddress.Name = "lbIPAddress";
            this.lbIPAddress.Size = new System.Drawing.Size(58, 13);
            this.lbIPAddress.TabIndex = 2;
            this.lbIPAddress.Text = "IP Address";
            // 
            // lbTCPPort
            // 
            this.lbTCPPort.AutoSize = true;
            this.lbTCPPort.Location = new System.Drawing.Point(32, 45);
            this.lbTCPPort.Name = "lbTCPPort";
            this.lbTCPPort.Size = new System.Drawing.Size(26, 13);
            this.lbTCPPort.TabIndex = 3;
            this.lbTCPPort.Text = "Port";
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(181, 221);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(68, 33);
            this.butCancel.TabIndex = 5;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // lblMessageNumber
            // 
            this.lblMessageNumber.AutoSize = true;
            this.lblMessageNumber.Location = new System.Drawing.Point(32, 71);
            this.lblMessageNumber.Name = "lblMessageNumber";
            this.lblMessageNumber.Size = new System.Drawing.Size(90, 13);
            this.lblMessageNumber.TabIndex = 6;
            this.lblMessageNumber.Text = "Message Number";
            // 
            // textBoxMessageNum
            // 
            this.textBoxMessageNum.Location = new System.Drawing.Point(124, 64);
            this.textBoxMessageNum.MaxLength = 3;
            this.textBoxMessageNum.Name = "textBoxMessageNum";
            this.textBoxMessageNum.Size = new System.Drawing.Size(78, 20);
            this.textBoxMessageNum.TabIndex = 2;
            this.textBoxMessageNum.TextChanged += new System.EventHandler(this.textBoxMessageNum_TextChanged);
            // 
            // cbActivateMessage
            // 
            this.cbActivateMessage.AutoSize = true;
            this.cbActivateMessage.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbActivateMessage.Checked = true;
            this.cbActivateMessage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbActivateMessage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbActivateMessage.Location = new System.Drawing.Point(35, 90);
            this.cbActivateMessage.Name = "cbActivateMessage";
            this.cbActivateMessage.Size = new System.Drawing.Size(111, 17);
            this.cbActivateMessage.TabIndex = 7;
            this.cbActivateMessage.Text = "Activate Message";
            this.cbActivateMessage.UseVisualStyleBackColor = true;
            // 
            // butSendMessage
            // 
            this.butSendMessage.Location = new System.Drawing.Point(25, 221);
            this.butSendMessage.Name = "butSendMessage";
            this.butSendMessage.Size = new System.Drawing.Size(75, 33);
            this.butSendMessage.TabIndex = 8;
            this.butSendMessage.Text = "Send";
            this.butSendMessage.UseVisualStyleBackColor = true;
            this.butSendMessage.Click += new System.EventHandler(this.butSendMessage_Click);
            // 
            // lblConnectionStatus
            // 
            this.lblConnectionStatus.AutoSize = true;
            this.lblConnectionStatus.Location = new System.Drawing.Point(32, 119);
            this.lblConnectionStatus.Name = "lblConnectionStatus";
            this.lblConnectionStatus.Size = new System.Drawing.Size(61, 13);
            this.lblConnectionStatus.TabIndex = 9;
            this.lblConnectionStatus.Text = "Connection";
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.Location = new System.Drawing.Point(32, 176);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(29, 13);
            this.lblError.TabIndex = 10;
            this.lblError.Text = "Error";
            // 
            // lblMessageStatus
            // 
            this.lblMessageStatus.AutoSize = true;
            this.lblMessageStatus.Location = new System.Drawing.Point(32, 147);
            this.lblMessageStatus.Name = "lblMessageStatus";
            this.lblMessageStatus.Size = new System.Drawing.Size(50, 13);
            this.lblMessageStatus.TabIndex = 11;
            this.lblMessageStatus.Text = "Message";
            // 
            // connectTimer
            // 
            this.connectTimer.Interval = 1;
            this.connectTimer.Tick += new System.EventHandler(this.connectTimer_Tick);
            // 
            // progressBarXFer
            // 
            this.progressBarXFer.Location = new System.Drawing.Point(76, 192);
            this.progressBarXFer.Name = "progressBarXFer";
            this.progressBarXFer.Size = new System.Drawing.Size(126, 23);
            this.progressBarXFer.TabIndex = 12;
            // 
            // ExportViaIPDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.progressBarXFer);
            this.Controls.Add(this.lblMessageStatus);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.lblConnectionStatus);
            this.Controls.Add(this.butSendMessage);
            this.Controls.Add(this.cbActivateMessage);
            this.Controls.Add(this.textBoxMessageNum);
            this.Controls.Add(this.lblMessageNumber);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.lbTCPPort);
            this.Controls.Add(this.lbIPAddress);
            this.Controls.Add(this.textBoxTCPPort);
            this.Controls.Add(this.textBoxIPAddress);
            this.Name = "ExportViaIPDialog";
            this.Text = "Export Via IP";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxIPAddress;
        private System.Windows.Forms.TextBox textBoxTCPPort;
        private System.Windows.Forms.Label lbIPAddress;
        private System.Windows.Forms.Label lbTCPPort;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Label lblMessageNumber;
        private System.Windows.Forms.TextBox textBoxMessageNum;
        private System.Windows.Forms.CheckBox cbActivateMessage;
        private System.Windows.Forms.Button butSendMessage;
        private System.Windows.Forms.Label lblConnectionStatus;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Label lblMessageStatus;
        private System.Windows.Forms.Timer connectTimer;
        private System.Windows.Forms.ProgressBar progressBarXFer;
    }
}
