/*
 * Lets the user pick a magnification level from 1 to 7 with radio buttons. The buttons show either
 * as a vertical group of seven (1X to 7X) or a horizontal group of five (1X to 5X). The level
 * lives in nMagnification and is passed to a single registered callback. Clicks reach it through
 * the CheckedChanged handlers, which call magnificationSelectionChanged, while setMagnification
 * checks the matching buttons and relies on those same handlers to report. The control starts at 5
 * in vertical mode, and registering the callback reports the current level at once.
 */
using System;
using System.Windows.Forms;

namespace ColorMessageTools
{
    public partial class MagnificationSelector : UserControl
    {
        /// <summary>
        /// Callback signature; it receives the selected level, 1 to 7.
        /// </summary>
        public delegate void updateMagnificationSelection(int nMagnification);

        /// <summary>
        /// Current level, starting at 5; it can differ from what the currently shown group
        /// displays.
        /// </summary>
        private int nMagnification;
        /// <summary>
        /// The one registered listener; null until setMagnificationSelectorCallback runs, and a
        /// later call replaces it.
        /// </summary>
        private updateMagnificationSelection updFunc;

        public MagnificationSelector()
        {
            updFunc = null;
            nMagnification = 5;

            InitializeComponent();

            // Both groups start at 5X to match nMagnification; updFunc is still null here, so any
            // CheckedChanged this raises only stores 5 again.
            radioButtonMagnifyVert5X.Checked = true;
            radioButtonMagnifyHorz5X.Checked = true;

            gbMagnificationHorizontal.Visible = false;
            gbMagnificationVertical.Visible = true;
        }


        /// <summary>
        /// Only swaps visibility; nothing is reported and the vertical group keeps its own last
        /// selection.
        /// </summary>
        public void setMagnificationOrientationVertical()
        {
            gbMagnificationHorizontal.Visible = false;
            gbMagnificationVertical.Visible = true;
        }

        /// <summary>
        /// Only swaps visibility; with nMagnification at 6 or 7 the horizontal group keeps showing
        /// whatever level it last had.
        /// </summary>
        public void setMagnificationOrientationHorizontal()
        {
            gbMagnificationHorizontal.Visible = true;
            gbMagnificationVertical.Visible = false;
        }


        /// <summary>
        /// Stores the listener and reports the current level right away, so the caller learns the
        /// starting value (5 unless changed) without a click. updFunc must not be null, since it is
        /// invoked immediately.
        /// </summary>
        public void setMagnificationSelectorCallback(updateMagnificationSelection updFunc)
        {
            this.updFunc = updFunc;
            updFunc(nMagnification);
        }

