using System;

namespace LANNOTRA
{
    /// <summary>
    /// Carries messages from the I/O code and the controls to the window that shows them.
    /// </summary>
    public class EventCenter
    {
        public delegate void ConfigEventHandler(int grade, string title, string message);
        public delegate void ExceptionHandler(string exceptionSource, string msg);
        public delegate void ProtocolChangedHandler(int protocol);

        /// <summary>
        /// Grades: 0 log, 1 popup, 2 communication settings changed, 3 read/write error,
        /// 4 status bar, 5 module in INIT state, 6 ZT hardware switch in control.
        /// </summary>
        public static event ConfigEventHandler doConfigEvent;
        public static event ExceptionHandler ExceptionEvent;
        public static event ProtocolChangedHandler ProtocolChangedEvent;

        public static void Raise(string message, string source)
        {
            ExceptionEvent?.Invoke(source, message);
        }

        public static void Config(int grade, string title, string message)
        {
            doConfigEvent?.Invoke(grade, title, message);
        }

        /// <summary>
        /// Tells the listeners that the window of module id is up.
        /// </summary>
        public static void ActivatedEvent(string id, IntPtr handle)
        {
            Config(0, id, "Window 0x" + handle.ToString("X") + " activated");
        }
    }
}
