/*
 * Copies a daily schedule field by field between the model and the database object, in both
 * directions, as extension methods. Both methods return null for null input, so a missing row
 * passes through as null to callers such as DailyScheduleService.GetById. A field added to either
 * type needs a line in both methods, or its value is dropped on the round trip.
 */
using GlucoMeter.Model.Models;

using SQLite.DatabaseObjects;


namespace GlucoMeter.Application.Mapper
{
    public static class DailySheduleMapper
    {
        public static DailyScheduleModel ToModel(this DailyScheduleDbObject domain)
        {
            if (domain == null) return null;
            DailyScheduleModel dailySchedule = new DailyScheduleModel
            {
                Id = domain.Id,
                AfterBreakfast = domain.AfterBreakfast,
                AfterDinner = domain.AfterDinner,
                AfterSupper = domain.AfterSupper,
                BeforeBreakfast = domain.BeforeBreakfast,
                BeforeDinner = domain.BeforeDinner,
                BeforeSupper = domain.BeforeSupper,
                Morning = domain.Morning,
                Night = domain.Night,
                UserId = domain.UserId,
            };
            return dailySchedule;
        }

        public static DailyScheduleDbObject ToDbObject(this DailyScheduleModel domain)
        {

            if (domain == null) return null;
            // Id and UserId are copied as well as the eight times, so a model read earlier maps
            // back to the same stored row for Delete.
            DailyScheduleDbObject dailySchedule = new DailyScheduleDbObject
            {
                Id = domain.Id,
                AfterBreakfast = domain.AfterBreakfast,
                AfterDinner = domain.AfterDinner,
                AfterSupper = domain.AfterSupper,
                BeforeBreakfast = domain.BeforeBreakfast,
                BeforeDinner = domain.BeforeDinner,
                BeforeSupper = domain.BeforeSupper,
                Morning = domain.Morning,
                Night = domain.Night,
                 UserId=domain.UserId,
            };
            return dailySchedule;
        }
    }
}
