/*
 * A command supplies the raw byte payload that writers send over a link.
 */
namespace SerialPortWrapper.Interfaces
{
    public interface ICommand
    {
        byte[] Bytes { get; }
    }
}
