/*
 * Polls for a meter once a second on a background task. It checks HID first and looks at serial
 * ports only when no HID meter is found. It raises the insertion callbacks once when a meter
 * appears and DeviceRemoved once when neither check finds a meter. Two flags make each callback
 * fire only on a change, not on every poll.
 */
using System;
using AbstractDevice;
using log4net;

namespace DevicePcLink
{
	public class MeterScanner : IMeterScanner
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(MeterScanner));

		public Action DeviceHidInserted { get; set; }
		public Action<IMeterRsArgs> DeviceRsInserted { get; set; }
		public Action DeviceInserted { get; set; }
		public Action DeviceRemoved { get; set; }

        private bool isConnected;
        /// <summary>
        /// isConnected marks that a meter is seen now, and wasConnected marks that its insertion
        /// has already been announced.
        /// </summary>
        private bool wasConnected;
		private readonly IMeterConnectionChecker connectionChecker;
		private readonly IMeterRsArgs meterRsArgs;

		public MeterScanner(IMeterConnectionChecker connectionChecker, IMeterRsArgs meterRsArgs)
		{
			this.connectionChecker = connectionChecker;
			this.meterRsArgs = meterRsArgs;
		}

		public void StartScan()
		{
			var task = new System.Threading.Tasks.Task(ScannerTask);
			task.Start();
		}

		private void ScannerTask()
		{
			// The loop has no exit, so the task never finishes.
			while (true)
			{
				if(connectionChecker.MeterHidExist())
				{
                    if (!isConnected && !wasConnected)
                        isConnected = true;
                    if (isConnected && !wasConnected)
                    {
                        wasConnected = true;
						log.Info("New HID device detected, DeviceInserted And DeviceHidInserted invoked");
						if (DeviceInserted != null) 
							DeviceInserted();
						if(DeviceHidInserted != null) 
							DeviceHidInserted();
					}

                }
                else if (connectionChecker.MeterRsExist(meterRsArgs))
                {
                    // Moving from HID to serial without an empty poll in between raises no new
                    // insertion.
                    if (!isConnected && !wasConnected)
                        isConnected = true;
                    if (isConnected && !wasConnected)
                    {
                        wasConnected = true;
						log.Info("New RS device detected, DeviceInserted And DeviceRsInserted invoked");
						if (DeviceInserted != null) 
							DeviceInserted();
						if (DeviceRsInserted != null) 
							DeviceRsInserted(meterRsArgs);
					}  
                }
                else
                {
                    if (isConnected && wasConnected)
                    {
                        if (DeviceRemoved != null)
                            DeviceRemoved();
                        wasConnected = false;
                    }
                    isConnected = false;
                }
                // The one-second pause means insertion and removal are noticed at least a second
                // apart.
                System.Threading.Thread.Sleep(1000);
			}
		}

	}
}
