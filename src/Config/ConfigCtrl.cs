using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using IO;
using LANNOTRA;

namespace Config
{
    /// <summary>
    /// The module's configuration: address, baud rate, parity, checksum, response delay and DI active.
    /// </summary>
    public class ConfigCtrl : UserControl
    {
        public string assemName = Utility.assemName;
        public string assemVer = Utility.assemVer;

        private CIO io;
        private bool offline;
        private bool supportParity;
        private bool supportDelay;
        private int configCode;
        private int dataFormat;
        private int top = 10;
        private TextBox txtAddress = new TextBox();
        private ComboBox cbBaud = new ComboBox();
        private ComboBox cbParity = new ComboBox();
        private CheckBox ckChecksum = new CheckBox();
        private NumericUpDown nudDelay = new NumericUpDown();
        private ComboBox cbDIActive = new ComboBox();

        /// <summary>
        /// Reads the configuration ($AA2, ~AARD) unless offline, where it comes from io.module.
        /// supportModbusEngineer and supportModuleTypeCode are always false from the DIO window.
        /// </summary>
        public ConfigCtrl(CIO io, bool offline, bool supportParity, bool supportDelay, bool supportModbusEngineer, bool supportModuleTypeCode)
        {
            this.io = io;
            this.offline = offline;
            this.supportParity = supportParity;
            this.supportDelay = supportDelay;
            configCode = io.module.configCode;
            dataFormat = io.module.dataFormat;
            int delay = io.module.delay;
            if (!offline)
            {
                string answer = io.Send("$" + io.AA + "2", false);
                // Unlike Program.Read, this is the whole answer "!AATTCCFF", so CC is at 5 and FF
                // at 7.
                if (answer != null && answer.Length >= 9)
                {
                    configCode = Convert.ToInt32(answer.Substring(5, 2), 16);
                    dataFormat = Convert.ToInt32(answer.Substring(7, 2), 16);
                }
                answer = supportDelay ? io.Send("~" + io.AA + "RD", false) : null;
                // The answer is "!AAVV", with the delay VV in hex at 3.
                if (answer != null && answer.Length >= 5)
                    delay = Convert.ToInt32(answer.Substring(3, 2), 16);
            }
            // A CC that was never read becomes 6, which shows as 9600 baud.
            if (configCode < 0)
                configCode = 6;
            if (dataFormat < 0)
                dataFormat = io.module.defaultDIActive << 7;

            Size = new Size(290, 280);
            Row("Address (hex)", txtAddress, "txtAddress").Text = io.AA;
            Row("Baud Rate", cbBaud, "cbBaud").Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
            // The low six bits of CC are the baud code: 3 is 1200 up to 10 for 115200. The index
            // is the code less 3, clamped to 0..7, so code 6 gives index 3, "9600".
            cbBaud.SelectedIndex = Math.Max(0, Math.Min(7, (configCode & 0x3F) - 3));
            if (supportParity)
            {
                Row("Parity", cbParity, "cbParity").Items.AddRange(new object[] { "None", "Even", "Odd" });
                // Parity sits in bits 6 and 7 of CC, clamped to the three items.
                cbParity.SelectedIndex = Math.Min(2, configCode >> 6);
            }
            // Bit 6 of FF is the checksum.
            Row("Checksum", ckChecksum, "ckChecksum").Checked = (dataFormat & 0x40) != 0;
            if (supportDelay)
            {
                Row("Response Delay (ms)", nudDelay, "nudDelay").Maximum = 255;
                nudDelay.Value = delay;
            }
            if (io.module.hasDIActive)
            {
                Row("DI Active", cbDIActive, "cbDIActive").Items.AddRange(new object[] { "Low", "High" });
                // Bit 7 of FF is the DI active level: 0 is Low and 1 is High.
                cbDIActive.SelectedIndex = dataFormat >> 7 & 1;
            }
        }

        /// <summary>
        /// Puts a label and its field on one row and moves down 32 px, so rows appear in call
        /// order.
        /// </summary>
        private T Row<T>(string caption, T field, string name) where T : Control
        {
            Label label = new Label();
            label.Text = caption;
            label.SetBounds(10, top + 3, 120, 20);
            Controls.Add(label);
            if (field is ComboBox)
                (field as ComboBox).DropDownStyle = ComboBoxStyle.DropDownList;
            field.Name = name;
            field.SetBounds(130, top, 140, 24);
            Controls.Add(field);
            top += 32;
            return field;
        }

        /// <summary>
        /// Writes the edited configuration (%AANNTTCCFF, and ~AARDVV where delay is supported).
        /// Returns 0 when written and the line still fits, non-zero when the write failed or changed
        /// the address, baud rate or checksum. Offline, the values are kept in io.module.
        /// </summary>
        public short UpdateModuleConfig(byte typeCode)
        {
            int address;
            // Only a bad address is rejected here, and it returns 0 with nothing sent; the popup
            // is the only sign.
            if (!int.TryParse(txtAddress.Text, NumberStyles.HexNumber, null, out address) || address > 0xFF)
            {
                EventCenter.Config(1, "Configuration", "The address must be 00 to FF (hex).");
                return 0;
            }
            // CC is the baud code OR parity << 6. Example: 9600 (index 3, code 6) with Even parity
            // gives 0x46.
            int cc = cbBaud.SelectedIndex + 3 | (supportParity ? cbParity.SelectedIndex << 6 : 0);
            int ff = (ckChecksum.Checked ? 0x40 : 0) | (io.module.hasDIActive ? cbDIActive.SelectedIndex << 7 : 0);
            if (offline)
            {
                io.module.address = address;
                io.module.configCode = cc;
                io.module.dataFormat = ff;
                io.module.delay = (int)nudDelay.Value;
                return 0;
            }
            // The delay goes first. The % command may move the module to a new address or baud,
            // and a later command sent with the old settings could go unanswered.
            if (supportDelay && io.Send("~" + io.AA + "RD" + ((int)nudDelay.Value).ToString("X2"), false) == null)
                return 1;
            if (io.Send("%" + io.AA + address.ToString("X2") + typeCode.ToString("X2") + cc.ToString("X2") + ff.ToString("X2"), false) == null)
                return 1;
            EventCenter.Config(4, "Configuration", "Written to module " + address.ToString("X2"));
            // Parity is masked out with 0x3F, so a parity change alone does not count as a line
            // change.
            bool lineChanged = address != io.module.address || (cc & 0x3F) != (configCode & 0x3F) || (ff & 0x40) != (dataFormat & 0x40);
            // These are kept so that the next write is compared with what was written last.
            configCode = cc;
            dataFormat = ff;
            if (lineChanged)
            {
                EventCenter.Config(2, "Configuration", "Address, baud rate or checksum changed");
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// ZT series: switch 8 on (dip[7] == 1) selects hardware configuration, and the fields are
        /// greyed. Returns true for software configuration.
        /// </summary>
        public bool UpdateZTSoftwareConfig(byte[] dip)
        {
            // dip[7] is switch 8. It greys every control on the panel, labels included.
            bool software = dip[7] == 0;
            foreach (Control c in Controls)
                c.Enabled = software;
            return software;
        }
    }
}
