namespace LANNOTRA
{
    /// <summary>
    /// Message texts shown by the module windows.
    /// </summary>
    public class Var
    {
        public static string communicationConfigInfo = "The module's address, baud rate or checksum has changed. The window closes: search the module again with its new settings.";
        public static string communicationConfigError = "The module did not answer. Check the line, the address, the baud rate and the checksum.";
        public static string possibleInitConfigInfo = "The module may be in INIT mode: it answers at address 00 with its default settings.";
        /// <summary>
        /// Switch 8 is dip[7], the switch both dipSwCtrl and ConfigCtrl test.
        /// </summary>
        public static string ZTConfigInfo = "DIP switch 8 is on: the module takes its configuration from the hardware switches, and the software settings are disabled.";
    }
}
