namespace SQLite.DatabaseObjects
{
    /// <summary>
    /// One meter model of the catalogue, with its display name and image file names.
    /// </summary>
    public class DeviceTypeDbObject
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }
        public string LogoPath { get; set; }
        public string PhotoPath { get; set; }
    }
}
