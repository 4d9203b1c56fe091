using System;
using System.Windows.Forms;
using IO;
using LANNOTRA;

namespace DICNT
{
    /// <summary>
    /// The count of each input channel, with a clear button per channel.
    /// </summary>
    public class DICntCtrl : UserControl
    {
        public string assemName = Utility.assemName;
        public string assemVer = Utility.assemVer;

        private CIO io;
        private bool offline;
        private Label[] lblCnt;
        private Button[] btnClear;
        private int next = -1;

        /// <summary>
        /// The DIO window passes hasPresetValue false; nothing is built for true.
        /// </summary>
        public DICntCtrl(CIO io, bool offline, bool hasPresetValue)
        {
            this.io = io;
            this.offline = offline;
            Height = 280;
            lblCnt = Utility.Grid<Label>(this, io.module.diCh, "lblCnt", "DI ", 10, 10, 4, 155, 90);
            btnClear = Utility.Grid<Button>(this, io.module.diCh, "btnClearCnt", "Clear ", 100, 10, 4, 155, 60);
            foreach (Button btn in btnClear)
                btn.Click += new EventHandler(btnClear_Click);
        }

        /// <summary>
        /// Reads the counter of one channel (#AAN), the next one on each call.
        /// </summary>
        public void UpdateCnt()
        {
            next = (next + 1) % lblCnt.Length;
            string answer = offline ? null : io.Send("#" + io.AA + next.ToString("X"), true);
            if (answer != null && answer.Length >= 8)
                lblCnt[next].Text = "DI " + next + ": " + answer.Substring(3);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (!offline)
                io.Send("$" + io.AA + "C" + Array.IndexOf(btnClear, sender).ToString("X"), false);
        }
    }
}
