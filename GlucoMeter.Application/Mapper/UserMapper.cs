/*
 * Maps a user record to a patient model and back, converting the stored unit and birth-date
 * strings with the Model.Converters helpers. GlucoseUnitConverter here resolves to that static
 * type, not to the instance converter in Application.Converters.
 */
using System;
using GlucoMeter.Model.Converters;
using GlucoMeter.Model.Models;
using SQLite.DatabaseObjects;

namespace GlucoMeter.Application.Mapper
{
    public static class UserMapper
    {
        public static PatientModel ToModel(this UserDbObject domain)
        {
            // The four related collections start as null, so callers must load devices, readings,
            // schedule and levels separately.
            var userModel = new PatientModel
            {
                FirstName = domain.FirstName,
                LastName = domain.LastName,
                Unit = GlucoseUnitConverter.ToGlucoseUnitEnum(domain.PreferredGlucoseUnit),
                Key = domain.Key,
                Id = domain.Id,
                DevicesList = null,
                GlucoseList = null,
                DailyScheduleModel = null,
                GlucoseLevelModel = null,
            };
            try
            {
                userModel.DateOfBirth = DateOfBirthConverter.ToDateOfBirthDateTime(domain.DateOfBirth);
            }
            catch (Exception)
            {
                // Any parse failure falls back to default(DateTime), which is DateTime.MinValue,
                // instead of failing the whole mapping.
                userModel.DateOfBirth = new DateTime();
            }
            return userModel;
        }

        public static UserDbObject ToDbObject(this PatientModel domain)
        {
            // Has no fallback: a conversion exception here propagates, and the related collections
            // are not written.
            var userDbModel = new UserDbObject
            {
                PreferredGlucoseUnit = GlucoseUnitConverter.ToGlucoseUnitString(domain.Unit),
                FirstName = domain.FirstName,
                LastName = domain.LastName,
                DateOfBirth = DateOfBirthConverter.ToDateOfBirthString(domain.DateOfBirth),
                Key = domain.Key,
                Id = domain.Id
            };
            return userDbModel;
        }
    }
}
