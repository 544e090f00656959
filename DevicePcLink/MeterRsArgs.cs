/*
 * Holds the serial port name that the serial check finds, for use when connecting.
 */
using AbstractDevice;

namespace DevicePcLink
{
    public class MeterRsArgs : IMeterRsArgs
    {
        public string PortName { get; set; }
    }
}
