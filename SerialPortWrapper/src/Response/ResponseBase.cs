/*
 * Holds a device response as raw bytes, with ResponseDefault as the plain concrete form.
 * ResponseText decodes the bytes again on every access.
 */
using System.Text;

namespace SerialPortWrapper.Response
{
    public abstract class ResponseBase
    {
        public string ResponseText
        {
            // Encoding.ASCII turns any byte above 0x7F into '?'.
            get { return Encoding.ASCII.GetString(Bytes); }
        }

        public byte[] Bytes { get; private set; }

        protected ResponseBase(byte[] bytes)
        {
            Bytes = bytes;
        }
    }

    public class ResponseDefault : ResponseBase
    {
        public ResponseDefault(byte[] bytes) : base(bytes)
        {
            
        }
    }
}
