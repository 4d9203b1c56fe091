using System;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    public class Utility
    {
        public static string assemName = typeof(Utility).Assembly.GetName().Name;
        public static string assemVer = typeof(Utility).Assembly.GetName().Version.ToString();
        /// <summary>
        /// The UI language whose file LoadLanguage applies.
        /// </summary>
        public static string UseLanguage = "English";
        /// <summary>
        /// When true, CIO records every command and answer for SaveServiceCmd.
        /// </summary>
        public static bool LogProtocol = false;

        /// <summary>
        /// The hex digits of the firmware text as one number: "B1.07" is 0xB107, "1.50" is 0x0150.
        /// </summary>
        public static int ToFirmware(string firmware)
        {
            int value = 0;
            foreach (char c in firmware ?? "")
            {
                if (Uri.IsHexDigit(c))
                    value = value * 16 + Convert.ToInt32(c.ToString(), 16);
            }
            return value;
        }

        /// <summary>
        /// Adds count controls named name0, name1, ... to parent, width wide, in rows of perRow
        /// that start at left, top and step by pitch.
        /// </summary>
        public static T[] Grid<T>(Control parent, int count, string name, string text, int left, int top, int perRow, int pitch, int width) where T : Control, new()
        {
            T[] items = new T[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = new T();
                items[i].Name = name + i;
                items[i].Text = text + i;
                items[i].SetBounds(left + i % perRow * pitch, top + i / perRow * 30, width, 24);
                parent.Controls.Add(items[i]);
            }
            return items;
        }

        /// <summary>
        /// Lights lamp i red where bit i of bits is 1.
        /// </summary>
        public static void Light(Label[] lamps, int bits)
        {
            for (int i = 0; i < lamps.Length; i++)
                lamps[i].BackColor = (bits >> i & 1) == 1 ? Color.Red : Color.Silver;
        }
    }
}
