using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IO;
using LANNOTRA;

namespace iniComment
{
    /// <summary>
    /// A one-line comment for a remote or slot module, kept in the module's ini file (ID.ini in
    /// Document.path) under a section per slot or address.
    /// </summary>
    public class iniComment : UserControl
    {
        public string assemName = Utility.assemName;
        public string assemVer = Utility.assemVer;

        private string file;
        private string section;
        private TextBox txtComment = new TextBox();

        public iniComment(CIO io)
        {
            file = Path.Combine(Document.path, io.module.ID + ".ini");
            section = io.slotLocate >= 0 ? "[Slot " + io.slotLocate + "]" : "[Address " + io.AA + "]";
            Size = new Size(300, 27);
            Label lblComment = new Label();
            lblComment.Text = "Comment";
            lblComment.SetBounds(0, 4, 65, 20);
            txtComment.Name = "txtComment";
            txtComment.SetBounds(65, 2, 235, 24);
            Controls.Add(lblComment);
            Controls.Add(txtComment);
            List<string> lines = Lines();
            int at = Find(lines);
            if (at >= 0)
                txtComment.Text = lines[at].Substring("Comment=".Length);
        }

        private List<string> Lines()
        {
            return File.Exists(file) ? new List<string>(File.ReadAllLines(file)) : new List<string>();
        }

        /// <summary>
        /// The index of the Comment= line in this module's section, -1 when there is none.
        /// </summary>
        private int Find(List<string> lines)
        {
            int i = lines.IndexOf(section);
            while (i >= 0 && ++i < lines.Count && !lines[i].StartsWith("["))
            {
                if (lines[i].StartsWith("Comment="))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Writes the edited comment back to the ini file.
        /// </summary>
        public void ToRemote()
        {
            List<string> lines = Lines();
            int at = Find(lines);
            if (at < 0)
            {
                if (!lines.Contains(section))
                    lines.Add(section);
                at = lines.IndexOf(section) + 1;
                lines.Insert(at, "");
            }
            lines[at] = "Comment=" + txtComment.Text;
            File.WriteAllLines(file, lines);
        }
    }
}
