/*
 * Drives a serial link to a device. It reads the device's version and IMEI through text commands,
 * and uploads a firmware file over YModem after switching the device into UART boot mode.
 * GetPeriodicInfo opens the port, polls with commands, parses the replies through ReadInfo and
 * raises CodeVersionReceived and ImeiReceived. It also stores a device type that SendFile later
 * passes to PacketBuilder. SendFile runs the upload on a pool thread under a lock on the port and
 * marks the object busy so Close refuses to run, reporting each stage through
 * FileTransmissionProgressChanged or Timeout. After a successful upload it watches for the port
 * disappearing and raises PortClosedByDevice when that is confirmed or when a one-minute timer
 * fires.
 */
using System;
using System.IO.Ports;
using System.Timers;
using FirmwareUpdated.Protocol.Parsing;
using FirmwareUpdated.Protocol.Requesting;
using FirmwareUpdated.Protocol.YModem;
using System.Threading;
using System.Text;
using System.Linq;
using log4net;
using Teltonika.IO.SerialPort;
using System.Collections.Generic;
using System.Management;
using System.Diagnostics;

namespace FirmwareUpdated.Protocol
{
    /// <summary>
    /// Both the shared Instance and directly constructed objects are possible; each owns its own
    /// port, buffer and watch timer.
    /// </summary>
    public class GpsSerialPort : IDisposable
    {
        #region Members

 	    private readonly ILog _log = LogManager.GetLogger(typeof(GpsSerialPort));

        /// <summary>
        /// The one port used for both the info commands and the upload. It is also the lock object
        /// SendFile takes, so uploads on one instance run one at a time.
        /// </summary>
        private readonly SerialPort _port;
        private readonly SerialPortService _serialPortService;
        /// <summary>
        /// Bounds how long a watch started by StartWatchingPortClosed lasts. When it fires,
        /// StopWatchingPortClosed raises PortClosedByDevice whether or not a removal was seen.
        /// </summary>
        private readonly System.Timers.Timer _serialPortServiceTimer;

        /// <summary>
        /// True only while SendFile's worker runs. Close returns false while it is set, so the port
        /// stays open during the upload.
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// 0 until a device info reply is parsed; ReadInfo then sets it to 1 or 2 from the reply
        /// prefix.
        /// </summary>
        private Int32 _deviceType;

        /// <summary>
        /// Text collected by FillBuffer during an upload. Each wait in SendFileInternal clears it
        /// before writing, so it matches only replies to that write.
        /// </summary>
        private readonly StringBuilder _buffer;

        private static GpsSerialPort _instance;

        #endregion

        #region Constructors

        public static GpsSerialPort Instance
        {
            get
            {
                // Created on first access and returned unchanged afterwards.
                return _instance ?? (_instance = new GpsSerialPort());
            }
        }

        public GpsSerialPort()
        {
 	        _log.Info("Creating GpsSerialPort."); 
            _port = new SerialPort();
            // The first port of the sorted list is only a default. When no port exists, the name
            // keeps SerialPort's default and callers set PortName before opening.
            string[] portNames = Utilities.GetPortNamesSortedByNumber();
            if (portNames.Length > 0)
            {
                _port.PortName = portNames[0];
            }
            _port.DataBits = GpsSerialPortConstants.DataBits;
            _port.BaudRate = GpsSerialPortConstants.BaudRate;
            _port.Parity = GpsSerialPortConstants.Parity;
            _port.StopBits = GpsSerialPortConstants.StopBits;
            _port.Encoding = GpsSerialPortConstants.Encoding;
            _port.Handshake = GpsSerialPortConstants.Handshake;
            // The commands below write their own "\r\n" endings rather than relying on NewLine.
            _port.NewLine = Constants.ResponsePacketEndToken;

            _port.DtrEnable = true;
            _port.RtsEnable = true;
            _port.PinChanged += _port_PinChanged;
            _port.DataReceived += _port_DataReceived;
            _port.ErrorReceived += _port_ErrorReceived;

            _buffer = new StringBuilder();

            //PortClosedByDevice event.
            _serialPortService = new SerialPortService();
            _serialPortServiceTimer = new System.Timers.Timer();
            // 60000 ms, that is one minute. The timer is only started after a successful upload.
            _serialPortServiceTimer.Interval = 60000;
            _serialPortServiceTimer.Elapsed += _serialPortServiceTimer_Elapsed;
            _log.Info("GpsSerialPort created.");
        }

