using System.Linq;

namespace FirmwareUpdated.Protocol.Parsing
{
    public interface IResponsePacket
    {
        bool IsValid { get; }
        string Response { get; }
    }

    /// <summary>One reply line; valid when, less its line end, it is a 15-digit IMEI.</summary>
    public class ImeiResponse : IResponsePacket
    {
        public ImeiResponse(string line)
        {
            var imei = (line ?? string.Empty).TrimEnd('\r', '\n');
            IsValid = imei.Length == 15 && imei.All(char.IsDigit);
            Response = IsValid ? imei : null;
        }

        public bool IsValid { get; }
        public string Response { get; }
    }
}
