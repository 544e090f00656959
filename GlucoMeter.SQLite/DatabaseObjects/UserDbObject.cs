namespace SQLite.DatabaseObjects
{
    /// <summary>
    /// A patient's row; unit and birth date are stored as text.
    /// </summary>
    public class UserDbObject
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DateOfBirth { get; set; }
        public string PreferredGlucoseUnit { get; set; }
        public string Key { get; set; }
    }
}
