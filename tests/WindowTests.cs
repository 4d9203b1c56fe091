/*
 * Tests showing how the module's name, firmware and reported protocols, together with the
 * command-line options, decide the window's title, tabs and fields, its language texts and its ini
 * comment. The theory builds the form without showing it, while the other tests open it through
 * Window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DipSW;
using LANNOTRA;
using StandIn;
using Xunit;

namespace UIDIO.Tests
{
    public class WindowTests
    {
        [Fact]
        public void OpensForTheModuleListsVersionsAndExits()
        {
            Module module = new Module("7050", "B1.07", 1, null, 0);
            using (Window w = new Window(module))
            {
                // Firmware "B1.07" appears in the title without its dot.
                Assert.Equal("7050 Firmware[B107]", w.Do(() => w.form.Text));
                Assert.Equal("Configuration,DO,Host WDT,DI,DI Latch,DI Counter,About", w.Tabs());
                Assert.Equal(9, w.Find<ListBox>("lstAbout").Items.Count);
                w.Click("btnExit");
                Assert.True(w.Wait(null));
            }
            // A null module connects to port 0; -offline then takes the name and firmware from the
            // arguments, and Window skips waiting for a monitor.
            using (Window w = new Window(null, "-offline", "7050", "B1.07"))
                Assert.Equal("7050 [Offline Configuration]", w.Do(() => w.form.Text));
        }

        /// <summary>
        /// Walks the control tree depth first, giving each control before its children.
        /// </summary>
        private static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// The expected text is the tab captions joined by commas, then "|", then whichever of
        /// cbParity, nudDelay, cbDIActive and dipSwCtrl exist, in that fixed order. For example,
        /// 7050 B1.07 lacks cbParity and nudDelay while B2.00 has them, and 7050 1.00 reporting
        /// "11" has no Host WDT tab.
        /// </summary>
        [Theory]
        [InlineData("7050", "B1.07", null, "Configuration,DO,Host WDT,DI,DI Latch,DI Counter,About|cbDIActive")]
        [InlineData("7050", "B2.00", null, "Configuration,DO,Host WDT,DI,DI Latch,DI Counter,About|cbParity nudDelay cbDIActive")]
        [InlineData("7051", "B1.07", null, "Configuration,DI,DI Latch,DI Counter,About|cbDIActive")]
        [InlineData("7052", "B1.05", null, "Configuration,DI,DI Latch,DI Counter,About|cbParity")]
        [InlineData("7050", "B1.00", "10", "Configuration,DO,Host WDT,DI,DI Latch,DI Counter,About|cbParity nudDelay cbDIActive")]
        [InlineData("7055", "1.35", "11", "Configuration,DO,Host WDT,DI,DI Latch,DI Counter,About|cbParity cbDIActive")]
        [InlineData("7050", "1.00", "11", "Configuration,DO,DI,DI Latch,DI Counter,About|cbDIActive")]
        [InlineData("ZT-2060", "1.30", null, "Configuration,DO,Host WDT,DI,DI Latch,DI Counter,About|cbDIActive dipSwCtrl")]
        [InlineData("ZT-2060", "1.20", null, "Configuration,DO,Host WDT,DI,DI Latch,DI Counter,About|cbDIActive")]
        public void FeatureRulesDecideTabsAndFields(string name, string firmware, string protocols, string expected)
        {
            Module module = new Module(name, firmware, 1, protocols, 0);
            bool offline;
            // The form is built on the test thread and never shown, so only the controls its
            // constructor creates are checked.
            using (UI_DIO form = new UI_DIO(OpenDIO.Program.Connect(new[] { "127.0.0.1:" + module.Port, "01" }, out offline), offline))
            {
                // The DIP switch control is recognised by its type, not by its name.
                List<string> fields = All(form).Select(c => c is dipSwCtrl ? "dipSwCtrl" : c.Name).ToList();
                Assert.Equal(expected, Window.Tabs(form) + "|" + string.Join(" ", new[] { "cbParity", "nudDelay", "cbDIActive", "dipSwCtrl" }.Where(fields.Contains)));
            }
        }

        [Fact]
        public void LanguageFileIsAppliedOnLoad()
        {
            string folder = Path.Combine(Document.path, "language");
            Directory.CreateDirectory(folder);
            // A language file is named name_language.txt and holds control=text lines.
            File.WriteAllLines(Path.Combine(folder, "7050_Test.txt"), new[] { "tbDO=Ausgänge", "btnExit=Ende" });
            using (Window w = new Window(null, "-offline", "7050", "B1.07", "-lang", "Test"))
            {
                Assert.Equal("Ende", w.Find<Button>("btnExit").Text);
                Assert.Contains("Ausgänge", w.Tabs());
            }
            // Loading is expected to leave 7050_English.txt holding the default texts.
            Assert.Contains("btnExit=Exit", File.ReadAllLines(Path.Combine(folder, "7050_English.txt")));
        }

        [Fact]
        public void CommentRoundTripsThroughTheIniFile()
        {
            Module module = new Module("7050", "B1.07", 1, null, 0);
            // Deleting the ini file makes the test start without a stored comment.
            File.Delete(Path.Combine(Document.path, "7050.ini"));
            using (Window w = new Window(module, "-remote"))
            {
                // With -remote, the window opens in offline configuration mode even though a
                // module answers, and its Set button gets the write-to-module caption.
                Assert.EndsWith("[Offline Configuration]", w.Do(() => w.form.Text));
                Assert.Equal("Write Configurations to I/O Module", w.Find<Button>("btnSetting").Text);
                w.Do(() => w.Find<TextBox>("txtComment").Text = "Pump 3");
                w.Click("btnSetting");
                Assert.True(w.Wait(() => File.Exists(Path.Combine(Document.path, "7050.ini"))));
            }
            // A second window must read the comment back from the ini file.
            using (Window w = new Window(module, "-remote"))
                Assert.Equal("Pump 3", w.Find<TextBox>("txtComment").Text);
        }
    }
}
