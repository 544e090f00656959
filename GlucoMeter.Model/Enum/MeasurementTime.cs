namespace GlucoMeter.Model.Enum
{
    /// <summary>
    /// When a reading was taken relative to a meal; stored as its name.
    /// </summary>
    public enum MeasurementTime
    {
        BeforeMeal,
        Fasting,
        AfterMeal,
        Anytime
    }
}
