/*
 * Shared line-ending strings and a read buffer size constant.
 */
namespace SerialPortWrapper
{
    public class Constants {
        public const string Cr = "\r";
        public const string Lf = "\n";
        public const string CrLf = "\r\n";

        public const int ReadBufferSize = 8192;
    }
}
