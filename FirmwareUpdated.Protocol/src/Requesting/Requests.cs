namespace FirmwareUpdated.Protocol.Requesting
{
    public interface IRequestPacket
    {
        /// <summary>The text written to the port.</summary>
        string Request { get; }
    }

    /// <summary>Puts the device into UART boot mode, where it receives a file by YModem.</summary>
    public class UartBootModeSetRequest : IRequestPacket
    {
        public string Request => ".uart_boot_mode" + Constants.ResponsePacketEndToken;
    }
}
