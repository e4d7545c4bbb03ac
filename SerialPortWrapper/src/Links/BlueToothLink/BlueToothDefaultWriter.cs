/*
 * Sends a command's bytes over a Bluetooth client's stream and reports the outcome as a Result.
 * WriteAsync chains the steps through OnSuccess, so a failed step skips the ones after it. Write
 * and flush exceptions become failed Results with the exception message.
 */
namespace SerialPortWrapper.Links.BlueToothLink
{
    using System;
    using System.IO;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;

    using FunctionalExtensions;
    
    using InTheHand.Net.Sockets;

    using log4net;

    using SerialPortWrapper.Interfaces;

    internal class BlueToothDefaultWriter : IWriter<BluetoothClient>
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public async Task<Result> WriteAsync(BluetoothClient bluetoothClient, ICommand command, CancellationToken cancellationToken)
        {
            Log.DebugFormat("Writing command {0}", command);
            // The stream is taken only after the client step succeeds, and the write runs only
            // once the stream step has succeeded.
            return await bluetoothClient
                .ToResult()
                .OnSuccess(client => client.GetStream())
                .OnSuccess(stream=>WriteInternalAsync(stream, command.Bytes, cancellationToken));

        }

        /// <summary>
        /// Writes the whole buffer in one call; cancellation or I/O errors come back as
        /// Result.Fail.
        /// </summary>
        private async Task<Result> WriteInternalAsync(Stream stream, byte[] buffer, CancellationToken cancellationToken)
        {
            try
            {
                await stream.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
                return Result.Ok();
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
            
        }

        /// <summary>
        /// Flushes the stream and reports an exception as a failed Result.
        /// </summary>
        private static async Task<Result> FlushStream(NetworkStream stream, CancellationToken cancellationToken)
        {
            try
            {
                await stream.FlushAsync(cancellationToken);
                return Result.Ok();
            }catch(Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }
    }
}
