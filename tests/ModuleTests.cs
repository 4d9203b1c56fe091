using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IO;
using LANNOTRA;
using StandIn;
using Xunit;

namespace UIDIO.Tests
{
    /// <summary>
    /// The jobs of each tab, through the window's own controls against the stand-in module.
    /// </summary>
    public class ModuleTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets a fresh module
        /// on a free port at address 01 that does not report protocols.
        /// </summary>
        private Module module = new Module("7050", "B2.00", 1, null, 0);

        [Fact]
        public void SetButtonWritesTheConfiguration()
        {
            using (Window w = new Window(module))
            {
                w.Do(() => w.Find<NumericUpDown>("nudDelay").Value = 5);
                w.Click("btnSetting");
                // "~01RD" answers "!01" plus the delay as two hex digits, so a delay of 5 reads
                // "!0105".
                Assert.True(w.Wait(() => module.Answer("~01RD") == "!0105"));
                Assert.Empty(w.popups);
            }
        }

        [Fact]
        public void BadAddressWritesNothingAndChangedChecksumClosesTheWindow()
        {
            using (Window w = new Window(module))
            {
                // An empty address must stop Set with a "Configuration" popup. $012 still shows
                // the initial type 40, code 06 and format 00, so nothing was written.
                w.Do(() => w.Find<TextBox>("txtAddress").Text = "");
                w.Do(() => w.Find<CheckBox>("ckChecksum").Checked = true);
                w.Click("btnSetting");
                Assert.True(w.Wait(() => w.popups.Contains("Configuration")));
                Assert.Equal("!01400600", module.Answer("$012"));

                // With a valid address and checksum now on, the window writes the configuration
                // and then closes itself. Wait(null) returns true once the window thread has
                // ended.
                w.Do(() => w.Find<TextBox>("txtAddress").Text = "01");
                w.Click("btnSetting");
                Assert.True(w.Wait(null));
                Assert.Contains("Address, baud rate or checksum changed", w.popups);
            }
            bool offline;
            // Reconnecting with -checksum is expected to report data format 0x40, which is the
            // checksum bit the window wrote.
            Assert.Equal(0x40, OpenDIO.Program.Connect(new[] { "127.0.0.1:" + module.Port, "01", "-checksum" }, out offline).module.dataFormat);
        }

        [Fact]
        public void FailedRequestsRaiseGrade4WhenPolledAnd3OtherwiseAndWrongChecksumFails()
        {
            bool offline;
            CIO io = OpenDIO.Program.Connect(new[] { "127.0.0.1:" + module.Port, "01" }, out offline);
            List<int> grades = new List<int>();
            EventCenter.ConfigEventHandler handler = (grade, title, message) => grades.Add(grade);
            EventCenter.doConfigEvent += handler;
            // "$01X" draws "?01" and "$02M" goes to an address that gives no answer, so both
            // return null. The expected grades are 0, 4 for the polled request and then 0, 3 for
            // the other one.
            Assert.Null(io.Send("$01X", true));
            Assert.Null(io.Send("$02M", false));
            EventCenter.doConfigEvent -= handler;
            Assert.Equal(new[] { 0, 4, 0, 3 }, grades);
            // With checksum off in the module, a command carrying a checksum does not match any
            // known command, so no reply is recognised and Connect throws.
            Assert.Throws<InvalidOperationException>(() => OpenDIO.Program.Connect(new[] { "127.0.0.1:" + module.Port, "01", "-checksum" }, out offline));
        }

        [Fact]
        public void OutputsAreWrittenAndRead()
        {
            using (Window w = new Window(module))
            {
                // Setting DO0 and DO2 sets bits 0 and 2, which makes the output word 0005.
                w.Click("ckDO0");
                w.Click("ckDO2");
                Assert.True(w.Wait(() => module.Answer("@01").StartsWith(">0005")));
                // Writing 0004 straight to the module must show in the window through its monitor
                // reads: DO0 cleared and DO2 still set.
                module.Answer("@010004");
                Assert.True(w.Wait(() => !w.Find<CheckBox>("ckDO0").Checked && w.Find<CheckBox>("ckDO2").Checked));
            }
        }

