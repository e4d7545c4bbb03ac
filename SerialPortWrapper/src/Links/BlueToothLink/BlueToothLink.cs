/*
 * Provides a link over a Bluetooth serial port connection. Callers configure it with a
 * BlueToothLinkConfiguration, then call GetAvaliablePorts to run discovery, which refills the
 * cached device list. Only after that can Connect succeed, because it looks up the configured
 * device name in that list. The shared BluetoothClient field is created lazily, replaced after a
 * failed connect and nulled on disconnect, so reads and writes use whichever client is current.
 * Discovery, connect and disconnect run synchronously inside Task.Factory.StartNew, while reads
 * and writes go to a pluggable reader and writer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FunctionalExtensions;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using log4net;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Response;

namespace SerialPortWrapper.Links.BlueToothLink
{
    public class BlueToothLink : ILink{

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region props
        private BluetoothClient _blueToothClient;
        private BlueToothLinkConfiguration _configuration;
        /// <summary>
        /// Filled by discovery and read by Open, so Open can only find a device that the last
        /// discovery returned.
        /// </summary>
        private readonly List<BluetoothDeviceInfo> _bluetoothDeviceInfos = new List<BluetoothDeviceInfo>();

        #region Reader/Writer
        private IReader<BluetoothClient> Reader  {
            // A new default reader is built on each access when the configuration supplies none.
            get { return _configuration.Reader ?? new BlueToothDefaultReader(); }
        }

        private IWriter<BluetoothClient> Writer
        {
            // Same fallback as Reader, using the default writer.
            get { return _configuration.Writer ?? new BlueToothDefaultWriter(); }
        }
        #endregion

        #endregion

        #region helper methods
        /// <summary>
        /// Runs the blocking discovery with the configured limits and filters, caches the found
        /// devices for Open and returns their names. An empty result or a failure is mapped to null
        /// by the final OnFailure.
        /// </summary>
        private List<string> DiscoverDevices() {

            return _blueToothClient
                .ToResult()
                .OnSuccess(client => client.DiscoverDevices(_configuration.NaxDevices, _configuration.Authenticated, _configuration.Remembered, _configuration.Unknown, _configuration.DiscoverableOnly))
                .Ensure(discoveredDevices => discoveredDevices.Length > 0, "Devices not found", Log)
                .OnSuccess(discoveredDevices => {
                    _bluetoothDeviceInfos.AddRange(discoveredDevices);
                    return discoveredDevices
                        .Select(bluetoothDeviceInfo => bluetoothDeviceInfo.DeviceName)
                        .ToList();
                })
                .OnFailure(() => null);

        }

        private Result Open() {

            try {

                // When several discovered devices share a name, the first exact match wins.
                var device = _bluetoothDeviceInfos.FirstOrDefault(x => x.DeviceName == _configuration.DeviceName);
                if (device == null) {
                    return Result.Fail("device not found");
                }

                // Targets the serial port service at the device's address.
                var bluetoothEndPoint = new BluetoothEndPoint(device.DeviceAddress, BluetoothService.SerialPort);
                // The client can be null after Close or a failed connect, so a fresh one is
                // created here.
                if (_blueToothClient == null) {
                    _blueToothClient = new BluetoothClient();
                }
                Log.DebugFormat("Connecting to : {0}", device.DeviceAddress);
                _blueToothClient.Connect(bluetoothEndPoint);

                return _blueToothClient.Connected 
                    ? Result.Ok() 
                    : Result.Fail("failed to connect");

            } catch (Exception exception) {
                // Releases the client after a failed connect, so the next attempt creates a new one.
                _blueToothClient?.Dispose();
                _blueToothClient = null;
                return Result.Fail(exception.Message, Log);
            }
        }

        /// <summary>
        /// Closes and disposes the current client and nulls the field, so the next Open creates a
        /// new client. With no client it succeeds at once, and on an exception the field is still
        /// cleared.
        /// </summary>
        private Result Close() {

            try {

                if (_blueToothClient == null) {
                    return Result.Ok();
                }

                return _blueToothClient.ToResult().OnSuccess(client => {
                    client.Close();
                    client.Dispose();
                    _blueToothClient = null;
                    Log.Debug("Disconnected");
                });

            } catch (Exception exception) {
                _blueToothClient = null;
                return Result.Fail(exception.Message, Log);
            }

        }
        #endregion
        
        #region Ctr.
        public BlueToothLink() {
        }
        #endregion

        #region Public methods

        public void Configure(IConfiguration linkConfiguration) {
            // The as cast leaves the field null for any other configuration type, which makes
            // GetAvaliablePorts return null.
            _configuration = linkConfiguration as BlueToothLinkConfiguration;
        }
       
        public async Task<Maybe<List<string>>> GetAvaliablePorts(CancellationToken cancellationToken) {

            if (_blueToothClient == null) {
                _blueToothClient = new BluetoothClient();
            }

            if (_configuration == null) {
                return null;
            }

            // Clears earlier results so that repeated discovery does not pile up duplicate
            // devices.
            _bluetoothDeviceInfos.Clear();

            // The token only keeps the work from starting; once DiscoverDevices runs, it is not
            // checked.
            return await Task.Factory.StartNew(DiscoverDevices, cancellationToken);
        }
       
        public async Task<Result> Connect(CancellationToken cancellationToken) {
            // As with discovery, cancellation applies only before Open starts.
            return await Task.Factory.StartNew(Open, cancellationToken);
        }

       
        public async Task<Result> Disconnect(CancellationToken cancellationToken) {
            return await Task.Factory.StartNew(Close, cancellationToken);
        }

       
        public async Task<Maybe<ResponseBase>> ReadAsync(CancellationToken cancellationToken) {
            // Does not check Connected; it hands whatever client is current to the reader.
            return await _blueToothClient.ToResult().OnSuccess((client) => Reader.ReadAsync(client, cancellationToken));
        }

       
        public async Task<Result> WriteAsync(ICommand command, CancellationToken cancellationToken) {
            // Works like ReadAsync, but passes the command to the writer.
            return await _blueToothClient.ToResult().OnSuccess((client) => Writer.WriteAsync(client, command, cancellationToken));
        }

        #endregion
    }
}
