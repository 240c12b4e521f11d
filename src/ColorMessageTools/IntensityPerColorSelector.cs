using System;
using System.Linq;
using System.Windows.Forms;
using static ColorMessageTools.LanteniaGraphics;

namespace ColorMessageTools
{
    public partial class IntensityPerColorSelector : UserControl
    {
        // max value is one greater than value we expose because
        // the setScreenColors point table wants values that go
        // from 1 (slow) to 4 (fast) but we expose 1 (high) to 3 (low) to
        // keep consistant with DMD
        // PLEASE NOTE: IF COLOR INTENSITY CHANGES (NUM->ALPHA) THEN THIS VALUE MIGHT NEED TO CHANGE !!!
        public const int nMaxIntensityPerColor = 3;

        // type of function we call when intensity per color has changed
        public delegate void updateIntensityPerColorSelection(ColorSelection eColor, int nIntensity);
        /// <summary>
        /// Stays null until the owner registers a callback. Every handler checks for null before
        /// calling it.
        /// </summary>
        private updateIntensityPerColorSelection updIntensityFunc = null;

        /// <summary>
        /// No callback can be registered yet, so setting the defaults here notifies no one.
        /// </summary>
        public IntensityPerColorSelector()
        {
            InitializeComponent();

            // init combo of colors to first in list
            cmbAmberIntensity.SelectedIndex = 0;
            // Index 0 is "High" in every combo.
            cmbWhiteIntensity.SelectedIndex = 0;
            cmbRedIntensity.SelectedIndex = 0;
            cmbGreenIntensity.SelectedIndex = 0;
            cmbBlueIntensity.SelectedIndex = 0;
        }

        // called by owner when they want to be notified of change of color
        public void setIntensityPerColorSelectorCallback(updateIntensityPerColorSelection updIntensityFunc)
        {
            // Passing null stops notifications. A later call replaces the earlier callback.
            this.updIntensityFunc = updIntensityFunc;
        }

        // called by owner so we stay up to date of color changes, particularly if color is changed by keyboard
        public void setIntensities(int nAmberIntensity, int nWhiteIntensity, int nRedIntensity, int nGreenIntensity, int nBlueIntensity)
        {
            // Index is nMaxIntensityPerColor minus the value, so 3 selects index 0 ("High") and 1
            // selects index 2 ("Low"). Values must be 1 to 3: 0 gives index 3 and throws
            // ArgumentOutOfRangeException, while 4 gives -1 and clears the selection.
            cmbAmberIntensity.SelectedIndex = (nMaxIntensityPerColor - nAmberIntensity);
            cmbWhiteIntensity.SelectedIndex = (nMaxIntensityPerColor - nWhiteIntensity);
            cmbRedIntensity.SelectedIndex = (nMaxIntensityPerColor - nRedIntensity);
            cmbGreenIntensity.SelectedIndex = (nMaxIntensityPerColor - nGreenIntensity);
            cmbBlueIntensity.SelectedIndex = nMaxIntensityPerColor - nBlueIntensity;
        }

        private void cmbAmberIntensity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != updIntensityFunc)
            {
                // Sends the raw combo index (0 = High, 2 = Low), not the 1 to 3 value that
                // setIntensities takes.
                updIntensityFunc(ColorSelection.eCOLOR_AMBER, cmbAmberIntensity.SelectedIndex);
            }
        }

        private void cmbWhiteIntensity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != updIntensityFunc)
            {
                updIntensityFunc(ColorSelection.eCOLOR_WHITE, cmbWhiteIntensity.SelectedIndex);
            }
        }

        private void cmbRedIntensity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != updIntensityFunc)
            {
                updIntensityFunc(ColorSelection.eCOLOR_RED, cmbRedIntensity.SelectedIndex);
            }
        }

        private void cmbGreenIntensity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != updIntensityFunc)
            {
                updIntensityFunc(ColorSelection.eCOLOR_GREEN, cmbGreenIntensity.SelectedIndex);
            }
        }

        private void cmbBlueIntensity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (null != updIntensityFunc)
            {
                updIntensityFunc(ColorSelection.eCOLOR_BLUE, cmbBlueIntensity.SelectedIndex);
            }
        }
    }
}