         private void _serialPortServiceTimer_Elapsed(object sender, ElapsedEventArgs e)
         {
             // Reaching the timeout ends the watch the same way a confirmed removal does, so
             // PortClosedByDevice is raised in both cases.
             StopWatchingPortClosed();
         }

        #endregion

        #region Properties

        public string PortName
        {
            get
            {
                return _port.PortName;
            }
            set
            {
                // An invalid name, or a name change while the port is open, throws. The failure is
                // logged and passed to Error subscribers instead of being rethrown.
                try
                {
                    _port.PortName = value;
                    _log.DebugFormat("Setting portname {0}", _port.PortName); 
                }
                catch (Exception ex)
                {
                    _log.DebugFormat("While setting PortName.", ex); 
                    OnError(ex);
                }
            }
        }

        public bool IsOpen
        {
            get
            {
                return _port.IsOpen;
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
        }

        /// <summary>
        /// Ties the port's state to the busy flag: busy opens it, not busy closes it. SendFile
        /// calls this on entry and again in its finally block.
        /// </summary>
        private void OnChangedBusy()
        {
            if (_isBusy)
                Open();
            else
                Close();
        }

        #endregion

        #region Methods

        public bool Open()
        {
            try
            {
                // Opening throws if the port is already open, the name is missing, or the port is
                // in use. Each case is logged and reported as false, not raised through Error.
                _port.Open();
                return true;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("While opening port {0} Exception:{1}", this.PortName, ex); 
            }
            return false;
        }

        public bool Close()
        {
            // Refusing here keeps an upload's port open even if another caller asks to close it
            // mid-transfer.
            if (_isBusy) return false;
            try
            {
               _port.Close();
                
            }
            catch (System.InvalidOperationException ioex)
            {
                _log.ErrorFormat("While closing port {0} Exception:{1}", this.PortName, ioex); 
                return false;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("While closing port {0} Exception:{1}", this.PortName, ex);
            }
            // Failures other than InvalidOperationException fall through, so the result reports
            // whether the port actually ended up closed.
            return !_port.IsOpen;
        }

        public event EventHandler<GpsSerialPortErrorEventArgs> Error;

        public event EventHandler<DeviceFoundEventArgs> DeviceFound;

        public event EventHandler<ConnectButtonEventArgs> ConnectPressed;

        public event EventHandler<DisconnectButtonEventArgs> DisconnectPressed;

        public event EventHandler<ImeiReceivedEventArgs> ImeiReceived;

        public event EventHandler Timeout;

        /// <summary>
        /// Raised synchronously on the calling thread; during an upload, that is the pool thread
        /// from SendFile.
        /// </summary>
        protected void OnError(Exception error)
        {
            if (Error != null)
            {
                Error(this, new GpsSerialPortErrorEventArgs(error));
            }
        }

        protected void OnDeviceFound(bool found, string portName)
        {
            if (DeviceFound != null)
            {
                DeviceFound(this, new DeviceFoundEventArgs(found, portName));
            }
        }

        /// <summary>
        /// These raisers are public, so outside code, such as a UI, can signal connect and
        /// disconnect presses to subscribers.
        /// </summary>
        public void OnConnectPressed()
        {
            if (ConnectPressed != null)
            {
                ConnectPressed(this, new ConnectButtonEventArgs());
            }
        }

        public void OnDisconnectPressed()
        {
            if (DisconnectPressed != null)
            {
                DisconnectPressed(this, new DisconnectButtonEventArgs());
            }
        }

        protected void OnImei(string imei)
        {
            if (ImeiReceived != null)
            {
                ImeiReceived(this, new ImeiReceivedEventArgs(imei));
            }
        }

        protected void OnTimeout()
        {
            if (Timeout != null)
            {
                Timeout(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Appends only what is already waiting and never blocks, so the wait loops call it
        /// repeatedly. A read failure is logged and reported through Error, and the loop just sees
        /// no new text.
        /// </summary>
        private void FillBuffer()
        {
            try
            {
                if (_port.BytesToRead > 0)
                {
                    _buffer.Append(_port.ReadExisting());
                }
            }
            catch (Exception ex)
            {
                _log.Error("FillBuffer().", ex);
                OnError(ex);
            }
        }

        private void ClearBuffer()
        {
            _buffer.Remove(0, _buffer.Length);
        }

        /// <summary>
        /// A write failure is reported but not rethrown, so the caller still waits for a reply and
        /// ends with Timeout.
        /// </summary>
        private void Send(IRequestPacket requestPacket)
        {
            try
            {
                _port.Write(requestPacket.Request);
                _log.DebugFormat(@"-->:{0}", requestPacket.Request);
            }
            catch (Exception ex)
            {
                _log.Error("Send()", ex);
                OnError(ex);
            }
        }

        /// <summary>
        /// Runs on the calling thread and blocks for about four and a half seconds at most: 500 ms
        /// settle time plus two phases of about 2000 ms each. It returns true whenever it
        /// completes, whether or not anything was found.
        /// </summary>
        public Boolean GetPeriodicInfo()
        {
            //check serial port is open and open if needed
            if (!_port.IsOpen)
                _port.Open();

            // Lets the device settle after opening, before the first command.
            Thread.Sleep(500);
            ClearBuffer();

            //data from standart command
            DateTime dt = DateTime.Now;
            TimeSpan ts = new TimeSpan();
            // Each round writes the command again and ReadInfo waits 100 ms, so a silent device
            // gets roughly twenty tries in the 2000 ms window.
            while (ts.TotalMilliseconds < 2000)
            {
                _port.Write(".tst_device_info" + "\r\n");
                String[] infoSplitted = ReadInfo(true);
                if (infoSplitted != null)
                {
                    // A version with at least three dot-separated parts counts as a reply. For
                    // example, "1.2.3" splits into three parts and is accepted, while "1.2" gives
                    // two and the command is resent.
                    if (infoSplitted[0].Split('.').Length > 2)
                    {
                        try
                        {
                            OnCodeVersionReceived(infoSplitted[0]);
                            break;
                        }
                        catch
                        {
                            Thread.Sleep(20);
                        }
                    }
                }
                ts = DateTime.Now.Subtract(dt);
            }

            ClearBuffer();

            dt = DateTime.Now;
            ts = new TimeSpan();
            List<String> info = new List<String>();
            while (ts.TotalMilliseconds < 2000)
            {
                _port.Write(".imei" + "\r\n");
                // With false, ReadInfo returns every received line unfiltered, and only the first
                // one is checked as an IMEI.
                String[] infoSplitted = ReadInfo(false);
                if (infoSplitted != null)
                {
                    info.AddRange(infoSplitted);
                    IResponsePacket imeiResponse = new ImeiResponse(infoSplitted[0]);
                    if (imeiResponse.IsValid)
                    {
                        try
                        {
                            OnImei(imeiResponse.Response);
                            break;
                        }
                        catch
                        {
                            Thread.Sleep(20);
                        }
                    }
                }
                ts = DateTime.Now.Subtract(dt);
            }

            // Closed here whether or not a version or IMEI was found; SendFile opens it again
            // through OnChangedBusy.
            _port.Close();


            return true;
        }

        /// <summary>
        /// Waits 100 ms, then splits whatever the port holds into lines. With lookForTst, it takes
        /// the first line starting with one of the three tst prefixes, strips the prefix and line
        /// endings, splits at commas and appends the device type; with no such line it returns
        /// null. Example: "tst:fm_device_inf:1.2.3,X\r" becomes ["1.2.3", "X", "1"] and sets type
        /// 1.
        /// </summary>
        private String[] ReadInfo(Boolean lookForTst)
        {
            Thread.Sleep(100);
            // Reads straight from the port, not through _buffer, so text consumed here is gone for
            // later reads.
            string[] infoSplitted = Input.Split('\n');

            string strToUse = "";
            List<String> info = new List<String>();

            int deviceType = 0;

            if (lookForTst)
            {
                for (int i = 0; i < infoSplitted.Length; i++)
                {
                    //get str
                    if (infoSplitted[i].StartsWith("tst:fm_device_inf:"))
                    {
                        strToUse = infoSplitted[i];
                        deviceType = 1;
                        break;
                    } else if (infoSplitted[i].StartsWith("tst:at_device_inf:"))
                    {
                        strToUse = infoSplitted[i];
                        deviceType = 2;
                        break;
                    }
                    else if (infoSplitted[i].StartsWith("tst:at_ver:"))
                    {
                        strToUse = infoSplitted[i];
                        deviceType = 2;
                        break;
                    }
                }
                if (strToUse == "")
                    return null;

                strToUse = strToUse.Replace("\r", string.Empty);
                strToUse = strToUse.Replace("\n", string.Empty);
                strToUse = strToUse.Replace("tst:fm_device_inf:", string.Empty);
                strToUse = strToUse.Replace("tst:at_device_inf:", string.Empty);
                strToUse = strToUse.Replace("tst:at_ver:", string.Empty);

                info.AddRange(strToUse.Split(','));

                // The type is appended as the last field, after the reply's own comma-separated
                // fields.
                switch (deviceType)
                {
                    case 1:
                        info.Add("1");
                        break;
                    case 2:
                        info.Add("2");
                        break;
                    case 3:
                        info.Add("3");
                        break;
                }
                
            }
            else
            {
                // Without the filter, the lines keep their "\r", and an empty input still yields
                // one empty line, so this path never returns null.
                info.AddRange(infoSplitted);
            }
            // Only a tst reply sets the device type, so the IMEI phase keeps the detected one.
            // PacketBuilder and SendFileInternal read this value.
            if (lookForTst)
                _deviceType = deviceType;
            return info.ToArray();
        }

        private string Input
        {
            get
            {
                // Reads exactly the characters counted as pending at this moment; with nothing
                // pending it returns an empty string.
                int bytesCount = _port.BytesToRead;
                char[] buffer = new char[bytesCount];
                _port.Read(buffer, 0, bytesCount);
                return new String(buffer);
            }
        }

        /// <summary>
        /// Returns at once; the upload runs on a pool thread and its outcome arrives only through
        /// events. A call made while another upload holds the port is dropped with a warning and
        /// raises no event.
        /// </summary>
        public void SendFile(byte[] fileData, string filename)
        {
            ThreadPool.QueueUserWorkItem(param =>
            {
                
                // TryEnter does not wait, so a second upload never queues behind the first.
                if(!Monitor.TryEnter(_port))
                {
                    _log.WarnFormat("SendFile() : Monitor.TryEnter(_port) failed");
                    return;
                }

                _isBusy = true;
                OnChangedBusy();
                // A pool thread keeps the name from an earlier upload, and a name is set only once.
                if (Thread.CurrentThread.Name == null)
                    Thread.CurrentThread.Name = "SendFile thread";
                try
                {
                    // OnChangedBusy has just tried to open the port. If that failed, subscribers
                    // get DeviceFound with false instead of an upload.
                    if (_port.IsOpen)
                    {
                        SendFileInternal(fileData, filename);    
                    }
                    else
                    {
                        OnDeviceFound(false, this.PortName);
                    }
                    
                }
                catch (Exception ex)
                {
                    _log.Error("SendFile().", ex);
                    OnError(ex);
                }
                finally
                {
                    // _isBusy must be false before OnChangedBusy, because Close refuses to run
                    // while busy. The port is closed before the lock is released, so a next
                    // upload cannot have it closed under it.
                    _isBusy = false;
                    OnChangedBusy();
                    Monitor.Exit(_port);
                }
            });
        }

        /// <summary>
        /// Runs the upload in a fixed order: enter UART boot mode, send the header packet, then the
        /// data packets, then an end-of-transmission byte, then the last packet. Each step waits
        /// for its reply in a busy loop over FillBuffer. Any step that times out raises Timeout and
        /// stops the upload. Packet 0 is the header, packets 1 to Count-2 are data, and the last
        /// packet is sent after the end byte.
        /// </summary>
        private void SendFileInternal(byte[] fileData, string filename)
        {
            // 0x06 is the YModem acknowledge. 0x06 followed by 0x43 ('C') is the acknowledge plus
            // the request for the next block, which the receiver sends after the header and after
            // the end byte.
            string ackAscii = Encoding.ASCII.GetString(new byte[] { 0x06 });
            string ackCAscii = Encoding.ASCII.GetString(new byte[] { 0x06, 0x43 });
            // Four 'C' characters in a row are taken as the sign that the device is in boot mode
            // and polling for a YModem transfer.
            string responseAscii = new String('C', 4);
            IList<Packet> packets = PacketBuilder.BuildFromFile(fileData, filename, _deviceType);
            int packetCount = packets.Count;
            Thread.Sleep(1000);
            // Up to four tries to enter boot mode. _buffer is cleared only before the first try,
            // so 'C' characters collected in an earlier try still count later.
            int attemptsLeft = 4;
            bool isResponseOK = false;
            ClearBuffer();
            do
            {
                
                Thread.Sleep(200);
                Send(new UartBootModeSetRequest());
                Thread.Sleep(200);
                // For type 3 the port stays open during the wait. For other types it is closed for
                // the 10 s wait and then reopened; a failing close is logged and ignored, while a
                // failing reopen throws out to SendFile, which reports it through Error.
                if (_deviceType == 3)
                {
                    Thread.Sleep(10000);
                } else
                {
                    try
                    {
                        _port.Close();
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error on closing port after Uart Boot Mode request: {0}", ex);
                        _log.Debug("Trying to continue.");
                    }
                    Thread.Sleep(10000);
                    _port.Open();
                }
                FillBuffer();
                DateTime dt = DateTime.Now;
                do
                {
                    FillBuffer();
                    if (_buffer.Length > 0)
                    {
                        isResponseOK = _buffer.ToString().Contains(responseAscii);
                    }
                    TimeSpan ts = DateTime.Now.Subtract(dt);
                    // The wait ends on the first match or after WaitUARTBootModeTimeout, measured
                    // from after the sleeps above.
                    if (isResponseOK || ts.TotalMilliseconds >= GpsSerialPortConstants.WaitUARTBootModeTimeout) break;
                } while (true);
                attemptsLeft--;
            } while (!isResponseOK && attemptsLeft > 0);

            if (isResponseOK)
            {
                // -1 marks a state-only event that carries no percentage.
                OnFileTransmissionProgressChanged(-1, TransmissionState.UARTBootModeEntered);
            }
            else
            {
                OnTimeout();
                return;
            }
            // Clearing first keeps the boot-mode 'C' characters from being read as a reply to the
            // header.
            ClearBuffer();
            _port.Write(packets[0].Buffer, 0, packets[0].Buffer.Length);
            _log.DebugFormat("--> Sending zero packet with header");
            DateTime dtTimeout = DateTime.Now;
            do
            {
                FillBuffer();
                isResponseOK = (_buffer.ToString().Contains(ackCAscii));
                TimeSpan ts = DateTime.Now.Subtract(dtTimeout);
                if (isResponseOK || ts.TotalMilliseconds >= GpsSerialPortConstants.WaitYModemPacketTimeout) break;
            } while (true);

            if (isResponseOK)
            {
                OnFileTransmissionProgressChanged(-1, TransmissionState.TransmissionStarted);
            }
            else
            {
                OnTimeout();
                return;
            }
            
            // Example: 12 packets give 10 data packets, with i from 1 to 10, and packet 3 reports
            // 3 * 100 / 10 = 30 percent. With only 2 packets the loop is skipped and no division
            // happens.
            for (int i = 1; i < packets.Count - 1; i++)
            {
                ClearBuffer();
                _port.Write(packets[i].Buffer, 0, packets[i].Buffer.Length);
                _log.DebugFormat("--> Sending data packet {0} of {1}", i, packetCount - 2);
                dtTimeout = DateTime.Now;
                do
                {
                    FillBuffer();
                    isResponseOK = (_buffer.ToString().Contains(ackAscii));
                    TimeSpan ts = DateTime.Now.Subtract(dtTimeout);
                    if (isResponseOK || ts.TotalMilliseconds >= GpsSerialPortConstants.WaitYModemPacketTimeout) break;
                } while (true);
                if (isResponseOK)
                {
                    OnFileTransmissionProgressChanged(
                        (int)(i * 100.0 / (packetCount - 2)),
                        TransmissionState.TransmissionProgressChanged);
                }
                else
                {
                    OnTimeout();
                    return;
                }
            }
            ClearBuffer();
            // 0x04 is the YModem end-of-transmission byte, written as a one-character string
            // through the port's encoding.
            _port.Write(Encoding.ASCII.GetString(new byte[] { 0x04 })); //1 byte;
            _log.Debug("--> Initiating transmission end");
            dtTimeout = DateTime.Now;
            do
            {
                FillBuffer();
                isResponseOK = (_buffer.ToString().Contains(ackCAscii));
                TimeSpan ts = DateTime.Now.Subtract(dtTimeout);
                if (isResponseOK || ts.TotalMilliseconds >= GpsSerialPortConstants.WaitYModemPacketTimeout) break;
            } while (true);
            if (isResponseOK)
            {
                OnFileTransmissionProgressChanged(-1, TransmissionState.TransmissionEnded);
            }
            else
            {
                OnTimeout();
                return;
            }
            ClearBuffer();
            // The last packet goes out only after the device has acknowledged the end byte with
            // ACK and 'C'.
            _port.Write(packets[packetCount - 1].Buffer, 0, packets[packetCount - 1].Buffer.Length);
            _log.Debug("--> Sending last packet padded with zeroes");
            dtTimeout = DateTime.Now;
            do
            {
                FillBuffer();
                isResponseOK = _buffer.ToString().Contains(ackAscii);
                TimeSpan ts = DateTime.Now.Subtract(dtTimeout);
                if (isResponseOK || ts.TotalMilliseconds >= GpsSerialPortConstants.WaitYModemPacketTimeout) break;
            } while (true);
            if (isResponseOK)
            {
                // Watching starts before FileTransmitted is raised, so handlers of that event find
                // the watch and its timer already running.
                StartWatchingPortClosed();
                OnFileTransmissionProgressChanged(-1, TransmissionState.FileTransmitted);
            }
            else
            {
                OnTimeout();
            }
        }

        /// <summary>
        /// Called only after a successful upload. Each call adds one subscription, which
        /// StopWatchingPortClosed removes.
        /// </summary>
        private void StartWatchingPortClosed()
        {
            _serialPortService.PortsChanged += OnSerialPortService_PortsChanged;
            _serialPortServiceTimer.Start();
        }

        /// <summary>
        /// Only a removal after which this port's name is no longer listed triggers the check.
        /// </summary>
        private void OnSerialPortService_PortsChanged(object sender, PortsChangedArgs e)
        {
            if (e.EventType != EventType.Removal || SerialPort.GetPortNames().Contains(_port.PortName))
                return;
            // The watch ends here only when CheckPortClosed confirms the removal; otherwise it
            // goes on until the timer fires.
            if (CheckPortClosed())
            {
                StopWatchingPortClosed();
            }
        }

        /// <summary>
        /// Called from the timer's pool thread or from a confirmed removal. Either way the timer
        /// stops, the subscription is removed and PortClosedByDevice is raised.
        /// </summary>
        private void StopWatchingPortClosed()
        {
                _serialPortServiceTimer.Stop();
                _serialPortService.PortsChanged -= OnSerialPortService_PortsChanged;
                OnPortClosedByDevice();
        }

        /// <summary>
        /// Returns true only if closing the port throws an IOException and its name is no longer
        /// listed. A close that succeeds returns false. If the name is still listed, the port is
        /// reopened and false is returned. Exceptions other than IOException propagate to the
        /// caller.
        /// </summary>
        private Boolean CheckPortClosed()
        {
            try
            {
                _port.Close();
            }
            catch (System.IO.IOException ioex)
            {
                //IOException indicates that there is no port with that name.
                _log.Error("CheckPortClosed()", ioex);
                if (!SerialPort.GetPortNames().Contains(_port.PortName))
                {
                    return true;
                }
                else
                {
                    try
                    {
                        _port.Open();
                    }
                    catch (Exception ex)
                    {
                        _log.Error("CheckPortClosed()", ex);
                    }
                }
            }
  
            return false;
        }

        public event EventHandler PortClosedByDevice;

        protected virtual void OnPortClosedByDevice()
        {
            if (PortClosedByDevice != null)
            {
                PortClosedByDevice(this, EventArgs.Empty);
            }
        }

        public event EventHandler<CodeVersionReceivedEventArgs> CodeVersionReceived;

        /// <summary>
        /// Raised through BeginInvoke, so handlers run on another thread and GetPeriodicInfo does
        /// not wait for them before moving on to the IMEI phase.
        /// </summary>
        protected virtual void OnCodeVersionReceived(String codeVersion)
        {
            if (CodeVersionReceived != null)
            {
                CodeVersionReceived.BeginInvoke(this, new CodeVersionReceivedEventArgs(codeVersion), null, null);
            }
        }

        public event EventHandler<FileTransmissionEventArgs> FileTransmissionProgressChanged;

        /// <summary>
        /// Raised synchronously, so during an upload the handlers run on the upload's pool thread.
        /// </summary>
        protected virtual void OnFileTransmissionProgressChanged(int progressPercentage, TransmissionState state)
        {
            if (FileTransmissionProgressChanged != null)
            {
                FileTransmissionProgressChanged(this, new FileTransmissionEventArgs(progressPercentage, state));
            }
        }
        #endregion

        /// <summary>
        /// Pin changes are only logged; they do not affect the busy state or the upload.
        /// </summary>
        private void _port_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            _log.Info("SerialPort event: Pin Changed.");
        }

        private void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (e.EventType == SerialData.Chars)
            {
            }
        }

        /// <summary>
        /// Serial errors are only logged here and are not passed to Error subscribers.
        /// </summary>
        private void _port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            _log.Error("SerialPort event: Error Received.");

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path frees anything. It releases the port and the watch timer and
        /// detaches from the port service, so a later removal no longer reaches this object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Free managed objects.
                if (_port != null)
                {
                    _port.Dispose();
                }
                _serialPortServiceTimer.Dispose();
                _serialPortService.PortsChanged -= OnSerialPortService_PortsChanged;
            }
        }

    }
    




}
