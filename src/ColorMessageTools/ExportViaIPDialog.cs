/*
 * Sends an exported message's bytes to a sign over TCP from a small dialog, and can then activate
 * that message. The IP address, port and message number are checked on every text change, and Send
 * is enabled only while all three are valid. A click copies those inputs into fields and starts a
 * worker thread. The worker opens, sends, optionally activates and closes through
 * MessageBoard_Comm, and reports progress only by writing the two state enums and sErrorMessage. A
 * UI timer polls those enums, updates the labels and a time-based progress bar, and stops and
 * joins the worker once the connection state reaches eCOMPLETE.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

namespace ColorMessageTools
{
    public partial class ExportViaIPDialog : Form
    {
        /// <summary>
        /// The worker thread writes these states and the timer reads them. After the timer has
        /// shown a one-shot state it usually parks it at eSTATE_CHANGE_PENDING, so each label
        /// update runs once. eCLOSED leads to eCOMPLETE, which stops the timer.
        /// </summary>
        private enum MessageConnectionState
        {
            eNOT_CONNECTED,
            eCONNECTING,
            eCONNECTING_WAIT,
            eCONNECTED_OK,
            eCONNECT_FAILED,
            eCLOSED,
            eSTATE_CHANGE_PENDING,
            eCOMPLETE
        };

        /// <summary>
        /// Send and activate progress, handed from worker to timer the same way as the connection
        /// states. The timer moves eSENT_FAILED and eACTIVATE_OK to eCOMPLETE, which has no case
        /// here, so they then idle.
        /// </summary>
        private enum MessageSendState
        {
            eSENDING,
            eSENDING_WAIT,
            eSENT_OK,
            eSENT_FAILED,
            eACTIVATING,
            eACTIVATING_WAIT,
            eACTIVATE_OK,
            eACTIVATE_FAILED,
            eSTATE_CHANGE_PENDING,
            eCOMPLETE
        };
        
        /// <summary>
        /// The message body; it is turned into an array only when the worker sends it.
        /// </summary>
        private List<byte> exportedMessage;
        private MessageBoard_Comm Comm;

        /// <summary>
        /// Filled through the out parameters of each MessageBoard_Comm call on the worker, and
        /// shown by the timer in the failure states.
        /// </summary>
        string sErrorMessage;
        /// <summary>
        /// Set at click time to "C" plus three digits, for example "C007", and used both for the
        /// send and for the activation.
        /// </summary>
        string sMessageNum;
        /// <summary>
        /// These input snapshots are taken on the UI thread at click time, so the worker reads
        /// fields rather than controls.
        /// </summary>
        string sURL;
        int nPort;
        bool bActivateMessage;
        /// <summary>
        /// Timeout in milliseconds, used as the progress bar maximum.
        /// </summary>
        int nMaxXFerTime;
        /// <summary>
        /// Milliseconds from DateTime ticks, reset at the start of each connect, send or activate
        /// phase.
        /// </summary>
        long nStartedXFerTime;
        private Thread sendThread;
        MessageConnectionState eConnectState;
        MessageSendState eSendState;

        public ExportViaIPDialog(string sInitialIPAddress, int nInitialPort, List<byte> exportedMessage)
        {
            InitializeComponent();
            
            // Init Standard Fields
            textBoxIPAddress.Text = sInitialIPAddress;
            textBoxTCPPort.Text = nInitialPort.ToString();

           // Init Fields
            this.exportedMessage = exportedMessage;
            this.Comm = new MessageBoard_Comm();
            this.sErrorMessage = "";
            this.sMessageNum = "";
            this.sURL = "";
            this.nPort = 5102;
            sendThread = null;

            // Setup Messages
            progressBarXFer.Visible = false;
            // The timeout from getTimeOut is multiplied by 1000, so a timeout of 10 gives 10000,
            // which matches the millisecond clock below.
            nMaxXFerTime = Comm.getTimeOut()*1000;
            // DateTime ticks are 100 ns each, so dividing by 10000 gives milliseconds.
            nStartedXFerTime = (DateTime.Now.Ticks / 10000);
            butSendMessage.Enabled = false;

            // Close our connection
            eConnectState = MessageConnectionState.eNOT_CONNECTED;
            // With eSTATE_CHANGE_PENDING, the timer's send switch does nothing until a send
            // begins.
            eSendState = MessageSendState.eSTATE_CHANGE_PENDING;
            setConnectionStatusMessage("Not Connected");
            // The instance built above only supplies the timeout. The worker creates its own for
            // each send, and Cancel skips closing while this is null.
            Comm = null;
            setMessageStatusMessage("");
            setErrorMessage(sErrorMessage);
            // All three fields must be valid, as in the text-changed handlers; the message number
            // box starts empty, so Send waits for a slot number.
            if (validateIPAddress() && validateMessageNum() && validateTCPPort())
            {
                butSendMessage.Enabled = true;
            }
        }

        private void startConnectTimer()
        {
            connectTimer.Enabled = true;
        }

        private void setErrorMessage(string sErrorMessage)
        {
            // An empty message hides the label, but its text is still set.
            if ("" == sErrorMessage)
            {
                lblError.Visible = false;
            }
            else
            {
                lblError.Visible = true;
            }
            lblError.Text = "Error: " + sErrorMessage;
        }

        private void setConnectionStatusMessage(string sStatusMessage)
        {
            lblConnectionStatus.Text = "Connection: " + sStatusMessage;
        }

        private void setMessageStatusMessage(string sStatusMessage)
        {
            if ("" == sStatusMessage)
            {
                lblMessageStatus.Visible = false;
            }
            else
            {
                lblMessageStatus.Visible = true;
            }
            lblMessageStatus.Text = "Status: " + sStatusMessage;
        }

        private bool validateIPAddress()
        {
            bool bValidIPAddress = false;
            try
            {
                // Parse throws on malformed text, and the empty catch turns any exception into
                // false.
                IPAddress ipTemp = System.Net.IPAddress.Parse(getIPAddress());
                bValidIPAddress = true;
            }
            catch
            {
            }
            return bValidIPAddress;
        }

        private bool validateTCPPort()
        {
            bool bValidTCPPort = false;
            int nPort;

            // TryParse leaves 0 when parsing fails, so blank or non-numeric text fails the
            // positive check. Any positive integer passes.
            int.TryParse(textBoxTCPPort.Text, out nPort);
            if (0 < nPort)
            {
                bValidTCPPort = true;
            }
            return bValidTCPPort;
        }

        private bool validateMessageNum()
        {
            bool bValidMessageNum = false;
            int nMessageNum;

            int.TryParse(textBoxMessageNum.Text, out nMessageNum);
            // Accepts 1 through 150. For example, "0" and "151" fail, while "7" passes.
            if ((0 < nMessageNum) && (150 >= nMessageNum))
            {
                bValidMessageNum = true;
            }
            return bValidMessageNum;
        }

        public string getIPAddress()
        {
            return textBoxIPAddress.Text;
        }

        public int getPort()
        {
            int nPort;

            // Returns 0 when the text is not a number.
            int.TryParse(textBoxTCPPort.Text, out nPort);
            return nPort;
        }

        public string getMessageNum()
        {
            string sMessageNum = textBoxMessageNum.Text;
            // Two passes pad to three digits: "7" becomes "07" and then "007", "42" becomes "042",
            // and "150" is left unchanged.
            if (sMessageNum.Length < 3)
            {
                sMessageNum = "0" + sMessageNum;
            }
            if (sMessageNum.Length < 3)
            {
                sMessageNum = "0" + sMessageNum;
            }
            return sMessageNum;
        }

        public bool isActivateMessage()
        {
            return cbActivateMessage.Checked;
        }
        
        private void butCancel_Click(object sender, EventArgs e)
        {
            // The text becomes "Close" only after the timer has seen eCLOSED, so OK follows a
            // finished run.
            if (butCancel.Text == "Close")
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Comm stays null until a worker has started. Closing here lets Cancel drop an
                // open connection from the UI thread.
                if (null != Comm)
                {
                    string sCloseError;
                    Comm.closeSignConnection(out sCloseError);
                }
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void butSendMessage_Click(object sender, EventArgs e)
        {
            // A click while a send is still running is ignored, so that send keeps its connection.
            if (null != sendThread && sendThread.IsAlive) return;
            sURL = getIPAddress();
            nPort = getPort();
            sMessageNum = "C" + getMessageNum();
            bActivateMessage = isActivateMessage();
            butCancel.Text = "Cancel";
            setMessageStatusMessage("");
            setErrorMessage("");
            // Both states are reset so that states left from an earlier run don't drive this run's
            // labels. eNOT_CONNECTED makes the first tick show "Not Connected".
            eSendState = MessageSendState.eSTATE_CHANGE_PENDING;
            eConnectState = MessageConnectionState.eNOT_CONNECTED;
            // The timer keeps polling until the connection state reaches eCOMPLETE.
            connectTimer.Enabled = true;
            sendThread = new Thread(new ThreadStart(sendMessageThread));
            sendThread.Start();
        }

        /// <summary>
        /// These handlers enable Send while all three fields are valid and disable it otherwise.
        /// </summary>
        private void textBoxIPAddress_TextChanged(object sender, EventArgs e)
        {
            butSendMessage.Enabled = validateIPAddress() && validateMessageNum() && validateTCPPort();
        }

        private void textBoxMessageNum_TextChanged(object sender, EventArgs e)
        {
            butSendMessage.Enabled = validateIPAddress() && validateMessageNum() && validateTCPPort();
        }

        private void textBoxTCPPort_TextChanged(object sender, EventArgs e)
        {
            butSendMessage.Enabled = validateIPAddress() && validateMessageNum() && validateTCPPort();
        }

        private void connectTimer_Tick(object sender, EventArgs e)
        {
            long nNow;

            // The timer stays on; only the eCOMPLETE branch turns it off.
            connectTimer.Enabled = true;
            // The worker may change state several times between ticks, and a state it passes
            // through between two ticks is never shown.
            switch (eConnectState)
            {
                case MessageConnectionState.eNOT_CONNECTED:
                    setConnectionStatusMessage("Not Connected");
                    eConnectState = MessageConnectionState.eSTATE_CHANGE_PENDING;
                    break;
                case MessageConnectionState.eCONNECTING:
                    setConnectionStatusMessage("Connecting to " + getIPAddress() + ":" + getPort().ToString());
                    eConnectState = MessageConnectionState.eCONNECTING_WAIT;
                    progressBarXFer.Visible = true;
                    progressBarXFer.Value = 0;
                    progressBarXFer.Maximum = nMaxXFerTime;
                    nStartedXFerTime = (DateTime.Now.Ticks / 10000);
                    break;
                case MessageConnectionState.eCONNECTING_WAIT:
                    // Elapsed milliseconds since connecting, capped at Maximum because setting a
                    // ProgressBar Value above its Maximum throws.
                    nNow = ((DateTime.Now.Ticks / 10000) - nStartedXFerTime);
                    if (nNow > progressBarXFer.Maximum)
                    {
                        nNow = progressBarXFer.Maximum;
                    }
                    progressBarXFer.Value = (int)nNow;
                    break;
                case MessageConnectionState.eCONNECTED_OK:
                    setConnectionStatusMessage("Connected to " + getIPAddress() + ":" + getPort().ToString());
                    eConnectState = MessageConnectionState.eSTATE_CHANGE_PENDING;
                    progressBarXFer.Visible = false;
                    break;
                case MessageConnectionState.eCONNECT_FAILED:
                    setConnectionStatusMessage("Connection to " + getIPAddress() + ":" + getPort().ToString() + " Failed");
                    setErrorMessage(sErrorMessage);
                    progressBarXFer.Visible = false;
                    eConnectState = MessageConnectionState.eSTATE_CHANGE_PENDING;
                    break;
                // After the worker closes the connection, Cancel becomes Close and Send is
                // disabled.
                case MessageConnectionState.eCLOSED:
                    setConnectionStatusMessage("Connection closed");
                    butCancel.Text = "Close";
                    eConnectState = MessageConnectionState.eCOMPLETE;
                    progressBarXFer.Visible = false;
                    butSendMessage.Enabled = false;
                    break;
                case MessageConnectionState.eSTATE_CHANGE_PENDING:
                    break;
                case MessageConnectionState.eCOMPLETE:
                    connectTimer.Enabled = false;
                    // Join returns promptly here, since eCLOSED is the worker's last write before
                    // it returns.
                    if (null != sendThread)
                    {
                        sendThread.Join();
                    }
                    break;
            }

            // Runs on the same tick, after the connection switch.
            switch (eSendState)
            {
                case MessageSendState.eSENDING:
                    setMessageStatusMessage("Sending Message " + sMessageNum);
                    eSendState = MessageSendState.eSENDING_WAIT;
                    progressBarXFer.Visible = true;
                    progressBarXFer.Value = 0;
                    progressBarXFer.Maximum = this.nMaxXFerTime;
                    // Restarts the millisecond clock, so the bar measures this phase only.
                    nStartedXFerTime = (DateTime.Now.Ticks / 10000);
                    break;
                case MessageSendState.eSENDING_WAIT:
                    // Same clamped elapsed-time calculation as the connecting phase; a slow
                    // transfer leaves the bar full.
                    nNow = ((DateTime.Now.Ticks / 10000) - nStartedXFerTime);
                    if (nNow > progressBarXFer.Maximum)
                    {
                        nNow = progressBarXFer.Maximum;
                    }
                    progressBarXFer.Value = (int)nNow;
                    break;
                case MessageSendState.eSENT_OK:
                    setMessageStatusMessage("Message " + sMessageNum + " Sent");
                    progressBarXFer.Visible = false;
                    eSendState = MessageSendState.eSTATE_CHANGE_PENDING;
                    // Send is disabled after a successful send, so the same dialog cannot resend
                    // until a text change re-enables it.
                    butSendMessage.Enabled = false;
                    break;
                case MessageSendState.eSENT_FAILED:
                    setMessageStatusMessage("Message " + sMessageNum + " Send Failed");
                    setErrorMessage(sErrorMessage);
                    progressBarXFer.Visible = false;
                    eSendState = MessageSendState.eCOMPLETE;
                    break;
                case MessageSendState.eACTIVATING:
                    setMessageStatusMessage("Activating Message " + sMessageNum);
                    eSendState = MessageSendState.eSTATE_CHANGE_PENDING;
                    progressBarXFer.Visible = true;
                    progressBarXFer.Value = 0;
                    progressBarXFer.Maximum = this.nMaxXFerTime;
                    // Restarts the clock for activation.
                    nStartedXFerTime = (DateTime.Now.Ticks / 10000);
                    break;
                case MessageSendState.eACTIVATING_WAIT:
                    nNow = ((DateTime.Now.Ticks / 10000) - nStartedXFerTime);
                    if (nNow > progressBarXFer.Maximum)
                    {
                        nNow = progressBarXFer.Maximum;
                    }
                    progressBarXFer.Value = (int)nNow;
                    break;
                case MessageSendState.eACTIVATE_OK:
                    setMessageStatusMessage("Message " + sMessageNum + " Activated");
                    eSendState = MessageSendState.eCOMPLETE;
                    progressBarXFer.Visible = false;
                    butSendMessage.Enabled = false;
                    break;
                case MessageSendState.eACTIVATE_FAILED:
                    setMessageStatusMessage("Message " + sMessageNum + " Activate Failed");
                    setErrorMessage(sErrorMessage);
                    eSendState = MessageSendState.eSTATE_CHANGE_PENDING;
                    progressBarXFer.Visible = false;
                    break;
                case MessageSendState.eSTATE_CHANGE_PENDING:
                    break;
            }
        }

        /// <summary>
        /// Runs on the worker thread and touches no controls, only the fields that the timer reads.
        /// </summary>
        private void sendMessageThread()
        {
            // A fresh connection object for each send, stored in the field so that Cancel can
            // close it.
            this.Comm = new MessageBoard_Comm();
            // Recomputed from this instance, so the progress maximum tracks the timeout of the
            // connection actually used.
            nMaxXFerTime = Comm.getTimeOut() * 1000;

            try
            {
                eConnectState = MessageConnectionState.eCONNECTING;
                // Each Comm call overwrites sErrorMessage through its out parameter.
                if (Comm.openSignConnection(sURL, nPort, out sErrorMessage))
                {
                    eConnectState = MessageConnectionState.eCONNECTED_OK;
                    eSendState = MessageSendState.eSENDING;
                    if (Comm.sendCMessage(sMessageNum, exportedMessage.ToArray(), out sErrorMessage))
                    {
                        // When activation is on, this state is replaced by eACTIVATING straight
                        // away, usually before any tick sees it.
                        eSendState = MessageSendState.eSENT_OK;
                        if (bActivateMessage)
                        {
                            eSendState = MessageSendState.eACTIVATING;
                            if (!Comm.activateMessage(sMessageNum, out sErrorMessage))
                            {
                                eSendState = MessageSendState.eACTIVATE_FAILED;
                            }
                            else
                            {
                                eSendState = MessageSendState.eACTIVATE_OK;
                            }
                        }
                    }
                    else
                    {
                        eSendState = MessageSendState.eSENT_FAILED;
                    }
                    // Closing runs whether the send succeeded or failed, and its error text
                    // replaces any earlier one.
                    Comm.closeSignConnection(out sErrorMessage);
                    eConnectState = MessageConnectionState.eCLOSED;
                }
                else
                {
                    eConnectState = MessageConnectionState.eCONNECT_FAILED;
                }
            }
            catch (Exception)
            {
                // Any exception from the Comm calls is reported as a connection failure, with
                // sErrorMessage holding whatever was last written.
                eConnectState = MessageConnectionState.eCONNECT_FAILED;
            }
        }
    }
}
