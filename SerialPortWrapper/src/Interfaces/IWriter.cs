/*
 * Sends a command over a connection of type T and reports success or failure as a Result. T is
 * contravariant.
 */
using System.Threading;
using System.Threading.Tasks;
using FunctionalExtensions;
using SerialPortWrapper.Links;

namespace SerialPortWrapper.Interfaces
{
    public interface IWriter<in T> where T : class
    {
        Task<Result> WriteAsync(T connection, ICommand command, CancellationToken cancellationToken);
    }
}
