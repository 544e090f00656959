using System;

namespace AbstractDevice
{
    /// <summary>
    /// Watches for a meter being plugged in and out.
    /// </summary>
    public interface IMeterScanner
    {
        Action DeviceHidInserted { get; set; }
        Action<IMeterRsArgs> DeviceRsInserted { get; set; }
        Action DeviceInserted { get; set; }
        Action DeviceRemoved { get; set; }
        void StartScan();
    }
}
