/*
 * Builds a small sysfs-like tree under a fresh temp folder and points SYSFS_ROOT at it. It then
 * checks which HID devices and serial ports the checker and the scanner report as meters. HID
 * devices are bare folders under bus/hid/devices. Serial ports are tty entries whose PNP id comes
 * from idVendor and idProduct files above the linked port. Each test adds or removes devices step
 * by step and asserts after each change.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AbstractDevice;
using DevicePcLink;
using Xunit;

namespace GlucoMeter.Tests
{
    /// <summary>
    /// Meter detection over a sysfs tree made here, which the stand-ins read through SYSFS_ROOT.
    /// </summary>
    public class MeterDetectionTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty tree, though
        /// the environment variable is shared by the whole process.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly MeterConnectionChecker checker = new MeterConnectionChecker();

        public MeterDetectionTests()
        {
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("SYSFS_ROOT", root);
        }

        public void Dispose()
        {
            // Removes the links and folders a test made, together with the root.
            Directory.Delete(root, true);
        }

        private string AddHidDevice(string name)
        {
            string path = Path.Combine(root, "bus", "hid", "devices", name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// As in sysfs, class/tty/name links to the port inside the tree of its USB device.
        /// </summary>
        private void AddSerialPort(string name, string vendor, string product)
        {
            Directory.CreateDirectory(Path.Combine(root, "class", "tty"));
            string link = Path.Combine(root, "class", "tty", name);
            // Without a vendor the device folder is a real folder with no USB folder above it, so
            // ManagementObjectSearcher gives this port a null PNPDeviceID.
            if (vendor == null)
            {
                Directory.CreateDirectory(Path.Combine(link, "device"));
                return;
            }
            string usbDevice = Path.Combine(root, "devices", "usb1", name + "-usb");
            // The port lies several folders below the USB device, so the searcher walks up to
            // idVendor and idProduct; for ttyUSB0 with 10c4 and ea70 it trims and uppercases them
            // into USB\VID_10C4&PID_EA70\ttyUSB0-usb.
            string port = Path.Combine(usbDevice, name + "-usb:1.0", name, "tty", name);
            Directory.CreateDirectory(Path.Combine(port, "device"));
            File.WriteAllText(Path.Combine(usbDevice, "idVendor"), vendor + "\n");
            File.WriteAllText(Path.Combine(usbDevice, "idProduct"), product + "\n");
            // The class entry becomes a link into the USB tree, as in real sysfs; WaitForExit
            // ensures the link exists before the checker looks.
            Process.Start("ln", "-s \"" + port + "\" \"" + link + "\"").WaitForExit();
        }

        [Fact]
        public void CheckerFindsHidAndSerialMetersOnly()
        {
            var args = new MeterRsArgs();
            Assert.False(checker.MeterHidExist());
            Assert.False(checker.MeterRsExist(args));

            AddHidDevice("0003:10C4:EA81.0001");
            AddSerialPort("ttyUSB0", "10c4", "ea70");
            // Neither this HID name nor this vendor and product pair is expected to count as a
            // meter.
            Assert.False(checker.MeterHidExist());
            Assert.False(checker.MeterRsExist(args));

            AddHidDevice("0003:10C4:EA80.0002");
            Assert.True(checker.MeterHidExist());
        }

        [Fact]
        public void CheckerFindsSerialMeterBehindPortsWithoutPnpId()
        {
            var args = new MeterRsArgs();
            AddSerialPort("ttyS0", null, null);
            AddSerialPort("ttyUSB1", "10c4", "4236");
            AddSerialPort("ttyS1", null, null);
            // Ports without a PNP id must be passed over without ending the search, and the port
            // found is written into args.
            Assert.True(checker.MeterRsExist(args));
            Assert.Equal("/dev/ttyUSB1", args.PortName);
        }

        [Fact]
        public void ScannerRaisesInsertedOnceAndRemovedOnce()
        {
            int inserted = 0, hidInserted = 0, removed = 0;
            IMeterRsArgs rsInserted = null;
            var changed = new SemaphoreSlim(0);
            var scanner = new MeterScanner(checker, new MeterRsArgs())
            {
                DeviceInserted = () => Interlocked.Increment(ref inserted),
                DeviceHidInserted = () => { Interlocked.Increment(ref hidInserted); changed.Release(); },
                DeviceRsInserted = args => { rsInserted = args; changed.Release(); },
                DeviceRemoved = () => { Interlocked.Increment(ref removed); changed.Release(); },
            };
            string hid = AddHidDevice("0003:10C4:EA80.0001");
            scanner.StartScan();
            // The HID meter was present before StartScan, so the first scan must report it.
            Assert.True(changed.Wait(5000));
            // Leaves time for more scans while the meter is still present; the final counts show
            // that none raised a second insert.
            Thread.Sleep(2500);
            Directory.Delete(hid);
            Assert.True(changed.Wait(5000));
            AddSerialPort("ttyUSB0", "10c4", "ea60");
            Assert.True(changed.Wait(5000));
            // Gives the scanner time to raise any extra callback before the counts are checked.
            Thread.Sleep(1500);

            // The general insert must fire for both the HID and the serial meter.
            Assert.Equal(2, inserted);
            Assert.Equal(1, hidInserted);
            Assert.Equal(1, removed);
            Assert.Equal("/dev/ttyUSB0", rsInserted.PortName);
            // No callback besides the three awaited ones released the semaphore.
            Assert.Equal(0, changed.CurrentCount);
        }
    }
}
