namespace AbstractDevice
{
    /// <summary>
    /// Tells whether a meter is plugged in, over HID or on a serial port.
    /// </summary>
    public interface IMeterConnectionChecker
    {
        bool MeterHidExist();
        /// <summary>
        /// Writes the port of the meter found into meterRsArgs.
        /// </summary>
        bool MeterRsExist(IMeterRsArgs meterRsArgs);
    }
}
