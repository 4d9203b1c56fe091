using System;
using System.Windows.Forms;
using IO;
using LANNOTRA;

namespace DI
{
    /// <summary>
    /// One lamp per input channel, lit while the input is on.
    /// </summary>
    public class DICtrl : UserControl
    {
        public string assemName = Utility.assemName;
        public string assemVer = Utility.assemVer;

        private CIO io;
        private bool offline;
        private Label[] lblDI;

        public DICtrl(CIO io, bool offline)
        {
            this.io = io;
            this.offline = offline;
            Height = 280;
            lblDI = Utility.Grid<Label>(this, io.module.diCh, "lblDI", "DI ", 10, 10, 8, 75, 70);
            Utility.Light(lblDI, 0);
        }

        /// <summary>
        /// Shows the inputs the module reports (@AA).
        /// </summary>
        public void UpdateDI()
        {
            string answer = offline ? null : io.Send("@" + io.AA, true);
            if (answer != null && answer.Length >= 9)
                Utility.Light(lblDI, Convert.ToInt32(answer.Substring(5, 4), 16));
        }
    }
}
