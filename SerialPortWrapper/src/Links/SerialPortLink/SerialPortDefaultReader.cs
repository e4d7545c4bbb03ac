/*
 * Reads one serial response by repeatedly reading the port's base stream into a fixed-size buffer,
 * appending each chunk after the previous one. After each chunk it waits briefly and stops once
 * the port reports no pending bytes, returning a copy of what was collected. Cancellation, a
 * failed read or a full buffer with bytes still waiting yields null instead.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using FunctionalExtensions;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Response;
using System.Reflection;
using log4net;

namespace SerialPortWrapper.Links.SerialPortLink
{
    internal class SerialPortDefaultReader : IReader<SerialPort>
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Properties

        /// <summary>
        /// Reused by every call on this instance; filled from index 0 up to the running byte count.
        /// </summary>
        private readonly byte[] _readBuffer = new byte[Constants.ReadBufferSize];

        #endregion

        public async Task<Maybe<ResponseBase>> ReadAsync(SerialPort serialPort, CancellationToken cancellationToken)
        {
            int bytesRead = 0;

            Result<int> readResult;

            // Closing the stream on cancellation keeps a pending read from blocking past the
            // token.
            cancellationToken.Register(serialPort.BaseStream.Close);

            while (!cancellationToken.IsCancellationRequested)
            {
                readResult = await SerialPortReadToBufferAsync(serialPort, bytesRead, cancellationToken);

                if (readResult.IsFailure)
                    return null;

                // The running total is also the next write offset, e.g. chunks of 8 then 5 bytes
                // place the second at offset 8, total 13.
                bytesRead += readResult.Value;

                //NB: Delay is intended to give the serial port some time to process incoming bytes
                try
                {
                    await Task.Delay(100, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    break;
                }

                // No pending bytes after the delay is taken as the end of the response.
                if (serialPort.BytesToRead == 0)
                    break;

                    // A full buffer with more bytes still waiting means the response cannot fit.
                    if (bytesRead == _readBuffer.Length && serialPort.BytesToRead > 0)
                {
                    log.ErrorFormat("Read buffer overflow");
                    return null;
                }

                log.DebugFormat("Got {0} bytes, Left to read {1} bytes", bytesRead, serialPort.BytesToRead);

                
            }

            // Reached when cancellation is seen by either the loop condition or the delay.
            if (cancellationToken.IsCancellationRequested)
            {
                log.ErrorFormat("Failed to read from : {0}. Reason : Timeout", serialPort.PortName);
                return null;
            }

            // Copies only the filled part of the buffer.
            var readBytes = new byte[bytesRead];
            Buffer.BlockCopy(_readBuffer, 0, readBytes, 0, bytesRead);
            log.DebugFormat("Received {0} bytes", bytesRead);
            log.Debug(System.Text.Encoding.ASCII.GetString(readBytes));
            return new ResponseDefault(readBytes);
        }

       

        private async Task<Result<int>> SerialPortReadToBufferAsync(SerialPort port, int offset, CancellationToken cancellationToken)
        {
            try
            {
               
                // The count shrinks as the offset grows, so a read never writes past the buffer's
                // end.
                var read = await port.BaseStream.ReadAsync(_readBuffer, offset, _readBuffer.Length - offset, cancellationToken);
                return Result.Ok(read);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Failed to read from : {0}. Reason : {1}", port.PortName, ex.Message);
                // Any exception becomes a failure reported as "Timeout".
                return Result.Fail<int>("Timeout", log);
            }
        }
    }
}
