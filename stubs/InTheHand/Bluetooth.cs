// Stand-in for 32feet's InTheHand.Net: the radio discovers the devices named in the environment
// variable BLUETOOTH_DEVICES ("Name=port,Name=port"), each a TCP port on 127.0.0.1, and a
// connection to a device is a TCP connection to its port.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using InTheHand.Net.Sockets;

namespace InTheHand.Net
{
    public class BluetoothAddress
    {
        public BluetoothAddress(int port)
        {
            Port = port;
        }

        /// <summary>The loopback TCP port the device listens on.</summary>
        public int Port { get; }

        public override string ToString() => "127.0.0.1:" + Port;
    }

    public class BluetoothEndPoint
    {
        public BluetoothEndPoint(BluetoothAddress address, Guid service)
        {
            // The service GUID is dropped in this stub, while 32feet's BluetoothEndPoint keeps it
            // as its Service.
            Address = address;
        }

        public BluetoothAddress Address { get; }
    }
}

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothService
    {
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        public BluetoothDeviceInfo(string deviceName, BluetoothAddress deviceAddress)
        {
            DeviceName = deviceName;
            DeviceAddress = deviceAddress;
        }

        public string DeviceName { get; }
        public BluetoothAddress DeviceAddress { get; }
    }

    public class BluetoothClient : IDisposable
    {
        private TcpClient _client;

        public bool Connected => _client != null && _client.Connected;
        public int Available => _client.Available;

        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            var setting = Environment.GetEnvironmentVariable("BLUETOOTH_DEVICES") ?? "";
            // The authenticated, remembered, unknown and discoverableOnly flags are ignored here,
            // unlike 32feet, which filters the devices by them.
            var devices = setting.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(entry => entry.Split('='))
                .Select(pair => new BluetoothDeviceInfo(pair[0].Trim(), new BluetoothAddress(int.Parse(pair[1]))));
            return (maxDevices > 0 ? devices.Take(maxDevices) : devices).ToArray();
        }

        public void Connect(BluetoothEndPoint endPoint)
        {
            _client = new TcpClient();
            _client.Connect(IPAddress.Loopback, endPoint.Address.Port);
        }

        public NetworkStream GetStream() => _client.GetStream();

        public void Close() => _client?.Close();

        public void Dispose() => _client?.Dispose();
    }
}
