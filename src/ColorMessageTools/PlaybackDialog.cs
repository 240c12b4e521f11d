using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ColorMessageTools
{
/// <summary>
/// Plays back the pages of a message with their on and off times
/// </summary>
public partial class PlaybackDialog : Form
{

    private int nPageWidth;
    private int nPageHeight;
    private int nPageCount;
    private int nDisplayWidth;
    private int nDisplayHeight;
    private ArrayList bmPages;
    private decimal[] nOnTimes;
    private decimal[] nOffTimes;
    private Bitmap bmCurrentPage;
    private Bitmap bmBlankPage;
    private int nCurrentPage;
    private bool bPlayOffPage;
    private bool bPlayingBlank;

    private PageEditorList pEList;

    /// <summary>
    /// Creates the dialog for the given list of pages
    /// </summary>
    /// <param name="pEList"></param>
    public PlaybackDialog(PageEditorList pEList)
    {
        InitializeComponent();
        this.pEList = pEList;

        initializeMessage();

        toolTip1.SetToolTip(this.btnPlay, "Play the message");
        toolTip1.SetToolTip(this.btnStop, "Stop playing the message");
        toolTip1.SetToolTip(this.btnSingleStep, "Step forward one page");
        toolTip1.SetToolTip(this.btnBackStep, "Step back one page");
    }    // public PlaybackDialog(PageEditorList pEList)

    /// <summary>
    /// Renders all pages, collects their times and sizes the dialog
    /// </summary>
    private void initializeMessage()
    {
        lblPageNumber.Text = "Page: 1 of " + pEList.getCount().ToString();

        // Page sizes are multiplied by the graphics scale; for example, a 96 by 32 page at scale 4
        // gives a 384 by 128 preview.
        nPageWidth = pEList.getWidth() * Singleton.TOOLBOX.getGraphicsScale();
        nPageHeight = pEList.getHeight() * Singleton.TOOLBOX.getGraphicsScale();

        nDisplayWidth = nPageWidth;
        nDisplayHeight = nPageHeight;

        nPageCount = pEList.getCount();

        // Pressing Play again renders the pages anew, so the earlier renderings are released.
        if (null != bmPages)
        {
            foreach (Bitmap bmOld in bmPages)
            {
                bmOld.Dispose();
            }
            bmBlankPage.Dispose();
        }
        bmPages = new ArrayList();
        nOnTimes = new decimal[nPageCount];
        nOffTimes = new decimal[nPageCount];
        nCurrentPage = 0;

        // Each page is rendered once here and cached, so later stepping and playback do not redraw
        // the pages.
        for (int i = 0; i < nPageCount; i++)
        {
            // scaleForDisplay is called both before and after generateBitmap, and the two calls
            // stay paired around each page.
            LanteniaGraphics.scaleForDisplay();
            PageEditor pe = pEList.getByIndex(i);
            Bitmap bm = pe.generateBitmap();
            bmPages.Add(LanteniaGraphics.resizeImage(bm, nDisplayWidth, nDisplayHeight, false));
            bm.Dispose();
            LanteniaGraphics.scaleForDisplay();

            nOnTimes[i] = pe.getPageOnTime();
            nOffTimes[i] = pe.getPageOffTime();

        }

        // Calculate dialog sizes
        pnlPlayback.Width = nDisplayWidth + 12;
        pnlPlayback.Height = nDisplayHeight + 12;

        gbPlayback.Width = nDisplayWidth + 20;
        gbPlayback.Height = nDisplayHeight + 20;

        gbControls.Top = gbPlayback.Bottom + 40;

        AutoSize = true;
        Invalidate();

        // The blank page is shown during a page's off time and is painted pixel by pixel in black.
        bmBlankPage = new Bitmap(nDisplayWidth, nDisplayHeight);

        for (int i = 0; i < nDisplayWidth; i++)
        {
            for (int j = 0; j < nDisplayHeight; j++)
            {
                bmBlankPage.SetPixel(i, j, LanteniaGraphics.COLOR_BLACK);
            }
        }

        showCurrentPage();

        bPlayOffPage = false;

        // With one page there is nothing to step or play, so every button is disabled.
        if (1 < nPageCount)
        {
            btnPlay.Enabled = true;
            btnBackStep.Enabled = true;
            btnSingleStep.Enabled = true;
            btnStop.Enabled = false;
        }
        else
        {
            btnPlay.Enabled = false;
            btnBackStep.Enabled = false;
            btnSingleStep.Enabled = false;
            btnStop.Enabled = false;
        }
    }    // protected void initializeMessage()

    /// <summary>
    /// Starts playing from the first page
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnPlay_Click(object sender, EventArgs e)
    {
        // Pressing Play renders every page and reads their times again, so edits made since the
        // dialog opened are shown.
        initializeMessage();

        nCurrentPage = 0;
        bmCurrentPage = (Bitmap)bmPages[nCurrentPage];
        pnlPlayback.Invalidate();

        // The times are in seconds and the timer takes milliseconds; for example, 2.5 becomes
        // 2500. The Timer throws if the interval is zero or less, so an on time of zero plays for
        // one millisecond.
        pageTimer.Interval = Math.Max(1, (int)(nOnTimes[nCurrentPage] * 1000));

        bPlayOffPage = false;
        // The off phase is entered only when the off time is positive; with zero the next tick
        // goes straight to the next page.
        if (0 < nOffTimes[nCurrentPage])
        {
            bPlayOffPage = true;
        }

        bPlayingBlank = false;
        pageTimer.Start();

        btnPlay.Enabled = false;
        btnBackStep.Enabled = false;
        btnSingleStep.Enabled = false;
        btnStop.Enabled = true;
    }    // private void btnPlay_Click(object sender, EventArgs e)

    /// <summary>
    /// Stops playing
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnStop_Click(object sender, EventArgs e)
    {
        bmCurrentPage = (Bitmap)bmPages[nCurrentPage];
        pageTimer.Stop();

        // Stopping during the blank phase shows the current page again and updates its label.
        if (true == bPlayingBlank)
        {
            showCurrentPage();
        }

        lblPageNumber.Text = "Page: " + (nCurrentPage + 1).ToString()
            + " of " + pEList.getCount().ToString();
        btnPlay.Enabled = true;
        btnBackStep.Enabled = true;
        btnSingleStep.Enabled = true;
        btnStop.Enabled = false;
    }    // private void btnStop_Click(object sender, EventArgs e)

    /// <summary>
    /// Shows the next page, wrapping to the first
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnSingleStep_Click(object sender, EventArgs e)
    {
        nCurrentPage++;
        if (nCurrentPage >= nPageCount)
        {
            nCurrentPage = 0;
        }
        showCurrentPage();
    }    // private void btnSingleStep_Click(object sender, EventArgs e)

    /// <summary>
    /// Shows the previous page, wrapping to the last
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnBackStep_Click(object sender, EventArgs e)
    {
        nCurrentPage--;
        if (0 > nCurrentPage)
        {
            nCurrentPage = (nPageCount - 1);
        }
        showCurrentPage();
    }    // private void btnBackStep_Click(object sender, EventArgs e)

    /// <summary>
    /// Draws the current page
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void pnlPlayback_Paint(object sender, PaintEventArgs e)
    {
        if (null != bmCurrentPage)
        {
            e.Graphics.DrawImage(bmCurrentPage, new Point(0, 0));
        }
    }    // private void pnlPlayback_Paint(object sender, PaintEventArgs e)

    /// <summary>
    /// Displays the page at nCurrentPage and updates the page label
    /// </summary>
    private void showCurrentPage()
    {
        // nCurrentPage must be a valid index into bmPages.
        bmCurrentPage = (Bitmap)bmPages[nCurrentPage];
        bPlayingBlank = false;
        lblPageNumber.Text = "Page: " + (nCurrentPage + 1).ToString()
            + " of " + pEList.getCount().ToString();
        pnlPlayback.Invalidate();
    }    // protected void showCurrentPage()

    /// <summary>
    /// Advances playback to the next page or to the blank off page
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void pageTimer_Tick(object sender, EventArgs e)
    {
        // Each tick alternates between two phases: show the next page for its on time, then, when
        // that page has an off time, show the blank page for its off time.
        if (false == bPlayOffPage)
        {
            // After the last page playback wraps to the first, so the message loops until Stop is
            // pressed.
            if (nCurrentPage >= (nPageCount - 1))
            {
                nCurrentPage = 0;
            }
            else
            {
                nCurrentPage++;
            }
            showCurrentPage();

            pageTimer.Interval = Math.Max(1, (int)(nOnTimes[nCurrentPage] * 1000));
            // bPlayOffPage is only set here, never cleared, but it is already false, because it
            // was false on entering this branch.
            if (0 < nOffTimes[nCurrentPage])
            {
                bPlayOffPage = true;
            }
        }
        else
        {
            bmCurrentPage = bmBlankPage;
            bPlayingBlank = true;
            // The off marker is added to the label's current page text, so it names the page that
            // has just gone off.
            lblPageNumber.Text = lblPageNumber.Text + " Page Off";
            pnlPlayback.Invalidate();

            pageTimer.Interval = Math.Max(1, (int)(nOffTimes[nCurrentPage] * 1000));
            bPlayOffPage = false;
        }
    }    // private void pageTimer_Tick(object sender, EventArgs e)

}
}
