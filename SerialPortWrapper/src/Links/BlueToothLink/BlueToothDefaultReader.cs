/*
 * Reads one reply from a Bluetooth client and writes one command to it, with settings that carry
 * the reader and writer to use. ReadAsync polls the client once a second and appends each chunk to
 * a buffer until about four quiet seconds pass. It then returns a copy of the bytes as a
 * ResponseDefault. It returns null on cancellation, on a failed read or when the buffer overflows.
 * ReadToBufferAsync turns read exceptions into a failed Result.
 */
namespace SerialPortWrapper.Links.BlueToothLink
{
    using System;
    using System.Diagnostics;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    using FunctionalExtensions;

    using InTheHand.Net.Sockets;

    using log4net;

    using SerialPortWrapper.Interfaces;
    using SerialPortWrapper.Response;

    internal class BlueToothDefaultReader : IReader<BluetoothClient>
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The buffer is reused across calls, so one reader instance serves one read at a time;
        /// each reply is copied out before it is returned.
        /// </summary>
        private readonly byte[] _readBuffer = new byte[Constants.ReadBufferSize];

        public async Task<Maybe<ResponseBase>> ReadAsync(BluetoothClient bluetoothClient, CancellationToken cancellationToken)
        {
            /* Block exection until we have received response or timeout */
            NetworkStream stream = bluetoothClient.GetStream();
            var sw = new Stopwatch();
            int count = 0, bytes = 0;
            bool noData = false;
            sw.Start(); 
            while (!cancellationToken.IsCancellationRequested)
            {
                // Waits while nothing is buffered; each idle second adds one to count.
                while (bluetoothClient.Available == 0)
                {
                    // A cancelled wait gives no reply, as the timeout branch below does.
                    try
                    {
                        await Task.Delay(1000, cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        return null;
                    }
                    count++;
                    // The fourth empty second (count 4 > 3) ends the reply, so about four seconds
                    // of silence marks its end.
                    if (count > 3)
                    {
                        noData = true;
                        Log.Debug("No data available");
                        break;
                    }
                }
                
                if(noData)
                    break;
                
                // Any data restarts the silence window, so a slow reply keeps reading for as long
                // as chunks keep arriving.
                count = 0;
                // Passing the running total as the offset appends each chunk after the previous
                // ones.
                Result<int> result = await ReadToBufferAsync(stream, bytes, cancellationToken);
                // A failed read ends the reply, so no partial reply is returned.
                if (result.IsFailure) return null;
                bytes += result.Value;
                // A full buffer with more data still waiting is treated as an overflow, and the
                // whole reply is dropped.
                if (bytes == _readBuffer.Length && stream.DataAvailable)
                {
                    Log.ErrorFormat("Read buffer overflow");
                    sw.Stop();
                    return null;
                }
                Log.DebugFormat("Got {0} bytes after {1}", bytes, sw.Elapsed.TotalMilliseconds);
            }

            // The loop can also end because the token was cancelled; that counts as a timeout and
            // not as a complete reply.
            if (cancellationToken.IsCancellationRequested)
            {
                Log.ErrorFormat("Failed to read from Bluetooth connection. Reason : Timeout");
                sw.Stop();
                return null;
            }
            var readBytes = new byte[bytes];
            Buffer.BlockCopy(_readBuffer, 0, readBytes, 0, bytes);
            Log.DebugFormat("Received {0} bytes after {1}", bytes, sw.Elapsed.TotalMilliseconds);
            Log.Debug(Encoding.ASCII.GetString(readBytes));
            sw.Stop();
            return new ResponseDefault(readBytes);
        }

        private async Task<Result<int>> ReadToBufferAsync(NetworkStream stream, int offset, CancellationToken cancellationToken)
        {
            try
            {
                // Reads at most the space left after offset, so the buffer bounds are never
                // exceeded.
                return Result.Ok(await stream.ReadAsync(_readBuffer, offset, _readBuffer.Length - offset, cancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return Result.Fail<int>("Reading canceled", Log);
            }

        }
    }
}
