/*
 * Dialog that edits the on and off times of a PageProperties object: the constructor shows the
 * current values, OK parses both boxes back into that same object and closes with DialogResult.OK,
 * and Cancel closes without changing it.
 */
using System;
using System.Windows.Forms;

namespace ColorMessageTools {
    public partial class PagePropertiesDialog : Form {

        PageProperties Properties;

        public PagePropertiesDialog(PageProperties properties) {
            InitializeComponent();
            this.Properties = properties;
            textBoxPageOn.Text = this.Properties.PageOnTime.ToString();
            textBoxPageOff.Text = this.Properties.PageOffTime.ToString();
        }

        private void btPagePropertiesOK_Click(object sender, EventArgs e) {
            ReadValues();
            DialogResult = DialogResult.OK;
        }
        private void btPagePropertiesCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Text that does not parse as a decimal in the current culture falls back to 2.6 for on
        /// and 0.6 for off, so OK always writes two values.
        /// </summary>
        private void ReadValues() {
            decimal decOn, decOff;
            if (!Decimal.TryParse(textBoxPageOn.Text, out decOn)) decOn = 2.6M; // Get the value, or default
            if (!Decimal.TryParse(textBoxPageOff.Text, out decOff)) decOff = 0.6M; // Get the value, or default

            this.Properties.PageOnTime = decOn;
            this.Properties.PageOffTime = decOff;
        }

        private void textBoxPageOn_MaskInputRejected(object sender, MaskInputRejectedEventArgs e) {

        }

        private void textBoxPageOff_MaskInputRejected(object sender, MaskInputRejectedEventArgs e) {

        }
    } // PagePropertiesDialog
}
