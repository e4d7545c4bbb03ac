/*
 * Settable Bluetooth link settings: a device name, a count, four flags, and the reader and writer
 * strategies used on a BluetoothClient.
 */
namespace SerialPortWrapper.Links.BlueToothLink
{
    using InTheHand.Net.Sockets;

    using SerialPortWrapper.Interfaces;

    public class BlueToothLinkConfiguration : IConfiguration
    {
        public string DeviceName { get; set; }

        public int NaxDevices { get; set; }

        public bool Authenticated { get; set; }

        public bool Remembered { get; set; }

        public bool Unknown { get; set; }

        public bool DiscoverableOnly { get; set; }

        public IReader<BluetoothClient> Reader { get; set; }

        public IWriter<BluetoothClient> Writer { get; set; }
    }
}
