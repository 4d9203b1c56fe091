using System;
using System.Drawing;
using System.Windows.Forms;
using IO;
using LANNOTRA;

namespace DipSW
{
    /// <summary>
    /// The ZT series DIP switch: draws bitCh switches (on is up) and reads them with $AAW.
    /// </summary>
    public class dipSwCtrl : UserControl
    {
        public string assemName = Utility.assemName;
        public string assemVer = Utility.assemVer;

        private CIO io;
        private bool offline;
        private int bitCh;
        private Color color;
        private byte[] state = new byte[8];

        public dipSwCtrl(CIO io, bool offline, int height, int bitCh, Color color)
        {
            this.io = io;
            this.offline = offline;
            this.bitCh = bitCh;
            this.color = color;
            Size = new Size(bitCh * 14 + 20, height);
            Paint += new PaintEventHandler(dipSwCtrl_Paint);
        }

        private void dipSwCtrl_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(color))
            using (Brush brush = new SolidBrush(color))
            {
                e.Graphics.DrawString("ON", Font, brush, 8, 10);
                for (int i = 0; i < bitCh; i++)
                {
                    int x = 10 + i * 14;
                    e.Graphics.DrawRectangle(pen, x, 30, 10, 40);
                    e.Graphics.FillRectangle(brush, x + 2, state[i] == 1 ? 32 : 51, 7, 17);
                    e.Graphics.DrawString((i + 1).ToString(), Font, brush, x, 74);
                }
            }
        }

        /// <summary>
        /// Reads the switches ($AAW): dip[i] is 1 when switch i+1 is on; switches 1-6 give the
        /// hardware address, 7 the checksum (format bit 6), 8 hardware configuration. A checkFlag
        /// set before this read is cleared, with a grade 6 message when switch 8 is on; a switch
        /// that changed sets it.
        /// </summary>
        public void UpdateDipSwitch(byte[] dip, ref int address, ref bool config, ref int format, ref int typeCode, ref bool checkFlag)
        {
            string answer = offline ? null : io.Send("$" + io.AA + "W", true);
            if (answer == null || answer.Length < 5)
                return;
            int bits = Convert.ToInt32(answer.Substring(3, 2), 16);
            address = bits & 0x3F;
            format = bits & 0x40;
            config = (bits & 0x80) != 0;
            typeCode = 0x40;
            if (checkFlag)
            {
                checkFlag = false;
                if (config)
                    EventCenter.Config(6, "DIP Switch", "Switch 8 is on: hardware configuration");
            }
            for (int i = 0; i < bitCh; i++)
            {
                byte on = (byte)(bits >> i & 1);
                if (dip[i] != on)
                    checkFlag = true;
                dip[i] = state[i] = on;
            }
            if (checkFlag)
                Invalidate();
        }
    }
}
