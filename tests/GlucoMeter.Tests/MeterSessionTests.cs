/*
 * Drives a MeterDevice through whole sessions against a text file named by the METER_FILE
 * environment variable. The file's first line holds serial number and model, and each later line
 * holds one reading as date, glucose, label, ambient and code. The constructor writes that file
 * and wires every callback to append its name to a shared list, so each test can check the order
 * of callbacks at its end. One test follows the normal path from connect to reconnect; the other
 * removes or empties the file to see how each call fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevicePcLink;
using DevicePcLink.Exceptions;
using GlucoMeter.Model.Enum;
using GlucoMeter.Model.Models;
using Xunit;

namespace GlucoMeter.Tests
{
    /// <summary>
    /// The meter session against the stand-in meter, a text file that METER_FILE names.
    /// </summary>
    public class MeterSessionTests : IDisposable
    {
        /// <summary>
        /// A fresh temporary file per test instance; xUnit builds a new instance for each test, so
        /// tests do not share it.
        /// </summary>
        private readonly string path = Path.GetTempFileName();
        /// <summary>
        /// Collects callback names in call order; progress is stored as index/total, with the index
        /// counting from zero.
        /// </summary>
        private readonly List<string> events = new List<string>();
        private readonly MeterDevice meter;

        public MeterSessionTests()
        {
            File.WriteAllLines(path, new[]
            {
                "SN42,4277",
                "2026-03-02 07:30,98,FastingBloodGlusoce,21.5,7",
                "2026-03-01 13:10,165,PostDinner,22,7",
                "2026-03-02 16:00,120,RandomBloodGlucose,22,7",
                "2026-03-03 11:45,88,BeforeDinner,22,7",
            });
            // Set before the device is built and connected, so the session reads this file.
            Environment.SetEnvironmentVariable("METER_FILE", path);
            meter = new MeterDevice
            {
                Connecting = () => events.Add("Connecting"),
                Connected = () => events.Add("Connected"),
                ConnectionFail = () => events.Add("ConnectionFail"),
                DataLoading = () => events.Add("DataLoading"),
                DataLoadingProgress = (total, index) => events.Add(index + "/" + total),
                DataLoaded = () => events.Add("DataLoaded"),
                Disconnected = () => events.Add("Disconnected"),
            };
        }

        public void Dispose()
        {
            // File.Delete does not throw when the file is already gone, which matters because the
            // second test deletes it itself.
            File.Delete(path);
        }

        [Fact]
        public void SessionReadsInfoReadingsAndClockThenClearsAndDisconnects()
        {
            meter.Connect();
            Assert.True(meter.IsConnected());
            DeviceModel info = meter.GetDeviceInfo();
            Assert.Equal("SN42", info.SerialNumber);
            Assert.Equal("4277", info.Model);

            List<GlucoseModel> readings = meter.GetGlucoseData();
            Assert.Equal(new[] { MeasurementTime.Fasting, MeasurementTime.AfterMeal, MeasurementTime.Anytime, MeasurementTime.BeforeMeal },
                readings.Select(reading => reading.MeasurementTime).ToArray());
            Assert.Equal(new DateTime(2026, 3, 2, 7, 30, 0), readings[0].Date);
            Assert.Equal(98, readings[0].Glucose);
            Assert.Equal(21.5, readings[0].Ambient);
            Assert.Equal(7, readings[0].CodeNo);
            // The earliest reading is 2026-03-01 13:10, and only its date part is expected.
            Assert.Equal(new DateTime(2026, 3, 1), meter.GetFirstDate());

            // One minute ahead still counts as near system time; five minutes behind does not.
            Assert.True(meter.SetDeviceDateTime(DateTime.Now.AddMinutes(1)));
            Assert.True(meter.IsDeviceTimeNearSystemTime());
            Assert.True(meter.SetDeviceDateTime(DateTime.Now.AddMinutes(-5)));
            Assert.False(meter.IsDeviceTimeNearSystemTime());

            Assert.True(meter.ClearDeviceData());
            meter.Disconnect();
            Assert.False(meter.IsConnected());
            // After disconnecting, the first date falls back to DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, meter.GetFirstDate());
            // Four readings give progress events 0/4 to 3/4 between DataLoading and DataLoaded;
            // the info, clock and clear calls add no events.
            Assert.Equal(new[] { "Connecting", "Connected", "DataLoading", "0/4", "1/4", "2/4", "3/4", "DataLoaded", "Disconnected" }, events.ToArray());

            // After clearing, a reconnect with a port name finds no readings.
            meter.Connect(new MeterRsArgs { PortName = "/dev/ttyUSB0" });
            Assert.Empty(meter.GetGlucoseData());
        }

        [Fact]
        public void MeterThatDoesNotAnswerFailsTheSession()
        {
            File.Delete(path);
            meter.Connect();
            Assert.False(meter.IsConnected());

            // Only the header line, so connecting succeeds but no readings exist.
            File.WriteAllText(path, "SN42,4277\n");
            meter.Connect(new MeterRsArgs { PortName = "/dev/ttyUSB0" });
            Assert.True(meter.IsConnected());
            File.Delete(path);
            // With the file removed after connecting, the info read throws GetMeterInfoException,
            // the other reads throw, and clearing returns false instead of throwing.
            Assert.Throws<GetMeterInfoException>(() => meter.GetDeviceInfo());
            Assert.ThrowsAny<Exception>(() => meter.GetGlucoseData());
            Assert.ThrowsAny<Exception>(() => meter.IsDeviceTimeNearSystemTime());
            Assert.False(meter.ClearDeviceData());
            // The failed load shows as DataLoading followed by ConnectionFail, with no DataLoaded.
            Assert.Equal(new[] { "Connecting", "ConnectionFail", "Connecting", "Connected", "DataLoading", "ConnectionFail" }, events.ToArray());
        }
    }
}
