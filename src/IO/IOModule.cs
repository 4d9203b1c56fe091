namespace IO
{
    /// <summary>
    /// What the utility knows of one module: its name, firmware, channels, features and configuration.
    /// </summary>
    public class IOModule
    {
        public static string assemName = LANNOTRA.Utility.assemName;
        public static string assemVer = LANNOTRA.Utility.assemVer;

        public string ID = string.Empty;
        /// <summary>
        /// The firmware text the module reports, such as "B1.07".
        /// </summary>
        public string Firmware = string.Empty;
        public short doCh = 0;
        public short diCh = 0;
        public bool hasDIActive = false;
        public int defaultDIActive = 0;
        public bool ru87K = false;
        public bool autoConfig = false;

        // The configuration as read ($AA2, ~AARD) or as edited offline: CC and FF bytes, -1 when not read.
        public int address = 1;
        public int configCode = -1;
        public int dataFormat = -1;
        public int delay = 0;
    }
}
