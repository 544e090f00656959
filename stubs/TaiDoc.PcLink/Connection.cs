// Stand-in for the meter maker's PC-link SDK (connections). Not the maker's code: the meter behind
// it is the text file that the METER_FILE environment variable names (see Meter.cs).
using System;
using System.IO;
using TaiDoc.PcLink.Meter;

namespace TaiDoc.PcLink.Connection
{
    public abstract class AbstractConnection
    {
        private AbstractMeter meter;

        /// <summary>
        /// Opens the connection and returns the meter on it, or null when no meter answers.
        /// </summary>
        public AbstractMeter ConnectMeter()
        {
            string path = Environment.GetEnvironmentVariable("METER_FILE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            meter = new TextFileMeter(path);
            return meter;
        }

        public void DisconnectMeter()
        {
            if (meter != null)
                meter.PowerOff();
            meter = null;
        }
    }

    public class HidConnection : AbstractConnection
    {
    }

    public class RsConnection : AbstractConnection
    {
        public string PortName { get; }

        public RsConnection(string portName)
        {
            PortName = portName;
        }
    }
}
