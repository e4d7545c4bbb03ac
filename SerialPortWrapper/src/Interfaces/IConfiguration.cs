namespace SerialPortWrapper.Interfaces
{
    /// <summary>
    /// Marker for a link's settings; each link takes its own configuration type in Configure.
    /// </summary>
    public interface IConfiguration
    {
    }
}
