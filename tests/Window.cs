using System;
using System.Collections.Generic;
using System.Linq;
using BindingFlags = System.Reflection.BindingFlags;
using System.Threading;
using System.Windows.Forms;
using IO;
using LANNOTRA;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UIDIO.Tests
{
    /// <summary>
    /// Opens the DIO window as the example does (Program.Connect, then UI_DIO) on a thread of its
    /// own, and drives it through Invoke while its monitor loop runs. Popups are closed and their
    /// captions kept.
    /// </summary>
    public class Window : IDisposable
    {
        public UI_DIO form;
        public CIO io;
        public List<string> popups = new List<string>();
        private Thread thread;

        public Window(Module module, params string[] options)
        {
            string[] args = new[] { "127.0.0.1:" + (module == null ? 0 : module.Port), "01" }.Concat(options).ToArray();
            ManualResetEvent loaded = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                bool offline;
                io = OpenDIO.Program.Connect(args, out offline);
                form = new UI_DIO(io, offline);
                form.Load += (s, e) => loaded.Set();
                form.ShowDialog();
            });
            thread.Start();
            Assert.True(loaded.WaitOne(20000), "window did not load");
            Do(() => form.Activate());
            // Online, the monitor loop has started once the status bar shows a command.
            Assert.True(module == null || Wait(() => Find<StatusBar>("statusBar").Text != ""), "monitor did not start");
        }

        public T Do<T>(Func<T> action)
        {
            if (!form.InvokeRequired)
                return action();
            // The window's thread can end, once closed, before it runs a queued call.
            IAsyncResult call = form.BeginInvoke(action);
            if (!call.AsyncWaitHandle.WaitOne(5000))
                throw new InvalidOperationException("The window did not run the call");
            return (T)form.EndInvoke(call);
        }

        public void Do(Action action)
        {
            Do<object>(() => { action(); return null; });
        }

        public T Find<T>(string name) where T : Control
        {
            return Do(() => (T)form.Controls.Find(name, true).Single());
        }

        /// <summary>
        /// Clicks the control as a user does; queued, so that a popup it opens does not block.
        /// </summary>
        public void Click(string name)
        {
            Control control = Find<Control>(name);
            form.BeginInvoke((Action)(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty })));
        }

        public string Tabs()
        {
            return Do(() => Tabs(form));
        }

        /// <summary>
        /// The captions of the window's tabs, joined by commas.
        /// </summary>
        public static string Tabs(Form window)
        {
            return string.Join(",", ((TabControl)window.Controls.Find("tabDIO", false)[0]).TabPages.Cast<TabPage>().Select(p => p.Text));
        }

        /// <summary>
        /// Waits up to 5 s for condition on the UI thread, or with null for the window to close,
        /// closing popups meanwhile.
        /// </summary>
        public bool Wait(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                if (thread.Join(50))
                    return condition == null;
                try
                {
                    if (Do(() => { ClosePopups(); return condition != null && condition(); }))
                        return true;
                }
                catch (InvalidOperationException)
                {
                }
            }
            return false;
        }

        private void ClosePopups()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
            {
                popups.Add(f.Text);
                f.Close();
            }
        }

        public void Dispose()
        {
            if (!thread.Join(0))
                Do(() => form.Close());
            Assert.True(Wait(null), "window did not close");
        }
    }
}
