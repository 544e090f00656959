using System;
using System.Collections.Generic;
using GlucoMeter.Model.Enum;

namespace GlucoMeter.Model.Models
{
    /// <summary>
    /// A patient with the meters, readings, daily schedule and target range joined on by the
    /// user service.
    /// </summary>
    public class PatientModel
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime DateOfBirth { get; set; }
        public GlucoseUnit Unit { get; set; }
        public string Key { get; set; }
        public List<DeviceModel> DevicesList { get; set; }
        public List<GlucoseModel> GlucoseList { get; set; }
        public DailyScheduleModel DailyScheduleModel { get; set; }
        public GlucoseLevelModel GlucoseLevelModel { get; set; }
    }
}
