using System;
using System.Windows.Forms;
using IO;
using LANNOTRA;

namespace DO
{
    /// <summary>
    /// One check box per output channel: shows the module's outputs and writes them when clicked.
    /// </summary>
    public class DOCtrl : UserControl
    {
        public string assemName = Utility.assemName;
        public string assemVer = Utility.assemVer;

        private CIO io;
        private bool offline;
        private CheckBox[] ckDO;
        /// <summary>
        /// Counts the user's writes, so that a poll answered before a click (the click runs while
        /// the poll's events pump messages) does not undo the boxes the click set.
        /// </summary>
        private int writes = 0;

        public DOCtrl(CIO io, bool offline)
        {
            this.io = io;
            this.offline = offline;
            Height = 280;
            ckDO = Utility.Grid<CheckBox>(this, io.module.doCh, "ckDO", "DO ", 10, 10, 8, 75, 70);
            foreach (CheckBox ck in ckDO)
                ck.Click += new EventHandler(ckDO_Click);
        }

        /// <summary>
        /// Shows the outputs the module reports (@AA).
        /// </summary>
        public void UpdateDO()
        {
            int before = writes;
            string answer = offline ? null : io.Send("@" + io.AA, true);
            if (answer != null && answer.Length >= 9 && before == writes)
            {
                int value = Convert.ToInt32(answer.Substring(1, 4), 16);
                for (int i = 0; i < ckDO.Length; i++)
                    ckDO[i].Checked = (value >> i & 1) == 1;
            }
        }

        private void ckDO_Click(object sender, EventArgs e)
        {
            writes++;
            int value = 0;
            for (int i = 0; i < ckDO.Length; i++)
                value |= ckDO[i].Checked ? 1 << i : 0;
            if (!offline)
                io.Send("@" + io.AA + value.ToString("X4"), false);
        }
    }
}
