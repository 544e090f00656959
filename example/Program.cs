/*
 * Runs one console session against a SQLite file. It builds the services over one shared context
 * and makes sure a patient with a schedule and a target range exists. It then reads each meter the
 * scanner reports until Enter is pressed. Each insertion callback hands a connect action to
 * ReadMeter, which stores the meter and its readings under the patient's id, prints the readings
 * and then disconnects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using DevicePcLink;
using GlucoMeter.Application;
using GlucoMeter.Application.Converters;
using GlucoMeter.Application.Mapper;
using GlucoMeter.Model.Enum;
using GlucoMeter.Model.Models;
using SQLite;
using SQLite.DatabaseObjects;

namespace GlucoMeter.Example
{
    /// <summary>
    /// Joins the three parts: the single-instance guard, the services over the SQLite file given
    /// as the argument, and the meter scanner and session. Quits on Enter.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Exactly one argument, the database path, is accepted; anything else prints the usage
            // and exits before a file is opened.
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: GlucoMeter.Example <database file>");
                return;
            }

            var instanceManager = new ApplicationInstanceManager();
            // In this first instance the action runs once for each later launch, as CoreTests
            // checks.
            instanceManager.CheckForExist(() => Console.WriteLine("Another launch of the program was made."));

            // Every repository below shares this context and so one connection to the file.
            var context = new DbContext(args[0]);
            var userService = new UserService(new Repository<UserDbObject>(context), new Repository<DeviceDbObject>(context),
                new Repository<GlucoseDbObject>(context), new Repository<GlucoseLevelDbObject>(context),
                new Repository<DailyScheduleDbObject>(context));
            var deviceService = new DeviceService(new Repository<DeviceDbObject>(context));
            var deviceTypeService = new DeviceTypeService(new Repository<DeviceTypeDbObject>(context));
            var glucoseService = new GlucoseService(new Repository<GlucoseDbObject>(context));
            var glucoseLevelService = new GlucoseLevelService(new Repository<GlucoseLevelDbObject>(context));
            var dailyScheduleService = new DailyScheduleService(new Repository<DailyScheduleDbObject>(context));

            // Only the first stored user is used; on an empty table a default patient is added and
            // the id AddUser returns is taken.
            PatientModel patient = userService.GetAllUsers().FirstOrDefault();
            int patientId = patient != null ? patient.Id : userService.AddUser(new PatientModel
            {
                FirstName = "First",
                LastName = "Patient",
                DateOfBirth = new DateTime(1970, 1, 1),
                Unit = GlucoseUnit.mmol,
                Key = Guid.NewGuid().ToString("N"),
            });
            // A new patient, or a stored one without a schedule or range, gets the services'
            // defaults so the code below can rely on both.
            if (patient == null || patient.DailyScheduleModel == null)
            {
                DailyScheduleModel schedule = dailyScheduleService.CreateDefault();
                schedule.UserId = patientId;
                dailyScheduleService.AddNew(schedule);
            }
            if (patient == null || patient.GlucoseLevelModel == null)
            {
                GlucoseLevelModel level = glucoseLevelService.CreateDefault();
                level.UserId = patientId;
                glucoseLevelService.AddNew(level);
            }
            // Re-read so that the patient carries the schedule and range just added; for a new
            // patient the variable is still null at this point.
            patient = userService.GetUserById(patientId);
            Console.WriteLine("Patient: " + patient.FirstName + " " + patient.LastName + ", target range "
                + patient.GlucoseLevelModel.RangeStart + " to " + patient.GlucoseLevelModel.RangeEnd + " mg/dL");

            var units = new GlucoseUnitConverter();
            var colours = new GlucoseToColorCodeConverter();
            var meterDevice = new MeterDevice();

            // Shared by the HID and serial paths, which differ only in the connect action passed
            // in.
            void ReadMeter(Action connect)
            {
                connect();
                // Connect returns nothing, so the state is checked before anything is read.
                if (!meterDevice.IsConnected())
                {
                    Console.WriteLine("The meter did not answer.");
                    return;
                }
                try
                {
                    DeviceModel device = meterDevice.GetDeviceInfo();
                    // The device info carries no patient, so UserId is set before the row is
                    // stored.
                    device.UserId = patientId;
                    deviceService.InsertWithoutDuplicate(device.ToDbObject());
                    Console.WriteLine("Meter: " + deviceTypeService.GetNameByModel(device.Model) + ", serial number " + device.SerialNumber);

                    List<GlucoseModel> readings = meterDevice.GetGlucoseData();
                    // Readings also get the patient's id before they are inserted, so they are
                    // stored under this patient.
                    readings.ForEach(reading => reading.UserId = patientId);
                    glucoseService.InsertCollection(readings);
                    // Values are printed in mg/dL as the meter gives them, and the colour is
                    // judged against the patient's target range.
                    foreach (GlucoseModel reading in readings)
                        Console.WriteLine(reading.Date.ToString("yyyy-MM-dd HH:mm") + "  " + reading.Glucose + " mg/dL  "
                            + units.FromMgToMmol(reading.Glucose) + " mmol/L  " + colours.ToColor(reading.Glucose, patient.GlucoseLevelModel));
                }
                catch (Exception e)
                {
                    // The exception is caught here, so a failed read never leaves this callback.
                    Console.WriteLine("Reading the meter failed: " + e.Message);
                }
                finally
                {
                    // Runs on success and on failure, so the next insertion starts from a closed
                    // session.
                    meterDevice.Disconnect();
                }
            }

            // DeviceInserted is left unset; only the two typed callbacks read the meter.
            var scanner = new MeterScanner(new MeterConnectionChecker(), new MeterRsArgs())
            {
                DeviceHidInserted = () => ReadMeter(() => meterDevice.Connect()),
                DeviceRsInserted = meterRsArgs => ReadMeter(() => meterDevice.Connect(meterRsArgs)),
                DeviceRemoved = () => Console.WriteLine("Meter removed."),
            };
            scanner.StartScan();
            Console.WriteLine("Waiting for a meter; press Enter to quit.");
            // Main blocks here while the scanner calls ReadMeter through its callbacks.
            Console.ReadLine();
            // Stops the listener started by CheckForExist, as CoreTests checks.
            instanceManager.UnblockSecondInstance();
        }
    }
}
