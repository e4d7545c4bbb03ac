/*
 * Data carriers for a device link's events: a caught exception, whether a device was found and on
 * which port, a received IMEI or code version, and a file transfer's progress tagged with its
 * stage. Each value is set once in its constructor and only read afterwards. The two button
 * argument types carry no data at all.
 */
using System;

namespace FirmwareUpdated.Protocol
{
    /// <summary>
    /// Values a FileTransmissionEventArgs reports in its State, next to its ProgressPercentage.
    /// </summary>
    public enum TransmissionState
    {
        UARTBootModeEntered,
        TransmissionStarted,
        TransmissionProgressChanged,
        TransmissionEnded,
        FileTransmitted
    }

    public class GpsSerialPortErrorEventArgs : EventArgs
    {
        public GpsSerialPortErrorEventArgs(Exception error)
        {
            Error = error;
        }

        /// <summary>
        /// Typed as the Exception base class, so a handler reads Message or tests the concrete type
        /// itself.
        /// </summary>
        public Exception Error { get; }
    }

    public class DeviceFoundEventArgs : EventArgs
    {
        public DeviceFoundEventArgs(bool found, string portName)
        {
            Found = found;
            PortName = portName;
        }

        public bool Found { get; }
        public string PortName { get; }
    }

    public class ConnectButtonEventArgs : EventArgs
    {
    }

    public class DisconnectButtonEventArgs : EventArgs
    {
    }

    public class ImeiReceivedEventArgs : EventArgs
    {
        public ImeiReceivedEventArgs(string imei)
        {
            Imei = imei;
        }

        public string Imei { get; }
    }

    public class CodeVersionReceivedEventArgs : EventArgs
    {
        public CodeVersionReceivedEventArgs(string codeVersion)
        {
            CodeVersion = codeVersion;
        }

        public string CodeVersion { get; }
    }

    public class FileTransmissionEventArgs : EventArgs
    {
        public FileTransmissionEventArgs(int progressPercentage, TransmissionState state)
        {
            ProgressPercentage = progressPercentage;
            State = state;
        }

        /// <summary>-1 for the states that carry no percentage.</summary>
        public int ProgressPercentage { get; }
        public TransmissionState State { get; }
    }
}
