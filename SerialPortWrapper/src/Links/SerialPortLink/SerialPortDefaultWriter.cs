/*
 * Writes a command's bytes to a serial port's underlying stream. The port is lifted into a Result
 * and its BaseStream is taken. Then a flush, the write and a second flush are chained with
 * OnSuccess, so each step runs only after the previous one succeeded and the first failure is what
 * the caller receives.
 */
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using SerialPortWrapper.Interfaces;
using FunctionalExtensions;

namespace SerialPortWrapper.Links.SerialPortLink
{
    internal class SerialPortDefaultWriter : IWriter<SerialPort>
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public async Task<Result> WriteAsync(SerialPort serialPort, ICommand command, CancellationToken cancellationToken)
        {
            Log.DebugFormat("Writing command {0}", command);

            // The first flush pushes out any bytes still buffered from earlier writes. The closing
            // flush sends this command's bytes before the task completes.
            return await serialPort
                .ToResult()
                .OnSuccess(port => port.BaseStream)
                .OnSuccess(stream => FlushStream(stream, cancellationToken).OnSuccess(() =>
                WriteInternalAsync(stream, command.Bytes, cancellationToken).OnSuccess(() => FlushStream(stream, cancellationToken))));

        }

        private async Task<Result> WriteInternalAsync(Stream stream, byte[] buffer, CancellationToken cancellationToken)
        {
            try
            {
                // The whole buffer is written at once. If cancellation is requested, the call
                // throws, and that exception also becomes a failed Result.
                await stream.WriteAsync(buffer, 0, buffer.Length, cancellationToken);
                return Result.Ok();
            }
            catch (System.Exception ex)
            {
                // Only the exception message is kept. Its type and stack trace are lost to the
                // caller.
                return Result.Fail(ex.Message);
            }
        }

        private static async Task<Result> FlushStream(Stream stream, CancellationToken cancellationToken)
        {
            try
            {
                await stream.FlushAsync(cancellationToken);
                return Result.Ok();
            }
            catch (System.Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }
    }
}
