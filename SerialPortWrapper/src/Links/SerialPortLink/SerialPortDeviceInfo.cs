/*
 * Identifies a serial device by the port name it was constructed with.
 */
namespace SerialPortWrapper.Links.SerialPortLink
{
    public class SerialPortDeviceInfo : DeviceInfoBase
    {
        public string PortName { get; private set; }

        public SerialPortDeviceInfo(string portName)
        {
            PortName = portName;
        }
    }
}
