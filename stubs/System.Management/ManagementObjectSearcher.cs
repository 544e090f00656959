// Stand-in for WMI's System.Management, which Mono leaves unimplemented. Not Microsoft's code: it
// answers only "Select * from Win32_SerialPort", from the serial ports under sysfs. The root is
// SYSFS_ROOT, default /sys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace System.Management
{
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        /// <summary>
        /// Null for a property that the object does not have.
        /// </summary>
        public object this[string propertyName]
        {
            get { return properties.TryGetValue(propertyName, out object value) ? value : null; }
            set { properties[propertyName] = value; }
        }
    }

    /// <summary>
    /// Holds no handles here, so Dispose has nothing to release.
    /// </summary>
    public class ManagementObjectCollection : List<ManagementBaseObject>, IDisposable
    {
        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            if (!string.Equals(queryString.Trim(), "Select * from Win32_SerialPort", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Only Win32_SerialPort is answered: " + queryString);

            string root = Environment.GetEnvironmentVariable("SYSFS_ROOT");
            if (string.IsNullOrEmpty(root))
                root = "/sys";
            var ports = new ManagementObjectCollection();
            string ttyClass = Path.Combine(root, "class", "tty");
            if (!Directory.Exists(ttyClass))
                return ports;
            foreach (string tty in Directory.GetFileSystemEntries(ttyClass))
            {
                // Serial ports have a device behind them; virtual terminals do not.
                string device = Path.Combine(tty, "device");
                if (!Directory.Exists(device))
                    continue;
                var port = new ManagementBaseObject();
                port["DeviceID"] = "/dev/" + Path.GetFileName(tty);
                port["PNPDeviceID"] = UsbPnpDeviceId(RealPath(device), RealPath(root));
                ports.Add(port);
            }
            return ports;
        }

        public void Dispose() { }

        /// <summary>
        /// USB\VID_xxxx&amp;PID_xxxx\name from the first folder above the port with idVendor and
        /// idProduct; null for a port that is not on USB.
        /// </summary>
        private static string UsbPnpDeviceId(string path, string root)
        {
            for (var dir = new DirectoryInfo(path); dir != null && dir.FullName.Length > root.Length; dir = dir.Parent)
            {
                string vendor = Path.Combine(dir.FullName, "idVendor");
                string product = Path.Combine(dir.FullName, "idProduct");
                if (File.Exists(vendor) && File.Exists(product))
                    return "USB\\VID_" + File.ReadAllText(vendor).Trim().ToUpperInvariant()
                        + "&PID_" + File.ReadAllText(product).Trim().ToUpperInvariant() + "\\" + dir.Name;
            }
            return null;
        }

        [DllImport("libc")]
        private static extern IntPtr realpath(string path, IntPtr resolvedPath);

        [DllImport("libc")]
        private static extern void free(IntPtr pointer);

        /// <summary>
        /// The path with its links resolved, as sysfs entries are links into the device tree.
        /// </summary>
        private static string RealPath(string path)
        {
            IntPtr resolved = realpath(path, IntPtr.Zero);
            if (resolved == IntPtr.Zero)
                return path;
            string result = Marshal.PtrToStringAnsi(resolved);
            free(resolved);
            return result;
        }
    }
}
