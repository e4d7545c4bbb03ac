using System.IO.Ports;
using SerialPortWrapper.Interfaces;
using FunctionalExtensions;
using SerialPortWrapper.Links;


namespace SerialPortWrapper.Links.SerialPortLink
{
    public class SerialPortLinkConfiguration : IConfiguration
    {
        public string SerialPortName { get; set; }
        public int SerialPortBaudRate { get; set; }
        public Parity SerialPortParity { get; set; }
        public StopBits SerialPortStopBits { get; set; }
        public int SerialPortReadTimeout { get; set; }
        public int SerialPortWriteTimeout { get; set; }
        public bool SerialPortRtsEnable { get; set; }
        public bool SerialPortDtrEnable { get; set; }

        public IReader<SerialPort> Reader { get; set; }
        public IWriter<SerialPort> Writer { get; set; }
    }
}
