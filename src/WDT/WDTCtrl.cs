/*
 * A WinForms control that sets, feeds and reports a module's host watchdog through CIO.Send, doing
 * nothing on the wire when offline. The constructor builds the controls and reads the current
 * state with ~AA2. Each UpdateWDT call feeds the watchdog with ~** if the module was last known to
 * have it on, then reads the status byte with ~AA0. Set writes ~AA3 with the enable flag and the
 * timeout. Clear resets the status with ~AA1.
 */
using System;
using System.Windows.Forms;
using IO;
using LANNOTRA;

namespace WDT
{
    /// <summary>
    /// The host watchdog: turns it on or off with its timeout, feeds it while it is on, and shows
    /// and clears its timed-out status.
    /// </summary>
    public class WDTCtrl : UserControl
    {
        public string assemName = Utility.assemName;
        public string assemVer = Utility.assemVer;

        private CIO io;
        private bool offline;
        /// <summary>
        /// Mirrors the module as last read or successfully set, not the checkbox, so unchecking
        /// without pressing Set keeps the feeding going.
        /// </summary>
        private bool enabled = false;
        private CheckBox ckEnable = new CheckBox();
        private NumericUpDown nudTimeout = new NumericUpDown();
        private Label lblStatus = new Label();

        public WDTCtrl(CIO io, bool offline)
        {
            this.io = io;
            this.offline = offline;
            Height = 280;
            ckEnable.Name = "ckEnable";
            ckEnable.Text = "Enable Host Watchdog";
            ckEnable.SetBounds(10, 10, 200, 24);
            Label lblTimeout = new Label();
            lblTimeout.Text = "Timeout (s)";
            lblTimeout.SetBounds(10, 45, 90, 20);
            nudTimeout.Name = "nudTimeout";
            nudTimeout.DecimalPlaces = 1;
            nudTimeout.Increment = 0.1m;
            // The timeout travels as two hex digits of tenths of a second, so 25.5 s (255, "FF")
            // is the largest value that fits.
            nudTimeout.Maximum = 25.5m;
            nudTimeout.SetBounds(100, 42, 70, 24);
            Button btnSet = new Button();
            btnSet.Name = "btnSetWDT";
            btnSet.Text = "Set";
            btnSet.SetBounds(180, 42, 75, 24);
            btnSet.Click += new EventHandler(btnSet_Click);
            lblStatus.Name = "lblStatus";
            lblStatus.SetBounds(10, 90, 300, 20);
            Button btnClear = new Button();
            btnClear.Name = "btnClearWDT";
            btnClear.Text = "Clear Timeout Status";
            btnClear.SetBounds(10, 115, 160, 24);
            btnClear.Click += new EventHandler(btnClear_Click);
            Controls.AddRange(new Control[] { ckEnable, lblTimeout, nudTimeout, btnSet, lblStatus, btnClear });

            // A reply of "!01105" gives enabled from index 3 ('1') and a timeout from "05", which
            // is 5 tenths or 0.5 s. A missing or shorter reply leaves the watchdog shown as off.
            string answer = offline ? null : io.Send("~" + io.AA + "2", false);
            if (answer != null && answer.Length >= 6)
            {
                enabled = answer[3] == '1';
                nudTimeout.Value = Convert.ToInt32(answer.Substring(4, 2), 16) / 10m;
            }
            ckEnable.Checked = enabled;
        }

        /// <summary>
        /// Feeds the watchdog (~**) while it is on and shows the module status (~AA0, bit 2 timed out).
        /// </summary>
        public void UpdateWDT()
        {
            if (offline)
                return;
            if (enabled)
                io.Send("~**", true);
            // The status is two hex digits after "!AA". For "!0104", 4 & 4 is nonzero, so the
            // label shows the timed-out text.
            string answer = io.Send("~" + io.AA + "0", true);
            if (answer != null && answer.Length >= 5)
                lblStatus.Text = (Convert.ToInt32(answer.Substring(3, 2), 16) & 4) != 0 ? "Host watchdog timed out" : "Host watchdog OK";
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            // For example, 2.5 s gives 25, sent as "19", so enabling on address 01 sends
            // "~013119".
            string tt = ((int)(nudTimeout.Value * 10)).ToString("X2");
            // enabled follows the checkbox only when the module answered, so a failed write keeps
            // feeding as before.
            if (!offline && io.Send("~" + io.AA + "3" + (ckEnable.Checked ? "1" : "0") + tt, false) != null)
                enabled = ckEnable.Checked;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!offline)
                io.Send("~" + io.AA + "1", false);
        }
    }
}
