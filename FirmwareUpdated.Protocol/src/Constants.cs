using System.IO.Ports;
using System.Text;

namespace FirmwareUpdated.Protocol
{
    public static class Constants
    {
        /// <summary>Every reply line ends in "\r\n"; the port's NewLine.</summary>
        public const string ResponsePacketEndToken = "\r\n";
    }

    public static class GpsSerialPortConstants
    {
        public const int DataBits = 8;
        public const int BaudRate = 115200;
        public const Parity Parity = System.IO.Ports.Parity.None;
        public const StopBits StopBits = System.IO.Ports.StopBits.One;
        public const Handshake Handshake = System.IO.Ports.Handshake.None;
        public static readonly Encoding Encoding = Encoding.ASCII;

        /// <summary>How long, in milliseconds, one boot-mode attempt waits for the device's 'C's.</summary>
        public const int WaitUARTBootModeTimeout = 3000;

        /// <summary>How long, in milliseconds, the device's answer to one YModem packet is awaited.</summary>
        public const int WaitYModemPacketTimeout = 5000;
    }
}
