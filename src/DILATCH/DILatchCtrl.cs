using System;
using System.Windows.Forms;
using IO;
using LANNOTRA;

namespace DILATCH
{
    /// <summary>
    /// The high and low latch of each input channel, with a button that clears them.
    /// </summary>
    public class DILatchCtrl : UserControl
    {
        public string assemName = Utility.assemName;
        public string assemVer = Utility.assemVer;

        private CIO io;
        private bool offline;
        private Label[] lblHigh;
        private Label[] lblLow;
        /// <summary>
        /// Starts at 0 so that the first call reads the high latch.
        /// </summary>
        private int side = 0;

        public DILatchCtrl(CIO io, bool offline)
        {
            this.io = io;
            this.offline = offline;
            Height = 280;
            lblHigh = Utility.Grid<Label>(this, io.module.diCh, "lblHigh", "High ", 10, 10, 8, 75, 70);
            // The low lamps sit 70 px below the high lamps.
            lblLow = Utility.Grid<Label>(this, io.module.diCh, "lblLow", "Low ", 10, 80, 8, 75, 70);
            Utility.Light(lblHigh, 0);
            Utility.Light(lblLow, 0);
            Button btnClear = new Button();
            btnClear.Name = "btnClearLatch";
            btnClear.Text = "Clear Latch";
            btnClear.SetBounds(10, 150, 100, 24);
            btnClear.Click += new EventHandler(btnClear_Click);
            Controls.Add(btnClear);
        }

        /// <summary>
        /// Reads the high latch ($AAL1) and the low latch ($AAL0) on alternate calls.
        /// </summary>
        public void UpdateDILatch()
        {
            // Flips between 1 and 0, so each latch is read on every second call.
            side = 1 - side;
            string answer = offline ? null : io.Send("$" + io.AA + "L" + side, true);
            if (answer != null && answer.Length >= 5)
                Utility.Light(side == 1 ? lblHigh : lblLow, Convert.ToInt32(answer.Substring(1, 4), 16));
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!offline)
                io.Send("$" + io.AA + "C", false);
        }
    }
}
