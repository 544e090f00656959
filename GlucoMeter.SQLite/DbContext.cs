using SQLite.DatabaseObjects;

namespace SQLite
{
    /// <summary>
    /// Opens the database file, creating it if needed, and creates the tables that are missing.
    /// </summary>
    public class DbContext
    {
        public SQLiteConnection Connection { get; }

        public DbContext(string databasePath)
        {
            Connection = new SQLiteConnection(databasePath);
            Connection.CreateTable<UserDbObject>();
            Connection.CreateTable<DeviceDbObject>();
            Connection.CreateTable<DeviceTypeDbObject>();
            Connection.CreateTable<GlucoseDbObject>();
            Connection.CreateTable<GlucoseLevelDbObject>();
            Connection.CreateTable<DailyScheduleDbObject>();
        }
    }
}
