/*
 * Wraps one meter session. It opens a HID or serial connection, asks that connection for a meter,
 * and then reads device info, the clock and the stored glucose records for meter user 1. The
 * Action callbacks report each stage. The read and write methods call the meter object that
 * Connect stores, so Connect has to succeed first. Device info and the glucose list stay cached
 * until Disconnect, which powers the meter off, closes the connection and clears both caches.
 * Failures are logged as warnings and then either returned as false or rethrown as the Exceptions
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AbstractDevice;
using DevicePcLink.Exceptions;
using DevicePcLink.Mappers;
using log4net;
using GlucoMeter.Model.Models;
using TaiDoc.PcLink.Connection;
using TaiDoc.PcLink.Meter;
using TaiDoc.PcLink.Meter.Record;

namespace DevicePcLink
{
	public class MeterDevice : IMeterDevice
    {
		private static readonly ILog log = LogManager.GetLogger(typeof(MeterDevice));

		/// <summary>
		/// Holds the records from the last successful read, which are reused only while
		/// gotGlucoseData is true.
		/// </summary>
		private List<GlucoseModel> glucoseData;
        private bool gotGlucoseData;
        private AbstractConnection abstractConnection;
        private AbstractMeter abstractMeter;
        private DeviceModel deviceModel;
        /// <summary>
        /// Connect sets this flag and Disconnect clears it; GetFirstDate returns MinValue while it
        /// is false.
        /// </summary>
        private bool isConnected;

		public Action Connecting { get; set; }
		public Action Connected { get; set; }
		public Action DataLoading { get; set; }
		public Action DataLoaded { get; set; }
		public Action ConnectionFail { get; set; }
		public Action Disconnected { get; set; }
		public Action<int, int> DataLoadingProgress { get; set; }
        /// <summary>
        /// Each read replaces this with a new list, so a list returned earlier is not updated by
        /// later reads.
        /// </summary>
        public List<GlucoseModel> GlucoseList { get; set; }

        public MeterDevice()
        {
            gotGlucoseData = false;
            GlucoseList = new List<GlucoseModel>();
        }

        public void Disconnect()
        {
            // Makes the next GetGlucoseData call read the meter again.
            gotGlucoseData = false;
			if(abstractMeter != null)
			{
				log.Debug("MeterDevice.Disconnect() invoked abstractMeter.PowerOff()");
				abstractMeter.PowerOff();
			}

			if(abstractConnection != null)
			{
				log.Debug("MeterDevice.Disconnect() invoked abstractConnection.DisconnectMeter()");
				abstractConnection.DisconnectMeter();
			}
			
			deviceModel = null;
            isConnected = false;
            if (Disconnected != null)
			{
				log.Debug("MeterDevice.Disconnect() invoked an Action: Disconnected()");
				Disconnected.Invoke();
			}
        }

        public void Connect()
        {
            Connect(() => new HidConnection());
        }

        public void Connect(IMeterRsArgs meterRsArgs)
        {
            Connect(() => new RsConnection(meterRsArgs.PortName));
        }

        /// <summary>
        /// Raises Connecting, then Connected once the meter answers, or ConnectionFail when it
        /// does not; IsConnected tells which.
        /// </summary>
        private void Connect(Func<AbstractConnection> openConnection)
        {
            if (Connecting != null)
                Connecting.Invoke();
            try
            {
                // The factory runs inside the try, so a failure while opening the port or the HID
                // device also ends in ConnectionFail.
                abstractConnection = openConnection();
                abstractMeter = abstractConnection.ConnectMeter();
                // A null meter is turned into an exception so that it takes the same failure path.
                if (abstractMeter == null)
                    throw new ConnectException("No meter answered on the connection");
            }
            catch (Exception e)
            {
                LogWarn(e);
                isConnected = false;
                if (ConnectionFail != null)
                    ConnectionFail.Invoke();
                return;
            }

            isConnected = true;
            if (Connected != null)
            {
                log.Debug("MeterDevice.Connect() invoked an Action: Connected()");
                Connected.Invoke();
            }
        }

        public bool IsConnected() { return isConnected; }

        /// <summary>
        /// Reads the meter's serial number and model once per connection and keeps them; throws
        /// GetMeterInfoException when the meter does not answer.
        /// </summary>
        public DeviceModel GetDeviceInfo()
        {
            if (deviceModel != null)
                return deviceModel;
            try
            {
                deviceModel = new DeviceModel
                {
                    SerialNumber = abstractMeter.GetSerialNumber(),
                    Model = abstractMeter.GetModel()
                };
            }
            catch (Exception e)
            {
                LogWarn(e);
                throw new GetMeterInfoException("Unable to get device info", e);
            }
            return deviceModel;
        }

        public List<GlucoseModel> GetGlucoseData()
        {
            // The meter is read only when nothing is cached or Disconnect has cleared the flag;
            // otherwise the same list is returned.
            if (glucoseData == null || !gotGlucoseData)
                glucoseData = GetGlucoseDataInternal();

            return glucoseData;
        }

        public bool SetDeviceDateTime(DateTime dateTime)
        {
            try
            {
                abstractMeter.SetDateTime(dateTime);
            }
            catch (Exception e)
            {
                LogWarn(e);
                return false;
            }
            log.Debug("MeterDevice.SetDeviceDateTime() returned true");
            return true;
        }

        public DateTime GetDeviceDateTime()
        {
            try
            {
                return abstractMeter.GetDateTime();
            }
            catch (Exception e)
            {
                LogWarn(e);
                throw new GetDateException("Unable to get device DateTime", e);
            }
        }

        public DateTime GetFirstDate()
        {
            // MinValue is the result when not connected, when the read fails, or when there are no
            // records.
            if (!isConnected)
                return DateTime.MinValue;

            List<GlucoseModel>	glucoseList;
            try
            {
                // This read can raise DataLoading, DataLoaded or ConnectionFail, and any exception
                // it throws is swallowed here.
                glucoseList = GetGlucoseData();
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }

            var dates = glucoseList.Select(glucoseModel => glucoseModel.Date).ToList();
            if (!dates.Any())
                return DateTime.MinValue;

            // The earliest calendar day is returned at midnight; for example, readings at 09:30
            // and 18:00 on the earliest day both give that day's 00:00.
            return dates.Min(x => x.Date);
        }

        public bool IsDeviceTimeNearSystemTime()
        {
            var systemTime = DateTime.Now;
            // When the meter does not answer, GetDeviceDateTime throws GetDateException, and that
            // exception is not caught here.
            var deviceTime = GetDeviceDateTime();

            var timeDifferenceInSeconds = Math.Abs((deviceTime - systemTime).TotalSeconds);

            // More than 120 seconds in either direction counts as not near; a clock 121 seconds
            // ahead gives false, while exactly 120 seconds gives true.
            if (timeDifferenceInSeconds > 120)
                return false;

            return true;
        }

		public bool ClearDeviceData()
        {
            try
            {
                // Only meter user 1's records are cleared, which is the same user the records are
                // read from.
                abstractMeter.ClearAllRecords(MeterUserNo.MeterUser1);
            }
            catch (Exception e)
            {
                LogWarn(e);
                return false;
            }
            log.Debug("MeterDevice.ClearDeviceData() returned true");
            return true;
        }

        private List<GlucoseModel> GetGlucoseDataInternal()
        {
            if (DataLoading != null)
                DataLoading.Invoke();

            var records = new List<AbstractRecord>();
            try
            {
                // Progress is reported after each record as (total, idx); for example, 3 records
                // report idx 0, 1 and 2, so idx never reaches total.
                var total = abstractMeter.GetRecordAmount(MeterUserNo.MeterUser1);
                for (var idx = 0; idx < total; idx++)
                {
                    records.Add(abstractMeter.GetRecord(idx, MeterUserNo.MeterUser1));
                    if(DataLoadingProgress != null)
                        DataLoadingProgress.Invoke(total, idx);
                }
            }
            catch (Exception e)
            {
                // Any failure during the read discards the records gathered so far, raises
                // ConnectionFail, and is rethrown as GetDateException with the original message.
                LogWarn(e);
                if (ConnectionFail != null)
                    ConnectionFail.Invoke();

                throw new GetDateException(e.Message, e);
            }

            GlucoseList = new List<GlucoseModel>();
            foreach (var record in records)
            {
                // Every record is cast to BloodGlucose outside the try, so a record of another
                // type throws InvalidCastException without raising ConnectionFail.
                var bloodGlucose = (BloodGlucose)record;
                var model = bloodGlucose.ToModel();
                GlucoseList.Add(model);
            }

            // The flag is set only after every record has converted, so if a conversion fails, the
            // next call reads the meter again.
            gotGlucoseData = true;
			if(DataLoaded != null)
			{
				log.Debug("MeterDevice.GetGlucoseDataInternal() invoked an Action: DataLoaded()");
				DataLoaded.Invoke();
			}

			log.Debug("MeterDevice.GetGlucoseDataInternal() returned a result");
			return GlucoseList;
        }

        private void LogWarn(Exception e)
        {
            // Builds a warning that holds the exception type and the outer and inner messages,
            // leaving out any message that is empty.
            var loggerString = "MeterDevice class threw " + e.GetType() + ": \n";
            if (!string.IsNullOrEmpty(e.Message))
                loggerString += "Message: " + e.Message + "\n";
            if (e.InnerException != null)
                if (!string.IsNullOrEmpty(e.InnerException.Message))
                    loggerString += "InnterMessage: " + e.InnerException.Message + "\n";

            log.Warn(loggerString);
        }
    }
}
