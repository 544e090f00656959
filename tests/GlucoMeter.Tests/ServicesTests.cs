/*
 * Runs the application services against a real SQLite database in a GUID-named temporary file,
 * with one DbContext per test instance and each service built on generic Repository objects over
 * that context. The user service gets five repositories, so listing a user fills in the devices,
 * readings, target range and daily schedule that the other services stored under that user's id.
 * The remaining tests cover each service alone: meters stored once per serial number, the meter
 * model catalogue seeded once, readings and per-user settings stored and deleted, and the unit and
 * colour converters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlucoMeter.Application;
using GlucoMeter.Application.Converters;
using GlucoMeter.Model.Enum;
using GlucoMeter.Model.Models;
using SQLite;
using SQLite.DatabaseObjects;
using Xunit;

namespace GlucoMeter.Tests
{
    /// <summary>
    /// The services over a real SQLite file in a temporary folder, joined as the program joins them.
    /// </summary>
    public class ServicesTests : IDisposable
    {
        /// <summary>
        /// The GUID name keeps each test's database apart from the others and from earlier runs.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly DbContext context;

        public ServicesTests()
        {
            context = new DbContext(path);
        }

        public void Dispose()
        {
            // The connection is closed first so the file is no longer held open when it is
            // deleted.
            context.Connection.Close();
            File.Delete(path);
        }

        private UserService NewUserService()
        {
            // All five repositories share one context, so the user service sees rows written
            // through the other services in the same test.
            return new UserService(new Repository<UserDbObject>(context), new Repository<DeviceDbObject>(context),
                new Repository<GlucoseDbObject>(context), new Repository<GlucoseLevelDbObject>(context),
                new Repository<DailyScheduleDbObject>(context));
        }

        [Fact]
        public void PatientIsAddedAndListedWithWhatIsJoinedOnIt()
        {
            var users = NewUserService();
            // AddUser returns the new id, which the following rows use as UserId to join onto this
            // patient.
            int id = users.AddUser(new PatientModel { FirstName = "Ann", LastName = "Lee", Key = "k1", Unit = GlucoseUnit.mg, DateOfBirth = new DateTime(1980, 2, 3) });
            new DeviceService(new Repository<DeviceDbObject>(context)).AddNew(new DeviceDbObject { UserId = id, SerialNumber = "SN1" });
            new GlucoseService(new Repository<GlucoseDbObject>(context)).InsertCollection(new List<GlucoseModel> { new GlucoseModel { UserId = id, Glucose = 101 } });
            var schedules = new DailyScheduleService(new Repository<DailyScheduleDbObject>(context));
            // CreateDefault gives a schedule without a user; UserId has to be set before AddNew
            // for it to be joined onto the patient.
            var schedule = schedules.CreateDefault();
            schedule.UserId = id;
            schedules.AddNew(schedule);

            PatientModel patient = users.GetAllUsers().Single();
            Assert.Equal(id, patient.Id);
            Assert.Equal(new DateTime(1980, 2, 3), patient.DateOfBirth);
            Assert.Equal(GlucoseUnit.mg, patient.Unit);
            Assert.Equal(id, patient.DevicesList.Single().UserId);
            Assert.Equal(101, patient.GlucoseList.Single().Glucose);
            // The default schedule puts night at 22:00.
            Assert.Equal(new TimeSpan(22, 0, 0), patient.DailyScheduleModel.Night);
            // No target range was stored for this user, so the joined range stays null rather than
            // taking a default.
            Assert.Null(patient.GlucoseLevelModel);

            Assert.Equal("SN1", users.GetUserById(id).DevicesList.Single().SerialNumber);
            // An unknown id returns null instead of throwing.
            Assert.Null(users.GetUserById(id + 1));
            Assert.True(users.UserKeyExists("k1"));
            Assert.False(users.UserKeyExists("k2"));
            // An empty key counts as absent.
            Assert.False(users.UserKeyExists(""));
        }

        [Fact]
        public void MeterIsStoredOnceBySerialNumber()
        {
            var devices = new DeviceService(new Repository<DeviceDbObject>(context));
            Assert.Null(devices.GetBySerialNumber("SN1"));
            // InsertWithoutDuplicate checks the serial number alone: the second SN1 is refused
            // although its UserId differs, and the first row with model 4277 stays.
            Assert.True(devices.InsertWithoutDuplicate(new DeviceDbObject { UserId = 7, SerialNumber = "SN1", Model = "4277" }));
            Assert.False(devices.InsertWithoutDuplicate(new DeviceDbObject { UserId = 8, SerialNumber = "SN1" }));
            devices.InsertWithoutDuplicate(new DeviceDbObject { UserId = 7, SerialNumber = "SN2" });

            Assert.Equal("4277", devices.GetBySerialNumber("SN1").Model);
            Assert.Null(devices.GetBySerialNumber("SN3"));
            // Both rows of user 7 come back, SN1 and SN2.
            Assert.Equal(new[] { 7, 7 }, devices.GetbyUserId(7).Select(device => device.UserId));
            Assert.True(devices.DeleteBySerialNumber("SN1"));
            // Deleting reports whether a row was removed, so a second delete of the same serial
            // number returns false.
            Assert.False(devices.DeleteBySerialNumber("SN1"));
            Assert.Equal("SN2", devices.GetbyUserId(7).Single().SerialNumber);
        }

        [Fact]
        public void MeterModelCatalogueIsSeededOnce()
        {
            var deviceTypes = new DeviceTypeService(new Repository<DeviceTypeDbObject>(context));
            // Building the service seeds the catalogue; the second instance over the same context
            // must not add the six entries again.
            int count = deviceTypes.GetAll().Count;
            new DeviceTypeService(new Repository<DeviceTypeDbObject>(context));

            Assert.Equal(6, count);
            Assert.Equal(count, deviceTypes.GetAll().Count);
            Assert.Equal("Glucomaxx", deviceTypes.GetNameByModel("4277"));
            // Only the end of each logo and photo path is checked.
            Assert.EndsWith("/Resources/DeviceTypesLogos/iXellAudio.png", deviceTypes.GetLogoPathByModel("4137"));
            Assert.EndsWith("/Resources/DeviceTypesPhotos/iXell.png", deviceTypes.GetPhotoPathByModel("4231"));
            // A model missing from the catalogue yields null from all three lookups.
            Assert.Null(deviceTypes.GetNameByModel("9999"));
            Assert.Null(deviceTypes.GetLogoPathByModel("9999"));
            Assert.Null(deviceTypes.GetPhotoPathByModel("9999"));
        }

        [Fact]
        public void ReadingsAreStoredListedAndDeletedByUser()
        {
            var glucoses = new GlucoseService(new Repository<GlucoseDbObject>(context));
            // With no readings for the user the first date is DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, glucoses.GetFirstDateByUserId(1));
            glucoses.InsertCollection(new List<GlucoseModel>
            {
                new GlucoseModel { UserId = 1, Glucose = 90, Date = new DateTime(2026, 3, 2, 8, 0, 0), MeasurementTime = MeasurementTime.Fasting },
                new GlucoseModel { UserId = 1, Glucose = 150, Date = new DateTime(2026, 3, 1, 13, 30, 0), MeasurementTime = MeasurementTime.AfterMeal },
                new GlucoseModel { UserId = 2, Glucose = 120, Date = new DateTime(2026, 1, 1) },
            });

            // Only user 1's two readings come back, Fasting from 2 March before AfterMeal from 1
            // March.
            List<GlucoseModel> readings = glucoses.GetByUserId(1);
            Assert.Equal(new[] { MeasurementTime.Fasting, MeasurementTime.AfterMeal }, readings.Select(reading => reading.MeasurementTime).ToArray());
            // User 1's earliest reading is 2026-03-01 13:30 and only its date is expected; user
            // 2's January reading is earlier but does not count.
            Assert.Equal(new DateTime(2026, 3, 1), glucoses.GetFirstDateByUserId(1));
            // Deleting by user leaves other users' readings in place.
            glucoses.DeleteAllByUserId(1);
            Assert.Empty(glucoses.GetByUserId(1));
            Assert.Single(glucoses.GetByUserId(2));
        }

        [Fact]
        public void TargetRangeIsKeptPerUser()
        {
            var levels = new GlucoseLevelService(new Repository<GlucoseLevelDbObject>(context));
            GlucoseLevelModel level = levels.CreateDefault();
            // The default target range runs from 70 to 140.
            Assert.Equal(70, level.RangeStart);
            Assert.Equal(140, level.RangeEnd);
            level.UserId = 3;
            levels.AddNew(level);

            // The range is read back by user id, changed and saved with Update, then read again by
            // its own id.
            level = levels.GetByUserId(3);
            level.RangeEnd = 160;
            levels.Update(level);
            Assert.Equal(160, levels.GetById(level.Id).RangeEnd);
            // A user with no stored range gets null.
            Assert.Null(levels.GetByUserId(4));
            levels.DeleteByUserId(3);
            Assert.Null(levels.GetById(level.Id));
        }

        [Fact]
        public void DailyScheduleIsKeptPerUser()
        {
            var schedules = new DailyScheduleService(new Repository<DailyScheduleDbObject>(context));
            DailyScheduleModel schedule = schedules.CreateDefault();
            // The default schedule sets morning to 02:00.
            Assert.Equal(new TimeSpan(2, 0, 0), schedule.Morning);
            schedule.UserId = 5;
            // AddNew returns the new row id, used below to read the schedule back.
            int id = schedules.AddNew(schedule);

            schedule = schedules.GetById(id);
            Assert.Equal(5, schedule.UserId);
            schedule.Morning = new TimeSpan(6, 30, 0);
            // This Update takes the database object, so the model goes through the mapper first,
            // unlike the target range service, whose Update takes the model.
            schedules.Update(Application.Mapper.DailySheduleMapper.ToDbObject(schedule));
            Assert.Equal(new TimeSpan(6, 30, 0), schedules.FindBy(x => x.UserId == 5).Single().Morning);
            // DeleteById takes the whole model and returns true once the row is removed, after
            // which neither lookup finds it.
            Assert.True(schedules.DeleteById(schedule));
            Assert.Null(schedules.GetById(id));
            Assert.Empty(schedules.GetAll());
        }

        [Fact]
        public void UnitsConvertAndReadingsAreColourCoded()
        {
            var units = new GlucoseUnitConverter();
            // 5.5 mmol/L gives 99 mg/dL and 100 mg/dL gives 5.56 mmol/L, a factor of about 18 with
            // the mmol value rounded to two places.
            Assert.Equal(99, units.FromMmolToMg(5.5));
            Assert.Equal(5.56, units.FromMgToMmol(100));
            // When both units are the same the value comes back unchanged.
            Assert.Equal(7.1, units.Convert(7.1, GlucoseUnit.mmol, GlucoseUnit.mmol));

            var range = new GlucoseLevelModel { RangeStart = 70, RangeEnd = 140 };
            var colours = new GlucoseToColorCodeConverter();
            // The lower bound 70 and the upper bound 140 get different codes, and 140.1, just
            // above RangeEnd, gets a third, so the checks are exact at the bounds.
            Assert.Equal("#FFec8b00", colours.ToColor(70, range));
            Assert.Equal("#FF358600", colours.ToColor(140, range));
            Assert.Equal("#FFe11500", colours.ToColor(140.1, range));
        }
    }
}
