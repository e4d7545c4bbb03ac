namespace SerialPortWrapper.Links
{
    public abstract class DeviceInfoBase {
        /// <summary>
        /// The constructor is protected, so only derived types such as BlueToothDeviceInfo create
        /// instances.
        /// </summary>
        protected DeviceInfoBase() {}
    }
}
