/*
 * Holds a Bluetooth device name and address string, both set once by the constructor; the private
 * setters keep later code from changing either value.
 */
namespace SerialPortWrapper.Links.BlueToothLink
{
    public class BlueToothDeviceInfo : DeviceInfoBase {

        #region Consructors

        public BlueToothDeviceInfo(string deviceName, string bluetoothAddress) {
            BluetoothAddress = bluetoothAddress;
            DeviceName = deviceName;
        }

        #endregion

        #region Public properties

        public string BluetoothAddress { get; private set; }
        public string DeviceName { get; private set; }

        #endregion
    }
}
