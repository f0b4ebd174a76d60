// Engine stand-in: UnityEngine.SystemInfo, read from this machine (processor, memory, name); there is no graphics device
// (as in a player started without graphics), and the unique id is made once and kept in the file DeviceId.txt of the data
// folder (not in PlayerPrefs, which a new save clears): each data folder is one device.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string CpuInfo(string key)
        {
            if (!File.Exists("/proc/cpuinfo")) return null;
            string line = File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith(key));
            return line?.Substring(line.IndexOf(':') + 1).Trim();
        }

        static string ReadFirst(params string[] files)
        {
            string file = files.FirstOrDefault(File.Exists);
            return file == null ? null : File.ReadAllText(file).Trim();
        }

        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.DataFolder(), "DeviceId.txt");
                string id = ReadFirst(file);
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString("N");
                    File.WriteAllText(file, id);
                }
                return id;
            }
        }

        public static string deviceModel { get { return ReadFirst("/sys/class/dmi/id/product_name") ?? RuntimeInformation.OSDescription; } }

        public static string deviceName { get { return Environment.MachineName; } }

        public static DeviceType deviceType { get { return DeviceType.Desktop; } }

        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }

        public static int processorCount { get { return Environment.ProcessorCount; } }

        public static int processorFrequency
        {
            get { return (int)double.Parse(CpuInfo("cpu MHz") ?? "0", System.Globalization.CultureInfo.InvariantCulture); }
        }

        public static string processorType { get { return CpuInfo("model name") ?? RuntimeInformation.ProcessArchitecture.ToString(); } }

        public static string graphicsDeviceName { get { return "Null Device"; } }

        public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }

        public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.Null; } }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Null = 4 }
}
