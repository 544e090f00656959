namespace AbstractDevice
{
    /// <summary>
    /// The serial port on which a meter was found.
    /// </summary>
    public interface IMeterRsArgs
    {
        string PortName { get; set; }
    }
}
