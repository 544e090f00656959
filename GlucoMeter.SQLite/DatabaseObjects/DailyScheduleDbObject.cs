/*
 * Row of a patient's daily measuring times, matching DailyScheduleModel field for field, with
 * UserId linking it to the user row.
 */
using System;

namespace SQLite.DatabaseObjects
{
    public class DailyScheduleDbObject
    {
        /// <summary>
        /// SQLite fills Id on insert, and Repository.Insert returns it.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int UserId { get; set; }
        public TimeSpan Morning { get; set; }
        public TimeSpan BeforeBreakfast { get; set; }
        public TimeSpan AfterBreakfast { get; set; }
        public TimeSpan BeforeDinner { get; set; }
        public TimeSpan AfterDinner { get; set; }
        public TimeSpan BeforeSupper { get; set; }
        public TimeSpan AfterSupper { get; set; }
        public TimeSpan Night { get; set; }
    }
}
