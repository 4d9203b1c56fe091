using System.Collections.Generic;
using System.IO;
using LANNOTRA;

namespace Modbus
{
    public class ModTable
    {
        /// <summary>
        /// Rebuilds ModuleList.txt in Document.logPath: the IDs of the modules whose command logs
        /// (ID_firmware.csv) are there.
        /// </summary>
        public static void UpdateModbusRegisterSupportModuleList()
        {
            SortedSet<string> ids = new SortedSet<string>();
            foreach (string file in Directory.GetFiles(Document.logPath, "*_*.csv"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                ids.Add(name.Substring(0, name.LastIndexOf('_')));
            }
            File.WriteAllLines(Path.Combine(Document.logPath, "ModuleList.txt"), ids);
        }
    }
}
