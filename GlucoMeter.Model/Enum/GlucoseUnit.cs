namespace GlucoMeter.Model.Enum
{
    /// <summary>
    /// mmol/L or mg/dL.
    /// </summary>
    public enum GlucoseUnit
    {
        mmol,
        mg
    }
}
