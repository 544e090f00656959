using System;
using System.Collections.Generic;
using GlucoMeter.Model.Models;

namespace AbstractDevice
{
    /// <summary>
    /// One session with a meter: connect, read its info, readings and clock, clear it, disconnect.
    /// </summary>
    public interface IMeterDevice
    {
        Action Connecting { get; set; }
        Action Connected { get; set; }
        Action DataLoading { get; set; }
        Action DataLoaded { get; set; }
        Action ConnectionFail { get; set; }
        Action Disconnected { get; set; }
        Action<int, int> DataLoadingProgress { get; set; }
        List<GlucoseModel> GlucoseList { get; set; }

        /// <summary>
        /// Connects to the HID meter.
        /// </summary>
        void Connect();
        /// <summary>
        /// Connects to the meter on the serial port named in meterRsArgs.
        /// </summary>
        void Connect(IMeterRsArgs meterRsArgs);
        void Disconnect();
        bool IsConnected();
        DeviceModel GetDeviceInfo();
        List<GlucoseModel> GetGlucoseData();
        bool SetDeviceDateTime(DateTime dateTime);
        DateTime GetDeviceDateTime();
        DateTime GetFirstDate();
        bool IsDeviceTimeNearSystemTime();
        bool ClearDeviceData();
    }
}
