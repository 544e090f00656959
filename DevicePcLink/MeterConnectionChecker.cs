/*
 * Detects a plugged-in meter in one of two ways: as a HID device counted through a native library,
 * or as a serial port whose Plug and Play id has a listed vendor and product id. MeterScanner
 * polls both checks. When the serial check finds a match, it writes that port's DeviceID into the
 * shared args as PortName, and the serial connect path reads it from there.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using AbstractDevice;

namespace DevicePcLink
{
    public class MeterConnectionChecker : IMeterConnectionChecker
    {
        [DllImport("TaiDocHIDtoUART.dll")]
        private static extern int HidUart_GetNumDevices(ref uint numDevices, ushort vid, ushort pid);

        public bool MeterHidExist()
        {
            uint numDevices = 0;

            var ret = HidUart_GetNumDevices(ref numDevices, (ushort)MeterHID.VendorId, (ushort)MeterHID.ProductId);
            // The meter counts as present only when the call returns 0 and the device count is
            // nonzero, so any error code gives false.
            if (ret == 0)
            {
                if (numDevices != 0)
                    return true;
            }

            return false;
        }

        public bool MeterRsExist(IMeterRsArgs meterRsArgs)
        {
            using (var searcher = new ManagementObjectSearcher("Select * from Win32_SerialPort"))
            using (var ports = searcher.Get())
            {
                foreach (ManagementBaseObject port in ports)
                {
                    // ReSharper disable once PossibleNullReferenceException
                    var deviceId = port["DeviceID"] as string;
                    var pnpDeviceId = port["PNPDeviceID"] as string;

                    // A port without a PNP id is skipped, and the remaining ports are still checked.
                    if (pnpDeviceId == null)
                        continue;

                    // The id must contain both markers before the text after each marker is
                    // parsed.
                    if (!pnpDeviceId.Contains("VID_") || !pnpDeviceId.Contains("PID_"))
                        continue;

                    // ReSharper disable once PossibleNullReferenceException
                    int vidStart = pnpDeviceId.IndexOf("VID_", StringComparison.Ordinal) + 4;
                    int pidStart = pnpDeviceId.IndexOf("PID_", StringComparison.Ordinal) + 4;
                    // Exactly four characters after each marker are parsed as hex; for example,
                    // VID_1A2B gives 6699.
                    int vid = int.Parse(pnpDeviceId.Substring(vidStart, 4), System.Globalization.NumberStyles.HexNumber);
                    int pid = int.Parse(pnpDeviceId.Substring(pidStart, 4), System.Globalization.NumberStyles.HexNumber);
                    // Every vendor and product pair is tried, and the first port that matches any
                    // pair ends the search, so later ports are never examined.
                    foreach (var expectedVid in MeterRS.VendorId)
                        foreach (var expectedPid in MeterRS.ProductId)
                        {
                            if (vid != expectedVid || pid != expectedPid) continue;
                            // The match is reported through the caller's args object as well as
                            // through the return value.
                            meterRsArgs.PortName = deviceId;
                            return true;
                        }
                }
            }
            return false;
        }
    }
}