        [Fact]
        public void HostWatchdogTimesOutAndIsCleared()
        {
            using (Window w = new Window(module))
            {
                w.Do(() => w.Find<CheckBox>("ckEnable").Checked = true);
                w.Do(() => w.Find<NumericUpDown>("nudTimeout").Value = 0.5m);
                w.Click("btnSetWDT");
                w.Click("ckDO0");
                // 0.5 s is sent as "~013105", and reading it back gives "!01105".
                Assert.True(w.Wait(() => module.Answer("~012") == "!01105" && module.Answer("@01").StartsWith(">0001")));
                // While the window is open its monitor feeds the watchdog, so a full second passes
                // without a timeout.
                Thread.Sleep(1000);
                Assert.Equal("Host watchdog OK", w.Find<Label>("lblStatus").Text);
            }
            // After the window closes nothing feeds the watchdog. One second exceeds 0.5 s, so at
            // the next command the module marks bit 4 and clears its outputs.
            Thread.Sleep(1000);
            using (Window w = new Window(module))
            {
                Assert.True(w.Wait(() => w.Find<Label>("lblStatus").Text == "Host watchdog timed out" && !w.Find<CheckBox>("ckDO0").Checked));
                w.Click("btnClearWDT");
                Assert.True(w.Wait(() => w.Find<Label>("lblStatus").Text == "Host watchdog OK"));
                // The stub refuses output writes while timed out, so this write only succeeds
                // because the status was cleared first.
                w.Click("ckDO0");
                Assert.True(w.Wait(() => module.Answer("@01").StartsWith(">0001")));
            }
        }

        [Fact]
        public void InputsLight()
        {
            using (Window w = new Window(module))
            {
                // 0003 sets DI0 and DI1 high, so lblDI1 turns red and lblDI2 does not.
                module.Input("di 0003");
                Assert.True(w.Wait(() => w.Find<Label>("lblDI1").BackColor == Color.Red && w.Find<Label>("lblDI2").BackColor != Color.Red));
            }
        }

        [Fact]
        public void LatchesHoldEdgesUntilCleared()
        {
            using (Window w = new Window(module))
            {
                // A rise and then a fall on bits 0 and 1 set both the high and the low latch.
                module.Input("di 0003");
                module.Input("di 0000");
                Assert.True(w.Wait(() => w.Find<Label>("lblHigh1").BackColor == Color.Red && w.Find<Label>("lblLow1").BackColor == Color.Red));
                w.Click("btnClearLatch");
                Assert.True(w.Wait(() => w.Find<Label>("lblHigh1").BackColor != Color.Red && w.Find<Label>("lblLow1").BackColor != Color.Red));
            }
        }

        [Fact]
        public void CountersCountRisingEdgesUntilCleared()
        {
            using (Window w = new Window(module))
            {
                // That single rising edge counts 1 on DI0 and on DI1. Clearing counter 1 must
                // leave DI 0 at 00001.
                module.Input("di 0003");
                module.Input("di 0000");
                Assert.True(w.Wait(() => w.Find<Label>("lblCnt1").Text == "DI 1: 00001"));
                w.Click("btnClearCnt1");
                Assert.True(w.Wait(() => w.Find<Label>("lblCnt1").Text == "DI 1: 00000"));
                Assert.Equal("DI 0: 00001", w.Find<Label>("lblCnt0").Text);
            }
        }

        [Fact]
        public void DipSwitch8HandsConfigurationToTheHardware()
        {
            Module zt = new Module("ZT-2060", "1.30", 1, null, 0);
            using (Window w = new Window(zt))
            {
                // 80 sets bit 7, which is DIP switch 8.
                zt.Input("dip 80");
                Assert.True(w.Wait(() => w.popups.Contains("DIP Switch") && !w.Find<TextBox>("txtAddress").Enabled));
                zt.Input("dip 00");
                Assert.True(w.Wait(() => w.Find<TextBox>("txtAddress").Enabled));
            }
        }

        [Fact]
        public void EventListIsSavedAndCleared()
        {
            string log = Path.Combine(Document.logPath, "7050.log");
            File.Delete(log);
            using (Window w = new Window(module, "-debug"))
            {
                w.Do(() => w.Find<CheckBox>("ckLogOption").Checked = true);
                // With logging on, the monitor's commands fill the event list, and a save must
                // write lines containing "@01==>>".
                Assert.True(w.Wait(() => w.Find<ListBox>("lstEvent").Items.Count > 3));
                w.Do(() => w.Find<CheckBox>("ckLogOption").Checked = false);
                w.Click("btnSaveEvent");
                Assert.True(w.Wait(() => File.Exists(log) && File.ReadAllText(log).Contains("@01==>>")));
                w.Click("btnClear");
                Assert.True(w.Wait(() => w.Find<ListBox>("lstEvent").Items.Count == 0));
            }
        }

        [Fact]
        public void ProtocolLogIsSavedOnClose()
        {
            using (Window w = new Window(module, "-log"))
                Assert.True(w.Wait(() => w.Find<ListBox>("lstAbout").Items.Count > 0));
            // With -log, closing writes the command log as name_firmware.csv with the dot dropped
            // ("B2.00" becomes "B200"). ModuleList.txt is expected to list 7050.
            Assert.Contains(",@01,>", File.ReadAllText(Path.Combine(Document.logPath, "7050_B200.csv")));
            Assert.Contains("7050", File.ReadAllLines(Path.Combine(Document.logPath, "ModuleList.txt")));
        }
    }
}
