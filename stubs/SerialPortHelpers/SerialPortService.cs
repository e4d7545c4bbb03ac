// Stand-in for the serial-port helper library that GpsSerialPort imports: PortsChanged is raised
// when a name appears in or disappears from SerialPort.GetPortNames(), polled while someone listens.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Teltonika.IO.SerialPort
{
    public enum EventType
    {
        Insertion,
        Removal
    }

    public class PortsChangedArgs : EventArgs
    {
        public PortsChangedArgs(EventType eventType)
        {
            EventType = eventType;
        }

        public EventType EventType { get; }
    }

    public class SerialPortService
    {
        private EventHandler<PortsChangedArgs> _portsChanged;
        private Timer _timer;
        private string[] _portNames;

        public event EventHandler<PortsChangedArgs> PortsChanged
        {
            add
            {
                lock (this)
                {
                    if (_portsChanged == null)
                    {
                        _portNames = System.IO.Ports.SerialPort.GetPortNames();
                        _timer = new Timer(_ => Poll(), null, 500, 500);
                    }
                    _portsChanged += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _portsChanged -= value;
                    if (_portsChanged == null) _timer?.Dispose();
                }
            }
        }

        private void Poll()
        {
            EventHandler<PortsChangedArgs> handler;
            string[] previous, current = System.IO.Ports.SerialPort.GetPortNames();
            lock (this)
            {
                previous = _portNames;
                _portNames = current;
                handler = _portsChanged;
            }
            if (previous.Except(current).Any()) handler?.Invoke(this, new PortsChangedArgs(EventType.Removal));
            if (current.Except(previous).Any()) handler?.Invoke(this, new PortsChangedArgs(EventType.Insertion));
        }
    }

    public static class Utilities
    {
        /// <summary>The port names sorted by the number they end in, so COM2 comes before COM10.</summary>
        public static string[] GetPortNamesSortedByNumber() =>
            System.IO.Ports.SerialPort.GetPortNames()
                .OrderBy(name => Regex.Match(name, @"\d+$").Success ? long.Parse(Regex.Match(name, @"\d+$").Value) : long.MaxValue)
                .ThenBy(name => name, StringComparer.Ordinal)
                .ToArray();
    }
}