        public void setMagnification(int nMag)
        {
            // Values outside 1 to 7, such as 0 or 8, are ignored with no change and no report.
            if ((1 <= nMag) && (7 >= nMag))
            {
                // Stored first, so the handlers these checks fire report the same value. If the
                // level's buttons are already checked, no event fires and nothing is reported.
                nMagnification = nMag;

                // The vertical button is set before the horizontal one. In vertical mode both
                // assignments report, so updFunc gets the same level twice; in horizontal mode
                // only the horizontal one does.
                switch (nMagnification)
                {
                    case 1:
                        radioButtonMagnifyVert1X.Checked = true;
                        radioButtonMagnifyHorz1X.Checked = true;
                        break;
                    case 2:
                        radioButtonMagnifyVert2X.Checked = true;
                        radioButtonMagnifyHorz2X.Checked = true;
                        break;
                    case 3:
                        radioButtonMagnifyVert3X.Checked = true;
                        radioButtonMagnifyHorz3X.Checked = true;
                        break;
                    case 4:
                        radioButtonMagnifyVert4X.Checked = true;
                        radioButtonMagnifyHorz4X.Checked = true;
                        break;
                    case 5:
                        radioButtonMagnifyVert5X.Checked = true;
                        radioButtonMagnifyHorz5X.Checked = true;
                        break;
                    // The horizontal group has no 6X or 7X button, so it keeps its previous
                    // selection and, in horizontal mode, nothing is reported.
                    case 6:
                        radioButtonMagnifyVert6X.Checked = true;
                        break;
                    case 7:
                        radioButtonMagnifyVert7X.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the stored level, not the visible button: after setMagnification(7) in
        /// horizontal mode it returns 7 while the group still shows its old level.
        /// </summary>
        public int getMagnification()
        {
            return nMagnification;
        }

        /// <summary>
        /// Common sink for every handler: stores the level, then notifies the listener if one is
        /// set. A click moves only the group clicked, so the other group is not brought into line;
        /// only setMagnification sets both.
        /// </summary>
        private void magnificationSelectionChanged(int nMagnification)
        {
            this.nMagnification = nMagnification;

            // Before a listener is registered, changes are only stored;
            // setMagnificationSelectorCallback reports the stored value later.
            if (updFunc != null)
            {
                updFunc(nMagnification);
            }
        }

        /// <summary>
        /// Each handler is wired to both the vertical and the horizontal button of its level.
        /// CheckedChanged fires when a button is checked and again when it is unchecked, so only a
        /// checked button in the visible group counts, and in the horizontal group only when it
        /// sent the change: unchecking a vertical button, as setMagnification(6) does, reports
        /// nothing while the horizontal group shows.
        /// </summary>
        private void radioButtonMagnify1X_CheckedChanged(object sender, EventArgs e)
        {
            bool changeMagnification = false;

            // The orientation setters always show one group and hide the other, so the visible
            // group decides which button counts.
            if (gbMagnificationHorizontal.Visible == true)
            {
                if (radioButtonMagnifyHorz1X.Checked == true && sender == radioButtonMagnifyHorz1X)
                {
                    changeMagnification = true;
                }
            }
            else if (gbMagnificationVertical.Visible == true)
            {
                // No sender test here, so a change on the hidden horizontal 1X button also reports
                // 1 while vertical 1X is checked.
                if (radioButtonMagnifyVert1X.Checked == true)
                {
                    changeMagnification = true;
                }
            }

            if (changeMagnification == true)
            {
                magnificationSelectionChanged(1);
            }
        }
        private void radioButtonMagnify2X_CheckedChanged(object sender, EventArgs e)
        {
            bool changeMagnification = false;
            if (gbMagnificationHorizontal.Visible == true)
            {
                if (radioButtonMagnifyHorz2X.Checked == true && sender == radioButtonMagnifyHorz2X)
                {
                    changeMagnification = true;
                }
            }
            else if (gbMagnificationVertical.Visible == true)
            {
                if (radioButtonMagnifyVert2X.Checked == true)
                {
                    changeMagnification = true;
                }
            }

            if (changeMagnification == true)
            {
                magnificationSelectionChanged(2);
            }
        }
        private void radioButtonMagnify3X_CheckedChanged(object sender, EventArgs e)
        {
            bool changeMagnification = false;

            if (gbMagnificationHorizontal.Visible == true)
            {
                if (radioButtonMagnifyHorz3X.Checked == true && sender == radioButtonMagnifyHorz3X)
                {
                    changeMagnification = true;
                }
            }
            else if (gbMagnificationVertical.Visible == true)
            {
                if (radioButtonMagnifyVert3X.Checked == true)
                {
                    changeMagnification = true;
                }
            }

            if (changeMagnification == true)
            {
                magnificationSelectionChanged(3);
            }
        }
        private void radioButtonMagnify4X_CheckedChanged(object sender, EventArgs e)
        {
            bool changeMagnification = false;

            if (gbMagnificationHorizontal.Visible == true)
            {
                if (radioButtonMagnifyHorz4X.Checked == true && sender == radioButtonMagnifyHorz4X)
                {
                    changeMagnification = true;
                }
            }
            else if (gbMagnificationVertical.Visible == true)
            {
                if (radioButtonMagnifyVert4X.Checked == true)
                {
                    changeMagnification = true;
                }
            }

            if (changeMagnification == true)
            {
                magnificationSelectionChanged(4);
            }
        }
        private void radioButtonMagnify5X_CheckedChanged(object sender, EventArgs e)
        {
            bool changeMagnification = false;

            if (gbMagnificationHorizontal.Visible == true)
            {
                if (radioButtonMagnifyHorz5X.Checked == true && sender == radioButtonMagnifyHorz5X)
                {
                    changeMagnification = true;
                }
            }
            else if (gbMagnificationVertical.Visible == true)
            {
                if (radioButtonMagnifyVert5X.Checked == true)
                {
                    changeMagnification = true;
                }
            }

            if (changeMagnification == true)
            {
                magnificationSelectionChanged(5);
            }
        }

        /// <summary>
        /// Only vertical 6X is wired to this handler, so 6 is reported only from a vertical-mode
        /// change to that button.
        /// </summary>
        private void radioButtonMagnify6X_CheckedChanged(object sender, EventArgs e)
        {
            bool changeMagnification = false;

            if (gbMagnificationHorizontal.Visible == true)
            {
                // no 6X magnification in horizontal mode
            }
            else if (gbMagnificationVertical.Visible == true)
            {
                if (radioButtonMagnifyVert6X.Checked == true)
                {
                    changeMagnification = true;
                }
            }

            if (changeMagnification == true)
            {
                magnificationSelectionChanged(6);
            }
        }

        /// <summary>
        /// Same as the 6X handler: only vertical 7X is wired here, so 7 is reported only in
        /// vertical mode.
        /// </summary>
        private void radioButtonMagnify7X_CheckedChanged(object sender, EventArgs e)
        {
            bool changeMagnification = false;

            if (gbMagnificationHorizontal.Visible == true)
            {
                // no 7X magnification in horizontal mode
            }
            else if (gbMagnificationVertical.Visible == true)
            {
                if (radioButtonMagnifyVert7X.Checked == true)
                {
                    changeMagnification = true;
                }
            }

            if (changeMagnification == true)
            {
                magnificationSelectionChanged(7);
            }
        }
    }
}
